/*
 * Wraps one feature of the WW_HYD_SECTION class and exposes its columns as typed properties that
 * read from and write to Feature.Attributes on every access, so nothing but the child collections
 * is held outside the feature itself. The numeric and flag properties pass null straight through,
 * while the two text properties turn null into an empty string in both directions. The ComputedNet
 * and Section parent lookups read their FID properties first and return null without a query when
 * those are unset. The three child collections are loaded once, on their first read, and then kept
 * in private fields. Two static-style checks compare class names by ordinal match:
 * IsValidFeatureClass on an instance and IsValidFeature before an instance exists.
 */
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
    /// The class name given here is the same constant that IsValidFeatureClass and IsValidFeature
    /// compare against, so the mapping and the checks cannot drift apart.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class HydSection : FeatureItem
    {
        #region Private

        /// <summary>
        /// Static and shared by every HydSection; only IsValidFeature writes to it.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(HydSection));

        #endregion Private

        #region Constants

        /// <summary>
        /// Feature class name
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_HYD_SECTION";

        /// <summary>
        /// CALCULATION_LENGTH attribute
        /// </summary>
        public const string ATTRIBUTE_CALCULATION_LENGTH = "CALCULATION_LENGTH";


        /// <summary>
        /// FID_COMPUTED_NET attribute
        /// </summary>
        public const string ATTRIBUTE_FID_COMPUTED_NET = "FID_COMPUTED_NET";

        /// <summary>
        /// FID_SECTION attribute
        /// </summary>
        public const string ATTRIBUTE_FID_SECTION = "FID_SECTION";

        /// <summary>
        /// ID_HYD_OBJECT_TYPE attribute
        /// </summary>
        public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";

        /// <summary>
        /// ID_LEAKAGE_A110 attribute
        /// </summary>
        public const string ATTRIBUTE_ID_LEAKAGE_A110 = "ID_LEAKAGE_A110";

        /// <summary>
        /// ID_ROUGHNESS_METHOD attribute
        /// </summary>
        public const string ATTRIBUTE_ID_ROUGHNESS_METHOD = "ID_ROUGHNESS_METHOD";

        /// <summary>
        /// IS_A110_METHOD attribute
        /// </summary>
        public const string ATTRIBUTE_IS_A110_METHOD = "IS_A110_METHOD";

        /// <summary>
        /// NAME_NUMBER attribute
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// NARRATIVE attribute
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// ROUGHNESS_1 attribute
        /// </summary>
        public const string ATTRIBUTE_ROUGHNESS_1 = "ROUGHNESS_1";

        /// <summary>
        /// ROUGHNESS_2 attribute
        /// </summary>
        public const string ATTRIBUTE_ROUGHNESS_2 = "ROUGHNESS_2";

        #endregion Constants

        #region Public

        /// <summary>
        /// Create a HydSection instance
        /// </summary>
        /// <param name="feature">A feature from an existing database</param>
        /// <exception cref="ItemAttributeException">If a mandatory attribute value is null</exception>
        public HydSection([NotNull] Feature feature)
            : base(feature)
        {

        }

        /// <summary>
        /// Obsolete with the error flag set, so any code that names this property fails to compile.
        /// It forwards to LeakageA110ID, which means both names read and write the same
        /// ID_LEAKAGE_A110 column.
        /// </summary>
        [Obsolete("Use LeakageA110ID instead", true)]
        [CLSCompliant(false)]
        public long? LeakageAID
        {
            // Passes null through untouched, so an empty column reads as null under either name.
            get { return LeakageA110ID; }
            set { LeakageA110ID = value; }
        }

        /// <summary>
        /// Obsolete with the error flag set, like LeakageAID; it forwards to IsA110Method and
        /// therefore shares the IS_A110_METHOD column.
        /// </summary>
        [Obsolete("Use IsA110Method instead", true)]
        [CLSCompliant(false)]
        public bool? IsAMethod
        {
            get { return IsA110Method; }
            set { IsA110Method = value; }
        }
        #endregion Public

        #region Feature Class Attributes

        /// <summary>
        /// Gets or sets CalculationLength. Optional, mappable, can be null
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CALCULATION_LENGTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CALCULATION_LENGTH)]
        public double? CalculationLength
        {
            // Reads the column on every call with no cached copy, so the result always matches the
            // feature's current attribute value.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CALCULATION_LENGTH);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CALCULATION_LENGTH);
                // A non-null value writes its underlying double, and null writes null to clear the
                // column, so setting null and then reading back yields null.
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
        /// Gets or sets ComputedNetFID. Optional, mappable, can be null
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_COMPUTED_NET)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_COMPUTED_NET)]
        public long? ComputedNetFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_COMPUTED_NET);
                // Same read-through pattern as CalculationLength, but the value is taken as a
                // nullable long because this column holds a key into WW_COMPUTED_NET.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_COMPUTED_NET);
                // ComputedNet reads this column, so changing it changes which parent that property
                // returns from the next read onward.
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
        /// Gets or sets SectionFID. Optional, mappable, can be null
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_SECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SECTION)]
        public long? SectionFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SECTION);
                // Holds the key that the Section property uses to look up its parent in
                // WW_SECTION.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SECTION);
                // Clearing this value to null makes Section return null without any lookup.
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
        /// Gets or sets HydObjectTypeID. Optional, mappable, can be null
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        public long? HydObjectTypeID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                // Stored and returned as a plain nullable long; nothing in this class checks it
                // against another table.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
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
        /// Gets or sets LeakageA110ID. Optional, mappable, can be null
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_LEAKAGE_A110)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_LEAKAGE_A110)]
        public long? LeakageA110ID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_LEAKAGE_A110);
                // This is the column that the obsolete LeakageAID also reads.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_LEAKAGE_A110);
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
        /// Gets or sets RoughnessMethodID. Optional, mappable, can be null
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_ROUGHNESS_METHOD)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ROUGHNESS_METHOD)]
        public long? RoughnessMethodID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ROUGHNESS_METHOD);
                // A nullable long ID; no code here ties it to Roughness1 or Roughness2, so those
                // values are set separately.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ROUGHNESS_METHOD);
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
        /// Gets or sets IsA110Method. Optional, mappable, can be null
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_A110_METHOD)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_A110_METHOD)]
        public bool? IsA110Method
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_A110_METHOD);
                // The flag is read as a nullable bool, so a column with no value gives null rather
                // than false, and callers must handle three states.
                return attribute.ValueNullableBool;

            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_A110_METHOD);
                if (value != null)
                {
                    // Writes the unwrapped bool; null clears the flag rather than setting it to
                    // false.
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }


        /// <summary>
        /// Gets or sets NameNumber. Mappable, cannot be null
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A database null comes back as String.Empty, so this getter never returns null
                // even though the property is marked CanBeNull.
                return attribute.IsDBNull ? String.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Both null and "" store String.Empty, so this setter never writes null. For
                // example, setting null and reading back gives "", while the numeric properties
                // above would give back null.
                if (!String.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets Narrative. Optional, mappable, can be null
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Same mapping as NameNumber: a database null reads as an empty string.
                return attribute.IsDBNull ? String.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Null and empty input both store String.Empty, so an emptied narrative stays an
                // empty string and is never null.
                if (!String.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets Roughness1. Optional, mappable, can be null
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ROUGHNESS_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ROUGHNESS_1)]
        public double? Roughness1
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ROUGHNESS_1);
                // Read-through nullable double, with the same null handling as CalculationLength.
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ROUGHNESS_1);
                // Null clears the column, and any other value, including 0, is stored as given.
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
        /// Gets or sets Roughness2. Optional, mappable, can be null
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ROUGHNESS_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ROUGHNESS_2)]
        public double? Roughness2
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ROUGHNESS_2);
                // Stored apart from Roughness1; nothing here relates the two or checks them
                // against RoughnessMethodID.
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ROUGHNESS_2);
                // Same write path as Roughness1: the unwrapped double is stored, or null clears
                // the column.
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
        /// Gets ComputedNet. 
        /// </summary>
        [ParentRelation("WW_COMPUTED_NET", "FID", "FID_COMPUTED_NET")]
        [CanBeNull]
        public ComputedNet ComputedNet
        {
            get
            {
                // A missing key returns null at once, without a query. When a key is present, Get
                // is called on every read because no field holds the loaded parent.
                if (ComputedNetFID == null)
                {
                    return null;
                }

                // Looks up the WW_COMPUTED_NET row whose FID equals ComputedNetFID through the
                // item's Connection.
                return Get<ComputedNet>(Connection, "WW_COMPUTED_NET", ComputedNetFID.Value);
            }
        }

        /// <summary>
        /// Gets Section. 
        /// </summary>
        [ParentRelation("WW_SECTION", "FID", "FID_SECTION")]
        [CanBeNull]
        public Section Section
        {
            get
            {
                // Like ComputedNet: a null SectionFID gives null, and otherwise each read calls
                // Get again with the current key.
                if (SectionFID == null)
                {
                    return null;
                }

                // Looks up the WW_SECTION row whose FID equals SectionFID.
                return Get<Section>(Connection, "WW_SECTION", SectionFID.Value);
            }
        }

        #endregion Feature Class Attributes

        #region Child and Parent Objects

        /// <summary>
        /// Starts null and is filled on the first read of ImportedFeatures; after that, the same
        /// collection instance is returned.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        /// <summary>
        /// Obtains the collection of ImportedFeatures that belongs to this HydSection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            get
            {
                if (collectionImportedFeatures == null)
                {
                    // In memory mode, an empty collection bound to the Connection is created and
                    // no query is run; otherwise the children are loaded from the database.
                    if (IsMemoryMode)
                    {
                        collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    }
                    else
                    {
                        // Loads the WW_IMPORTED_FEATURE rows whose FID_FEATURE equals this
                        // section's FID.
                        collectionImportedFeatures = Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
                    }
                }

                // Later reads return this cached instance, so any changes made to the collection
                // persist for as long as the field is not reset to null.
                return collectionImportedFeatures;
            }
        }

        /// <summary>
        /// Lazy cache for SingleDischargers, filled on first access in the same way as
        /// collectionImportedFeatures.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SingleDischarger> collectionSingleDischargers;

        /// <summary>
        /// Obtains the collection of SingleDischargers that belongs to this HydSection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SINGLE_DISCHARGER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SingleDischarger> SingleDischargers
        {
            get
            {
                if (collectionSingleDischargers == null)
                {
                    // Memory mode yields an empty collection and skips the query.
                    if (IsMemoryMode)
                    {
                        collectionSingleDischargers = new FeatureItemCollection<SingleDischarger>(Connection);
                    }
                    else
                    {
                        // Children are matched on the FID_HYD_FEATURE column, not FID_FEATURE as
                        // used for imported features.
                        collectionSingleDischargers = Get<SingleDischarger, FeatureItemCollection<SingleDischarger>>(Connection, "WW_SINGLE_DISCHARGER", "FID_HYD_FEATURE", FID);
                    }
                }

                return collectionSingleDischargers;
            }
        }

        /// <summary>
        /// Lazy cache for SubDrainAreas, filled on first access and reused afterwards.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;

        /// <summary>
        /// Obtains the collection of SubDrainAreas that belongs to this HydSection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            get
            {
                if (collectionSubDrainAreas == null)
                {
                    // Memory mode again creates an empty collection bound to the Connection.
                    if (IsMemoryMode)
                    {
                        collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                    }
                    else
                    {
                        // Loads the WW_SUB_DRAIN_AREA rows whose FID_HYD_FEATURE equals this FID.
                        collectionSubDrainAreas = Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_HYD_FEATURE", FID);
                    }
                }

                return collectionSubDrainAreas;
            }
        }

        #endregion Child and Parent Objects

        #region Protected methods

        /// <summary>
        /// Validates the given FeatureClass with the HydSection
        /// </summary>
        /// <param name="featureClass">The FeatureClass to compare with</param>
        /// <returns>A value indicating whether the given FeatureClass is valid for this feature item</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // An ordinal comparison is case sensitive, so a class named "ww_hyd_section" is
            // rejected.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Tests if a Feature is valid for being a HydSection instance
        /// </summary>
        /// <param name="feature">The Feature to validate</param>
        /// <returns>A boolean indicating whether the given feature is valid or not</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null argument is logged at debug level and gives false; it does not throw.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and feature class before the comparison, so every feature tested leaves
            // a debug trace whatever the result.
            logger.DebugFormat("Validate feature {0} fc: {1}",
                        feature.FID,
                        feature.FeatureClass);

            // Uses the same ordinal match as IsValidFeatureClass. Because it is static, callers
            // can check a feature before passing it to the constructor.
            return string.Equals(
                FEATURE_CLASS_NAME,
                feature.FeatureClass.Name,
                StringComparison.Ordinal);
        }

        #endregion Protected methods
    }
}
