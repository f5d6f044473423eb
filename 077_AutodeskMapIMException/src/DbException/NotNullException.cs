using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that a field is in the attribute table defined as NOT NULL, and the operation is performed without setting this attribute on the feature.
    /// </summary>
    [Serializable]
    public class NotNullException : DatabaseException
    {
        /// <summary>
        /// Chains with an empty command text. It is intended for NOT NULL violations where the
        /// statement is not known.
        /// </summary>
        public NotNullException(string message, System.Exception innerException) : this(message, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotNullException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public NotNullException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotNullException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected NotNullException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Uses the caller-supplied ResponseFlags when set and otherwise aborts the action.
        /// </summary>
        protected internal override Response? FixedResponse => ResponseFlags ?? Response.AbortAction;
    }
}
