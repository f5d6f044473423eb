/*
 * Wraps a database error with a message formed by inserting a connection string into a resource
 * template; the shorter constructor passes an empty command text.
 */
namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    [Serializable]
    public class DatabaseBusyException : DatabaseException
    {
        /// <summary>
        /// The connection string is only formatted into the message and is not stored as its own
        /// property.
        /// </summary>
        public DatabaseBusyException(string safeConnectionString, Exception innerException)
            : this(safeConnectionString, innerException, string.Empty)
        {
        }

        public DatabaseBusyException(string safeConnectionString, Exception innerException, string commandText)
            : base(string.Format(Resources.DatabaseIsReadOnly, safeConnectionString), innerException,
                   commandText)
        {
        }

        protected DatabaseBusyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Uses flags parsed from a "!RESPONSE!" message prefix when present, and otherwise
        /// AbortAction.
        /// </summary>
        protected internal override Response? FixedResponse => base.FixedResponse ?? Response.AbortAction;
    }
}
