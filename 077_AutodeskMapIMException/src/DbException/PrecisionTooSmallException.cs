using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that a column definition has either a negative precision value, or has a zero precision value.
    /// </summary>
    [Serializable]
    public class PrecisionTooSmallException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrecisionTooSmallException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public PrecisionTooSmallException(string message, System.Exception innerException) : this(message, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrecisionTooSmallException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public PrecisionTooSmallException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrecisionTooSmallException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected PrecisionTooSmallException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
