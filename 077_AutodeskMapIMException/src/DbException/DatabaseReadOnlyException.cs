/*
 * Reports a read-only database by inserting the supplied connection string into a resource
 * template, and the short constructor passes an empty command text. Without a FixedResponse
 * override, the response comes from DatabaseException's parsing of flags in the message.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    [Serializable]
    public class DatabaseReadOnlyException : DatabaseException
    {
        public DatabaseReadOnlyException(string safeConnectionString, Exception innerException) : this(
            safeConnectionString, innerException, string.Empty)
        {
        }

        public DatabaseReadOnlyException(string safeConnectionString, Exception innerException,
            string commandText) : base(
            string.Format(Resources.DatabaseIsReadOnly, safeConnectionString), innerException, commandText)
        {
        }

        protected DatabaseReadOnlyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
