/*
 * Wraps a WW_POINT_DETAIL_POINT feature as a point item with a single nullable key, PointFID, held
 * in FID_POINT. No value is cached, so each get or set goes straight to the attribute collection.
 * The class is recognised only when its name equals FEATURE_CLASS_NAME under ordinal comparison,
 * either through the instance override or through the static IsValidFeature, which accepts a raw
 * Feature.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;

using JetBrains.Annotations;

using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Point detail Point feature item.
    /// </summary>
    [FeatureItem("WW_POINT_DETAIL_POINT")]
	 public class PointDetailPoint : PointFeatureItem
    {
        /// <summary>
        /// Logger written to only by IsValidFeature.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof (PointDetailPoint));

        /// <summary>
        /// Feature class name of Point detail Point
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_POINT_DETAIL_POINT";

        /// <summary>
        /// Name of field <c>FID_POINT</c>
        /// </summary>
        public const string ATTRIBUTE_FID_POINT = "FID_POINT";

        /// <inheritdoc />
        public PointDetailPoint([NotNull] Feature feature) : base(feature)
        {
        }

        /// <summary>
        /// Gets/Sets the value of: <c>PointFID</c>
        /// </summary>
        [FeatureAttribute(@"FID_POINT")]
        [AttributeValidationRule(@"WW_POINT_DETAIL_POINT", @"FID_POINT")]
        public long? PointFID 
        {
            get 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_POINT);
				return attr.ValueNullableLong;
            }

            set 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_POINT);
                // A present key is stored as a plain long, and null is stored as null.
                if (value != null)
                {
					attr.Value = value.Value;
				}
				else
				{
					attr.Value = null;
				}
            }
        }

        /// <inheritdoc />
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Case-sensitive ordinal match, so "WW_Point_Detail_Point" is rejected.
            return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <inheritdoc />
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature returns false with a debug log message rather than throwing.
            if (feature == null)
            {
                logger.Debug(@"argument is null");
                return false;
            }

            logger.DebugFormat(@"Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
