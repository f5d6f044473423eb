using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that an operation was requested on a root job that is not allowed. 
    /// </summary>
    [Serializable]
    public class RootJobIsReadOnlyException : JobIsReadOnlyException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RootJobIsReadOnlyException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public RootJobIsReadOnlyException(System.Exception innerException) : this(innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RootJobIsReadOnlyException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public RootJobIsReadOnlyException(System.Exception innerException, string commandText) : base(Resources.RootJobReadOnly, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RootJobIsReadOnlyException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        /// <param name="commandText"></param>
        protected RootJobIsReadOnlyException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RootJobIsReadOnlyException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected RootJobIsReadOnlyException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
