/*
 * Signals an attempt to make a column nullable when it already allows nulls. The public
 * constructors supply a fixed resource message and pass through the protected constructor, which
 * subclasses can call with their own text.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    [Serializable()]
    public class ColumnAlreadyDefinedAsNullException : DatabaseException
    {
        public ColumnAlreadyDefinedAsNullException(Exception innerException)
            : this(innerException, string.Empty)
        {
        }

        public ColumnAlreadyDefinedAsNullException(Exception innerException, string commandText)
            : this(
                Resources.CannotModifyColumnNullBecauseAlreadyDefined,
                innerException,
                commandText)
        {
        }

        /// <summary>
        /// Subclasses reach DatabaseException through here. Because FixedResponse is not
        /// overridden, it comes only from flags parsed out of the message.
        /// </summary>
        protected ColumnAlreadyDefinedAsNullException(string message, Exception innerException,
            string commandText)
            : base(message, innerException, commandText)
        {
        }

        protected ColumnAlreadyDefinedAsNullException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
