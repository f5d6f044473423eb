/*
 * Event arguments that carry a log message and its level. The anomaly subclasses add an optional
 * exception and a settable Handled flag. Warnings start with Handled set to true, and errors leave
 * it false. Each single-argument constructor chains to the two-argument one with a null exception.
 */
namespace Autodesk.Map.IM.Logging
{
    using System;

    public class LogEventArgs : EventArgs
    {
        public string Message { get; private set; }
        public LogLevel Level { get; private set; }
        public LogEventArgs(string message, LogLevel level)
        {
            this.Message = message;
            this.Level = level;
        }
    }

    public abstract class AnomalyLogEventArgs : LogEventArgs
    {
        public Exception Exception { get; private set; }
        /// <summary>
        /// Settable after construction, so a receiver of the event can change it.
        /// </summary>
        public bool Handled { get; set; }

        protected AnomalyLogEventArgs(string message, LogLevel level, Exception exception)
            : base(message, level)
        {
            this.Exception = exception;
        }
    }

    public class WarningLogEventArgs : AnomalyLogEventArgs
    {
        public WarningLogEventArgs(string message)
            : this(message, null)
        {
        }
        public WarningLogEventArgs(string message, Exception exception)
            : base(message, LogLevel.Warning, exception)
        {
            // Only warnings default to handled. ErrorLogEventArgs keeps the default false.
            this.Handled = true;
        }
    }

    public class ErrorLogEventArgs : AnomalyLogEventArgs
    {
        public ErrorLogEventArgs(string message)
            : this(message, null)
        {

        }
        public ErrorLogEventArgs(string message, Exception exception)
            : base(message, LogLevel.Error, exception)
        {
        }
    }
}
