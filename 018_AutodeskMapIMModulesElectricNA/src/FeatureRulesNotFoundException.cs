/*
 * Sealed electric exception for a feature rule that cannot be found. It takes a default resource
 * message or a custom one.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public sealed class FeatureRulesNotFoundException : ElectricException
    {
        /// <summary>
        /// Used only by .NET deserialization.
        /// </summary>
        private FeatureRulesNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        /// <summary>
        /// The parameterless form uses the module's resource text, so callers need no wording of
        /// their own.
        /// </summary>
        public FeatureRulesNotFoundException() : base(Resources.exception_FeatureRuleNotFound)
        {
        }

        public FeatureRulesNotFoundException(string message) : base(message)
        {
        }
    }
}
