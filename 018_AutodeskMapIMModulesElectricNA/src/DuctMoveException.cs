/*
 * Sealed duct exception for a duct move that could not be done, carrying only a caller-supplied
 * message.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Electric.Common;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public sealed class DuctMoveException : DuctException
    {
        /// <summary>
        /// Private because only .NET deserialization calls it.
        /// </summary>
        private DuctMoveException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public DuctMoveException(string message) : base(message)
        { }
    }
}
