/*
 * Sealed cross-section exception for a cross section that cannot be found; the message comes
 * entirely from the caller.
 */
using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public sealed class CrossSectionNotFoundException : CrossSectionException
    {
        /// <summary>
        /// Used only by .NET deserialization.
        /// </summary>
        private CrossSectionNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public CrossSectionNotFoundException(string message)
            : base(message)
        { }
    }
}
