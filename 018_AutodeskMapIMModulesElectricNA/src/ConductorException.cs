/*
 * Serializable base exception for conductor errors in this module, derived from ElectricException
 * and carrying only a message.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Electric.Common;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public class ConductorException : ElectricException
    {
        /// <summary>
        /// Protected so that the sealed conductor exceptions can pass their deserialization data up
        /// the chain.
        /// </summary>
        protected ConductorException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public ConductorException(string message) : base(message)
        { }
    }
}
