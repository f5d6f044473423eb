/*
 * Reports a missing database constraint with a caller-supplied message, and the two-argument
 * constructor passes an empty command text. FixedResponse is whatever flags DatabaseException
 * parses from the message's "!RESPONSE!" prefix, or null when there is no prefix.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;

    [Serializable()]
    public class ConstraintNotExistException : DatabaseException
    {
        public ConstraintNotExistException(string message, Exception innerException)
            : base(message, innerException, string.Empty)
        {
        }

        public ConstraintNotExistException(string message, Exception innerException, string commandText)
            : base(message, innerException, commandText)
        {
        }

        private ConstraintNotExistException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
