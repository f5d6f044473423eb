using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that indicates that the feature(s) is locked by another user, and thus cannot be updated.
    /// </summary>
    [Serializable]
    public class LockedFeaturesFoundException : DatabaseException
    {
        /// <summary>
        /// Chains with an empty command text and uses the localized feature-locked message. Use
        /// this overload when no SQL statement is available.
        /// </summary>
        public LockedFeaturesFoundException(System.Exception innerEx) : this(innerEx, string.Empty) { }

        /// <summary>
        /// Always uses the localized feature-locked text as the message. Subclasses that need
        /// different wording must use the protected constructor that accepts a message.
        /// </summary>
        public LockedFeaturesFoundException(System.Exception innerException, string commandText) : base(Resources.FeatureLockedExceptionText, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="LockedFeaturesFoundException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error description.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        protected LockedFeaturesFoundException(string message, System.Exception innerException, string commandText) : base(message, innerException, commandText) { }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="LockedFeaturesFoundException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected LockedFeaturesFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
