using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;

namespace Autodesk.DataManagement.Client.Framework.Vault.Results
{
    /// <summary>
    /// Available vaults results and possible error messages
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public class GetAvailableVaultsResult
    {
        /// <summary>
        /// Gets a value indicating whether the function succeed in retrieving the Vaults on the server.
        /// </summary>
        public bool Success { get; internal set; }

        /// <summary>
        /// Gets the list of available Vaults.
        /// </summary>
        public List<string> Vaults { get; internal set; }

        /// <summary>
        /// Gets an error message explaining the reason why if Success is false.
        /// </summary>
        public string ErrorMessage { get; internal set; }

        /// <summary>
        /// Key is the error message. Value is the help id string representation for the error message.
        /// </summary>
        public Dictionary<string, string> ErrorMessagesWithHelp { get; internal set; } = new Dictionary<string, string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GetAvailableVaultsResult"/> class.
        /// </summary>
        public GetAvailableVaultsResult()
        {
            // A new result starts out successful with no vaults and an empty message; callers
            // clear Success and add a message when listing fails.
            Success = true;
            Vaults = new List<string>();
            ErrorMessage = string.Empty;
        }
    }

    /// <summary>Contains the results of the <see cref="IGetPropertyValuesSettings.GetPropertyValuesAsync" /> function.</summary>
    public class GetPropertyValuesResults
    {
        private readonly PropertyValues m_propValues;
        private readonly object m_tag;
        private readonly Exception m_error;
        /// <summary>
        /// This flag is set once Error has been read; from then on the other getters stop
        /// rethrowing the stored error.
        /// </summary>
        private bool m_exceptionPropRead;

        /// <summary>
        /// Constructor for <see cref="GetPropertyValuesResults"/>
        /// </summary>
        /// <param name="values">The resulting property values</param>
        /// <param name="tag">user-defined parameter that is passed to the constructor of GetPropertyValues and then passed here.</param>
        /// <param name="error">Any error encountered during the function, if there is one.</param>
        public GetPropertyValuesResults(PropertyValues values, object tag, Exception error = null)
        {
            m_propValues = values;
            m_tag = tag;
            m_error = error;
        }

        /// <summary>Gets the resulting property values</summary>
        public PropertyValues PropertyValues
        {
            get
            {
                // Reading the values before checking Error rethrows the stored exception, so a
                // failure cannot be mistaken for empty values.
                throwExceptionIfRequired();
                return m_propValues;
            }
        }

        /// <summary>Gets the user-defined parameter that is passed to <see cref="IGetPropertyValuesSettings.Tag"/> and then this reference.</summary>
        public object Tag
        {
            get
            {
                // Tag follows the same rule, so even the caller's own tag cannot be read until
                // Error has been read on a failed call.
                throwExceptionIfRequired();
                return m_tag;
            }
        }

        /// <summary>Any error encountered during the function, if there is one.</summary>
        public Exception Error
        {
            get
            {
                // Reading Error, even when it is null, turns off the rethrow for good for this
                // instance.
                m_exceptionPropRead = true;
                return m_error;
            }
        }

        private void throwExceptionIfRequired()
        {
            if (!m_exceptionPropRead && m_error != null)
            {
                // Rethrowing with throw m_error resets the exception's stack trace to this point.
                throw m_error;
            }
        }
    }

    /// <summary>Provides result of log-in</summary>
    public class LogInResult
    {
        /// <summary>
        /// Gets a value indicating whether the log-in was successful.
        /// </summary>
        public bool Success
        {
            // Success needs both a connection and no recorded errors, so a connection with any
            // error entry still counts as a failure.
            get { return Connection != null && ErrorMessages.Count == 0; }
        }

        /// <summary>
        /// A connection to the Vault server. Only set if authentication succeeded.
        /// </summary>
        public Connection Connection { get; internal set; }

        /// <summary>
        /// If unsuccessful, messages indicating failure reasons. This dictionary has a possible Key of <see cref="LogInErrors"/>.
        /// </summary>
        public Dictionary<LogInErrors, string> ErrorMessages { get; private set; }
        /// <summary>
        /// Key is the error message. Value is the help id string representation for the error message.
        /// </summary>
        public Dictionary<string,string> ErrorMessagesWithHelpIDs { get; private  set;} = new Dictionary<string, string>();
        /// <summary>
        /// Gets the exception.
        /// </summary>
        public Exception Exception { get; internal set; }

        /// <summary>
        /// Gets or sets the Password.
        /// </summary>
        public string Password { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogInResult"/> class.
        /// </summary>
        public LogInResult()
        {
            // ErrorMessages starts empty and is never null, so Success only has to look at its
            // count.
            ErrorMessages = new Dictionary<LogInErrors, string>();
            Exception = null;
        }

        /// <summary>Indicates an unsuccessful log-in attempt</summary>
        public enum LogInErrors
        {
            /// <summary>The account specified is not a valid Vault account.</summary>
            InvalidUserName,
            /// <summary>The Autodesk Account is not valid.</summary>
            InvalidAutodeskAccount,
            /// <summary>The server specified is not a valid Vault server.</summary>
            InvalidServer,
            /// <summary>The Vault specified does not exist on the given server</summary>
            InvalidVaultName,
            /// <summary>General authentication error could be if certificate for server has expired</summary>
            AuthenticationError,
            /// <summary>
            /// Unknown has no XML doc of its own; it stands for a failure outside the listed
            /// causes.
            /// </summary>
            Unknown
        }
    }


    /// <summary>
    /// Result of a site compatibility check.
    /// </summary>
    public class SiteCompatibilityResult
    {

        /// <summary>
        /// The result type.
        /// </summary>
        public enum ResultType
        {
            /// <summary>
            /// Indicated framework client is compatible with server and database.
            /// </summary>
            Success,
            /// <summary>
            /// Indicated framework client is not compatible with server.
            /// </summary>
            SiteOutOfDate,
            /// <summary>
            /// Indicates framework client is not compatible with database.
            /// </summary>
            DatabaseOutOfDate
        }

        /// <summary>
        /// Site and database compatibility result.
        /// </summary>
        public ResultType Result { get; internal set; }

        /// <summary>
        /// The error info if server is out of date. Null if compatible.
        /// </summary>
        public SiteOutOfDateErrorInfo SiteOutOfDateError { get; internal set; }

        /// <summary>
        /// The error info if database is out of date. Null if compatible.
        /// </summary>
        public DatabaseOutOfDateErrorInfo DatabaseOutOfDateError { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteCompatibilityResult"/> class.
        /// </summary>
        internal SiteCompatibilityResult()
        {
            // A new result starts out compatible, and both error-info objects stay null until a
            // failure fills them in.
            Result = ResultType.Success;
        }

        /// <summary>
        /// Site compatibility error information.
        /// </summary>
        public class SiteOutOfDateErrorInfo
        {
            /// <summary>
            /// The error message.
            /// </summary>
            public string Message { get; internal set; }

            /// <summary>
            /// The missing facilities.
            /// </summary>
            public List<string> MissingFacilities;

            /// <summary>
            /// The missing products.
            /// </summary>
            public List<string> MissingProducts;
        }

        /// <summary>
        /// Database compatibility error information.
        /// </summary>
        public class DatabaseOutOfDateErrorInfo
        {
            /// <summary>
            /// The error message.
            /// </summary>
            public string Message { get; internal set; }
        }

    }
}
