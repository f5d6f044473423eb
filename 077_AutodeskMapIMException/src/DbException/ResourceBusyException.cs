using JetBrains.Annotations;
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that the database resource needed to complete the operation is busy, try executing the query again a little later.
    /// </summary>
    [Serializable]
    public class ResourceBusyException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceBusyException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public ResourceBusyException(string message, System.Exception innerException) : this(message, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceBusyException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public ResourceBusyException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceBusyException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ResourceBusyException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Keeps the base response and aborts the action only when none is given. Although the
        /// resource is busy, no retry response is chosen here.
        /// </summary>
        protected internal override Response? FixedResponse => base.FixedResponse ?? Response.AbortAction;
    }
}
