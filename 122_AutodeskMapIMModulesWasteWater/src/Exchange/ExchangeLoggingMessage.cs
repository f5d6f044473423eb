using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
    /// <summary>
    /// Describes an exception that occurred during importing.
    /// </summary>
    public class ExchangeLoggingMessage
    {
        #region Constructor

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="message">The exception description.</param>
        /// <param name="loggingType"> The logging Type</param>
        /// <exception cref="System.ArgumentNullException">Thrown if any of the given parameters is <c> null </c>.</exception>
        public ExchangeLoggingMessage([NotNull] string message, LoggingType loggingType)
        {
            // Empty text is refused too, so every instance holds a non-empty Message.
            if (string.IsNullOrEmpty(message))
                throw new System.ArgumentNullException("message");

            Message = message;
            LoggingType = loggingType;
        }

        #endregion
        #region Properties

        /// <summary>
        /// The exception message...
        /// </summary>
        [NotNull]
        public string Message { get; private set; }

        /// <summary>
        /// LoggingType...
        /// </summary>
        public LoggingType LoggingType { get; private set; }
        #endregion
    }
}
