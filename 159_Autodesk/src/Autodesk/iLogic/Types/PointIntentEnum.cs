namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// The point of a drawing curve that a rule's geometry intent means; None (0) leaves the
    /// choice of point on the curve to the host.
    /// </summary>
    public enum PointIntentEnum
    {
        None = 0,
        kStartPointIntent,
        kEndPointIntent,
        kMidPointIntent,
        kCenterPointIntent,
    }
}
