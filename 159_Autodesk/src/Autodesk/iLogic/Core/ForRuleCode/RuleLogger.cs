using System.Diagnostics;
using System.Resources;
using NLog;

namespace Autodesk.iLogic.Core.ForRuleCode
{
    /// <summary>
    /// Default implementation of the rule code accessible logger.
    /// </summary>
    class RuleLogger : Autodesk.iLogic.Interfaces.IRuleLogger
    {
        private readonly Inventor.Document _document;

        public RuleLogger()
        {
            Logger = LogWrapper.LoggerFactory.Logger;
        }

        /// <summary>
        /// The document is stored but none of the logging methods use it.
        /// </summary>
        public RuleLogger(Inventor.Document doc) : this()
        {
            _document = doc;
        }

        /// <summary>
        /// Logs a verbose message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The arguments for the message.</param>
        public void Trace(string message, params object[] args)
        {
            LogWrapper.RuleContextLogger.PossiblyLogSeparatorMessage();
            Logger.Trace(message, args);
        }

        /// <summary>
        /// Logs a debugging message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The arguments for the message.</param>
        public void Debug(string message, params object[] args)
        {
            LogWrapper.RuleContextLogger.PossiblyLogSeparatorMessage();
            Logger.Debug(message, args);
        }

        /// <summary>
        /// Logs an informational message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The arguments for the message.</param>
        public void Info(string message, params object[] args)
        {
            LogWrapper.RuleContextLogger.PossiblyLogSeparatorMessage();
            Logger.Info(message, args);
        }

        /// <summary>
        /// Logs a warning.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The arguments for the message.</param>
        public void Warn(string message, params object[] args)
        {
            LogWrapper.RuleContextLogger.PossiblyLogSeparatorMessage();
            Logger.Warn(message, args);
        }

        /// <summary>
        /// Logs a error message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The arguments for the message.</param>
        public void Error(string message, params object[] args)
        {
            LogWrapper.RuleContextLogger.PossiblyLogSeparatorMessage();
            Logger.Error(message, args);
        }

        /// <summary>
        /// Logs a fatal message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The arguments for the message.</param>
        public void Fatal(string message, params object[] args)
        {
            LogWrapper.RuleContextLogger.PossiblyLogSeparatorMessage();
            Logger.Fatal(message, args);
        }

        private NLog.Logger Logger { get; }

    }

}
