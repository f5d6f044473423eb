namespace Autodesk.Map.IM.Logging
{
    /// <summary>
    /// enummerates the possible log levels
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Declaration order makes Information the lowest value and Error the highest.
        /// </summary>
        Information,
        Warning,
        Error
    }
}
