/*
 * Sealed electric exception for a feature class that cannot be found; whatever string is passed in
 * becomes the whole message.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Modules.Electric.Common;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public sealed class FeatureClassNotFoundException : ElectricException
    {
        private FeatureClassNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// The name argument is used as the message text as it stands, with no added wording.
        /// </summary>
        public FeatureClassNotFoundException(string name)
            : base(name)
        {}
       
        


    }
}
