using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that the selected job has either been deleted or is not a valid job.
    /// </summary>
    [Serializable]
    public class NoSuchJobFoundException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoSuchJobFoundException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerEx">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public NoSuchJobFoundException(System.Exception innerEx) : this(innerEx, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoSuchJobFoundException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public NoSuchJobFoundException(System.Exception innerException, string commandText) : base(Resources.MessageNoSuchJobFound, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoSuchJobFoundException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        /// <param name="commandText"></param>
        protected NoSuchJobFoundException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="NoSuchJobFoundException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected NoSuchJobFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
