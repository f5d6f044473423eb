namespace Autodesk.DataManagement.Client.Framework.Forms.Currency
{
    /// <summary>
    /// Define help id for how controls in the framework, will launch help file.
    /// </summary>
    public static class HelpIds
    {
        /// <summary>
        /// Launchable help ID for prompt configuration
        /// </summary>
        public static readonly string PromptConfigurationDialog = "PromptConfigurationDialog";

        /// <summary>
        /// Launchable help ID for common message box
        /// </summary>
        public static readonly string CommonMessageBox = "CommonMessageBox";
    }
}
