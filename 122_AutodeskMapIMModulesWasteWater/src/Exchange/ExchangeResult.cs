using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
    /// <summary>
    /// The result of an import or export of SWF data.
    /// </summary>
    public class ExchangeResult
    {
        #region Fields

        /// <summary>
        /// Errors and warnings keep only the text; the typed entries for both live in
        /// loggingMessages.
        /// </summary>
        [NotNull] private readonly List<string> errors;
        [NotNull] private readonly List<string> warnings;

        [NotNull] private readonly List<ExchangeLoggingMessage> loggingMessages;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ExchangeResult()
        {
            errors = new List<string>();
            warnings = new List<string>();
            loggingMessages = new List<ExchangeLoggingMessage>();
        }

        #endregion

        #region Public functions

        /// <summary>
        /// A collection of captured errors. This list can be empty if import or export was successful
        /// but warnings occurred.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<string> Errors
        {
            get { return errors.AsReadOnly(); }
        }

        /// <summary>
        /// Whether warnings occured.
        /// </summary>
        public bool HasWarning
        {
            // The warnings list is only counted; its texts stay reachable through the logging
            // entries alone.
            get { return warnings.Count != 0; }
        }

        /// <summary>
        /// Whether the import/export was successful without causing errors, though warnings may have occured.
        /// </summary>
        public bool Success
        {
            // Success depends on errors only, so a run with warnings alone still counts as
            // successful.
            get { return errors.Count == 0; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Adds an error description.
        /// </summary>
        public void AddError([CanBeNull] string errorDescription)
        {
            // Null or empty descriptions are dropped without notice, so they neither fail the
            // result nor raise LoggingAdded.
            if (string.IsNullOrEmpty(errorDescription))
                return;

            // Each error goes into both the error list and the logging list, so Success and the
            // log stay in step.
            errors.Add(errorDescription);
            
            var logging = new ExchangeLoggingMessage(errorDescription, LoggingType.Error);
            loggingMessages.Add(logging);

            OnLoggingAdded(logging);
        }
        /// <summary>
        /// Adds an warning.
        /// </summary>
        public void AddWarning([CanBeNull] string warningDescription)
        {
            // Null or empty descriptions are dropped without a warning flag or an event.
            if (string.IsNullOrEmpty(warningDescription))
                return;

            warnings.Add(warningDescription);

            var logging = new ExchangeLoggingMessage(warningDescription, LoggingType.Warning);
            loggingMessages.Add(logging);

            OnLoggingAdded(logging);
        }

        /// <summary>
        /// Adds an logging.
        /// </summary>
        public void AddLogging([NotNull] ExchangeLoggingMessage logging)
        {
            if (logging == null)
                throw new ArgumentNullException("logging");

            // Kept as a guard although ExchangeLoggingMessage already refuses empty messages in
            // its constructor.
            if (string.IsNullOrEmpty(logging.Message))
                return;

            // Entries added here never touch errors or warnings, so Success and HasWarning are
            // unaffected by their LoggingType.
            loggingMessages.Add(logging);

            OnLoggingAdded(logging);
        }

        #endregion

        #region Public events

        /// <summary>
        /// <para>Gets raised when a logging entry is added or an error occurs.</para>
        /// </summary>
        public event EventHandler<ExchangeResultLoggingAddedEventArgs> LoggingAdded;

        /// <summary>
        /// Called synchronously on the adding thread; an exception in a handler reaches the caller
        /// of AddError, AddWarning or AddLogging after the entry has already been stored.
        /// </summary>
        private void OnLoggingAdded([NotNull] ExchangeLoggingMessage logging)
        {
            if (LoggingAdded != null)
                LoggingAdded(this, new ExchangeResultLoggingAddedEventArgs(logging));
        }

        #endregion
    }
}
