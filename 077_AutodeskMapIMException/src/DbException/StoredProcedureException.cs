using JetBrains.Annotations;
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that a stored procedure failed on the database.
    /// </summary>
    [Serializable]
    public class StoredProcedureException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StoredProcedureException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public StoredProcedureException([CanBeNull] string message, [CanBeNull] System.Exception innerException) : this(message, innerException, string.Empty) { }

        /// <param name="message">The error description.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="commandText">SQL Statement causing the exception.</param>
        public StoredProcedureException([NotNull] string message, [CanBeNull] System.Exception innerException, string commandText) : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="StoredProcedureException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected StoredProcedureException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
