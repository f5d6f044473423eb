using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Provides an interface to a site line in the waste water module.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class SiteLine : LineStringFeatureItem
    {
        /// <summary>
        /// The name of the waste water feature class.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_SITE_LINE";

        /// <summary>
        /// The name of the <see cref="SiteFID"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_SITE = "FID_SITE";

        /// <summary>
        /// Create a new <see cref="SiteLine"/> FeatureItem from the <see cref="Feature"/> specified.
        /// </summary>
        /// <param name="feature">The <see cref="Feature"/> that contains all of the data for the feature.</param>
        public SiteLine([NotNull]Feature feature)
            : base(feature)
        { }

        /// <summary>
        /// FID of the feature in the WW_SITE feature class.<br />
        /// This feature class has the following fields related to this attribute:<br />
        /// <list type="bullet">
        /// <item>FID</item>
        /// </list>
        /// <para>
        /// <para>
        /// Field type: Integer
        /// ||Field type|Integer||
        /// </para>
        /// <para>
        /// Field length: 19
        /// ||Field length|19||
        /// </para>
        /// <para>
        /// Unit: -
        /// ||Unit|-||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_SITE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SITE)]
        public long? SiteFID
        {
            get
            {
                // Read as long?. Null means the line is not linked to any site.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
                return attribute.ValueNullableLong;
            }
            set
            {
                // Only the FID is stored. No check is made here that a WWSite with this number
                // exists.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
                if (value.HasValue)
                {
                    // The value is written as given. The documented field length of 19 is not
                    // checked here.
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// The parent <see cref="WasteWater.API.WWSite"/> of the feature referenced by the
        /// <see cref="SiteFID"/> attribute.
        /// This parent relationship is specified by the metadata in the Model for the following:
        /// <list type="bullet">
        /// <item>Relation--<see cref="WasteWater.API.WWSite.FEATURE_CLASS_NAME"/> &quot;<see cref="WasteWater.API.WWSite.ATTRIBUTE_FID"/>&quot; as PARENT</item>
        /// <item>Relation--<see cref="ATTRIBUTE_FID_SITE"/> as CHILD</item>
        /// </list>
        /// </summary>
        [CanBeNull]
        [ParentRelation(WWSite.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_SITE)]
        public WWSite Site
        {
            get
            {
                // With no FID set, no query is made and the result is null. Otherwise a fresh
                // lookup runs on every read and is not cached.
                return !SiteFID.HasValue ? null : Get<WWSite>(Connection, WWSite.FEATURE_CLASS_NAME, SiteFID.Value);
            }
        }

        /// <inheritdoc />
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The match is ordinal and case-sensitive against WW_SITE_LINE.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Can this feature be a feature for this module? The module can be a registered module at the moment.
        /// </summary>
        /// <param name="feature">The feature</param>
        /// <returns>True if the feature fits with the module.</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature returns false instead of throwing.
            if (feature == null)
            {
                logger.Debug($"argument is null");
                return false;
            }

            // Logged for every non-null feature before the name check, matched or not.
            logger.DebugFormat(
                "Validate feature {0} fc: {1}",
                feature.FID,
                feature.FeatureClass);

            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// A static logger shared by all SiteLine instances. It is initialized before
        /// IsValidFeature can run.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(SiteLine));
    }
}
