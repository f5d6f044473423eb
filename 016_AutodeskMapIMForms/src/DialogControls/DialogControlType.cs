namespace Autodesk.Map.IM.Forms.DialogControls
{
    /// <summary>
    /// Designer toolbar priorities (DialogControl attribute) that controls name by constant.
    /// </summary>
    internal static class DialogControlType
    {
        /// <summary>
        /// In the TEXT group after TextBox (1), SqlLabel (2) and SqlTextBox (3).
        /// </summary>
        internal const int Formula = 4;
    }

    /// <summary>
    /// Designer toolbar priority of the Geometry control, in the OTHER group before HighlightButton (73).
    /// </summary>
    internal static class GeometryMessageContextCode
    {
        internal const int SPATIAL = 71;
    }
}
