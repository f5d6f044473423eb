using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that the SRID of the new feature or the SRID specified in the query does not match the SRID of the existing features on the database
    /// </summary>
    [Serializable]
    public class SRIDDoesNotMatchException : SpatialException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SRIDDoesNotMatchException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description.</param>
        /// <param name="innerException"></param>
        public SRIDDoesNotMatchException(string message, System.Exception innerException) : this(message, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SRIDDoesNotMatchException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param> 
        public SRIDDoesNotMatchException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SRIDDoesNotMatchException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected SRIDDoesNotMatchException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
