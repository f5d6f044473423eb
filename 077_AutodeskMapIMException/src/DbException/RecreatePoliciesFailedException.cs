using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that re-creating the database policies failed. Carries a caller-supplied
    /// message and optionally the SQL statement that caused it; no fixed response is set.
    /// </summary>
    [Serializable]
    public class RecreatePoliciesFailedException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecreatePoliciesFailedException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public RecreatePoliciesFailedException(string message, System.Exception innerException) : this(message, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecreatePoliciesFailedException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public RecreatePoliciesFailedException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecreatePoliciesFailedException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected RecreatePoliciesFailedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
