/*
 * Reports a value too large for a named attribute column; the message is built by inserting the
 * attribute name into a resource template.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    [Serializable()]
    public class ColumnOverflowException : DatabaseException
    {
        public ColumnOverflowException(string attributeName, Exception innerException)
            : this(attributeName, innerException, string.Empty)
        {
        }

        public ColumnOverflowException(string attributeName, Exception innerException, string commandText)
            : base(
                   string.Format(Resources.OverflowError, attributeName),
                   innerException,
                   commandText)
        {
        }

        protected ColumnOverflowException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Flags parsed from a "!RESPONSE!A|B!" message prefix take priority; a message without
        /// that prefix yields AbortAction.
        /// </summary>
        protected internal override Response? FixedResponse => this.ResponseFlags ?? Response.AbortAction;
    }
}
