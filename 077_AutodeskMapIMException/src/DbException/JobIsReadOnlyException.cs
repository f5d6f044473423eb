using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that the job is in read only state, and therefore the requested operation cannot be performed
    /// </summary>
    [Serializable]
    public class JobIsReadOnlyException : FeatureClassNotModifiableInJobException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobIsReadOnlyException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public JobIsReadOnlyException(System.Exception innerException) : this(innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="JobIsReadOnlyException"/> class with the specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception .</param>
        public JobIsReadOnlyException(System.Exception innerException, string commandText) : base(Resources.JobReadOnly, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="JobIsReadOnlyException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception  </param>
        protected JobIsReadOnlyException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="JobIsReadOnlyException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected JobIsReadOnlyException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
