/*
 * Reports that an account could not be unlocked, carrying the message, the inner exception and
 * optional SQL text. FixedResponse is always AbortAction, even when the message carries
 * "!RESPONSE!" flags.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;

    [Serializable()]
    public class AccountCannotBeUnlockedInPdbException : DatabaseException
    {
        /// <summary>
        /// Chains with an empty command text rather than null.
        /// </summary>
        public AccountCannotBeUnlockedInPdbException(string message, Exception innerException)
            : this(message, innerException, string.Empty)
        {
        }

        public AccountCannotBeUnlockedInPdbException(string message, Exception innerException, string commandText)
            : base(message, innerException, commandText)
        {
        }

        protected AccountCannotBeUnlockedInPdbException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected internal override Response? FixedResponse => Response.AbortAction;
    }
}
