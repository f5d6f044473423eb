using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that an operation cannot be performed because no job is selected. 
    /// </summary>
    [Serializable]
    public class NoJobSelectedException : DatabaseException
    {
        /// <summary>
        /// Chains with an empty command text and uses the localized no-job-selected message. This
        /// is the overload to use when no SQL statement caused the error.
        /// </summary>
        public NoJobSelectedException(System.Exception innerEx) : this(innerEx, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoJobSelectedException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public NoJobSelectedException(System.Exception innerException, string commandText) : base(Resources.MessageNoJobSelected, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoJobSelectedException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        /// <param name="commandText"></param>
        protected NoJobSelectedException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="NoJobSelectedException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected NoJobSelectedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
