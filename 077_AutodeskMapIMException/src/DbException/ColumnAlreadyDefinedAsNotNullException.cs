/*
 * Signals an attempt to make a column NOT NULL when it already is. The public constructors chain
 * into the protected one with a fixed resource message, and subclasses can call that constructor
 * with their own text. With no FixedResponse override, the response comes from DatabaseException,
 * which reads any "!RESPONSE!" prefix in the message.
 */
namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    [Serializable()]
    public class ColumnAlreadyDefinedAsNotNullException : DatabaseException
    {
        public ColumnAlreadyDefinedAsNotNullException(Exception innerException)
            : this(innerException, string.Empty)
        {
        }

        public ColumnAlreadyDefinedAsNotNullException(Exception innerException, string commandText)
            : this(
                   Resources.CannotModifyColumnNotNullBecauseAlreadyDefined,
                   innerException,
                   commandText)
        {
        }

        protected ColumnAlreadyDefinedAsNotNullException(string message, Exception innerException,
            string commandText)
            : base(message, innerException, commandText)
        {
        }

        protected ColumnAlreadyDefinedAsNotNullException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
