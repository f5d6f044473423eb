using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that you are trying to save a topic whose name already exists in the database.
    /// </summary>
    [Serializable]
    public class TopicNameExistsException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TopicNameExistsException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public TopicNameExistsException(string message, System.Exception innerException) : base(message, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TopicNameExistsException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public TopicNameExistsException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TopicNameExistsException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private TopicNameExistsException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
