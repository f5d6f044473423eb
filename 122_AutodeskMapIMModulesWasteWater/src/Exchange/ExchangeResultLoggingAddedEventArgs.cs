/*
 * Carries one ExchangeLoggingMessage to LoggingAdded handlers; the constructor rejects null, and
 * Description reads the text back from the carried message.
 */
using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
    public class ExchangeResultLoggingAddedEventArgs : EventArgs
    {
        public ExchangeResultLoggingAddedEventArgs([NotNull] ExchangeLoggingMessage log)
        {
            if (log == null)
                throw new ArgumentNullException("log");

            Logging = log;
        }

        [NotNull]
        public ExchangeLoggingMessage Logging { get; private set; }

        /// <summary>
        /// Description of Error.
        /// </summary>
        [CanBeNull]
        public string Description
        {
            // Goes through Logging, so it is the message text given at construction.
            get { return Logging.Message; }
        }
    }
}
