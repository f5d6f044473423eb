using System;
using JetBrains.Annotations;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Config
{
    /// <summary>
    /// An exception while obtaining the installatio information.
    /// </summary>
    [Serializable]
    public sealed class InstallationInfoException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationInfoException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public InstallationInfoException([NotNull] string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationInfoException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner exception.</param>
        internal InstallationInfoException([NotNull] string message, [NotNull] Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Deserialization constructor kept for the [Serializable] contract.
        /// </summary>
        private InstallationInfoException([NotNull] SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
