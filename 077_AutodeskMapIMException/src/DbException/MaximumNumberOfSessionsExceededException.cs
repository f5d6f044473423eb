using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that occurs when the maximum number of database sessions has been exceeded. 
    /// </summary>
    [Serializable]
    public sealed class MaximumNumberOfSessionsExceededException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MaximumNumberOfSessionsExceededException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not <see langword="null"/>, the current exception is raised in a catch block that handles the inner exception.</param>
        public MaximumNumberOfSessionsExceededException(System.Exception innerException) : base(Resources.MaxNumberOfSessionsExceeded, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MaximumNumberOfSessionsExceededException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private MaximumNumberOfSessionsExceededException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
