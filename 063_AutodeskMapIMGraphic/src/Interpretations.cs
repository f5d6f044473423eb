namespace Autodesk.Map.IM.Graphic
{
  // ReSharper disable once InconsistentNaming
  public enum Interpretations
  {
    /// <summary>
    /// Code for a straight segment; the other three give the begin, middle and end points of an
    /// arc.
    /// </summary>
    Straight   = 0,
    ArcBegin   = 1,
    ArcMidpoint= 2,
    ArcEnd     = 3,
  }
}
