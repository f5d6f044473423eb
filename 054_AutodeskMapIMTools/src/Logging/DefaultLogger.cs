using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Map.IM.Tools.Logging
{
    /// <summary>
    /// A logger that keeps every message it is given, with its level, in the order they came in,
    /// so that a caller can write them out once the logged work is done.
    /// </summary>
    public class DefaultLogger : ILogger
    {
        private readonly List<KeyValuePair<LogLevel, string>> entries = new List<KeyValuePair<LogLevel, string>>();

        /// <summary>
        /// Gets the logged messages as they were given (their arguments filled in), each with its level.
        /// </summary>
        public IEnumerable<KeyValuePair<LogLevel, string>> AllRawMessageEntries
        {
            get { return entries; }
        }

        public void Log(LogLevel level, string message)
        {
            entries.Add(new KeyValuePair<LogLevel, string>(level, message));
        }

        public void Log(LogLevel level, string message, params object[] args)
        {
            Log(level, CultureInfo.CurrentCulture, message, args);
        }

        public void Log(LogLevel level, IFormatProvider provider, string message, params object[] args)
        {
            Log(level, args == null || args.Length == 0 ? message : string.Format(provider, message, args));
        }
    }
}
