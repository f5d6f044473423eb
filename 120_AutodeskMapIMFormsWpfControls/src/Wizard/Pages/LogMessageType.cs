namespace Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages
{
    /// <summary>
    /// Different log types that might occur when a connect/load operation fails.
    /// </summary>
    public enum LogMessageType
    {
        /// <summary>
        /// Heading line rather than a message.
        /// </summary>
        Title,
        Log,
        Error,
        Warning
    }
}
