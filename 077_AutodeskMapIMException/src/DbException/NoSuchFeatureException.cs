using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that indicates that the feature is deleted from the database, and thus cannot be updated.
    /// </summary>
    [Serializable]
    public class NoSuchFeatureException : DatabaseException
    {
        /// <summary>
        /// Chains with an empty command text and uses the localized message saying that a deleted
        /// feature cannot be updated.
        /// </summary>
        public NoSuchFeatureException(System.Exception innerEx) : this(innerEx, string.Empty) { }

        /// <summary>
        /// Always uses the deleted-feature text as the message. Subclasses pass their own wording
        /// through the protected constructor.
        /// </summary>
        public NoSuchFeatureException(System.Exception innerException, string commandText) : base(Resources.MessageDeletedFeatureCannotBeUpdated, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoSuchFeatureException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        protected NoSuchFeatureException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoSuchFeatureException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected NoSuchFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
