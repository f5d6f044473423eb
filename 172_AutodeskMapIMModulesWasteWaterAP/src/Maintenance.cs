/*
 * Wraps a single feature row of the WW_MAINTENANCE feature class in typed properties, so callers
 * read and write its columns by property instead of by column name. Each attribute property looks
 * up its column through Feature.Attributes.Get on every access; nothing is cached in this class.
 * Nullable numbers and dates are written as null when empty, while text columns are written as an
 * empty string. The relationship getters all reuse the FID_FEATURE value to look up a parent item
 * in one of many feature class tables. IsValidFeature lets a caller check a Feature's class name
 * before constructing the wrapper, and IsValidFeatureClass overrides the base check with the same
 * ordinal name comparison.
 */
using System;

using JetBrains.Annotations;

using log4net;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Type-safe class which unifies access to items generated from the map
    /// </summary>
    [FeatureItem("WW_MAINTENANCE")]
    public class Maintenance : FeatureItem
    {
         
        /// <summary>
        /// The Feature Class Name
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_MAINTENANCE";
        /// <summary>
        /// FID_FEATURE
        /// </summary>
        public const string ATTRIBUTE_FID_FEATURE = "FID_FEATURE";
        /// <summary>
        /// ID_MAINTENANCE_TYPE
        /// </summary>
        public const string ATTRIBUTE_ID_MAINTENANCE_TYPE = "ID_MAINTENANCE_TYPE";
        /// <summary>
        /// MAINTENANCE_DATE
        /// </summary>
        public const string ATTRIBUTE_MAINTENANCE_DATE = "MAINTENANCE_DATE";
        /// <summary>
        /// MAINTENANCE_NEXT_DATE
        /// </summary>
        public const string ATTRIBUTE_MAINTENANCE_NEXT_DATE = "MAINTENANCE_NEXT_DATE";
        /// <summary>
        /// MAINTENANCE_PERIOD
        /// </summary>
        public const string ATTRIBUTE_MAINTENANCE_PERIOD = "MAINTENANCE_PERIOD";
        /// <summary>
        /// NAME_NUMBER
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        /// <summary>
        /// NARRATIVE
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        /// <summary>
        /// USER_FLAG
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// Static and shared by every instance; in this class only IsValidFeature writes to it, at
        /// debug level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Maintenance));
        
        /// <summary>
        /// Hands the feature straight to the base type; NotNull is only an annotation for tooling
        /// and adds no runtime null check here.
        /// </summary>
        public Maintenance([NotNull] Feature feature)
            : base(feature)
        {
        }

        #region Attributes
        /// <summary>
        /// FID_FEATURE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_FEATURE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_FEATURE)]
        public long? FeatureFID
        {
            // Reads the column fresh on each call, so a value written through the setter, or by
            // other code on the same Feature, is seen at once.
            get
            {
                // The attribute is fetched by column name, so renaming the column in the data
                // model without changing ATTRIBUTE_FID_FEATURE breaks this getter and, through it,
                // every relationship getter below.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
                return attribute.ValueNullableLong;
            }
            // Setting this changes which parent record each relationship getter resolves, because
            // they all read FeatureFID on every access.
            set {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
                // A non-null long is stored as its plain value; an empty nullable is stored as
                // null rather than as a default such as 0.
                if (value.HasValue) 
                {
                    attribute.Value = value.Value;
                }
                else {
                    // Explicit null here means a caller can clear the link; afterwards every
                    // relationship getter returns null without touching the database.
                    attribute.Value = null;
                }
            }
        }
        /// <summary>
        /// ID_MAINTENANCE_TYPE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MAINTENANCE_TYPE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MAINTENANCE_TYPE)]
        public long? MaintenanceTypeID
        {
            // Same pattern as FeatureFID: one attribute lookup per read, with the nullable
            // conversion left to the attribute's ValueNullableLong.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MAINTENANCE_TYPE);
                return attribute.ValueNullableLong;
            }
            // Setting null clears the type reference instead of writing 0, so "no type" and "type
            // 0" stay distinct.
            set {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MAINTENANCE_TYPE);
                if (value.HasValue) 
                {
                    attribute.Value = value.Value;
                }
                else {
                    attribute.Value = null;
                }
            }
        }
        /// <summary>
        /// MAINTENANCE_DATE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MAINTENANCE_DATE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAINTENANCE_DATE)]
        public DateTime? MaintenanceDate
        {
            // Dates come back through ValueNullableDateTime, so an unset maintenance date reads as
            // null and not as DateTime.MinValue.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MAINTENANCE_DATE);
                return attribute.ValueNullableDateTime;
            }
            // The DateTime is written as is; this class applies no time zone or date-only
            // trimming, so any time part the caller passes is kept.
            set {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MAINTENANCE_DATE);
                if (value.HasValue) 
                {
                    attribute.Value = value.Value;
                }
                else {
                    attribute.Value = null;
                }
            }
        }
        /// <summary>
        /// MAINTENANCE_NEXT_DATE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MAINTENANCE_NEXT_DATE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAINTENANCE_NEXT_DATE)]
        public DateTime? MaintenanceNextDate
        {
            // No rule here ties the next date to MaintenanceDate or MaintenancePeriod; each of the
            // three columns is read and written on its own.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MAINTENANCE_NEXT_DATE);
                return attribute.ValueNullableDateTime;
            }
            // Writing null clears the scheduled next date; a non-null value is stored unchanged,
            // even if it is earlier than MaintenanceDate.
            set {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MAINTENANCE_NEXT_DATE);
                if (value.HasValue) 
                {
                    attribute.Value = value.Value;
                }
                else {
                    attribute.Value = null;
                }
            }
        }
        /// <summary>
        /// MAINTENANCE_PERIOD
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MAINTENANCE_PERIOD), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAINTENANCE_PERIOD)]
        public long? MaintenancePeriod
        {
            // Read as a nullable long; the unit of the period is not set by this class.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MAINTENANCE_PERIOD);
                return attribute.ValueNullableLong;
            }
            // Like the other numeric setters, an empty value becomes null rather than 0.
            set {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MAINTENANCE_PERIOD);
                if (value.HasValue) 
                {
                    attribute.Value = value.Value;
                }
                else {
                    attribute.Value = null;
                }
            }
        }
        /// <summary>
        /// NAME_NUMBER
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A database null is turned into string.Empty, so this getter does not pass a
                // database null through and callers cannot tell a null column from an empty one.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null and "" are treated alike: both end up stored as string.Empty, never as
                // null.
                if(!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    // Example: setting NameNumber = null stores "" and a later read returns "";
                    // setting "" gives the same result.
                    attribute.Value = string.Empty;
                }
            }
        }
        /// <summary>
        /// NARRATIVE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NARRATIVE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        [CanBeNull]
        public string Narrative
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Same null-to-empty mapping as NameNumber, so an unfilled narrative reads as "".
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // A whitespace-only narrative such as " " is not empty by IsNullOrEmpty and is
                // stored unchanged.
                if(!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }
        /// <summary>
        /// USER_FLAG
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_USER_FLAG), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        [CanBeNull]
        public string UserFlag
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // A database null reads back as "", the same as a flag that was set to an empty
                // string.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // Clearing the flag with null stores "" instead of a database null, matching the
                // other text setters.
                if(!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        #endregion Attributes

        #region Relationships

        /// <summary>
        /// Getter for relation FID_to_WW_ANODE_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_ANODE", "FID", "FID_FEATURE")]
        public Anode Anode
        {
            // Every relationship getter below passes the same FID_FEATURE value to a different
            // feature class table; this row holds no column naming the parent's class, so the
            // caller chooses the getter that matches.
            get
            {
                // Makes a fresh lookup on every access and returns null without a query when
                // FeatureFID is unset; the Get method is inherited, so its result when no row has
                // that FID is not set by this class.
                return FeatureFID.HasValue ? Get<Anode>(Connection, "WW_ANODE", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_ANODE_TEST_STATION_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_ANODE_TEST_STATION", "FID", "FID_FEATURE")]
        public AnodeTestStation AnodeTestStation
        {
            get
            {
                return FeatureFID.HasValue ? Get<AnodeTestStation>(Connection, "WW_ANODE_TEST_STATION", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_CASING_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_CASING", "FID", "FID_FEATURE")]
        public Casing Casing
        {
            get
            {
                return FeatureFID.HasValue ? Get<Casing>(Connection, "WW_CASING", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_COVER_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_COVER", "FID", "FID_FEATURE")]
        public Cover Cover
        {
            get
            {
                return FeatureFID.HasValue ? Get<Cover>(Connection, "WW_COVER", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_DISCHARGE_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_DISCHARGE", "FID", "FID_FEATURE")]
        public Discharge Discharge
        {
            get
            {
                // Here the lookup goes through the static UtilityFeatureItem.Get instead of the
                // inherited Get; the type argument, table name and FID are passed the same way as
                // above.
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<Discharge>(Connection, "WW_DISCHARGE", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_DISPOSAL_TANK_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_DISPOSAL_TANK", "FID", "FID_FEATURE")]
        public DisposalTank DisposalTank
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<DisposalTank>(Connection, "WW_DISPOSAL_TANK", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_FILTRATION_BED_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_FILTRATION_BED", "FID", "FID_FEATURE")]
        public FiltrationBed FiltrationBed
        {
            get
            {
                return FeatureFID.HasValue ? Get<FiltrationBed>(Connection, "WW_FILTRATION_BED", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_FITTING_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_FITTING", "FID", "FID_FEATURE")]
        public Fitting Fitting
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<Fitting>(Connection, "WW_FITTING", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_GREASE_TRAP_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_GREASE_TRAP", "FID", "FID_FEATURE")]
        public GreaseTrap GreaseTrap
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<GreaseTrap>(Connection, "WW_GREASE_TRAP", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_GRIT_CHAMBER_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_GRIT_CHAMBER", "FID", "FID_FEATURE")]
        public GritChamber GritChamber
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<GritChamber>(Connection, "WW_GRIT_CHAMBER", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_HOUSE_CONNECTOR_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_HOUSE_CONNECTOR", "FID", "FID_FEATURE")]
        public HouseConnector HouseConnector
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<HouseConnector>(Connection, "WW_HOUSE_CONNECTOR", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_INTERMEDIATE_POINT_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_INTERMEDIATE_POINT", "FID", "FID_FEATURE")]
        public IntermediatePoint IntermediatePoint
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<IntermediatePoint>(Connection, "WW_INTERMEDIATE_POINT", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_LAGOON_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_LAGOON", "FID", "FID_FEATURE")]
        public Lagoon Lagoon
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<Lagoon>(Connection, "WW_LAGOON", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_MANHOLE_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_MANHOLE", "FID", "FID_FEATURE")]
        public Manhole Manhole
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_MARKER_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_MARKER", "FID", "FID_FEATURE")]
        public Marker Marker
        {
            get
            {
                return FeatureFID.HasValue ? Get<Marker>(Connection, "WW_MARKER", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_METER_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_METER", "FID", "FID_FEATURE")]
        public Meter Meter
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<Meter>(Connection, "WW_METER", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_NEUTRALIZER_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_NEUTRALIZER", "FID", "FID_FEATURE")]
        public Neutralizer Neutralizer
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<Neutralizer>(Connection, "WW_NEUTRALIZER", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_OIL_WATER_SEP_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_OIL_WATER_SEP", "FID", "FID_FEATURE")]
        public OilWaterSep OilWaterSep
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<OilWaterSep>(Connection, "WW_OIL_WATER_SEP", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_OUTFALL_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_OUTFALL", "FID", "FID_FEATURE")]
        public Outfall Outfall
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<Outfall>(Connection, "WW_OUTFALL", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_PUMP_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_PUMP", "FID", "FID_FEATURE")]
        public Pump Pump
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<Pump>(Connection, "WW_PUMP", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_SECTION_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_SECTION", "FID", "FID_FEATURE")]
        public Section Section
        {
            get
            {
                // Section is the only relationship resolved through
                // SoftSplitUtilityLineFeatureItem.Get; the FID is passed unchanged.
                return FeatureFID.HasValue ? SoftSplitUtilityLineFeatureItem.Get<Section>(Connection, "WW_SECTION", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_SEPTIC_TANK_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_SEPTIC_TANK", "FID", "FID_FEATURE")]
        public SepticTank SepticTank
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<SepticTank>(Connection, "WW_SEPTIC_TANK", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_SITE_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_SITE", "FID", "FID_FEATURE")]
        public WWSite Site
        {
            get
            {
                // The property is named Site but returns WWSite; the table name passed is WW_SITE.
                return FeatureFID.HasValue ? Get<WWSite>(Connection, "WW_SITE", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_SLUDGE_BED_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_SLUDGE_BED", "FID", "FID_FEATURE")]
        public SludgeBed SludgeBed
        {
            get
            {
                return FeatureFID.HasValue ? Get<SludgeBed>(Connection, "WW_SLUDGE_BED", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_TREATMENT_PLANT_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_TREATMENT_PLANT", "FID", "FID_FEATURE")]
        public TreatmentPlant TreatmentPlant
        {
            get
            {
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<TreatmentPlant>(Connection, "WW_TREATMENT_PLANT", FeatureFID.Value) : null;
            }
        }
        /// <summary>
        /// Getter for relation FID_to_WW_VALVE_FID_FEATURE
        /// </summary>
        [CanBeNull, ParentRelation("WW_VALVE", "FID", "FID_FEATURE")]
        public Valve Valve
        {
            get
            {
                // Last relationship; like the others it reads FeatureFID again, so two calls made
                // around a FeatureFID change can return different parents.
                return FeatureFID.HasValue ? UtilityFeatureItem.Get<Valve>(Connection, "WW_VALVE", FeatureFID.Value) : null;
            }
        }
        #endregion Relationships

        /// <summary>
        /// Checks if the feature is of type <see cref="FeatureClass"/>
        /// </summary>
        /// <returns><para> result true = is valid </para>
        ///          <para> result false = is not valid</para>
        /// </returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The comparison is ordinal and case-sensitive: a class named "ww_maintenance" does
            // not match "WW_MAINTENANCE".
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Checks if the feature qualifies as a <see cref="Maintenance"/>
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature returns false with a debug message instead of throwing, so callers
            // can pass lookup results straight in.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and feature class before the check, so a rejected feature still leaves
            // a debug trace.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // Uses the same ordinal name test as IsValidFeatureClass; a non-null feature is
            // expected to carry a non-null FeatureClass here, since its Name is read without a
            // check.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
