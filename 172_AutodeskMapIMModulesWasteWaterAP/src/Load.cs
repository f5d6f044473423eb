/*
 * Wraps a feature of the WW_LOAD class, reading and writing its link to a parent hydraulic
 * collection and exposing its discharger collective, dry weather and precipitation children. The
 * parent is resolved on each read from the FID stored in FID_HYDRAULIC_COLLECTION, while each
 * child collection is built on first access and then kept in a private field. In memory mode the
 * child collections start empty; otherwise they are fetched from the child class by matching its
 * FID_LOAD to this feature's FID. An instance override and a static check both accept a feature
 * only when its class name is exactly WW_LOAD.
 */
using System;
using System.Reflection;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Modules.Common.API;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// A load featureclass with extra facilities for data validation.
    /// </summary>
    [FeatureItem("WW_LOAD")]
    public class Load : FeatureItem
    {
        #region Members

        /// <summary>
        /// The name of the feature class
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_LOAD";

        /// <summary>
        /// The name of the attribute with the reference to the hydraulic collection
        /// </summary>
        public const string ATTRIBUTE_FID_HYDRAULIC_COLLECTION = "FID_HYDRAULIC_COLLECTION";

        /// <summary>
        /// Shared by all instances; only IsValidFeature writes to it.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Stays null until the first read of DischargerCollectives, after which that same
        /// collection object is returned on every later read.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<DischargerCollective> collectionDischargerCollectives;

        [ClearFeatureCacheField]
        private FeatureItemCollection<DryWeather> collectionDryWeathers;

        [ClearFeatureCacheField]
        private FeatureItemCollection<Precipitation> collectionPrecipitations;

        #endregion Members
        /// <summary>
        /// Creates a new instance of <see cref="Load"/>.
        /// </summary>
        /// <param name="feature"></param>
        public Load([NotNull] Feature feature) : base(feature)
        {
        }

        #region Public Properties

        /// <summary>
        /// <value>FID_HYDRAULIC_COLLECTION</value>
        /// FID of the hydraulic collection the load belongs to
        /// </summary>
        [FeatureAttribute("FID_HYDRAULIC_COLLECTION")] [AttributeValidationRule("WW_LOAD", "FID_HYDRAULIC_COLLECTION")]
        public long? HydraulicCollectionFID
        {
            get
            {
                // The attribute is looked up by name on every access, so the value always reflects
                // the feature's current attribute rather than a copy held here.
                Attribute parentAttrValue = Feature.Attributes.Get(ATTRIBUTE_FID_HYDRAULIC_COLLECTION);
                return parentAttrValue.ValueNullableLong;
            }
            set
            {
                Attribute parentAttrValue = Feature.Attributes.Get(ATTRIBUTE_FID_HYDRAULIC_COLLECTION);
                // A null value is written as null directly, because reading value.Value on an
                // empty nullable would throw InvalidOperationException.
                if (value != null)
                    parentAttrValue.Value = value.Value;
                else
                    parentAttrValue.Value = null;
            }
        }

        [NotNull]
        [ChildRelation("WW_DISCHARGER_COLLECTIVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<DischargerCollective> DischargerCollectives
        {
            get
            {
                // The null check makes loading happen once per instance: a second read skips both
                // branches and hands back the cached collection.
                if (collectionDischargerCollectives == null)
                {
                    // Memory mode issues no query and starts from an empty collection tied to
                    // Connection; otherwise children are selected where
                    // WW_DISCHARGER_COLLECTIVE.FID_LOAD equals this FID, e.g. FID 42 loads every
                    // collective with FID_LOAD 42.
                    if (IsMemoryMode)
                        collectionDischargerCollectives = new FeatureItemCollection<DischargerCollective>(Connection);
                    else
                        collectionDischargerCollectives =
                            Get<DischargerCollective, FeatureItemCollection<DischargerCollective>>(Connection,
                                "WW_DISCHARGER_COLLECTIVE", "FID_LOAD", FID);
                }
                return collectionDischargerCollectives;
            }
        }

        [NotNull]
        [ChildRelation("WW_DRY_WEATHER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<DryWeather> DryWeathers
        {
            get
            {
                // Same lazy pattern as DischargerCollectives, caching into collectionDryWeathers.
                if (collectionDryWeathers == null)
                {
                    if (IsMemoryMode)
                        collectionDryWeathers = new FeatureItemCollection<DryWeather>(Connection);
                    else
                        collectionDryWeathers =
                            Get<DryWeather, FeatureItemCollection<DryWeather>>(Connection,
                                "WW_DRY_WEATHER", "FID_LOAD", FID);
                }
                return collectionDryWeathers;
            }
        }

        /// <summary>
        /// Reference to the featureclass hydraulic collection for the specific feature.
        /// </summary>
        [ParentRelation("WW_HYDRAULIC_COLLECTION", "FID", "FID_HYDRAULIC_COLLECTION")]
        [CanBeNull]
        public HydraulicData HydraulicCollection
        {
            get
            {
                // With no parent FID stored there is nothing to look up, so null is returned
                // without touching the connection.
                if (HydraulicCollectionFID == null)
                    return null;
                // Unlike the child collections, the parent is not cached: every read of this
                // property calls Get again with the current FID.
                return Get<HydraulicData>(Connection, "WW_HYDRAULIC_COLLECTION", HydraulicCollectionFID.Value);
            }
        }

        [NotNull]
        [ChildRelation("WW_PRECIPITATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Precipitation> Precipitations
        {
            get
            {
                // Same lazy pattern, querying WW_PRECIPITATION by FID_LOAD and caching into
                // collectionPrecipitations.
                if (collectionPrecipitations == null)
                {
                    if (IsMemoryMode)
                        collectionPrecipitations = new FeatureItemCollection<Precipitation>(Connection);
                    else
                        collectionPrecipitations =
                            Get<Precipitation, FeatureItemCollection<Precipitation>>(Connection, "WW_PRECIPITATION",
                                "FID_LOAD", FID);
                }
                return collectionPrecipitations;
            }
        }

        #endregion Public Properties

        /// <summary>
        /// Determines whether the given are valid for this featureclass?
        /// </summary>
        /// <param name="featureClass">FeatureClass that will be checked for validation</param>
        /// <returns>True if featureClass is valid</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Ordinal comparison is case-sensitive, so a class named "ww_load" is rejected.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Validates if the feature is valid for this feature item class
        /// </summary>
        /// <param name="feature">Feature that needs to be validated.</param>
        /// <returns>Valid or not</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is reported as invalid and logged instead of raising an exception.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Same exact, case-sensitive name test as IsValidFeatureClass, applied to the
            // feature's own class.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
