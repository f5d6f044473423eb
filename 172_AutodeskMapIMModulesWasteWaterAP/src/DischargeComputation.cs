/*
 * Wraps one feature of class WW_DISCHARGE_COMPUTATION as a typed object whose properties each read
 * or write one named attribute of the underlying Feature through Feature.Attributes.Get. Numeric
 * attributes map database nulls to nullable values, and the two text attributes map them to empty
 * strings. Three of the numeric attributes are FIDs, and the relation properties use them to load
 * parent items from the same Connection on each read, returning null when the key is unset. Apart
 * from the static logger the class declares no fields, so every property goes back to the
 * feature's attributes. Two checks compare the feature class name ordinally with
 * FEATURE_CLASS_NAME: an instance override and a static test that logs and rejects null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// The API class for the feature class DischargeComputation
    /// </summary>
    [FeatureItemAttribute(FEATURE_CLASS_NAME)]
    public class DischargeComputation : FeatureItem
    {
        /// <summary>
        /// The class name is the key for the FeatureItemAttribute and the validation rules, and
        /// both validity checks compare against it exactly, with case counting.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_DISCHARGE_COMPUTATION";
        /// <summary>
        /// Each attribute constant is used both as the lookup key inside its property and in that
        /// property's FeatureAttribute and AttributeValidationRule, so renaming one changes both
        /// places.
        /// </summary>
        public const string ATTRIBUTE_CAPACITY = "CAPACITY";
        public const string ATTRIBUTE_FID_CALCULATION = "FID_CALCULATION";
        public const string ATTRIBUTE_FID_DISCHARGE = "FID_DISCHARGE";
        public const string ATTRIBUTE_FID_TARGET_VALUES = "FID_TARGET_VALUES";
        public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
        public const string ATTRIBUTE_MAX_OVERFALL = "MAX_OVERFALL";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// Shared by all instances and written to only by IsValidFeature.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(DischargeComputation));

        /// <summary>
        /// The NotNull annotation marks that a null feature is not expected here; the feature is
        /// handed to the base class, which the properties reach through Feature.
        /// </summary>
        public DischargeComputation([NotNull] Feature feature)
          : base(feature)
        {
        }

        /// <summary>
        /// Gets or sets the value for attribute CAPACITY
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CAPACITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CAPACITY)]
        public double? Capacity
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);

                return attribute.ValueNullableDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                // A present value is unwrapped so the attribute receives a plain double, and a
                // null clears the attribute to null rather than to zero.
                if (value.HasValue)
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
        /// Gets or sets the value for attribute FID_CALCULATION
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CALCULATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CALCULATION)]
        public long? CalculationFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);

                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);
                // A null here leaves the attribute null, and the Calculation property then returns
                // null instead of running a lookup.
                if (value.HasValue)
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
        /// Gets or sets the value for attribute FID_DISCHARGE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_DISCHARGE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_DISCHARGE)]
        public long? DischargeFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DISCHARGE);

                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DISCHARGE);
                // Clearing this key makes the Discharge property return null.
                if (value.HasValue)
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
        /// Gets or sets the value for attribute FID_TARGET_VALUES
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_TARGET_VALUES)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_TARGET_VALUES)]
        public long? TargetValuesFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);

                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);
                // Clearing this key makes the TargetValues property return null.
                if (value.HasValue)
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
        /// Gets or sets the value for attribute ID_HYD_OBJECT_TYPE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        public long? HydObjectTypeID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);

                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                // No relation property in this class reads this value; it is only stored and
                // returned as a long.
                if (value.HasValue)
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
        /// Gets or sets the value for attribute MAX_OVERFALL
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MAX_OVERFALL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAX_OVERFALL)]
        public double? MaxOverfall
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MAX_OVERFALL);

                return attribute.ValueNullableDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MAX_OVERFALL);
                if (value.HasValue)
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
        /// Gets or sets the value for attribute NAME_NUMBER
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A database null comes back as an empty string rather than null, so callers can
                // use the result without a null check.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attribute.ValueString;
                }
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null and "" both take the else branch and write string.Empty, so setting either
                // one stores the same value.
                if (!string.IsNullOrEmpty(value))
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
        /// Gets or sets the value for attribute NARRATIVE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [CanBeNull]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Same mapping as NameNumber: a database null reads as an empty string.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attribute.ValueString;
                }
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // As with NameNumber, null and "" both store string.Empty.
                if (!string.IsNullOrEmpty(value))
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
        /// Gets the related parent item of type Calculation
        /// </summary>
        [ParentRelation(Calculation.FEATURE_CLASS_NAME, Calculation.ATTRIBUTE_FID, ATTRIBUTE_FID_CALCULATION)]
        [CanBeNull]
        public Calculation Calculation
        {
            get
            {
                // Nothing is cached, so a new lookup runs on each access; for example,
                // CalculationFID 42 fetches the Calculation whose FID is 42.
                if (this.CalculationFID.HasValue)
                {
                    return FeatureItem.Get<Calculation>(Connection, Calculation.FEATURE_CLASS_NAME, this.CalculationFID.Value);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the related parent item of type Discharge
        /// </summary>
        [ParentRelation(WasteWater.API.Discharge.FEATURE_CLASS_NAME, WasteWater.API.Discharge.ATTRIBUTE_FID, ATTRIBUTE_FID_DISCHARGE)]
        [CanBeNull]
        public WasteWater.API.Discharge Discharge
        {
            get
            {
                if (this.DischargeFID.HasValue)
                {
                    // This parent is fetched through UtilityFeatureItem.Get, whereas the other two
                    // relations use FeatureItem.Get, with the DischargeFID value as the key.
                    return UtilityFeatureItem.Get<WasteWater.API.Discharge>(Connection, WasteWater.API.Discharge.FEATURE_CLASS_NAME, this.DischargeFID.Value);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the related parent item of type TargetValues
        /// </summary>
        [ParentRelation(WasteWater.API.TargetValues.FEATURE_CLASS_NAME, WasteWater.API.TargetValues.ATTRIBUTE_FID, ATTRIBUTE_FID_TARGET_VALUES)]
        [CanBeNull]
        public WasteWater.API.TargetValues TargetValues
        {
            get
            {
                if (this.TargetValuesFID.HasValue)
                {
                    // Like Calculation, this runs a fresh lookup by TargetValuesFID on every read
                    // and returns null when the key is unset.
                    return FeatureItem.Get<TargetValues>(Connection, WasteWater.API.TargetValues.FEATURE_CLASS_NAME, this.TargetValuesFID.Value);
                }
                else
                {
                    return null;
                }
            }
        }

        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Ordinal comparison means a class named "ww_discharge_computation" is rejected.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        public static bool IsValidFeature(Feature feature)
        {
            // A null argument is logged and rejected before it is dereferenced, so callers get
            // false instead of an exception.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and class before the test, so each rejected feature can be traced in
            // the debug output.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
