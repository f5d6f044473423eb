/*
 * Wraps a single WW_SECTION_COMPUTATION feature in typed properties, each of which reads or writes
 * one named attribute through Feature.Attributes.Get with no caching. Numeric and key values
 * travel as nullable doubles or longs, so an unset column and a cleared property both mean null.
 * The two text properties are different: they return and store empty strings instead. Three
 * relation properties use the stored FID attributes to load the parent Calculation, Section and
 * TargetValues features through the item's Connection. The instance check IsValidFeatureClass and
 * the static check IsValidFeature both accept a feature only when its class name equals
 * FEATURE_CLASS_NAME exactly.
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
    /// The class name given here is the same literal as FEATURE_CLASS_NAME, so if the feature class
    /// is ever renamed, both must change together.
    /// </summary>
    [FeatureItem("WW_SECTION_COMPUTATION")]
    public class SectionComputation : FeatureItem
    {
        /// <summary>
        /// Both validity checks and every AttributeValidationRule use this name, and the comparison
        /// is ordinal, so the casing must match the feature class name exactly.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_SECTION_COMPUTATION";
        /// <summary>
        /// Each attribute constant is a column name, used three times per property: in
        /// FeatureAttribute, in AttributeValidationRule, and as the key for Feature.Attributes.Get.
        /// Renaming a column therefore only needs its constant changed.
        /// </summary>
        public const string ATTRIBUTE_AT_CAPACITY_SPEED = "AT_CAPACITY_SPEED";
        public const string ATTRIBUTE_COMPLETE_FULL_FLOW = "COMPLETE_FULL_FLOW";
        public const string ATTRIBUTE_COMPLETE_FULL_SPEED = "COMPLETE_FULL_SPEED";
        public const string ATTRIBUTE_DRYWEATHER_DISCHARGE = "DRYWEATHER_DISCHARGE";
        public const string ATTRIBUTE_DRYWEATHER_SPEED = "DRYWEATHER_SPEED";
        public const string ATTRIBUTE_DW_WATER_LEVEL_INPUT = "DW_WATER_LEVEL_INPUT";
        public const string ATTRIBUTE_DW_WATER_LEVEL_OUTPUT = "DW_WATER_LEVEL_OUTPUT";
        /// <summary>
        /// The three FID_ constants hold the foreign keys that the relation properties below follow
        /// to WW_CALCULATION, WW_SECTION and WW_TARGET_VALUES. The ID_ constants are stored as
        /// longs but have no relation property in this class.
        /// </summary>
        public const string ATTRIBUTE_FID_CALCULATION = "FID_CALCULATION";
        public const string ATTRIBUTE_FID_SECTION = "FID_SECTION";
        public const string ATTRIBUTE_FID_TARGET_VALUES = "FID_TARGET_VALUES";
        public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
        public const string ATTRIBUTE_ID_UTIL_PARAMETERS = "ID_UTIL_PARAMETERS";
        public const string ATTRIBUTE_MAX_OUTFLOW = "MAX_OUTFLOW";
        public const string ATTRIBUTE_MAX_SPEED = "MAX_SPEED";
        public const string ATTRIBUTE_MAX_WATER_LEVEL_INPUT = "MAX_WATER_LEVEL_INPUT";
        public const string ATTRIBUTE_MAX_WATER_LEVEL_OUTPUT = "MAX_WATER_LEVEL_OUTPUT";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_ROUGHNESS = "ROUGHNESS";
        public const string ATTRIBUTE_SECTION_CLASS_AUTO = "SECTION_CLASS_AUTO";
        public const string ATTRIBUTE_SECTION_CLASS_MANUAL = "SECTION_CLASS_MANUAL";
        public const string ATTRIBUTE_UTILIZATION_DEGREE = "UTILIZATION_DEGREE";

        /// <summary>
        /// The wrapper keeps no copy of any value. Every property goes back to the wrapped
        /// feature's attributes on each access, so a write through one property is seen by the next
        /// read.
        /// </summary>
        public SectionComputation([NotNull] Feature feature)
            : base(feature)
        {
        }

        #region Atribute properties
        [FeatureAttribute(ATTRIBUTE_AT_CAPACITY_SPEED)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AT_CAPACITY_SPEED)]
        public double? AtCapacitySpeed
        {
            // Reads the attribute as a nullable double, so an empty column comes back as null
            // rather than as zero.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_AT_CAPACITY_SPEED);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_AT_CAPACITY_SPEED);
                // The unwrapped double is written when a value is present, and null when it is
                // not, which clears the column. For example, setting 1.5 stores 1.5, and setting
                // null makes the next get return null. Every numeric setter below follows this
                // same pattern.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_COMPLETE_FULL_FLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_COMPLETE_FULL_FLOW)]
        public double? CompleteFullFlow
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_COMPLETE_FULL_FLOW);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_COMPLETE_FULL_FLOW);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_COMPLETE_FULL_SPEED)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_COMPLETE_FULL_SPEED)]
        public double? CompleteFullSpeed
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_COMPLETE_FULL_SPEED);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_COMPLETE_FULL_SPEED);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_DRYWEATHER_DISCHARGE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DRYWEATHER_DISCHARGE)]
        public double? DryweatherDischarge
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DRYWEATHER_DISCHARGE);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DRYWEATHER_DISCHARGE);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_DRYWEATHER_SPEED)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DRYWEATHER_SPEED)]
        public double? DryweatherSpeed
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DRYWEATHER_SPEED);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DRYWEATHER_SPEED);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_DW_WATER_LEVEL_INPUT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DW_WATER_LEVEL_INPUT)]
        public double? DwWaterLevelInput
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DW_WATER_LEVEL_INPUT);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DW_WATER_LEVEL_INPUT);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_DW_WATER_LEVEL_OUTPUT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DW_WATER_LEVEL_OUTPUT)]
        public double? DwWaterLevelOutput
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DW_WATER_LEVEL_OUTPUT);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DW_WATER_LEVEL_OUTPUT);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }



        /// <summary>
        /// This key drives the Calculation relation property. Setting it to null makes Calculation
        /// return null without querying the connection.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CALCULATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CALCULATION)]
        public long? CalculationFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);
                // The value is read as a nullable long because FIDs and ID values are integer
                // keys. All the long-typed properties below read this way.
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// This key is read by the Section relation property. Clearing it detaches the computation
        /// from its section as far as this wrapper can tell.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_SECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SECTION)]
        public long? SectionFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_SECTION);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_SECTION);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// This key is read by the TargetValues relation property, and it follows the same null
        /// rule as the other FIDs.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_TARGET_VALUES)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_TARGET_VALUES)]
        public long? TargetValuesFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// This is a plain stored key. No lookup into another table is made from it in this class.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        public long? HydObjectTypeID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_UTIL_PARAMETERS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_UTIL_PARAMETERS)]
        public long? UtilParametersID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_UTIL_PARAMETERS);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_UTIL_PARAMETERS);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_MAX_OUTFLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAX_OUTFLOW)]
        public double? MaxOutflow
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAX_OUTFLOW);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAX_OUTFLOW);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_MAX_SPEED)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAX_SPEED)]
        public double? MaxSpeed
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAX_SPEED);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAX_SPEED);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_MAX_WATER_LEVEL_INPUT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAX_WATER_LEVEL_INPUT)]
        public double? MaxWaterLevelInput
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAX_WATER_LEVEL_INPUT);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAX_WATER_LEVEL_INPUT);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_MAX_WATER_LEVEL_OUTPUT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAX_WATER_LEVEL_OUTPUT)]
        public double? MaxWaterLevelOutput
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAX_WATER_LEVEL_OUTPUT);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAX_WATER_LEVEL_OUTPUT);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Although the property is marked CanBeNull, the getter shown never returns null: an empty
        /// column becomes an empty string.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // The empty column is checked before ValueString is read, so callers get an empty
                // string instead of whatever ValueString would give for a database null.
                if (attr.IsDBNull) return string.Empty;

                return attr.ValueString;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null and empty input are both written as an empty string, never as null. So
                // after NameNumber = null, the column holds an empty string, and reading it back
                // gives an empty string either way.
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Follows the same string rules as NameNumber. An empty column reads as an empty string,
        /// and null or empty input is stored as an empty string.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (attr.IsDBNull) return string.Empty;

                return attr.ValueString;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Stored as a nullable double, like the other numeric values. This class does no unit
        /// conversion and no range check; any limits come from the validation rule attached by
        /// name.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ROUGHNESS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ROUGHNESS)]
        public double? Roughness
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ROUGHNESS);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ROUGHNESS);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// The automatic and manual section class values are stored independently. Nothing here
        /// picks one over the other or keeps them consistent.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SECTION_CLASS_AUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SECTION_CLASS_AUTO)]
        public long? SectionClassAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SECTION_CLASS_AUTO);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SECTION_CLASS_AUTO);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_SECTION_CLASS_MANUAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SECTION_CLASS_MANUAL)]
        public long? SectionClassManual
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SECTION_CLASS_MANUAL);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SECTION_CLASS_MANUAL);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Stored as is. This class does not compute it from the flow or speed values above.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_UTILIZATION_DEGREE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_UTILIZATION_DEGREE)]
        public double? UtilizationDegree
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_UTILIZATION_DEGREE);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_UTILIZATION_DEGREE);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }
        #endregion

        #region Relation properties
        /// <summary>
        /// Returns the Calculation parent (WW_CALCULATION) of the Section Computation.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CALCULATION", "FID", ATTRIBUTE_FID_CALCULATION)]
        public Calculation Calculation
        {
            get
            {
                // Returns before touching the connection when no key is stored, which keeps a
                // missing parent from turning into a lookup with a default key.
                if (!CalculationFID.HasValue) return null;

                // The key is read twice, once for the HasValue check and once for Value, and each
                // read goes back to the attribute. The parent is then loaded from WW_CALCULATION
                // by that FID.
                return Get<Calculation>(Connection, "WW_CALCULATION", CalculationFID.Value);
            }
        }

        /// <summary>
        /// Returns the Section parent (WW_SECTION) of the Section Computation.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_SECTION", "FID", ATTRIBUTE_FID_SECTION)]
        public Section Section
        {
            get
            {
                if (!SectionFID.HasValue) return null;

                // This lookup goes through the static Get on SoftSplitUtilityLineFeatureItem
                // rather than the inherited Get used by the other two relations. The table name
                // and key are passed the same way.
                return SoftSplitUtilityLineFeatureItem.Get<Section>(Connection, "WW_SECTION", SectionFID.Value);
            }
        }

        /// <summary>
        /// Returns the Target Values parent (WW_TARGET_VALUES) of the Section Computation.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_TARGET_VALUES", "FID", ATTRIBUTE_FID_TARGET_VALUES)]
        public TargetValues TargetValues
        {
            get
            {
                if (!TargetValuesFID.HasValue) return null;

                // Loads the target values parent by its FID from WW_TARGET_VALUES, with the same
                // null short-circuit and double key read as Calculation.
                return Get<TargetValues>(Connection, "WW_TARGET_VALUES", TargetValuesFID.Value);
            }
        }
        #endregion

        /// <summary>
        /// The class name must match exactly under ordinal comparison, so a class named in
        /// different casing is rejected.
        /// </summary>
        protected override bool IsValidFeatureClass([NotNull]FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Determines whether a Feature is a valid WW Section Computation.
        /// </summary>
        /// <param name="feature">The feature.</param>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is logged at debug level and reported as not valid, rather than
            // raising an exception, so callers can pass unchecked features.
            if (feature == null) { logger.Debug("argument is null"); return false; }

            // The FID and class are logged before the comparison, so the debug log shows every
            // feature that was tested, not only the ones that failed.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // Uses the same ordinal name rule as IsValidFeatureClass, so the static check and the
            // instance check agree on which class names pass.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// A single logger is shared by all instances. It is declared static readonly and is used
        /// here only by IsValidFeature.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(SectionComputation));


    }
}
