using JetBrains.Annotations;
using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Exception.SecurityException
{
    /// <summary>
    /// This exception is thrown when a non privileged user
    /// is trying to execute an operation which needs to be
    /// executed with administrative privileges
    /// </summary>
    [Serializable]
    public sealed class NotPrivilegedUserException : IMSecurityException
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <remarks>
        /// Inner exceptions will be set to <c>null</c>. Message is taken from the resources.
        /// </remarks>
        public NotPrivilegedUserException() : this(Autodesk.Map.IM.Exception.Properties.Resources.NotPrivilegedUserExceptionMessage) { }

        /// <summary>
        /// The parameterless constructor passes the resource text, so MessageProperty can map it
        /// back to that resource. Other texts generally do not match any resource.
        /// </summary>
        public NotPrivilegedUserException(
            string message
            )
            : base(message)
        {
        }

        /// <summary>
        /// The constructor is private because the class is sealed. The serialization framework
        /// locates it by reflection when restoring the exception.
        /// </summary>
        private NotPrivilegedUserException(
            [NotNull] SerializationInfo info,
            StreamingContext context
           )
            : base(info, context)
        {
        }
    }
}
