/*
 * Wraps a feature row of the WW_IMPORTED_FEATURE class in a typed API. Its properties read and
 * write columns through Feature.Attributes.Get, using the constant names as keys. Database nulls
 * become null longs for numeric columns and empty strings for text columns. The relation
 * properties take one of the stored FIDs, most of them FID_FEATURE, and fetch a typed object from
 * a named wastewater table, returning null while that FID is unset. Conflict reports are loaded
 * once into a cached field, and two checks accept a feature only when its class name matches
 * exactly.
 */
using System;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Imported feature. Can be used to import features.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class ImportedFeature : FeatureItem
    {
        // Attribute and relation constants
        public const string FEATURE_CLASS_NAME = "WW_IMPORTED_FEATURE";
        /// <summary>
        /// These constants are the column names passed both to Feature.Attributes.Get at runtime
        /// and to the FeatureAttribute and AttributeValidationRule markers, so a renamed constant
        /// changes the column read and the rule key together.
        /// </summary>
        public const string ATTRIBUTE_DATA_MATCHING_STATE = "DATA_MATCHING_STATE";
        public const string ATTRIBUTE_F_CLASS_ID = "F_CLASS_ID";
        public const string ATTRIBUTE_F_CLASS_ID_PARENT = "F_CLASS_ID_PARENT";
        /// <summary>
        /// FID_FEATURE is the single key behind every typed relation property from AccBasin through
        /// Valve; each of those looks up this one value in its own table.
        /// </summary>
        public const string ATTRIBUTE_FID_FEATURE = "FID_FEATURE";
        /// <summary>
        /// This column and FID_IMPORT, FID_INSPECTION, FID_MASTERDATA_COLLECTION and
        /// FID_OPERATING_COLLECTION each back exactly one relation property, which returns null
        /// without a query while the column is null.
        /// </summary>
        public const string ATTRIBUTE_FID_HYDRAULIC_COLLECTION = "FID_HYDRAULIC_COLLECTION";
        public const string ATTRIBUTE_FID_IMPORT = "FID_IMPORT";
        public const string ATTRIBUTE_FID_INSPECTION = "FID_INSPECTION";
        public const string ATTRIBUTE_FID_MASTERDATA_COLLECTION = "FID_MASTERDATA_COLLECTION";
        /// <summary>
        /// FID_MATCHED and FID_MATCHED_PARENT are exposed only as plain nullable numbers; no
        /// relation property in this class resolves them to objects.
        /// </summary>
        public const string ATTRIBUTE_FID_MATCHED = "FID_MATCHED";
        public const string ATTRIBUTE_FID_MATCHED_PARENT = "FID_MATCHED_PARENT";
        public const string ATTRIBUTE_FID_OPERATING_COLLECTION = "FID_OPERATING_COLLECTION";
        /// <summary>
        /// FID_PARENT is likewise kept as a raw number, with F_CLASS_ID_PARENT stored beside it,
        /// and no lookup from either is made here.
        /// </summary>
        public const string ATTRIBUTE_FID_PARENT = "FID_PARENT";
        /// <summary>
        /// FROM_MANHOLE, MATCHING_ATTRIBUTE, RESOLVED_CONFLICTS and TO_MANHOLE are text columns;
        /// their getters return string.Empty in place of a database null.
        /// </summary>
        public const string ATTRIBUTE_FROM_MANHOLE = "FROM_MANHOLE";
        public const string ATTRIBUTE_MATCHING_ATTRIBUTE = "MATCHING_ATTRIBUTE";
        public const string ATTRIBUTE_RESOLVED_CONFLICTS = "RESOLVED_CONFLICTS";
        public const string ATTRIBUTE_TO_MANHOLE = "TO_MANHOLE";

        // Private fields
        [ClearFeatureCacheField]
        private FeatureItemCollection<ReportImportConflict> collectionReportImportConflicts;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="feature">Source feature</param>
        public ImportedFeature([NotNull] Feature feature) : base(feature) {}

        #region properties

        /// <summary>
        /// Get or set DataMatchingSate. 
        /// </summary>
        public DataMatchingState DataMatchingState
        {
            // A null column reads as NoMatchingDone, so a row never matched reads the same as one
            // explicitly set to that state. A stored number such as 3 is cast straight to the enum
            // without checking that a member with value 3 exists, so an unknown number comes back
            // as a raw enum value.
            get => DataMatchingStateValue.HasValue ? (DataMatchingState)DataMatchingStateValue : DataMatchingState.NoMatchingDone;
            // The setter always writes a non-null number, so once this property has been assigned,
            // the column can only be cleared again through DataMatchingStateValue = null.
            set => DataMatchingStateValue = (long) value;
        }

        /// <summary>
        /// Get or set DATA_MATCHING_STATE.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATA_MATCHING_STATE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATA_MATCHING_STATE)]
        public long? DataMatchingStateValue
        {
            get
            {
                // The attribute object is fetched from the feature on every access and nothing is
                // cached here, so a change made directly on Feature.Attributes shows up on the
                // next read.
                var attr = Feature.Attributes.Get(ATTRIBUTE_DATA_MATCHING_STATE);
                // ValueNullableLong keeps a database null as null instead of zero, which is what
                // lets DataMatchingState tell an unset column from a stored value.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DATA_MATCHING_STATE);
                // The branch keeps null and 0 apart: null clears the column, while 0 is written as
                // a real number and later reads back as 0.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Get or set F_CLASS_ID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_F_CLASS_ID), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_F_CLASS_ID)]
        public long? FClassId
        {
            get
            {
                // Same lookup-by-constant pattern as the other numeric accessors; the value is
                // only stored and returned, with no conversion to a feature class object.
                var attr = Feature.Attributes.Get(ATTRIBUTE_F_CLASS_ID);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_F_CLASS_ID);
                if (value.HasValue)
                {
                    // The unwrapped long is written, so the attribute never receives a boxed
                    // nullable.
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Get or set F_CLASS_ID_PARENT.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_F_CLASS_ID_PARENT), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_F_CLASS_ID_PARENT)]
        public long? FClassIdParent
        {
            get
            {
                // Holds a class id for the parent row as a plain number; nothing in this class
                // checks that it agrees with FID_PARENT.
                var attr = Feature.Attributes.Get(ATTRIBUTE_F_CLASS_ID_PARENT);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_F_CLASS_ID_PARENT);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Get or set FID_FEATURE.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_FEATURE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_FEATURE)]
        public long? FeatureFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
                // Every relation property from AccBasin to Valve calls this getter on each read,
                // so a null here makes all of them return null without touching the database.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
                if (value.HasValue)
                {
                    // Changing this value redirects the next read of every FID_FEATURE relation
                    // property, because none of them keep the object they fetched last time.
                    attr.Value = value.Value;
                }
                else
                {
                    // Clearing the FID makes all FID_FEATURE relation properties return null on
                    // their next read.
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Get or set FID_HYDRAULIC_COLLECTION.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_HYDRAULIC_COLLECTION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_HYDRAULIC_COLLECTION)]
        public long? HydraulicCollectionFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_HYDRAULIC_COLLECTION);
                // The HydraulicCollection property reads this value and casts it to long only
                // after its own null check.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_HYDRAULIC_COLLECTION);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Get or set FID_IMPORT.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_IMPORT), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_IMPORT)]
        public long? ImportFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_IMPORT);
                // The Import property resolves this FID against WW_IMPORT on each read; a null
                // here yields a null Import.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_IMPORT);
                if (value.HasValue)
                {
                    // Storing an FID does not check that a row with that FID exists in WW_IMPORT.
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Get or set FID_INSPECTION.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSPECTION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSPECTION)]
        public long? InspectionFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION);
                // Resolved by the Inspection property against WW_INSPECTION; null means no
                // inspection object is returned.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Get or set FID_MASTERDATA_COLLECTION.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MASTERDATA_COLLECTION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MASTERDATA_COLLECTION)]
        public long? MasterdataCollectionFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MASTERDATA_COLLECTION);
                // Resolved by the MasterdataCollection property against WW_MASTERDATA_COLLECTION
                // on every read.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MASTERDATA_COLLECTION);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Get or set FID_MATCHED.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MATCHED), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MATCHED)]
        public long? MatchedFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MATCHED);
                // Read and written as a raw number only; nothing in this class follows it to
                // another row.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MATCHED);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Get or set FID_MATCHED_PARENT.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MATCHED_PARENT), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MATCHED_PARENT)]
        public long? MatchedParentFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MATCHED_PARENT);
                // Kept alongside MatchedFID as a plain value; no relation property uses it.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MATCHED_PARENT);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Get or set FID_OPERATING_COLLECTION.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OPERATING_COLLECTION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATING_COLLECTION)]
        public long? OperatingCollectionFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATING_COLLECTION);
                // Resolved by the OperatingCollection property against WW_OPERATING_COLLECTION; a
                // null FID short-circuits to a null result.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATING_COLLECTION);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Get or set FID_PARENT.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_PARENT), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_PARENT)]
        public long? ParentFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_PARENT);
                // A raw parent FID with no matching relation property here, so any lookup from it
                // has to be done by the caller.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_PARENT);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Get or set FROM_MANHOLE.<br/>
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_FROM_MANHOLE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FROM_MANHOLE)]
        public string FromManhole
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FROM_MANHOLE);
                // A database null comes back as string.Empty, so readers of this property get an
                // empty string rather than null.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FROM_MANHOLE);
                // Null and empty input are folded together and both write string.Empty, so after a
                // round trip a caller cannot tell which one was passed. A whitespace value such as
                // " " is not empty and is written unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Get or set MATCHING_ATTRIBUTE.<br/>
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_MATCHING_ATTRIBUTE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MATCHING_ATTRIBUTE)]
        public string MatchingAttribute
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MATCHING_ATTRIBUTE);
                // Example: assigning null and then reading gives "", and so does reading a row
                // whose column was never set.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MATCHING_ATTRIBUTE);
                // Same folding rule as FromManhole: only a non-empty string is stored as given.
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Get or set RESOLVED_CONFLICTS.<br/>
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_RESOLVED_CONFLICTS), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_RESOLVED_CONFLICTS)]
        public string ResolvedConflicts
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_RESOLVED_CONFLICTS);
                // The value is returned as a single string; any structure inside it is not parsed
                // in this class.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_RESOLVED_CONFLICTS);
                // An empty assignment writes string.Empty instead of null, so this setter never
                // passes null to the attribute.
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Get or set TO_MANHOLE.<br/>
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_TO_MANHOLE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_TO_MANHOLE)]
        public string ToManhole
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_TO_MANHOLE);
                // Uses the same null-to-empty mapping as FromManhole, so "" is returned for both a
                // null column and a stored empty string.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_TO_MANHOLE);
                // As with the other text setters, null input is turned into string.Empty before it
                // is stored.
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Get AccBasin object (WW_ACC_BASIN).
        /// </summary>
        [CanBeNull, ParentRelation("WW_ACC_BASIN", "FID", "FID_FEATURE")]
        public AccumulationBasin AccBasin
            => FeatureFID == null ? null : UtilityFeatureItem.Get<AccumulationBasin>(Connection, "WW_ACC_BASIN", (long)FeatureFID!);

        /// <summary>
        /// Get Basin object (WW_BASIN).
        /// </summary>
        [CanBeNull, ParentRelation("WW_BASIN", "FID", "FID_FEATURE")]
        public Basin Basin
            => FeatureFID == null ? null : UtilityFeatureItem.Get<Basin>(Connection, "WW_BASIN", (long)FeatureFID!);

        /// <summary>
        /// Get CoalescenceSep object (WW_COALESCENCE_SEP).
        /// </summary>
        [CanBeNull, ParentRelation("WW_COALESCENCE_SEP", "FID", "FID_FEATURE")]
        public CoalescenceSep CoalescenceSep
            => FeatureFID == null ? null : UtilityFeatureItem.Get<CoalescenceSep>(Connection, "WW_COALESCENCE_SEP", (long)FeatureFID!);

        /// <summary>
        /// Get Discharge object (WW_DISCHARGE).
        /// </summary>
        [CanBeNull, ParentRelation("WW_DISCHARGE", "FID", "FID_FEATURE")]
        public Discharge Discharge
            => FeatureFID == null ? null : UtilityFeatureItem.Get<Discharge>(Connection, "WW_DISCHARGE", (long)FeatureFID!);

        /// <summary>
        /// Get DisposalTank object (WW_DISPOSAL_TANK).
        /// </summary>
        [CanBeNull, ParentRelation("WW_DISPOSAL_TANK", "FID", "FID_FEATURE")]
        public DisposalTank DisposalTank
            => FeatureFID == null ? null : UtilityFeatureItem.Get<DisposalTank>(Connection, "WW_DISPOSAL_TANK", (long)FeatureFID!);

        /// <summary>
        /// Get EmulsionSplit object (WW_EMULSION_SPLIT).
        /// </summary>
        [CanBeNull, ParentRelation("WW_EMULSION_SPLIT", "FID", "FID_FEATURE")]
        public EmulsionSplit EmulsionSplit
            => FeatureFID == null ? null : UtilityFeatureItem.Get<EmulsionSplit>(Connection, "WW_EMULSION_SPLIT", (long)FeatureFID!);

        /// <summary>
        /// Get Fitting object (WW_FITTING).
        /// </summary>
        [CanBeNull, ParentRelation("WW_FITTING", "FID", "FID_FEATURE")]
        public Fitting Fitting
            => FeatureFID == null ? null : UtilityFeatureItem.Get<Fitting>(Connection, "WW_FITTING", (long)FeatureFID!);

        /// <summary>
        /// Get FrenchDrains object (WW_FRENCH_DRAINS).
        /// </summary>
        [CanBeNull, ParentRelation("WW_FRENCH_DRAINS", "FID", "FID_FEATURE")]
        public FrenchDrains FrenchDrains
            => FeatureFID == null ? null : UtilityFeatureItem.Get<FrenchDrains>(Connection, "WW_FRENCH_DRAINS", (long)FeatureFID!);

        /// <summary>
        /// Get GreaseTrap object (WW_GREASE_TRAP).
        /// </summary>
        [CanBeNull, ParentRelation("WW_GREASE_TRAP", "FID", "FID_FEATURE")]
        public GreaseTrap GreaseTrap
            => FeatureFID == null ? null : UtilityFeatureItem.Get<GreaseTrap>(Connection, "WW_GREASE_TRAP", (long)FeatureFID!);

        /// <summary>
        /// Get GritChamber object (WW_GRIT_CHAMBER).
        /// </summary>
        [CanBeNull, ParentRelation("WW_GRIT_CHAMBER", "FID", "FID_FEATURE")]
        public GritChamber GritChamber
            => FeatureFID == null ? null : UtilityFeatureItem.Get<GritChamber>(Connection, "WW_GRIT_CHAMBER", (long)FeatureFID!);

        /// <summary>
        /// Get HydDischarge object (WW_HYD_DISCHARGE).
        /// </summary>
        [CanBeNull, ParentRelation("WW_HYD_DISCHARGE", "FID", "FID_FEATURE")]
        public HydDischarge HydDischarge
            => FeatureFID == null ? null : Get<HydDischarge>(Connection, "WW_HYD_DISCHARGE", (long)FeatureFID!);

        /// <summary>
        /// Get HydFreeOutfall object (WW_HYD_FREE_OUTFALL).
        /// </summary>
        [CanBeNull, ParentRelation("WW_HYD_FREE_OUTFALL", "FID", "FID_FEATURE")]
        public HydFreeOutfall HydFreeOutfall
            => FeatureFID == null ? null : Get<HydFreeOutfall>(Connection, "WW_HYD_FREE_OUTFALL", (long)FeatureFID!);

        /// <summary>
        /// Get HydManhole object (WW_HYD_MANHOLE).
        /// </summary>
        [CanBeNull, ParentRelation("WW_HYD_MANHOLE", "FID", "FID_FEATURE")]
        public HydManhole HydManhole
            => FeatureFID == null ? null : Get<HydManhole>(Connection, "WW_HYD_MANHOLE", (long)FeatureFID!);

        /// <summary>
        /// Get HydOutfall object (WW_HYD_OUTFALL).
        /// </summary>
        [CanBeNull, ParentRelation("WW_HYD_OUTFALL", "FID", "FID_FEATURE")]
        public HydOutfall HydOutfall
            => FeatureFID == null ? null : Get<HydOutfall>(Connection, "WW_HYD_OUTFALL", (long)FeatureFID!);

        /// <summary>
        /// Get HydPump object (WW_HYD_PUMP).
        /// </summary>
        [CanBeNull, ParentRelation("WW_HYD_PUMP", "FID", "FID_FEATURE")]
        public HydPump HydPump
            => FeatureFID == null ? null : Get<HydPump>(Connection, "WW_HYD_PUMP", (long)FeatureFID!);

        /// <summary>
        /// Get HydSection object (WW_HYD_SECTION).
        /// </summary>
        [CanBeNull, ParentRelation("WW_HYD_SECTION", "FID", "FID_FEATURE")]
        public HydSection HydSection
            => FeatureFID == null ? null : Get<HydSection>(Connection, "WW_HYD_SECTION", (long)FeatureFID!);

        /// <summary>
        /// Get HydStorageSite object (WW_HYD_STORAGE_SITE).
        /// </summary>
        [CanBeNull, ParentRelation("WW_HYD_STORAGE_SITE", "FID", "FID_FEATURE")]
        public HydStorageSite HydStorageSite
            => FeatureFID == null ? null : Get<HydStorageSite>(Connection, "WW_HYD_STORAGE_SITE", (long)FeatureFID!);

        /// <summary>
        /// Get HydValve object (WW_HYD_VALVE).
        /// </summary>
        [CanBeNull, ParentRelation("WW_HYD_VALVE", "FID", "FID_FEATURE")]
        public HydValve HydValve
            => FeatureFID == null ? null : Get<HydValve>(Connection, "WW_HYD_VALVE", (long)FeatureFID!);

        /// <summary>
        /// Get Manhole object (WW_MANHOLE).
        /// </summary>
        [CanBeNull, ParentRelation("WW_MANHOLE", "FID", "FID_FEATURE")]
        public Manhole Manhole
            => FeatureFID == null ? null : UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", (long)FeatureFID!);

        /// <summary>
        /// Get MeasuringStation object (WW_MEASURING_STATION).
        /// </summary>
        [CanBeNull, ParentRelation("WW_MEASURING_STATION", "FID", "FID_FEATURE")]
        public MeasuringStation MeasuringStation
            => FeatureFID == null ? null : Get<MeasuringStation>(Connection, "WW_MEASURING_STATION", (long)FeatureFID!);

        /// <summary>
        /// Get MiscPlant object (WW_MISC_PLANT).
        /// </summary>
        [CanBeNull, ParentRelation("WW_MISC_PLANT", "FID", "FID_FEATURE")]
        public MiscPlant MiscPlant
            => FeatureFID == null ? null : UtilityFeatureItem.Get<MiscPlant>(Connection, "WW_MISC_PLANT", (long)FeatureFID!);

        /// <summary>
        /// Get Neutralizer object (WW_NEUTRALIZER).
        /// </summary>
        [CanBeNull, ParentRelation("WW_NEUTRALIZER", "FID", "FID_FEATURE")]
        public Neutralizer Neutralizer
            => FeatureFID == null ? null : UtilityFeatureItem.Get<Neutralizer>(Connection, "WW_NEUTRALIZER", (long)FeatureFID!);

        /// <summary>
        /// Get OilWaterSep object (WW_OIL_WATER_SEP).
        /// </summary>
        [CanBeNull, ParentRelation("WW_OIL_WATER_SEP", "FID", "FID_FEATURE")]
        public OilWaterSep OilWaterSep
            => FeatureFID == null ? null : UtilityFeatureItem.Get<OilWaterSep>(Connection, "WW_OIL_WATER_SEP", (long)FeatureFID!);

        /// <summary>
        /// Get Outerfield object (WW_OUTERFIELD).
        /// </summary>
        [CanBeNull, ParentRelation("WW_OUTERFIELD", "FID", "FID_FEATURE")]
        public Outerfield Outerfield
            => FeatureFID == null ? null : Get<Outerfield>(Connection, "WW_OUTERFIELD", (long)FeatureFID!);

        /// <summary>
        /// Get Outfall object (WW_OUTFALL).
        /// </summary>
        [CanBeNull, ParentRelation("WW_OUTFALL", "FID", "FID_FEATURE")]
        public Outfall Outfall
            => FeatureFID == null ? null : UtilityFeatureItem.Get<Outfall>(Connection, "WW_OUTFALL", (long)FeatureFID!);

        /// <summary>
        /// Get Pump object (WW_PUMP).
        /// </summary>
        [CanBeNull, ParentRelation("WW_PUMP", "FID", "FID_FEATURE")]
        public Pump Pump
            => FeatureFID == null ? null : UtilityFeatureItem.Get<Pump>(Connection, "WW_PUMP", (long)FeatureFID!);

        /// <summary>
        /// Get Restrictor object (WW_RESTRICTOR).
        /// </summary>
        [CanBeNull, ParentRelation("WW_RESTRICTOR", "FID", "FID_FEATURE")]
        public Restrictor Restrictor
            => FeatureFID == null ? null : UtilityFeatureItem.Get<Restrictor>(Connection, "WW_RESTRICTOR", (long)FeatureFID!);

        /// <summary>
        /// Get Screen object (WW_SCREEN).
        /// </summary>
        [CanBeNull, ParentRelation("WW_SCREEN", "FID", "FID_FEATURE")]
        public Screen Screen
            => FeatureFID == null ? null : UtilityFeatureItem.Get<Screen>(Connection, "WW_SCREEN", (long)FeatureFID!);

        /// <summary>
        /// Get Section object (WW_SECTION).
        /// </summary>
        [CanBeNull, ParentRelation("WW_SECTION", "FID", "FID_FEATURE")]
        public Section Section
            => FeatureFID == null ? null : SoftSplitUtilityLineFeatureItem.Get<Section>(Connection, "WW_SECTION", (long)FeatureFID!);

        /// <summary>
        /// Get Site object (WW_SITE).
        /// </summary>
        [CanBeNull, ParentRelation("WW_SITE", "FID", "FID_FEATURE")]
        public WWSite Site
            => FeatureFID == null ? null : Get<WWSite>(Connection, "WW_SITE", (long)FeatureFID!);

        /// <summary>
        /// Get SoilCharacteristic object (WW_SOIL_CHARACTERISTIC).
        /// </summary>
        [CanBeNull, ParentRelation("WW_SOIL_CHARACTERISTIC", "FID", "FID_FEATURE")]
        public SoilCharacteristic SoilCharacteristic
            => FeatureFID == null ? null : Get<SoilCharacteristic>(Connection, "WW_SOIL_CHARACTERISTIC", (long)FeatureFID!);

        /// <summary>
        /// Get Starch object (WW_STARCH).
        /// </summary>
        [CanBeNull, ParentRelation("WW_STARCH", "FID", "FID_FEATURE")]
        public Starch Starch
            => FeatureFID == null ? null : UtilityFeatureItem.Get<Starch>(Connection, "WW_STARCH", (long)FeatureFID!);

        /// <summary>
        /// Get Strainer object (WW_STRAINER).
        /// </summary>
        [CanBeNull, ParentRelation("WW_STRAINER", "FID", "FID_FEATURE")]
        public Strainer Strainer
            => FeatureFID == null ? null : UtilityFeatureItem.Get<Strainer>(Connection, "WW_STRAINER", (long)FeatureFID!);

        /// <summary>
        /// Get SubDrainArea object (WW_SUB_DRAIN_AREA).
        /// </summary>
        [CanBeNull, ParentRelation("WW_SUB_DRAIN_AREA", "FID", "FID_FEATURE")]
        public SubDrainArea SubDrainArea
            => FeatureFID == null ? null : Get<SubDrainArea>(Connection, "WW_SUB_DRAIN_AREA", (long)FeatureFID!);

        /// <summary>
        /// Get TreatmentPlant object (WW_TREATMENT_PLANT).
        /// </summary>
        [CanBeNull, ParentRelation("WW_TREATMENT_PLANT", "FID", "FID_FEATURE")]
        public TreatmentPlant TreatmentPlant
            => FeatureFID == null ? null : UtilityFeatureItem.Get<TreatmentPlant>(Connection, "WW_TREATMENT_PLANT", (long)FeatureFID!);

        /// <summary>
        /// Get Valve object (WW_VALVE).
        /// </summary>
        [CanBeNull, ParentRelation("WW_VALVE", "FID", "FID_FEATURE")]
        public Valve Valve
            => FeatureFID == null ? null : UtilityFeatureItem.Get<Valve>(Connection, "WW_VALVE", (long)FeatureFID!);

        /// <summary>
        /// Get HydraulicCollection object (WW_HYDRAULIC_COLLECTION).
        /// </summary>
        [CanBeNull, ParentRelation("WW_HYDRAULIC_COLLECTION", "FID", "FID_HYDRAULIC_COLLECTION")]
        public HydraulicData HydraulicCollection
            => HydraulicCollectionFID == null ? null : Get<HydraulicData>(Connection, "WW_HYDRAULIC_COLLECTION", (long)HydraulicCollectionFID!);

        /// <summary>
        /// Get Import object (WW_IMPORT).
        /// </summary>
        [CanBeNull, ParentRelation("WW_IMPORT", "FID", "FID_IMPORT")]
        public Import Import
            => ImportFID == null ? null : Get<Import>(Connection, "WW_IMPORT", (long)ImportFID!);

        /// <summary>
        /// Get Inspection object (WW_INSPECTION).
        /// </summary>
        [CanBeNull, ParentRelation("WW_INSPECTION", "FID", "FID_INSPECTION")]
        public Inspection Inspection
            => InspectionFID == null ? null : Get<Inspection>(Connection, "WW_INSPECTION", (long)InspectionFID!);

        /// <summary>
        /// Get MasterdataCollection object (WW_MASTERDATA_COLLECTION).
        /// </summary>
        [CanBeNull, ParentRelation("WW_MASTERDATA_COLLECTION", "FID", "FID_MASTERDATA_COLLECTION")]
        public MasterData MasterdataCollection
            => MasterdataCollectionFID == null ? null : Get<MasterData>(Connection, "WW_MASTERDATA_COLLECTION", (long)MasterdataCollectionFID!);

        /// <summary>
        /// Get OperatingCollection object (WW_OPERATING_COLLECTION).
        /// </summary>
        [CanBeNull, ParentRelation("WW_OPERATING_COLLECTION", "FID", "FID_OPERATING_COLLECTION")]
        public OperationData OperatingCollection
            => OperatingCollectionFID == null ? null : Get<OperationData>(Connection, "WW_OPERATING_COLLECTION", (long)OperatingCollectionFID!);

        /// <summary>
        /// Get child object collection (WW_REPORT_IMPORT_CONFLICT).
        /// </summary>
        [NotNull, ChildRelation("WW_REPORT_IMPORT_CONFLICT", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ReportImportConflict> ReportImportConflicts
        {
            get
            {
                // The collection is built only on the first read. Later reads return the same
                // object until the field is reset, and the field carries the
                // ClearFeatureCacheField marker.
                if (collectionReportImportConflicts == null)
                {
                    // In memory mode no query is made: the feature starts with an empty collection
                    // on the same connection, and only items added to it afterwards are reported.
                    if (IsMemoryMode)
                    {
                        collectionReportImportConflicts = new FeatureItemCollection<ReportImportConflict>(Connection);
                    }
                    else
                    {
                        // Otherwise the rows of WW_REPORT_IMPORT_CONFLICT whose
                        // FID_IMPORTED_FEATURE equals this feature's FID are loaded into the typed
                        // collection.
                        collectionReportImportConflicts = Get<ReportImportConflict, FeatureItemCollection<ReportImportConflict>>(Connection, "WW_REPORT_IMPORT_CONFLICT", "FID_IMPORTED_FEATURE", FID);
                    }
                }
                // Both branches assign the field before it is returned, which is what keeps the
                // NotNull promise on this property.
                return collectionReportImportConflicts;
            }
        }
    #endregion properties

        /// <summary>
        /// Check if feature can be used in the API.
        /// </summary>
        /// <param name="featureClass">Feature type</param>
        /// <returns>Return true if feature can be used in the API</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The comparison is ordinal, so it is exact and case sensitive; a class named
            // "ww_imported_feature" is rejected.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// A static logger shared by all instances; in this class it is used only by
        /// IsValidFeature.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(ImportedFeature));
        /// <summary>
        /// Check if row is a valid feature.
        /// </summary>
        /// <param name="feature">Feature to check for valid class</param>
        /// <returns>Return true if feature can be used in the API</returns>
        public static bool IsValidFeature(Feature feature)
        {
            if (feature == null)
            {
                // A null argument is logged at debug level and answered with false instead of an
                // exception.
                logger.Debug("argument is null");
                return false;
            }
            // The log line is written before the class check, so rejected features also appear in
            // debug output along with their FID and class.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Applies the same ordinal name rule as IsValidFeatureClass, but is static, so a raw
            // Feature can be checked without constructing an ImportedFeature.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
