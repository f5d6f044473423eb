/*
 * Serializable base exception for cross-section errors, derived from ElectricException. It takes a
 * message, or a message and an inner exception.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Electric.Common;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public class CrossSectionException : ElectricException
    {
        protected CrossSectionException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public CrossSectionException(string message)
            : base(message)
        {}

        /// <summary>
        /// Keeps the causing exception as InnerException, so its stack trace stays available to
        /// handlers.
        /// </summary>
        public CrossSectionException(string message,System.Exception innerException)
            : base(message,innerException)
        {}
    }
}
