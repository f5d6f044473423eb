using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that either an operation was request on a table that does not exist in the database or an operation is performed against a non-FDO database.
    /// </summary>
    [Serializable]
    public class InvalidDatabaseException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDatabaseException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public InvalidDatabaseException(System.Exception innerException) : base(Resources.InvalidDatabase, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDatabaseException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private InvalidDatabaseException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
