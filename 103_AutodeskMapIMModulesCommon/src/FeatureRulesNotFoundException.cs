/*
 * Module error for missing feature rules: the parameterless constructor uses a stored resource
 * text, and the other takes the caller's message.
 */
namespace Autodesk.Map.IM.Modules.Common {
    [System.Serializable]
    public sealed class FeatureRulesNotFoundException : ModuleException {
        private FeatureRulesNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) {
        }

        public FeatureRulesNotFoundException() : base(Properties.Resources.ExceptionTextFeatureRuleNotFound) {
        }

        public FeatureRulesNotFoundException(string message) : base(message) {
        }
    }
}
