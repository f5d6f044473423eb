/*
 * Sealed template exception for a feature that does not belong to any template; its message
 * includes the feature's FID.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public sealed class FeatureNotPartOfTemplateException : TemplateException
    {
        private FeatureNotPartOfTemplateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}

        /// <summary>
        /// The feature must not be null, because its FID is read to fill the resource format before
        /// the base constructor runs.
        /// </summary>
        public FeatureNotPartOfTemplateException([NotNull]Feature feature)
            : base(string.Format(Resources.exception_Feature0IsNotPartOfATemplate,feature.FID))
        {}
    }
}
