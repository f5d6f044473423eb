/*
 * Sealed electric exception for a model that cannot be found. Besides the message, it carries the
 * model ID that was searched for.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Modules.Electric.Common;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public sealed class ModelNotFoundException : ElectricException
    {
        /// <summary>
        /// Set only by the public constructors; the deserialization constructor does not assign it.
        /// </summary>
        private readonly long modelID;

        public long ModelID => modelID;

        private ModelNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}

        public ModelNotFoundException(string message, long modelID) : base(message)
        {
            this.modelID = modelID;
        }

        /// <summary>
        /// A model ID of -1 is stored when the caller gives only a message.
        /// </summary>
        public ModelNotFoundException(string message) : this(message, -1)
        {
        }
    }
}
