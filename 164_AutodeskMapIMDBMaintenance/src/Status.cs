namespace Autodesk.Map.IM.DBMaintenance
{
    /// <summary>
    /// Defines the message status.
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Not defined
        /// </summary>
        None = -1,

        /// <summary>
        /// The process is still running.
        /// </summary>
        Running = 0,
        /// <summary>
        /// Values from Successful to Error increase with severity, so a higher value marks a more
        /// serious message.
        /// </summary>
        Successful = 1,
        Information = 2,
        Warning = 3,
        Error = 4
    }
}
