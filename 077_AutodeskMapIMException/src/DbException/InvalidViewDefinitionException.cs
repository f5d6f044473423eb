using JetBrains.Annotations;
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error when a non-existent view is either named in an FDO connection or in a referenced result list. 
    /// </summary>
    [Serializable]
    public sealed class InvalidViewDefinitionException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidViewDefinitionException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The error description.</param>
        public InvalidViewDefinitionException([NotNull] string message) : base(message) { }

        /// <summary>
        /// Uses the localized invalid-view text as the message. The inner exception is marked
        /// NotNull, although the two-argument overload it chains to accepts null.
        /// </summary>
        public InvalidViewDefinitionException([NotNull] System.Exception innerException) : this(Resources.ExceptionTextInvalidViewDefinition, innerException) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidViewDefinitionException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The error description.</param>
        /// <param name="innerException"></param>
        public InvalidViewDefinitionException([NotNull] string message, [CanBeNull] System.Exception innerException) : base(message, innerException, null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidViewDefinitionException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private InvalidViewDefinitionException([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
