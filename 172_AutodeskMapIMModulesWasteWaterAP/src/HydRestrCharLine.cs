/*
 * Wraps a WW_HYD_RESTR_CHAR_LINE feature. A storage-site key and two numeric columns are exposed
 * as nullable values, read and written directly on the underlying attributes. The storage-site key
 * drives a parent lookup that returns null while the key is unset. Two child collections, single
 * dischargers and sub drain areas, are built on first read and then kept in private fields, so
 * later reads hand back the same instance. In memory mode those collections start empty on the
 * connection. Otherwise they are loaded by matching each child's ATTRIBUTE_FID_HYD_FEATURE column
 * against this feature's FID.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class HydRestrCharLine : FeatureItem
    {
        /// <summary>
        /// Shared by every instance; written only from IsValidFeature, at debug level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(HydRestrCharLine));

        /// <summary>
        /// Used by the attribute bindings, the relation attributes and both class-name checks, so
        /// it must match the stored class name exactly.
        /// </summary>
        public const String FEATURE_CLASS_NAME = "WW_HYD_RESTR_CHAR_LINE";
        public const String ATTRIBUTE_FID_HYD_STORAGE_SITE = "FID_HYD_STORAGE_SITE";
        public const String ATTRIBUTE_RESTRICTOR_DISCHARGE = "RESTRICTOR_DISCHARGE";
        public const String ATTRIBUTE_WATER_LEVEL = "WATER_LEVEL";

        public HydRestrCharLine([NotNull] Feature feature) : base(feature)
        {
        }

        #region fields

        /// <summary>
        /// Key of the parent HydStorageSite. A null key makes the HydStorageSite property return
        /// null without querying.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_HYD_STORAGE_SITE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_HYD_STORAGE_SITE)]
        public Int64? HydStorageSiteFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYD_STORAGE_SITE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYD_STORAGE_SITE);
                // Null input is stored as null, not zero, which clears the column. The other two
                // numeric setters follow the same rule.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_RESTRICTOR_DISCHARGE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_RESTRICTOR_DISCHARGE)]
        public Double? RestrictorDischarge
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_RESTRICTOR_DISCHARGE);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_RESTRICTOR_DISCHARGE);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_WATER_LEVEL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_WATER_LEVEL)]
        public Double? WaterLevel
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_WATER_LEVEL);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_WATER_LEVEL);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }
        #endregion

        #region relations

        [CanBeNull]
        [ParentRelation(HydStorageSite.FEATURE_CLASS_NAME, HydStorageSite.ATTRIBUTE_FID, ATTRIBUTE_FID_HYD_STORAGE_SITE)]
        public HydStorageSite HydStorageSite
        {
            get
            {
                // An unset key short-circuits to null before Connection is touched.
                if (!HydStorageSiteFID.HasValue)
                    return null;
                // Looks the site up by class name and key on every read; the result is not cached
                // in this wrapper.
                return Get<HydStorageSite>(Connection, HydStorageSite.FEATURE_CLASS_NAME, HydStorageSiteFID.Value);
            }
        }
        /// <summary>
        /// Cache behind SingleDischargers. It stays null until the first read and carries the
        /// ClearFeatureCacheField tag.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SingleDischarger> collectionSingleDischargers;

        [NotNull]
        [ChildRelation(SingleDischarger.FEATURE_CLASS_NAME, ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
        public FeatureItemCollection<SingleDischarger> SingleDischargers
        {
            get
            {
                // The collection is built only once. Later reads return this same object until the
                // field is set back to null.
                if (collectionSingleDischargers == null)
                {
                    // In memory mode no query runs and the collection starts empty, bound to
                    // Connection. Otherwise children whose ATTRIBUTE_FID_HYD_FEATURE equals this
                    // FID are fetched.
                    if (IsMemoryMode)
                        collectionSingleDischargers = new FeatureItemCollection<SingleDischarger>(Connection);
                    else
                        collectionSingleDischargers = Get<SingleDischarger, FeatureItemCollection<SingleDischarger>>(
                          Connection, SingleDischarger.FEATURE_CLASS_NAME,
                          SingleDischarger.ATTRIBUTE_FID_HYD_FEATURE, FID);
                }

                return collectionSingleDischargers;
            }
        }
        /// <summary>
        /// Cache behind SubDrainAreas, filled and reused in the same way as the discharger cache
        /// above.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;

        [NotNull]
        [ChildRelation(SubDrainArea.FEATURE_CLASS_NAME, ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            get
            {
                if (collectionSubDrainAreas == null)
                {
                    // Here SubDrainArea rows link to this feature through
                    // ATTRIBUTE_FID_HYD_FEATURE. HydraulicData links the same class through
                    // ATTRIBUTE_FID_HYDRAULIC_COLLECTION instead, so one sub drain area can appear
                    // under both parents.
                    if (IsMemoryMode)
                        collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                    else
                        collectionSubDrainAreas = Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(
                          Connection, SubDrainArea.FEATURE_CLASS_NAME,
                          SubDrainArea.ATTRIBUTE_FID_HYD_FEATURE, FID);
                }

                // Returns the cached instance, so anything added to it stays visible to later
                // reads on this wrapper.
                return collectionSubDrainAreas;
            }
        }
        #endregion

        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Exact, case-sensitive match against FEATURE_CLASS_NAME; a name differing only in
            // letter case is rejected.
            return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        public static bool IsValidFeature(Feature feature)
        {
            // Null input returns false with a debug message rather than throwing.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and feature class before the name test.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // Applies the same ordinal name rule as the instance override, for use before a
            // wrapper exists.
            return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
