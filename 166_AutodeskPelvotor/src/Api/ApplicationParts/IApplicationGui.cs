namespace Autodesk.Pelvotor.Api.ApplicationParts
{
    /// <summary>
    /// What the API asks of the GUI that a host hands in (ApplicationControl.SetApplicationGui).
    /// </summary>
    public interface IApplicationGui
    {
        /// <summary>
        /// Whether the dock pane of the plugin with this id shows.
        /// </summary>
        bool GetDockPanePluginVisibility(string pluginId);

        /// <summary>
        /// Prints the main view; null for the printer, driver or port picks the default.
        /// </summary>
        void Print(string printer, string driver, string port);

        /// <summary>
        /// Shows progress while the application is driven by automation.
        /// </summary>
        void EnableProgressWhenAutomated();

        /// <summary>
        /// Hides progress while the application is driven by automation.
        /// </summary>
        void DisableProgressWhenAutomated();

        /// <summary>
        /// Asks the user for a file reference that was not found: the response and the file chosen.
        /// </summary>
        FileResolutionResponse ResolveInteractive(FileReferenceResolver resolver, string file, out string resolved_to_open);
    }
}
