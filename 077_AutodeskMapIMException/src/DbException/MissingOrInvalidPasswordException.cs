using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that the username and password combination used to connect to the database is not valid 
    /// </summary>
    [Serializable]
    public class MissingOrInvalidPasswordException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MissingOrInvalidPasswordException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public MissingOrInvalidPasswordException(string message, System.Exception innerException) : this(message, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissingOrInvalidPasswordException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public MissingOrInvalidPasswordException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissingOrInvalidPasswordException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected MissingOrInvalidPasswordException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
