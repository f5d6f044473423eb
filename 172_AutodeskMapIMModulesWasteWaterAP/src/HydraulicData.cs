/*
 * Wraps a WW_HYDRAULIC_COLLECTION feature. Three text columns, an import key and six nullable flag
 * columns map one-to-one onto its attributes and are read or written on every access with no
 * caching. The import key resolves to a parent Import. Six child collections (calculations,
 * computed nets, imported features, loads, procedures and sub drain areas) are each found by their
 * ATTRIBUTE_FID_HYDRAULIC_COLLECTION column equalling this feature's FID. Each collection is
 * created on first read and held in its own field, and in memory mode it starts empty instead of
 * being queried. Exact ordinal class-name checks, on the instance and static, decide which
 * features the wrapper accepts.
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
    public class HydraulicData : FeatureItem
    {
        /// <summary>
        /// Shared by every instance; only IsValidFeature logs through it, at debug level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(HydraulicData));

        /// <summary>
        /// The stored class name differs from the C# type name. Lookups, attribute bindings and
        /// both checks all use this string, so it must match the stored name exactly.
        /// </summary>
        public const String FEATURE_CLASS_NAME = "WW_HYDRAULIC_COLLECTION";
        public const String ATTRIBUTE_DESCRIPTION = "DESCRIPTION";
        public const String ATTRIBUTE_FID_IMPORT = "FID_IMPORT";
        public const String ATTRIBUTE_IS_CALCULATION = "IS_CALCULATION";
        public const String ATTRIBUTE_IS_COMPUTERNETWORK = "IS_COMPUTERNETWORK";
        /// <summary>
        /// The IsDisctrict property binds to whatever this string holds. The string must equal the
        /// stored column name character for character.
        /// </summary>
        public const String ATTRIBUTE_IS_DISCTRICT = "IS_DISCTRICT";
        public const String ATTRIBUTE_IS_DRAIN_AREA = "IS_DRAIN_AREA";
        public const String ATTRIBUTE_IS_LOAD = "IS_LOAD";
        public const String ATTRIBUTE_IS_PROCEDURE = "IS_PROCEDURE";
        public const String ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const String ATTRIBUTE_NARRATIVE = "NARRATIVE";

        public HydraulicData([NotNull] Feature feature) : base(feature)
        {
        }

        #region fields

        /// <summary>
        /// Reads through IsDBNull: a DB null comes back as String.Empty rather than null. Callers
        /// cannot tell an unset column from one holding an empty string.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_DESCRIPTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DESCRIPTION)]
        public String Description
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DESCRIPTION);
                if (attribute.IsDBNull)
                    return String.Empty;
                return attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DESCRIPTION);
                // Null and "" are both written as String.Empty, so this setter never writes null.
                // For example, Description = null stores "".
                if (!String.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>
        /// Key of the parent Import. While it is null, the Import property returns null without a
        /// query.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_IMPORT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_IMPORT)]
        public Int64? ImportFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_IMPORT);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_IMPORT);
                // Writes null for a null input, so the key can be cleared.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// The first of six nullable flag columns. Each setter writes true, false or null as given,
        /// and null clears the column.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_CALCULATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_CALCULATION)]
        public Boolean? IsCalculation
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_CALCULATION);
                return attribute.ValueNullableBool;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_CALCULATION);
                // The bool is written through its value only when present. This keeps null
                // distinct from false.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_IS_COMPUTERNETWORK)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_COMPUTERNETWORK)]
        public Boolean? IsComputernetwork
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_COMPUTERNETWORK);
                return attribute.ValueNullableBool;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_COMPUTERNETWORK);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Renaming this property changes the public surface but not the column, which comes only
        /// from ATTRIBUTE_IS_DISCTRICT.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_DISCTRICT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_DISCTRICT)]
        public Boolean? IsDisctrict
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_DISCTRICT);
                return attribute.ValueNullableBool;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_DISCTRICT);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_IS_DRAIN_AREA)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_DRAIN_AREA)]
        public Boolean? IsDrainArea
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_DRAIN_AREA);
                return attribute.ValueNullableBool;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_DRAIN_AREA);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_IS_LOAD)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_LOAD)]
        public Boolean? IsLoad
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_LOAD);
                return attribute.ValueNullableBool;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_LOAD);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_IS_PROCEDURE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_PROCEDURE)]
        public Boolean? IsProcedure
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_PROCEDURE);
                return attribute.ValueNullableBool;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_PROCEDURE);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Reads DB null as String.Empty, in the same way as Description.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public String NameNumber
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                if (attribute.IsDBNull)
                    return String.Empty;
                return attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null or empty input is stored as String.Empty, never as null.
                if (!String.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>
        /// A DB null reads back as String.Empty, so callers get a string even when the column is
        /// unset.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public String Narrative
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (attribute.IsDBNull)
                    return String.Empty;
                return attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Both null and "" become String.Empty, in the same way as the other two text
                // setters.
                if (!String.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }
        #endregion

        #region relations

        /// <summary>
        /// Cache behind Calculations. It stays null until the first read and carries the
        /// ClearFeatureCacheField tag, as does each collection field below.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Calculation> collectionCalculations;

        [NotNull]
        [ChildRelation(Calculation.FEATURE_CLASS_NAME, ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
        public FeatureItemCollection<Calculation> Calculations
        {
            get
            {
                // The collection is built only once. Later reads return this same object until the
                // field is set back to null.
                if (collectionCalculations == null)
                {
                    // In memory mode the collection starts empty on Connection with no query.
                    // Otherwise Calculation rows whose ATTRIBUTE_FID_HYDRAULIC_COLLECTION equals
                    // this FID are loaded.
                    if (IsMemoryMode)
                        collectionCalculations = new FeatureItemCollection<Calculation>(Connection);
                    else
                        collectionCalculations = Get<Calculation, FeatureItemCollection<Calculation>>(
                          Connection, Calculation.FEATURE_CLASS_NAME,
                          Calculation.ATTRIBUTE_FID_HYDRAULIC_COLLECTION, FID);
                }

                // Returns the cached instance, so changes made to it stay visible to later reads
                // on this wrapper.
                return collectionCalculations;
            }
        }
        /// <summary>
        /// Cache behind ComputedNets, filled on first read.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ComputedNet> collectionComputedNets;

        [NotNull]
        [ChildRelation(ComputedNet.FEATURE_CLASS_NAME, ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
        public FeatureItemCollection<ComputedNet> ComputedNets
        {
            get
            {
                if (collectionComputedNets == null)
                {
                    // Memory mode yields an empty collection. A stored feature loads ComputedNet
                    // rows keyed by ATTRIBUTE_FID_HYDRAULIC_COLLECTION.
                    if (IsMemoryMode)
                        collectionComputedNets = new FeatureItemCollection<ComputedNet>(Connection);
                    else
                        collectionComputedNets = Get<ComputedNet, FeatureItemCollection<ComputedNet>>(
                          Connection, ComputedNet.FEATURE_CLASS_NAME,
                          ComputedNet.ATTRIBUTE_FID_HYDRAULIC_COLLECTION, FID);
                }

                return collectionComputedNets;
            }
        }

        /// <summary>
        /// Parent side of ImportFID. It is not cached, so each read runs a fresh lookup when the
        /// key is set.
        /// </summary>
        [CanBeNull]
        [ParentRelation(Import.FEATURE_CLASS_NAME, Import.ATTRIBUTE_FID, ATTRIBUTE_FID_IMPORT)]
        public Import Import
        {
            get
            {
                // No key returns null before Connection is used.
                if (!ImportFID.HasValue)
                    return null;
                // Looks the Import up by its class name and this feature's ImportFID value.
                return Get<Import>(Connection, Import.FEATURE_CLASS_NAME, ImportFID.Value);
            }
        }
        /// <summary>
        /// Cache behind ImportedFeatures.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        [NotNull]
        [ChildRelation(ImportedFeature.FEATURE_CLASS_NAME, ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            get
            {
                if (collectionImportedFeatures == null)
                {
                    // Either an empty in-memory collection or the ImportedFeature rows whose
                    // ATTRIBUTE_FID_HYDRAULIC_COLLECTION equals this FID.
                    if (IsMemoryMode)
                        collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    else
                        collectionImportedFeatures = Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(
                          Connection, ImportedFeature.FEATURE_CLASS_NAME,
                          ImportedFeature.ATTRIBUTE_FID_HYDRAULIC_COLLECTION, FID);
                }

                return collectionImportedFeatures;
            }
        }
        /// <summary>
        /// Cache behind Loads.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Load> collectionLoads;

        [NotNull]
        [ChildRelation(Load.FEATURE_CLASS_NAME, ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
        public FeatureItemCollection<Load> Loads
        {
            get
            {
                if (collectionLoads == null)
                {
                    // Same two paths as the other children: empty in memory mode, otherwise Load
                    // rows filtered by ATTRIBUTE_FID_HYDRAULIC_COLLECTION.
                    if (IsMemoryMode)
                        collectionLoads = new FeatureItemCollection<Load>(Connection);
                    else
                        collectionLoads = Get<Load, FeatureItemCollection<Load>>(
                          Connection, Load.FEATURE_CLASS_NAME,
                          Load.ATTRIBUTE_FID_HYDRAULIC_COLLECTION, FID);
                }

                return collectionLoads;
            }
        }
        /// <summary>
        /// Cache behind Procedures.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Procedure> collectionProcedures;

        [NotNull]
        [ChildRelation(Procedure.FEATURE_CLASS_NAME, ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
        public FeatureItemCollection<Procedure> Procedures
        {
            get
            {
                if (collectionProcedures == null)
                {
                    // Procedure children are matched on their ATTRIBUTE_FID_HYDRAULIC_COLLECTION
                    // column unless memory mode is on.
                    if (IsMemoryMode)
                        collectionProcedures = new FeatureItemCollection<Procedure>(Connection);
                    else
                        collectionProcedures = Get<Procedure, FeatureItemCollection<Procedure>>(
                          Connection, Procedure.FEATURE_CLASS_NAME,
                          Procedure.ATTRIBUTE_FID_HYDRAULIC_COLLECTION, FID);
                }

                return collectionProcedures;
            }
        }
        /// <summary>
        /// Cache behind SubDrainAreas for this parent. It is separate from the sub drain area cache
        /// in HydRestrCharLine.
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
                    // Filters SubDrainArea on ATTRIBUTE_FID_HYDRAULIC_COLLECTION, not on the
                    // ATTRIBUTE_FID_HYD_FEATURE column that HydRestrCharLine uses.
                    if (IsMemoryMode)
                        collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                    else
                        collectionSubDrainAreas = Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(
                          Connection, SubDrainArea.FEATURE_CLASS_NAME,
                          SubDrainArea.ATTRIBUTE_FID_HYDRAULIC_COLLECTION, FID);
                }

                return collectionSubDrainAreas;
            }
        }
        #endregion

        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Case-sensitive ordinal match: "ww_hydraulic_collection" would be rejected.
            return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        public static bool IsValidFeature(Feature feature)
        {
            // Null input returns false with a debug message instead of throwing.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and feature class at debug level before the comparison.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // Applies the same exact-name rule as IsValidFeatureClass, and is callable without
            // building a wrapper.
            return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
