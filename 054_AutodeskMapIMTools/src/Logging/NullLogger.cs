using System;

namespace Autodesk.Map.IM.Tools.Logging
{
    /// <summary>
    /// A logger that writes nowhere, for callers that were given no logger.
    /// </summary>
    public class NullLogger : ILogger
    {
        public void Log(LogLevel level, string message)
        {
        }

        public void Log(LogLevel level, string message, params object[] args)
        {
        }

        public void Log(LogLevel level, IFormatProvider provider, string message, params object[] args)
        {
        }
    }
}
