/*
 * Wraps a label feature, a point item whose FID_PARENT attribute holds an optional parent id. Get
 * is the factory: it returns null for a null feature or for one whose class type is not Label, and
 * otherwise builds a new item. The instance check IsValidFeatureClass and the static
 * ValidateFeatureClass apply the same rule, rejecting null with a debug log entry. ValidateFeature
 * forwards a feature's class to the static check.
 */
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Common.API {
    [DebuggerDisplay(@"ParentFID: {ParentFID}, Fid = {FID}")]
    public class LabelFeatureItem : PointFeatureItem, ILabelFeatureItem {

        private static readonly ILog Log = LogManager.GetLogger(typeof(LabelFeatureItem));

        public const string ATTRIBUTE_FID_PARENT = "FID_PARENT";

        protected LabelFeatureItem([NotNull] Feature feature)
            : base(feature) {
        }

        [FeatureAttribute(ATTRIBUTE_FID_PARENT)]
        public long? ParentFID {
            // A database null in FID_PARENT maps to null rather than to a number.
            get {
                Autodesk.Map.IM.Data.Attribute parentFid = Feature.Attributes.Get(ATTRIBUTE_FID_PARENT);
                if (parentFid.IsDBNull) {
                    return null;
                }
                return parentFid.ValueLong;
            }
            // Null is stored as DBNull so the getter reads it back as null; any other value, such
            // as 42, is stored as given and read back as 42.
            set {
                Autodesk.Map.IM.Data.Attribute parentFid = Feature.Attributes.Get(ATTRIBUTE_FID_PARENT);
                if (value == null) {
                    parentFid.Value = System.DBNull.Value;
                } else {
                    parentFid.Value = value;
                }
            }
        }

        protected override bool IsValidFeatureClass(FeatureClass featureClass) {
            if (featureClass == null) {
                Log.Debug("argument is null");
                return (false);
            }
            // The IsDebugEnabled guard skips formatting the message when debug logging is off.
            if (Log.IsDebugEnabled) {
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
            }
	        return featureClass.Type == FeatureClassType.Label;
        }

        public static bool ValidateFeatureClass(FeatureClass featureClass) {
            if (featureClass == null) {
                Log.Debug("argument is null");
                return (false);
            }
            if (Log.IsDebugEnabled) {
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
            }
	        return featureClass.Type == FeatureClassType.Label;
        }

        /// <summary>
        /// Returns null both for a null feature and for a non-label feature, so callers must check
        /// the result before use.
        /// </summary>
        public static LabelFeatureItem Get([CanBeNull] Feature feature) {
            if (feature == null) {
                return null;
            }
            if (ValidateFeature(feature)) {
                return new LabelFeatureItem(feature);
            }
            return null;
        }

        /// <summary>
        /// Expects a non-null feature, since it reads FeatureClass directly; Get performs the null
        /// check before calling it.
        /// </summary>
        public static bool ValidateFeature(Feature feature) {
            return ValidateFeatureClass(feature.FeatureClass);
        }
    }
}
