using System;
using System.Globalization;

namespace Autodesk.Map.IM.Tools.Logging
{
    /// <summary>
    /// A logger that hands each message on to its listeners: error messages through
    /// <see cref="ErrorOccurred"/>, all others through <see cref="InfoOccurred"/>.
    /// </summary>
    public class ObservableLogger : ILogger
    {
        public event EventHandler<LogEventArgs> ErrorOccurred;

        public event EventHandler<LogEventArgs> InfoOccurred;

        public void Log(LogLevel level, string message)
        {
            var handler = level == LogLevel.Error ? ErrorOccurred : InfoOccurred;
            handler?.Invoke(this, new LogEventArgs(level, message));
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

    /// <summary>
    /// A message of an <see cref="ObservableLogger"/>.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(LogLevel level, string message)
        {
            Level = level;
            Message = message;
        }

        public LogLevel Level { get; }

        public string Message { get; }
    }
}
