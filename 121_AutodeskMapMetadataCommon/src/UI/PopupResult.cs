namespace Autodesk.Map.Metadata.Common.UI
{
    /// <summary>
    /// Defines the popup result.
    /// </summary>
    public enum PopupResult
    {
        /// <summary>
        /// Values exposed through IPopupControl.Result.
        /// </summary>
        OK,
        CANCEL,
        ABORT
    }
}
