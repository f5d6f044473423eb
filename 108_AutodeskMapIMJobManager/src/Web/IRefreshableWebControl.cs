namespace Autodesk.Map.IM.JobManager.Web
{
    /// <summary>
    /// A web window that the web job functions disable while they work and refresh after a job
    /// changed (the web job manager window).
    /// </summary>
    internal interface IRefreshableWebControl
    {
        bool EnabledWebControl { get; set; }

        void RefreshWebControl();
    }
}
