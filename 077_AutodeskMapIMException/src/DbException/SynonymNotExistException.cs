using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that a synonym required to perform the requested operation does not exist on the Database.
    /// </summary>
    [Serializable]
    public class SynonymNotExistException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SynonymNotExistException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public SynonymNotExistException(string message, System.Exception innerException) : base(message, innerException,string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SynonymNotExistException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public SynonymNotExistException(string message, System.Exception innerException,string commandText) : base(message, innerException,commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SynonymNotExistException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private SynonymNotExistException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
