/*
 * Reports that the database ran out of memory. The short constructor derives the message from the
 * inner exception, while the full one accepts any message. FixedResponse uses flags from the
 * message prefix, or AbortAction when none parse.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;
    using JetBrains.Annotations;

    [Serializable()]
    public class DatabaseOutOfMemoryException : DatabaseException, IConfigurationRelatedException
    {
        [BlameCallerForException(typeof(ArgumentNullException))]
        public DatabaseOutOfMemoryException([NotNull] Exception innerException, [CanBeNull] string commandText)
            : this(ComposeErrorMessage(innerException), innerException, commandText)
        {
        }

        /// <summary>
        /// Runs inside the constructor initializer, before the base constructor. A null inner
        /// exception therefore throws ArgumentNullException instead of producing a message;
        /// otherwise the inner message fills the resource template.
        /// </summary>
        private static string ComposeErrorMessage(Exception innerException)
        {
            if (innerException == null)
            {
                throw new ArgumentNullException(nameof(innerException));
            }

            return string.Format(
                                 Resources.DatabaseOutOfMemoryDetails,
                                 innerException.Message);
        }

        public DatabaseOutOfMemoryException([NotNull] string message, [CanBeNull] Exception innerException,
            [CanBeNull] string commandText)
            : base(message, innerException, commandText)
        {
        }

        protected DatabaseOutOfMemoryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected internal override Response? FixedResponse => base.FixedResponse ?? Response.AbortAction;
    }
}
