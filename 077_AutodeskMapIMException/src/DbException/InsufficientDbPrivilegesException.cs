using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that occurs when a database operation is requested that the user does not have permissions to execute.
    /// </summary>
    [Serializable]
    public class InsufficientDbPrivilegesException : DatabaseException, IDatabaseOperationException, IConfigurationRelatedException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsufficientDbPrivilegesException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerEx">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public InsufficientDbPrivilegesException(System.Exception innerEx) : this(innerEx, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InsufficientDbPrivilegesException"/> class with a specified inner exception and command text.
        /// </summary>
        /// <param name="innerException"></param>
        /// <param name="commandText"></param>
        public InsufficientDbPrivilegesException(System.Exception innerException, string commandText) : base(Resources.InsufficientPrivilegesOnDatabase,innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InsufficientDbPrivilegesException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        /// <param name="commandText"></param>
        public InsufficientDbPrivilegesException(string message, System.Exception innerException, string commandText) : base(message,innerException,commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InsufficientDbPrivilegesException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected InsufficientDbPrivilegesException(SerializationInfo info, StreamingContext context) : base(
            info, context) { }

        /// <summary>
        /// Creates the exception from a caller-supplied message only, with no inner exception and
        /// no command text. Unlike the other constructors it does not default to the localized
        /// insufficient-privileges text, so the caller decides what the user reads.
        /// </summary>
        public InsufficientDbPrivilegesException(string message) : base(message) {}
    }
}
