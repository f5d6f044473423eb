/*
 * Reports an index in an unusable state, with either a fixed resource message or a caller-supplied
 * one; every constructor ends in the three-argument form. FixedResponse is fixed at AbortAction.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    [Serializable()]
    public sealed class IndexInUnusableStateException : DatabaseException, IConfigurationRelatedException
    {
        public IndexInUnusableStateException(Exception innerException)
            : this(
            Resources.IndexInUnusableState, innerException, string.Empty)
        {
        }

        public IndexInUnusableStateException(string message, Exception innerException) : this(message,
            innerException, string.Empty)
        {
        }

        public IndexInUnusableStateException(string message, Exception innerException,
            string commandText) : base(message, innerException, commandText)
        {
        }

        private IndexInUnusableStateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Unlike DatabaseException's default, a "!RESPONSE!" prefix in the message has no effect
        /// here.
        /// </summary>
        protected internal override Response? FixedResponse => Response.AbortAction;
    }
}
