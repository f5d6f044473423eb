/*
 * Wraps one feature of the WW_F_OUTFALL_COMPUTATION class and exposes its columns as typed
 * properties that read and write straight through Feature.Attributes on every access, keeping no
 * copy of their own. Nullable numeric properties store null to clear a column, while the two text
 * properties turn a database null into an empty string on read and turn null or empty input into
 * an empty string on write. Three FID properties feed relation properties that load the parent
 * Calculation, Outfall and TargetValues records, returning null when the FID is unset.
 * IsValidFeatureClass and the static IsValidFeature both accept only an exact, case-sensitive
 * match on the class name.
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
    /// Class that implements functionality for a single FO Computation feature
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class FreeOutfallComputation : FeatureItem
    {
        #region Constructors

        /// <summary>
        /// Creates an instance of the FreeOutfallComputation class.
        /// </summary>
        public FreeOutfallComputation([NotNull] Feature feature)
            : base(feature)
        {
        }

        #endregion

        #region Class data

        //
        // Class variables
        //

        private static readonly ILog logger = LogManager.GetLogger(typeof(FreeOutfallComputation));

        /// <summary>
        /// Name of the feature class
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_F_OUTFALL_COMPUTATION";

        /// <summary>
        /// Name of attribute CAPACITY.
        /// </summary>
        public const string ATTRIBUTE_CAPACITY = "CAPACITY";

        /// <summary>
        /// Name of attribute FID_CALCULATION.
        /// </summary>
        public const string ATTRIBUTE_FID_CALCULATION = "FID_CALCULATION";

        /// <summary>
        /// Name of attribute FID_OUTFALL.
        /// </summary>
        public const string ATTRIBUTE_FID_OUTFALL = "FID_OUTFALL";

        /// <summary>
        /// Name of attribute FID_TARGET_VALUES.
        /// </summary>
        public const string ATTRIBUTE_FID_TARGET_VALUES = "FID_TARGET_VALUES";

        /// <summary>
        /// Name of attribute ID_HYD_OBJECT_TYPE.
        /// </summary>
        public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";

        /// <summary>
        /// Name of attribute MAX_FLOW.
        /// </summary>
        public const string ATTRIBUTE_MAX_FLOW = "MAX_FLOW";

        /// <summary>
        /// Name of attribute NAME_NUMBER.
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// Name of attribute NARRATIVE.
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// Name of attribute OUTFALL_FREQUENCY.
        /// </summary>
        public const string ATTRIBUTE_OUTFALL_FREQUENCY = "OUTFALL_FREQUENCY";

        #endregion

        #region Attributes

        /// <summary>
        /// CAPACITY
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CAPACITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CAPACITY)]
        public double? Capacity
        {
            // Each read looks the attribute up by name again, so a value set elsewhere on the same
            // Feature shows up at once.
            get
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);

                return attribute.ValueNullableDouble;
            }

            set
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);

                // A value is stored as its plain double, so setting 2.5 writes 2.5. Setting null
                // writes null, which clears the column.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;

            }
        }

        /// <summary>
        /// FID_CALCULATION
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CALCULATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CALCULATION)]
        public long? CalculationFID
        {
            // Null here means no calculation is linked. The Calculation relation below tests this
            // first so that it skips the lookup.
            get
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);

                return attribute.ValueNullableLong;
            }

            set
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);

                // Same pattern as Capacity but for a long key. Assigning null unlinks the
                // calculation, so the Calculation relation then returns null.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;

            }
        }

        /// <summary>
        /// FID_OUTFALL
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OUTFALL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OUTFALL)]
        public long? OutfallFID
        {
            get
            {

                // The Outfall relation reads this on each access to decide whether to load the
                // parent outfall.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OUTFALL);

                return attribute.ValueNullableLong;
            }

            set
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OUTFALL);

                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;

            }
        }

        /// <summary>
        /// FID_TARGET_VALUES
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_TARGET_VALUES)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_TARGET_VALUES)]
        public long? TargetValuesFID
        {
            get
            {

                // The TargetValues relation below reads this key, and a null here makes that
                // relation return null.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);

                return attribute.ValueNullableLong;
            }

            set
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);

                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;

            }
        }

        /// <summary>
        /// ID_HYD_OBJECT_TYPE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        public long? HydObjectTypeID
        {
            get
            {

                // No relation in this class resolves this ID. It is only read and written as a
                // nullable long.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);

                return attribute.ValueNullableLong;
            }

            set
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);

                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;

            }
        }

        /// <summary>
        /// MAX_FLOW
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MAX_FLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAX_FLOW)]
        public double? MaxFlow
        {
            // Read fresh from the feature on every call, like the other numeric attributes.
            get
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_MAX_FLOW);

                return attribute.ValueNullableDouble;
            }

            set
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_MAX_FLOW);

                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;

            }
        }

        /// <summary>
        /// NAME_NUMBER
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

                // A database null is reported as an empty string, so an unset name never comes
                // back as null from this branch.
                if (attribute.IsDBNull)
                    return string.Empty;

                return attribute.ValueString;
            }

            set
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

                // Both null and "" are written as an empty string, so this setter never writes
                // null into the column.
                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;

            }
        }

        /// <summary>
        /// NARRATIVE
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

                // Same rule as NameNumber: a database null reads as an empty string.
                if (attribute.IsDBNull)
                    return string.Empty;

                return attribute.ValueString;
            }

            set
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

                // As with NameNumber, null input is stored as an empty string rather than null.
                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;

            }
        }

        /// <summary>
        /// OUTFALL_FREQUENCY
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_OUTFALL_FREQUENCY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OUTFALL_FREQUENCY)]
        public double? OutfallFrequency
        {
            get
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTFALL_FREQUENCY);

                return attribute.ValueNullableDouble;
            }

            set
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTFALL_FREQUENCY);

                // Null clears the frequency, and any other value, including 0, is stored as given.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;

            }
        }

        #endregion


        #region Relations

        /// <summary>
        /// Gets the Calculation owning this FreeOutfallComputation
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CALCULATION", "FID", ATTRIBUTE_FID_CALCULATION)]
        public Calculation Calculation
        {
            get
            {
                // Without this check, Value would be read on an empty nullable and throw. The
                // check stops before any lookup when no key is set.
                if (CalculationFID == null)
                {
                    return null;
                }

                // Loads the WW_CALCULATION row whose FID equals the stored key through the
                // inherited Get. This getter keeps no copy of the result.
                return Get<Calculation>(Connection, "WW_CALCULATION", CalculationFID.Value);
            }
        }

        /// <summary>
        /// Gets the Outfall owning this FreeOutfallComputation
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_OUTFALL", "FID", ATTRIBUTE_FID_OUTFALL)]
        public Outfall Outfall
        {
            get
            {
                if (OutfallFID == null)
                {
                    return null;
                }

                // Follows the same null-guard pattern but resolves through UtilityFeatureItem.Get,
                // using the WW_OUTFALL table name and OutfallFID as the key.
                return UtilityFeatureItem.Get<Outfall>(Connection, "WW_OUTFALL", OutfallFID.Value);
            }
        }

        /// <summary>
        /// Gets the TargetValues owning this FreeOutfallComputation
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_TARGET_VALUES", "FID", ATTRIBUTE_FID_TARGET_VALUES)]
        public TargetValues TargetValues
        {
            get
            {
                if (TargetValuesFID == null)
                {
                    // An unset TargetValuesFID gives null without touching the connection.
                    return null;
                }

                // Loads the WW_TARGET_VALUES row by FID. The table name here must match the one in
                // the ParentRelation attribute above.
                return Get<TargetValues>(Connection, "WW_TARGET_VALUES", TargetValuesFID.Value);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Normally this method just checks the name of the feature class. However, The derived classes
        /// should also check that the feature class actually has the counterpart of this class as 
        /// attributes. The system will call this method on startup so that class definition can be changed
        /// to without any custom code.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The comparison is ordinal, so the name must match exactly, case included. A class
            // named ww_f_outfall_computation is rejected.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        ///  Checks if the feature is of the correct type
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            // A null argument returns false and writes a debug message instead of throwing.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logging runs only for a non-null feature and records its FID and class before the
            // check.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // Applies the same exact, case-sensitive name test as IsValidFeatureClass to the
            // feature's own class, so a feature from WW_OUTFALL returns false.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
        #endregion
    }
}
