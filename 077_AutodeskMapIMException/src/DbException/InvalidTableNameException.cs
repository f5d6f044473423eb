using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that a table name given to the database is not valid. Carries a
    /// caller-supplied message and optionally the SQL statement that caused it.
    /// </summary>
    [Serializable]
    public class InvalidTableNameException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidTableNameException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public InvalidTableNameException(string message, System.Exception innerException) : base(message, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidTableNameException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public InvalidTableNameException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidTableNameException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private InvalidTableNameException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
