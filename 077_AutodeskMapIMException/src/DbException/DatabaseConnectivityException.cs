#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    /// <summary>
    /// This exception is created in cases when database connection is corrupted.
    /// </summary>
    [Serializable()]
    public class DatabaseConnectivityException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseConnectivityException"/> class.
        /// </summary>
        public DatabaseConnectivityException(Exception innerException)
            : base(Resources.ErrorWithConnection, innerException, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseConnectivityException"/> class.
        /// </summary>
        /// <param name="innerException">Inner exception</param>
        /// <param name="commandText">SQL command text used for the database operation (optional).</param>
        public DatabaseConnectivityException(Exception innerException, string commandText)
            : base(Resources.ErrorWithConnection, innerException, commandText)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseConnectivityException"/> class.
        /// </summary>
        /// <param name="message">Message describing the exception</param>
        /// <param name="innerException">Inner exception</param>
        public DatabaseConnectivityException(string message, Exception innerException, string commandText)
            : base(message, innerException, commandText)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseConnectivityException"/> class.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Serialization context</param>
        protected DatabaseConnectivityException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Always responds with logout measure.
        /// </summary>
        protected internal override Response? FixedResponse => Response.LogoutUser;
    }
}
