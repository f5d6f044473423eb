/*
 * Reports a database left in an unusable state, with a caller-supplied message and optional SQL
 * text; FixedResponse is fixed at LogoutUser.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;

    [Serializable()]
    public sealed class DatabaseInUnusableStateException : DatabaseException, IConfigurationRelatedException
    {
        public DatabaseInUnusableStateException(string message, Exception innerException)
            : this(message, innerException, string.Empty)
        {
        }

        public DatabaseInUnusableStateException(string message, Exception innerException,
            string commandText) : base(message, innerException, commandText)
        {
        }

        private DatabaseInUnusableStateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Any flags in the message prefix are ignored here.
        /// </summary>
        protected internal override Response? FixedResponse => Response.LogoutUser;
    }
}
