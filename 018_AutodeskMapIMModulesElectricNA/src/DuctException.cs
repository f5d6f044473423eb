/*
 * Serializable base exception for duct errors, derived from ElectricException; duct-specific
 * failures such as moves inherit from it.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Electric.Common;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public class DuctException : ElectricException
    {
        /// <summary>
        /// Protected so that sealed subclasses can forward their serialization data.
        /// </summary>
        protected DuctException([NotNull] SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        public DuctException(string message) : base(message)
        { }
    }
}
