using JetBrains.Annotations;
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that the user has tried to perform a operation without being connected to the database.
    /// </summary>
    [Serializable]
    public class NotConnectedToDbException : DatabaseException
    {
        /// <summary>
        /// Uses the generic not-connected text, which contains no connection details.
        /// </summary>
        public NotConnectedToDbException(System.Exception innerException) : base(Resources.NotConnectedToDatabase, innerException, string.Empty) { }

        /// <summary>
        /// Formats the given connection string into the localized message. As the parameter name
        /// indicates, it is expected to be a safe form of the connection string.
        /// </summary>
        public NotConnectedToDbException(string safeConnectionString, System.Exception innerException) : base(string.Format(CultureInfo.CurrentCulture, Resources.NotConnectedToDatabaseFormat, safeConnectionString), innerException, string.Empty) { }

        /// <summary>
        /// Lets each subclass supply its own lost-connection wording while inheriting the logout
        /// response.
        /// </summary>
        protected NotConnectedToDbException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="NotConnectedToDbException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected NotConnectedToDbException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Every subclass, including killed sessions, lost connections, timeouts and shutdowns,
        /// inherits this: the user is logged out rather than only having the action aborted.
        /// </summary>
        protected internal override Response? FixedResponse => Response.LogoutUser;
    }

    /// <summary>
    /// Defines the error that the database session was killed. It inherits the logout response from
    /// NotConnectedToDbException.
    /// </summary>
    [Serializable]
    public sealed class DbSessionKilledException : NotConnectedToDbException
    {
        /// <summary>
        /// Uses the localized session-killed text, which contains no connection details.
        /// </summary>
        public DbSessionKilledException(System.Exception innerException) : base(Resources.SessionHasBeenKilled, innerException, string.Empty) { }

        /// <summary>
        /// Note the argument order: the inner exception comes before the connection string, the
        /// reverse of the base class overload.
        /// </summary>
        public DbSessionKilledException(System.Exception innerException, string safeConnectionString) : base(string.Format(CultureInfo.CurrentCulture, Resources.SessionHasBeenKilledFormat, safeConnectionString), innerException, string.Empty) { }
        
        /// <summary>
        /// Takes a caller-supplied message; the command text is always empty.
        /// </summary>
        public DbSessionKilledException(string message, System.Exception innerException) : base(message, innerException, string.Empty) { }
        
        /// <summary>
        /// Rebuilds the exception from serialized data. The logout response comes from the type,
        /// not from the serialized state.
        /// </summary>
        private DbSessionKilledException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Defines the error that a user tries to make database transaction without been logged-in.
    /// This can be caused by an invalid username password combination.
    /// </summary>
    [Serializable]
    public sealed class NotLoggedOnException : NotConnectedToDbException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotLoggedOnException"/> class with the specified inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception.  If the <i>innerEx</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public NotLoggedOnException(System.Exception innerException) : this(innerException, string.Empty) { }

        /// <summary>
        /// Uses the localized not-logged-on text and keeps the SQL statement that was attempted.
        /// </summary>
        public NotLoggedOnException(System.Exception innerException, string commandText) : base(Resources.NotLoggedOn, innerException, commandText ) { }

        /// <summary>
        /// Formats the connection string into the not-logged-on message. Here the connection string
        /// comes first, unlike DbSessionKilledException.
        /// </summary>
        public NotLoggedOnException(string safeConnectionString, System.Exception innerException, string commandText) : base(string.Format(CultureInfo.CurrentCulture, Resources.NotLoggedOnFormat, safeConnectionString), innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotLoggedOnException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private NotLoggedOnException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Defines the error that the connection to the database was lost.
    /// </summary>
    [Serializable]
    public sealed class EndOfFileOnCommunicationChannelException : NotConnectedToDbException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EndOfFileOnCommunicationChannelException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public EndOfFileOnCommunicationChannelException(System.Exception innerException) : this(innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EndOfFileOnCommunicationChannelException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public EndOfFileOnCommunicationChannelException(System.Exception innerException, string commandText) : base(Resources.EndOfFileOnCommunicationChannel, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EndOfFileOnCommunicationChannelException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private EndOfFileOnCommunicationChannelException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Defines the error that indicates that the connection to the database was lost.
    /// </summary>
    [Serializable]
    public sealed class ConnectionLostException : NotConnectedToDbException
    {
        /// <summary>
        /// Uses the localized connection-lost text, which contains no connection details.
        /// </summary>
        public ConnectionLostException([CanBeNull] System.Exception innerException) : base(Resources.ConnectionLost, innerException, string.Empty) { }

        /// <summary>
        /// Uses the localized connection-lost text when the given message is null or empty;
        /// otherwise it keeps the caller's message.
        /// </summary>
        public ConnectionLostException(string message, System.Exception innerException) : base(string.IsNullOrEmpty(message) ? Resources.ConnectionLost : message, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionLostException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private ConnectionLostException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// DEfines the error thatthe maximum connect time has been exceeded, and user will have to login again.
    /// </summary>
    [Serializable]
    public sealed class ExceededMaximumConnectTimeException : NotConnectedToDbException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExceededMaximumConnectTimeException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public ExceededMaximumConnectTimeException(System.Exception innerException) : base(Resources.ExceededMaximumConnectTime, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceededMaximumConnectTimeException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private ExceededMaximumConnectTimeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Defines the error that the database connection has been idle for more than the maximum idle-time allowed in the database, and therefore the connection is lost.
    /// </summary>
    [Serializable]
    public sealed class ExceededMaximumIdleTimeException : NotConnectedToDbException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExceededMaximumIdleTimeException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public ExceededMaximumIdleTimeException(System.Exception innerException) : base(Resources.ExceededMaximumIdleTime, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceededMaximumIdleTimeException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private ExceededMaximumIdleTimeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Defines the error that database has been shut down, and the user will have to cancel out and re-login once the database is successfully restarted.
    /// </summary>
    [Serializable]
    public sealed class DatabaseHasbeenShutDownException : NotConnectedToDbException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseHasbeenShutDownException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public DatabaseHasbeenShutDownException(System.Exception innerException) : base(Resources.DatabaseHasBeenShutDown, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseHasbeenShutDownException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private DatabaseHasbeenShutDownException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
