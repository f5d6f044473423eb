namespace Autodesk.DataManagement.Client.Framework.Internal.Automation
{
    /// <summary>
    /// Execution mode
    /// </summary>
    public enum ExecutionMode
    {
        /// <summary>
        /// Not recording or replaying
        /// </summary>
        None,
        /// <summary>
        /// Recording
        /// </summary>
        Recording,
        /// <summary>
        /// Replaying
        /// </summary>
        Replaying
    }
}
