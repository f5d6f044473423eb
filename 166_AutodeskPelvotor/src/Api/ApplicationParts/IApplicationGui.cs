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
    }
}
