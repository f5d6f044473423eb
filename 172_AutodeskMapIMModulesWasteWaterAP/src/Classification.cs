using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Represents feature classification
    /// </summary>
    public abstract class Classification : FeatureItem, IClassifiableMainObject
    {
        /// <summary>
        /// RelatedInspectionFID
        /// </summary>
        public abstract long? RelatedInspectionFID { get; set; }

        /// <summary>
        /// RelatedMainFeatureFID
        /// </summary>
        public abstract long? RelatedMainFeatureFID { get; set; }

        /// <summary>
        /// ClassificationPreliminaryNumber
        /// </summary>
        public abstract long? ClassificationPreliminaryNumber { get; set; }

        /// <summary>
        /// ClassificationFinalNumber
        /// </summary>
        public abstract long? ClassificationFinalNumber { get; set; }

        /// <summary>
        /// ClassificationFinalClass
        /// </summary>
        public abstract long? ClassificationFinalClass { get; set; }

        /// <summary>
        /// ClassificationValuesWriteProtected
        /// </summary>
        public abstract bool? ClassificationValuesWriteProtected { get; set; }

        /// <summary>
        /// Create instance.
        /// </summary>
        /// <param name="feature">Feature.</param>
        protected Classification(Feature feature) : base(feature)
        {
        }
    }
}
