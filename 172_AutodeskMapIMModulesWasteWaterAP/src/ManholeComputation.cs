using System;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Data;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Class representing feature WW_MANHOLE_COMPUTATION
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class ManholeComputation : FeatureItem
    {
        /// <summary>
        /// The feature class name of manhole computation
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_MANHOLE_COMPUTATION";

        /// <summary>
        /// The attribute name for accumulation amount
        /// </summary>
        public const string ATTRIBUTE_ACCUMULATION_AMOUNT = "ACCUMULATION_AMOUNT";

        /// <summary>
        /// The attribute name for accumulation duration
        /// </summary>
        public const string ATTRIBUTE_ACCUMULATION_DURATION = "ACCUMULATION_DURATION";

        /// <summary>
        /// The attribute name for accumulation frequency
        /// </summary>
        public const string ATTRIBUTE_ACCUMULATION_FREQUENCY = "ACCUMULATION_FREQUENCY";

        /// <summary>
        /// The attribute name for calculation FID
        /// </summary>
        public const string ATTRIBUTE_FID_CALCULATION = "FID_CALCULATION";

        /// <summary>
        /// The attribute name for manhole FID
        /// </summary>
        public const string ATTRIBUTE_FID_MANHOLE = "FID_MANHOLE";

        /// <summary>
        /// The attribute name for target values FID
        /// </summary>
        public const string ATTRIBUTE_FID_TARGET_VALUES = "FID_TARGET_VALUES";

        /// <summary>
        /// The attribute name for hydraulic object type ID
        /// </summary>
        public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";

        /// <summary>
        /// The attribute name for utils parameters ID
        /// </summary>
        public const string ATTRIBUTE_ID_UTIL_PARAMETERS = "ID_UTIL_PARAMETERS";

        /// <summary>
        /// The attribute name for auto manhole class
        /// </summary>
        public const string ATTRIBUTE_MANHOLE_CLASS_AUTO = "MANHOLE_CLASS_AUTO";

        /// <summary>
        /// The attribute name for manual manhole class
        /// </summary>
        public const string ATTRIBUTE_MANHOLE_CLASS_MANUAL = "MANHOLE_CLASS_MANUAL";

        /// <summary>
        /// The attribute name for max water level
        /// </summary>
        public const string ATTRIBUTE_MAX_WATER_LEVEL = "MAX_WATER_LEVEL";

        /// <summary>
        /// The attribute name for name / number
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// The attribute name for narrative
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// The attribute name for overflow amount
        /// </summary>
        public const string ATTRIBUTE_OVERFLOW_AMOUNT = "OVERFLOW_AMOUNT";

        /// <summary>
        /// The attribute name for overflow frequency
        /// </summary>
        public const string ATTRIBUTE_OVERFLOW_FREQUENCY = "OVERFLOW_FREQUENCY";

        /// <summary>
        /// Static logger shared by all instances; it is only used by IsValidFeature, so that check
        /// can log before any instance exists.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof (ManholeComputation));

        /// <summary>
        /// Initializes a new instance of the <see cref="ManholeComputation"/> class.
        /// </summary>
        /// <param name="feature">The feature.</param>
        public ManholeComputation([NotNull] Feature feature) : base(feature)
        {
        }

        /// <summary>
        /// Gets or sets the accumulation amount.
        /// </summary>
        /// <value>The accumulation amount.</value>
        [FeatureAttribute(ATTRIBUTE_ACCUMULATION_AMOUNT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ACCUMULATION_AMOUNT)]
        public double? AccumulationAmount
        {
            // Reads the live attribute each time, so a value set through another wrapper of the
            // same feature is seen here.
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_ACCUMULATION_AMOUNT);

                return attribute.ValueNullableDouble;
            }
            // A null value clears the attribute rather than storing zero, so "not computed" stays
            // distinct from a result of 0.0.
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_ACCUMULATION_AMOUNT);

                // Unwraps the nullable so the attribute receives a plain double, not a boxed
                // Nullable.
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
        /// Gets or sets the accumulation duration.
        /// </summary>
        /// <value>The accumulation duration.</value>
        [FeatureAttribute(ATTRIBUTE_ACCUMULATION_DURATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ACCUMULATION_DURATION)]
        public double? AccumulationDuration
        {
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_ACCUMULATION_DURATION);

                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_ACCUMULATION_DURATION);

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
        /// Gets or sets the accumulation frequency.
        /// </summary>
        /// <value>The accumulation frequency.</value>
        [FeatureAttribute(ATTRIBUTE_ACCUMULATION_FREQUENCY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ACCUMULATION_FREQUENCY)]
        public double? AccumulationFrequency
        {
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_ACCUMULATION_FREQUENCY);

                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_ACCUMULATION_FREQUENCY);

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
        /// Gets or sets the calculation FID.
        /// </summary>
        /// <value>The calculation FID.</value>
        [FeatureAttribute(ATTRIBUTE_FID_CALCULATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CALCULATION)]
        public long? CalculationFID
        {
            // Foreign key to the calculation run that produced these results; the Calculation
            // property resolves it.
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);

                return attribute.ValueNullableLong;
            }
            // Setting this only changes the key; the Calculation property looks up the parent
            // again on every read.
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);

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
        /// Gets or sets the manhole FID.
        /// </summary>
        /// <value>The manhole FID.</value>
        [FeatureAttribute(ATTRIBUTE_FID_MANHOLE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANHOLE)]
        public long? ManholeFID
        {
            // Foreign key to the manhole the results belong to; the Manhole property resolves it.
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_FID_MANHOLE);

                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_FID_MANHOLE);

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
        /// Gets or sets the target values FID.
        /// </summary>
        /// <value>The target values FID.</value>
        [FeatureAttribute(ATTRIBUTE_FID_TARGET_VALUES)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_TARGET_VALUES)]
        public long? TargetValuesFID
        {
            // Foreign key to the target values the results were computed against; the TargetValues
            // property resolves it.
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);

                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);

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
        /// The hydraulic object type's ID.
        /// </summary>
        /// <value>The hydraulic object type's ID.</value>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        public long? HydObjectTypeID
        {
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);

                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);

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
        /// The utils parameters' ID.
        /// </summary>
        /// <value>The utils parameters's ID.</value>
        [FeatureAttribute(ATTRIBUTE_ID_UTIL_PARAMETERS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_UTIL_PARAMETERS)]
        public long? UtilParametersID
        {
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_ID_UTIL_PARAMETERS);

                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_ID_UTIL_PARAMETERS);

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
        /// Gets or sets the manhole class auto.
        /// </summary>
        /// <value>The manhole class auto.</value>
        [FeatureAttribute(ATTRIBUTE_MANHOLE_CLASS_AUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MANHOLE_CLASS_AUTO)]
        public long? ManholeClassAuto
        {
            // Class assigned by the computation; ManholeClassManual holds a separately entered
            // value and neither property overrides the other.
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_MANHOLE_CLASS_AUTO);

                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_MANHOLE_CLASS_AUTO);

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
        /// Gets or sets the manhole class manual.
        /// </summary>
        /// <value>The manhole class manual.</value>
        [FeatureAttribute(ATTRIBUTE_MANHOLE_CLASS_MANUAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MANHOLE_CLASS_MANUAL)]
        public long? ManholeClassManual
        {
            // Class entered by a user; it is stored alongside ManholeClassAuto, not in place of
            // it.
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_MANHOLE_CLASS_MANUAL);

                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_MANHOLE_CLASS_MANUAL);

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
        /// Gets or sets the max water level.
        /// </summary>
        /// <value>The max water level.</value>
        [FeatureAttribute(ATTRIBUTE_MAX_WATER_LEVEL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAX_WATER_LEVEL)]
        public double? MaxWaterLevel
        {
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_MAX_WATER_LEVEL);

                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_MAX_WATER_LEVEL);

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
        /// The name / number. This property returns the empty string if the attribute is null.
        /// </summary>
        /// <value>The name / number.</value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            // A database null is reported as an empty string, so callers cannot tell null from ""
            // through this getter.
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

                // IsDBNull is checked first so ValueString is never read from a null attribute.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            // Null and "" are both stored as an empty string, never as a database null.
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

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
        /// Gets or sets the narrative.
        /// </summary>
        /// <value>The narrative.</value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            // Same null handling as NameNumber: a database null reads back as an empty string.
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            // Null input is written as an empty string, so after a set the getter never sees a
            // database null from this path.
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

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
        /// Gets or sets the overflow amount.
        /// </summary>
        /// <value>The overflow amount.</value>
        [FeatureAttribute(ATTRIBUTE_OVERFLOW_AMOUNT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OVERFLOW_AMOUNT)]
        public double? OverflowAmount
        {
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_OVERFLOW_AMOUNT);

                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_OVERFLOW_AMOUNT);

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
        /// Gets or sets the overflow frequency.
        /// </summary>
        /// <value>The overflow frequency.</value>
        [FeatureAttribute(ATTRIBUTE_OVERFLOW_FREQUENCY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OVERFLOW_FREQUENCY)]
        public double? OverflowFrequency
        {
            get
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_OVERFLOW_FREQUENCY);

                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = (Attribute) Feature.Attributes.Get(ATTRIBUTE_OVERFLOW_FREQUENCY);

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
        /// Gets the calculation, or null if no matching calculation is found.
        /// </summary>
        /// <value>The calculation.</value>
        [CanBeNull]
        [ParentRelation(Calculation.FEATURE_CLASS_NAME, Calculation.ATTRIBUTE_FID, ATTRIBUTE_FID_CALCULATION)]
        public Calculation Calculation
        {
            // Not cached: each read queries the connection again, so repeated access in a loop
            // repeats the lookup.
            get
            {
                // Without a key there is nothing to look up; null is returned without touching the
                // connection.
                if (!CalculationFID.HasValue)
                {
                    return null;
                }

                return Get<Calculation>(Connection, Calculation.FEATURE_CLASS_NAME, CalculationFID.Value);
            }
        }

        /// <summary>
        /// Gets the manhole, or null if no matching manhole is found.
        /// </summary>
        /// <value>The manhole.</value>
        [CanBeNull]
        [ParentRelation(Manhole.FEATURE_CLASS_NAME, Manhole.ATTRIBUTE_FID, ATTRIBUTE_FID_MANHOLE)]
        public Manhole Manhole
        {
            // Also uncached, unlike ManholeInspection.Manhole; the lookup runs on every read.
            get
            {
                if (!ManholeFID.HasValue)
                {
                    return null;
                }

                // Manholes are fetched through UtilityFeatureItem.Get, while Calculation and
                // TargetValues use the inherited Get.
                return UtilityFeatureItem.Get<Manhole>(Connection, Manhole.FEATURE_CLASS_NAME, ManholeFID.Value);
            }
        }

        /// <summary>
        /// Gets the target values, or null if no matching target values are found.
        /// </summary>
        /// <value>The target values.</value>
        [CanBeNull]
        [ParentRelation(TargetValues.FEATURE_CLASS_NAME, TargetValues.ATTRIBUTE_FID, ATTRIBUTE_FID_TARGET_VALUES)]
        public TargetValues TargetValues
        {
            // Null when no target values key is set or when the lookup finds nothing.
            get
            {
                if (!TargetValuesFID.HasValue)
                {
                    return null;
                }

                return Get<TargetValues>(Connection, TargetValues.FEATURE_CLASS_NAME, TargetValuesFID.Value);
            }
        }

        /// <summary>
        /// Determines if the feature class is a valid value for this class
        /// Derived classes are responsible for implementing this
        /// </summary>
        /// <param name="featureClass">Feature Class Name</param>
        /// <returns>
        /// True if the feature class is a valid value, false otherwise.
        /// </returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Ordinal comparison: the class name must match exactly, including case.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Checks to make sure this feature is of the correct feature type
        /// </summary>
        /// <param name="feature">feature to be checked</param>
        /// <returns>whether the feature is a valid Manhole Computation</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // Null returns false instead of throwing, so callers can use this as a plain filter.
            if (ReferenceEquals(feature, null))
            {
                logger.Debug("argument is null");
                return false;
            }
            // Logged before the name check, so every validated feature shows up at debug level
            // whether it matches or not.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // Only the feature class name is checked; attribute values are not validated here.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
