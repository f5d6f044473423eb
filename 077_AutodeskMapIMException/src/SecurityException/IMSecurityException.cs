using JetBrains.Annotations;
using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Exception.SecurityException
{
    /// <summary>
    /// Base class for all IM security excecptions
    /// </summary>
    [Serializable]
    public abstract class IMSecurityException : IndustryModelException
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="message">message</param>
        public IMSecurityException(string message) : base(message) { }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="info">For internal use by the serialization framework</param>
        /// <param name="context">For internal use by the serialization framework</param>
        /// <exception cref="ArgumentNullException">If <c>info</c> is <c>null</c></exception>
        protected IMSecurityException(
            [NotNull] SerializationInfo info,
            StreamingContext context
           )
            : base(info, context)
        {
            // This check runs only after the base constructor has already received info. It raises
            // an ArgumentNullException with the parameter name only if the base accepted a null
            // info.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
        }
    }
}
