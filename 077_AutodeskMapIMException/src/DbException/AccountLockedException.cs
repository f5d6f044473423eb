/*
 * Wraps a database error in an account-locked exception whose message is a fixed resource text and
 * whose command text is empty; the private constructor restores it during deserialization.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    [Serializable()]
    public sealed class AccountLockedException : DatabaseException
    {
        public AccountLockedException(Exception innerException)
            : base(Resources.AccountLocked, innerException, string.Empty)
        {
        }

        private AccountLockedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
