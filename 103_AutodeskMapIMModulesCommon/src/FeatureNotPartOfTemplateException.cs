/*
 * Template error for a feature outside any template, with the feature's class caption and FID in
 * the message.
 */
namespace Autodesk.Map.IM.Modules.Common {
    [System.Serializable]
    public sealed class FeatureNotPartOfTemplateException : TemplateException {
        private FeatureNotPartOfTemplateException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) {
        }

        /// <summary>
        /// A null feature throws while the message is built.
        /// </summary>
        public FeatureNotPartOfTemplateException(Autodesk.Map.IM.Data.Feature feature) : base(string.Format(Properties.Resources.ExceptionTextFeature01IsNotPartOfATemplate, feature.FeatureClass.Caption, feature.FID)) {
        }
    }
}
