using System;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

// ReSharper disable once CheckNamespace
namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Binds this wrapper to the WW_HYD_RESTR_DISCHARGE feature class; the name is checked
    /// ordinally in IsValidFeatureClass and IsValidFeature, so a case change in the class name
    /// stops every feature from matching.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class HydRestrDischarge : FeatureItem
    {
        #region Private

        private static readonly ILog logger = LogManager.GetLogger(typeof(HydRestrDischarge));

        #endregion Private

        #region Constants

        /// <summary>
        /// Feature class name
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_HYD_RESTR_DISCHARGE";

        /// <summary>
        /// CONSTANT_OUTFLOW attribute
        /// </summary>
        public const string ATTRIBUTE_CONSTANT_OUTFLOW = "CONSTANT_OUTFLOW";

        /// <summary>
        /// FID_HYD_STORAGE_SITE attribute
        /// </summary>
        public const string ATTRIBUTE_FID_HYD_STORAGE_SITE = "FID_HYD_STORAGE_SITE";

        /// <summary>
        /// HEIGHT_PIPE_BED attribute
        /// </summary>
        public const string ATTRIBUTE_HEIGHT_PIPE_BED = "HEIGHT_PIPE_BED";

        /// <summary>
        /// RESTRICTOR_COEFFICIENT attribute
        /// </summary>
        public const string ATTRIBUTE_RESTRICTOR_COEFFICIENT = "RESTRICTOR_COEFFICIENT";

        /// <summary>
        /// RESTRICTOR_DIAMETER attribute
        /// </summary>
        public const string ATTRIBUTE_RESTRICTOR_DIAMETER = "RESTRICTOR_DIAMETER";

        #endregion Constants

        #region Public

        /// <summary>
        /// Create a HydRestrDischarge instance
        /// </summary>
        /// <param name="feature">A feature from an existing database</param>
        /// <exception cref="ItemAttributeException">If a mandatory attribute value is null</exception>
        public HydRestrDischarge([NotNull] Feature feature)
            : base(feature)
        {

        }

        #endregion Public

        #region Feature Class Attributes

        /// <summary>
        /// Gets or sets ConstantOutflow. Optional, mappable, can be null
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CONSTANT_OUTFLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CONSTANT_OUTFLOW)]
        public double? ConstantOutflow
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CONSTANT_OUTFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CONSTANT_OUTFLOW);
                // A null value clears the stored attribute rather than being skipped, so setting
                // null erases an existing outflow.
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets HydStorageSiteFID. Optional, mappable, can be null
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_HYD_STORAGE_SITE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_HYD_STORAGE_SITE)]
        public long? HydStorageSiteFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYD_STORAGE_SITE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYD_STORAGE_SITE);
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets HeightPipeBed. Optional, mappable, can be null
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_HEIGHT_PIPE_BED)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_HEIGHT_PIPE_BED)]
        public double? HeightPipeBed
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_HEIGHT_PIPE_BED);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_HEIGHT_PIPE_BED);
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets RestrictorCoefficient. Optional, mappable, can be null
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_RESTRICTOR_COEFFICIENT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_RESTRICTOR_COEFFICIENT)]
        public double? RestrictorCoefficient
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_RESTRICTOR_COEFFICIENT);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_RESTRICTOR_COEFFICIENT);
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets RestrictorDiameter. Optional, mappable, can be null
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_RESTRICTOR_DIAMETER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_RESTRICTOR_DIAMETER)]
        public double? RestrictorDiameter
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_RESTRICTOR_DIAMETER);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_RESTRICTOR_DIAMETER);
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets HydStorageSite. 
        /// </summary>
        [ParentRelation("WW_HYD_STORAGE_SITE", "FID", "FID_HYD_STORAGE_SITE")]
        [CanBeNull]
        public HydStorageSite HydStorageSite
        {
            get
            {
                if (HydStorageSiteFID == null)
                {
                    return null;
                }

                // Only reached when the foreign key holds a value, so a missing storage site link
                // returns null here without a lookup on the connection.
                return Get<HydStorageSite>(Connection, "WW_HYD_STORAGE_SITE", HydStorageSiteFID.Value);
            }
        }

        #endregion Feature Class Attributes

        #region Child and Parent Objects

        /// <summary>
        /// The lazily loaded collection is cached in this field; the ClearFeatureCacheField marker
        /// lets the cache be reset so a later read queries the children again.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SingleDischarger> collectionSingleDischargers;

        /// <summary>
        /// Obtains the collection of SingleDischargers that belongs to this HydRestrDischarge.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SINGLE_DISCHARGER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SingleDischarger> SingleDischargers
        {
            get
            {
                // Loaded once on first access and then reused, so rows added elsewhere after that
                // stay unseen until the cache is cleared.
                if (collectionSingleDischargers == null)
                {
                    // In memory mode nothing is read from the database, so the collection starts
                    // empty and holds only children added in this session.
                    if (IsMemoryMode)
                    {
                        collectionSingleDischargers = new FeatureItemCollection<SingleDischarger>(Connection);
                    }
                    else
                    {
                        // The child rows are found by their FID_HYD_FEATURE column matching this
                        // FID, not by the FID columns named in the ChildRelation attribute;
                        // changing either side alone breaks the link.
                        collectionSingleDischargers = Get<SingleDischarger, FeatureItemCollection<SingleDischarger>>(Connection, "WW_SINGLE_DISCHARGER", "FID_HYD_FEATURE", FID);
                    }
                }

                return collectionSingleDischargers;
            }
        }

        [ClearFeatureCacheField]
        private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;

        /// <summary>
        /// Obtains the collection of SubDrainAreas that belongs to this HydRestrDischarge.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            get
            {
                if (collectionSubDrainAreas == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                    }
                    else
                    {
                        // Same FID_HYD_FEATURE key as the dischargers, so a drain area points at
                        // its hydraulic feature through that column.
                        collectionSubDrainAreas = Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_HYD_FEATURE", FID);
                    }
                }

                return collectionSubDrainAreas;
            }
        }

        #endregion Child and Parent Objects

        #region Protected methods

        /// <summary>
        /// Validates the given FeatureClass with the HydRestrDischarge
        /// </summary>
        /// <param name="featureClass">The FeatureClass to compare with</param>
        /// <returns>A value indicating whether the given FeatureClass is valid for this feature item</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Ordinal comparison: the class name must match exactly, including case.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Tests if a Feature is valid for being a HydRestrDischarge instance
        /// </summary>
        /// <param name="feature">The Feature to validate</param>
        /// <returns>A boolean indicating whether the given feature is valid or not</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is reported as invalid instead of throwing, so callers can probe any
            // value.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // FeatureClass is dereferenced after the null check, so a feature without a class
            // would throw here or below.
            logger.DebugFormat("Validate feature {0} fc: {1}",
                        feature.FID,
                        feature.FeatureClass);

            return string.Equals(
                FEATURE_CLASS_NAME,
                feature.FeatureClass.Name,
                StringComparison.Ordinal);
        }

        #endregion Protected methods
    }
}
