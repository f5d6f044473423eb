/*
 * Serializable base exception for segment errors, derived from ElectricException. It takes a
 * message, or a message and an inner exception.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Electric.Common;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public class SegmentException : ElectricException
    {
        protected SegmentException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public SegmentException(string message)
            : base(message)
        {}

        /// <summary>
        /// Keeps the causing exception as InnerException, so handlers can still reach the original
        /// failure.
        /// </summary>
        public SegmentException(string message,System.Exception innerException)
            : base(message,innerException)
        {}
    }
}
