using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// This class represents the WW_VALVE_COMPUTATION feature class.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class ValveComputation : FeatureItem
    {
        /// <summary>
        /// Returns the name of the <see cref="ValveComputation"/> feature class. <br />
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_VALVE_COMPUTATION";

        /// <summary>
        /// The capacity constant
        /// </summary>
        public const string ATTRIBUTE_CAPACITY = "CAPACITY";

        /// <summary>
        /// The fid calculation constant
        /// </summary>
        public const string ATTRIBUTE_FID_CALCULATION = "FID_CALCULATION";

        /// <summary>
        /// The fid targets constant
        /// </summary>
        public const string ATTRIBUTE_FID_TARGET_VALUES = "FID_TARGET_VALUES";

        /// <summary>
        /// The fid valve constant
        /// </summary>
        public const string ATTRIBUTE_FID_VALVE = "FID_VALVE";

        /// <summary>
        /// The hydraulic object type identifier constant
        /// </summary>
        public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";

        /// <summary>
        /// The maximum flow constant
        /// </summary>
        public const string ATTRIBUTE_MAX_FLOW = "MAX_FLOW";

        /// <summary>
        /// The name number constant
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// The narrative constant
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof (ValveComputation));
        /// <summary>
        /// Initializes a new instance of the <see cref="ValveComputation"/> class.
        /// </summary>
        /// <param name="feature">The feature.</param>
        public ValveComputation([NotNull] Feature feature) : base(feature) { }
        /// <summary>
        /// Gets or set the CAPACITY attribute value
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CAPACITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CAPACITY)]
        public double? Capacity
        {
            // Reads the stored value through the attribute's nullable accessor, so a database null
            // comes back as null rather than zero.
            get
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                
                return result.ValueNullableDouble;
            }
            set
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                
                // A null value is written as a database null, which keeps "no capacity recorded"
                // apart from a capacity of zero.
                if (value.HasValue)
                {
                    result.Value = value.Value;
                }
                else
                {
                    result.Value = null;
                }
            }
        }
        /// <summary>
        /// Gets or set the FID_CALCULATION attribute value
        /// </summary>
        /// <remarks>
        /// FID of associated calculation object.
        /// </remarks>
        [FeatureAttribute(ATTRIBUTE_FID_CALCULATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CALCULATION)]
        public long? CalculationFID
        {
            // Returns null when the record has no linked calculation; the Calculation relationship
            // below relies on this to skip the lookup.
            get
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);

                return result.ValueNullableLong;
            }
            set
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);

                // Clearing the value writes a database null, which unlinks the calculation without
                // removing the calculation record itself.
                if (value.HasValue)
                {
                    result.Value = value.Value;
                }
                else
                {
                    result.Value = null;
                }
            }
        }
        /// <summary>
        /// Gets or set the FID_TARGET_VALUES attribute value
        /// </summary>
        /// <remarks>
        /// FID of associated target values.
        /// </remarks>
        [FeatureAttribute(ATTRIBUTE_FID_TARGET_VALUES)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_TARGET_VALUES)]
        public long? TargetValuesFID
        {
            // Returns null when no target values are linked; the TargetValues relationship below
            // relies on this to avoid a lookup.
            get
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);

                return result.ValueNullableLong;
            }
            set
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);

                if (value.HasValue)
                {
                    result.Value = value.Value;
                }
                else
                {
                    result.Value = null;
                }
            }
        }
        /// <summary>
        /// Gets or set the FID_VALVE attribute value
        /// </summary>
        /// <remarks>
        /// FID of associated valve object.
        /// </remarks>
        [FeatureAttribute(ATTRIBUTE_FID_VALVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_VALVE)]
        public long? ValveFID
        {
            // Returns null when no valve is linked; the Valve relationship below relies on this to
            // avoid a lookup.
            get
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_FID_VALVE);

                return result.ValueNullableLong;
            }
            set
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_FID_VALVE);

                if (value.HasValue)
                {
                    result.Value = value.Value;
                }
                else
                {
                    result.Value = null;
                }
            }
        }
        /// <summary>
        /// Gets or set the ID_HYD_OBJECT_TYPE attribute value
        /// </summary>
        /// <remarks>
        /// Hyd object type according to EPANet codes.
        /// </remarks>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        public long? HydObjectTypeID
        {
            // The code is stored as a plain number with no range check here; any limits come from
            // the validation rule attached to this attribute.
            get
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);

                return result.ValueNullableLong;
            }
            set
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);

                if (value.HasValue)
                {
                    result.Value = value.Value;
                }
                else
                {
                    result.Value = null;
                }
            }
        }
        /// <summary>
        /// Gets or set the MAX_FLOW attribute value
        /// </summary>
        /// <remarks>
        /// Maximum flow rate.
        /// </remarks>
        [FeatureAttribute(ATTRIBUTE_MAX_FLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAX_FLOW)]
        public double? MaxFlow
        {
            // A database null comes back as null, so callers can tell a missing maximum flow apart
            // from a flow of zero.
            get
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_MAX_FLOW);

                return result.ValueNullableDouble;
            }
            set
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_MAX_FLOW);

                if (value.HasValue)
                {
                    result.Value = value.Value;
                }
                else
                {
                    result.Value = null;
                }
            }
        }
        /// <summary>
        /// Gets or set the NAME_NUMBER attribute value
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber
        {
            get
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

                // A database null is returned as an empty string, so this getter never returns
                // null even though the property is marked CanBeNull.
                if (result.IsDBNull)
                {
                    return string.Empty;
                }

                return result.ValueString;
            }
            set
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

                // Both null and an empty string are stored as an empty string, never as a database
                // null. After clearing, IsDBNull is false and the getter returns an empty string.
                if (!string.IsNullOrEmpty(value))
                {
                    result.Value = value;
                }
                else
                {
                    result.Value = string.Empty;
                }
            }
        }
        /// <summary>
        /// Gets or set the NARRATIVE attribute value
        /// </summary>
        /// <remarks>
        /// Narrative.
        /// </remarks>
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        [CanBeNull]
        public string Narrative
        {
            get
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

                // Same rule as NameNumber: a database null reads back as an empty string.
                if (result.IsDBNull)
                {
                    return string.Empty;
                }

                return result.ValueString;
            }
            set
            {
                Attribute result = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

                // Null and empty input both store an empty string, so a cleared narrative reads
                // back as empty rather than null.
                if (!string.IsNullOrEmpty(value))
                {
                    result.Value = value;
                }
                else
                {
                    result.Value = string.Empty;
                }
            }
        }

        #region Relationships
        /// <summary>
        /// Gets the calculation (n:1).
        /// </summary>
        [CanBeNull]
        [ParentRelation(Calculation.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_CALCULATION)]
        public Calculation Calculation
        {
            get
            {
                // With no FID there is nothing to look up, so the method returns null without a
                // query.
                if (!CalculationFID.HasValue)
                {
                    return null;
                }
                
                // A FID can be set without a matching calculation record, so this lookup can still
                // return null, as the CanBeNull mark allows.
                return Get<Calculation>(Connection, Calculation.FEATURE_CLASS_NAME, CalculationFID.Value);
            }
        }
        /// <summary>
        /// Gets the target values (n:1).
        /// </summary>
        [CanBeNull]
        [ParentRelation(TargetValues.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_TARGET_VALUES)]
        public TargetValues TargetValues
        {
            get
            {
                // With no FID there is nothing to look up, so the method returns null without a
                // query.
                if (!TargetValuesFID.HasValue)
                {
                    return null;
                }
                
                return Get<TargetValues>(Connection, TargetValues.FEATURE_CLASS_NAME, TargetValuesFID.Value);
            }
        }
        /// <summary>
        /// Gets the valve (n:1).
        /// </summary>
        [CanBeNull]
        [ParentRelation(Valve.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_VALVE)]
        public Valve Valve
        {
            get
            {
                // With no FID there is nothing to look up, so the method returns null without a
                // query.
                if (!ValveFID.HasValue)
                {
                    return null;
                }
                
                // The valve is fetched through UtilityFeatureItem.Get, whereas the other two
                // relationships call the inherited Get.
                return UtilityFeatureItem.Get<Valve>(Connection, Valve.FEATURE_CLASS_NAME, ValveFID.Value);
            }
        }
        #endregion
        
        /// <summary>
        /// The class name is compared with ordinal, case-sensitive equality, so
        /// "ww_valve_computation" does not match.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }
        /// <summary>
        /// Validates the feature class of the specified Feature.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns>True if the specified feature is valid.</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is reported as not valid instead of throwing, so callers can test any
            // feature without checking for null first.
            if (feature == null)
            {
                logger.Debug("argument is null");

                return false;
            }

            // This line reads feature.FeatureClass, so a feature whose FeatureClass is null throws
            // here and does not return false.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            
            // Uses the same ordinal comparison as IsValidFeatureClass, so the static check and the
            // instance check agree.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
