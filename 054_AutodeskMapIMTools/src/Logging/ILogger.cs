using JetBrains.Annotations;

using System;

namespace Autodesk.Map.IM.Tools.Logging
{
    /// <summary>
    /// Provides generic logging abilities.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Writes the specified message to the log.
        /// </summary>
        /// <param name="level">
        /// The <see cref="LogLevel">severity level</see> of the message.
        /// </param>
        /// <param name="message">
        /// The message to log.
        /// </param>
        void Log(LogLevel level, [NotNull] string message);

        /// <summary>
        /// Writes the specified message to the log.
        /// </summary>
        /// <param name="level">
        /// The <see cref="LogLevel">severity level</see> of the message.
        /// </param>
        /// <param name="message">
        /// The message to log.
        /// The message can be parameterized with generic format placeholders (e.g. \{0}).
        /// </param>
        /// <param name="args">
        /// Values for the message parameters.
        /// </param>
        [StringFormatMethod("message")]
        void Log(LogLevel level, [NotNull] string message, [NotNull] params object[] args);

        /// <summary>
        /// Writes the specified message to the log.
        /// </summary>
        /// <param name="level">
        /// The <see cref="LogLevel">severity level</see> of the message.
        /// </param>
        /// <param name="provider">
        /// An <see cref="IFormatProvider"/> used to format the message and its parameters.
        /// </param>
        /// <param name="message">
        /// The message to log.
        /// The message can be parameterized with generic format placeholders (e.g. \{0}).
        /// </param>
        /// <param name="args">
        /// Values for the message parameters.
        /// </param>
        [StringFormatMethod("message")]
        void Log(LogLevel level, [CanBeNull] IFormatProvider provider,
                 [NotNull] string message, [NotNull] params object[] args);
    }

    /// <summary>
    /// Specifies the severity levels of log messages.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Informational message.
        /// </summary>
        Info,

        /// <summary>
        /// Error message.
        /// </summary>
        Error,

        /// <summary>
        /// Progress of a long step.
        /// </summary>
        Progress,

        /// <summary>
        /// Warning message.
        /// </summary>
        Warning,

        /// <summary>
        /// Detailed tracing message.
        /// </summary>
        Trace
    }
}
