/*
 * Sealed conductor exception for a conductor move that could not be done; callers supply the whole
 * message text.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Electric.Common;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public sealed class ConductorMoveException : ConductorException
    {
        /// <summary>
        /// Private because only .NET deserialization calls it.
        /// </summary>
        private ConductorMoveException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public ConductorMoveException(string message) : base(message)
        { }
    }
}
