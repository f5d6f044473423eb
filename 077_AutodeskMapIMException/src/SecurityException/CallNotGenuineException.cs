using JetBrains.Annotations;
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.SecurityException
{
    /// <summary>
    /// This exception is thrown when a call is not genuine.
    /// </summary>
    [Serializable]
    public sealed class CallNotGenuineException : IMSecurityException
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <remarks>
        /// Inner exceptions will be set to <c>null</c>. Message is taken from the resources.
        /// </remarks>
        public CallNotGenuineException() : this(Autodesk.Map.IM.Exception.Properties.Resources.CallNotGenuineExceptionMessage) { }

        /// <summary>
        /// Passing the resource text, as the parameterless constructor does, lets MessageProperty
        /// find the resource. A custom text usually yields null there.
        /// </summary>
        public CallNotGenuineException(
            string message
            )
            : base(message)
        {
        }

        /// <summary>
        /// The constructor is private because the class is sealed. Deserialization reaches it
        /// through reflection.
        /// </summary>
        private CallNotGenuineException(
            [NotNull] SerializationInfo info,
            StreamingContext context
           )
            : base(info, context)
        {
        }
    }
}
