using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that Oracle has invalidated a serverside package required to perform the requested operation. 
    /// </summary>
    [Serializable]
    public sealed class ServersidePackageInvalidatedException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServersidePackageInvalidatedException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerEx</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public ServersidePackageInvalidatedException(string message, System.Exception innerException) : this(message, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServersidePackageInvalidatedException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public ServersidePackageInvalidatedException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServersidePackageInvalidatedException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private ServersidePackageInvalidatedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
