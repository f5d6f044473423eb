using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using log4net;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;

using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Aggregator=Autodesk.Map.IM.Modules.WasteWater.API;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// This string must stay equal to FEATURE_CLASS_NAME, because the validity checks compare
    /// against that constant.
    /// </summary>
    [ FeatureItem("WW_HYD_INFILTRATION_LINE") ]
    public class HydInfiltrationLine : FeatureItem
    {

        /// <summary>
        /// This static logger is shared across instances and is used only by IsValidFeature.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(HydInfiltrationLine));
        /// <summary>
        /// Name of the feature class.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_HYD_INFILTRATION_LINE";

        /// <summary>
        /// Name of the hydraulic storage site foreign key attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_HYD_STORAGE_SITE = "FID_HYD_STORAGE_SITE";
        /// <summary>
        /// Name of the surface attribute.
        /// </summary>
        public const string ATTRIBUTE_SURFACE = "SURFACE";
        /// <summary>
        /// Name of the water level attribute.
        /// </summary>
        public const string ATTRIBUTE_WATER_LEVEL = "WATER_LEVEL";

        /// <summary>
        /// Gets or sets the <see cref="HydStorageSiteFID"/> attribute stored in the ww_hyd_infiltration_line table.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ FeatureAttribute("FID_HYD_STORAGE_SITE") ]
        [ AttributeValidationRule("WW_HYD_INFILTRATION_LINE", "FID_HYD_STORAGE_SITE") ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public long? HydStorageSiteFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_FID_HYD_STORAGE_SITE );
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_FID_HYD_STORAGE_SITE );
				// A null value clears the storage site link, so HydStorageSite then returns null.
				if ( value.HasValue ) { attribute.Value = value.Value; } else { attribute.Value = null; }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="Surface"/> attribute stored in the ww_hyd_infiltration_line table.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ FeatureAttribute("SURFACE") ]
        [ AttributeValidationRule("WW_HYD_INFILTRATION_LINE", "SURFACE") ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public double? Surface
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_SURFACE );
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_SURFACE );
				// Null writes a database null, so an unknown surface stays distinct from 0.0.
				if ( value.HasValue ) { attribute.Value = value.Value; } else { attribute.Value = null; }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="WaterLevel"/> attribute stored in the ww_hyd_infiltration_line table.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ FeatureAttribute("WATER_LEVEL") ]
        [ AttributeValidationRule("WW_HYD_INFILTRATION_LINE", "WATER_LEVEL") ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public double? WaterLevel
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_WATER_LEVEL );
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get( ATTRIBUTE_WATER_LEVEL );
				// Null writes a database null, so an unknown level stays distinct from 0.0.
				if ( value.HasValue ) { attribute.Value = value.Value; } else { attribute.Value = null; }
            }
        }

        /// <summary>
        /// Gets the <see cref="HydStorageSite"/> related to the current instance of <see cref="HydInfiltrationLine"/>.
        /// </summary>
        /// <remarks>
        /// Nullable.
        /// </remarks>
        [ CanBeNull ]
        [ ParentRelation("WW_HYD_STORAGE_SITE", "FID", ATTRIBUTE_FID_HYD_STORAGE_SITE) ]
        [ SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands") ]
        [ SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase") ]
        public HydStorageSite HydStorageSite
        {
            get
            {
                // With no storage site key, null is returned without a database query.
                if( !HydStorageSiteFID.HasValue ) { return null; }
                // The lookup runs against WW_HYD_STORAGE_SITE on every access, and nothing is
                // cached.
                return Aggregator.HydStorageSite.Get<HydStorageSite>(Connection, "WW_HYD_STORAGE_SITE", HydStorageSiteFID.Value);
            }
        }

        /// <summary>
        /// Create a new instance of <see cref="HydInfiltrationLine"/> from a given <see cref="Feature"/>.
        /// </summary>
        /// <remarks>
        /// This method is for framework use only. Please do not use it in client applications.
        /// </remarks>
        /// <param name="feature">The feature.</param>
        [ SuppressMessage("Microsoft.Design", "CA1062:Validateargumentsofpubliclyvisiblemethods") ]
        public HydInfiltrationLine([NotNull] Feature feature)
            : base(feature)
        {
        }

        /// <summary>
        /// Checks if the feature class of the given <see cref="FeatureClass"/> matches the modeling object.
        /// </summary>
        /// <param name="featureClass">The feature class to be checked.</param>
        /// <returns>True if the check succeeds.</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The match is ordinal and case-sensitive, so only the exact upper-case class name is
            // accepted.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Validate if the <paramref name="feature"/> is a valid one
        /// </summary>
        /// <param name="feature">The feature to be checked.</param>
        public static bool IsValidFeature(Feature feature)
        {
            // Null input is logged and returns false instead of throwing.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // The name check is ordinal and case-sensitive, matching IsValidFeatureClass.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
