/*
 * Wraps a feature of class WW_OUTFALL_COMPUTATION as a typed item. Each property reads or writes
 * one named attribute through Feature.Attributes, converting between nullable .NET values and
 * stored values. The three FID properties hold keys of parent rows, and the Calculation, Outfall
 * and TargetValues getters use those keys to fetch the parent features through Connection. Nothing
 * is cached, so every get or set goes back to the attribute collection and always reflects the
 * current attribute values. The class name is checked with an exact ordinal comparison against
 * FEATURE_CLASS_NAME, and the static IsValidFeature lets callers test a raw Feature before
 * wrapping it.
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
    /// Outfall Computation feature item.
    /// </summary>
    [FeatureItem("WW_OUTFALL_COMPUTATION")]
    public class OutfallComputation : FeatureItem
    {
        /// <summary>
        /// Logger shared by every instance of this class; within the class only IsValidFeature
        /// writes to it.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof (OutfallComputation));

        /// <summary>
        /// Feature class name of Outfall Computation
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_OUTFALL_COMPUTATION";

        /// <summary>
        /// Name of field <c>CAPACITY</c>
        /// </summary>
        public const string ATTRIBUTE_CAPACITY = "CAPACITY";

        /// <summary>
        /// Name of field <c>FID_CALCULATION</c>
        /// </summary>
        public const string ATTRIBUTE_FID_CALCULATION = "FID_CALCULATION";

        /// <summary>
        /// Name of field <c>FID_OUTFALL</c>
        /// </summary>
        public const string ATTRIBUTE_FID_OUTFALL = "FID_OUTFALL";

        /// <summary>
        /// Name of field <c>FID_TARGET_VALUES</c>
        /// </summary>
        public const string ATTRIBUTE_FID_TARGET_VALUES = "FID_TARGET_VALUES";

        /// <summary>
        /// Name of field <c>ID_HYD_OBJECT_TYPE</c>
        /// </summary>
        public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";

        /// <summary>
        /// Name of field <c>MAX_FLOW</c>
        /// </summary>
        public const string ATTRIBUTE_MAX_FLOW = "MAX_FLOW";

        /// <summary>
        /// Name of field <c>NAME_NUMBER</c>
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// Name of field <c>NARRATIVE</c>
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <inheritdoc />
        public OutfallComputation([NotNull] Feature feature) : base(feature)
        {
        }

        /// <summary>
        /// Gets/Sets the value of: <c>Capacity</c>
        /// </summary>
        [FeatureAttribute(@"CAPACITY")]
        [AttributeValidationRule(@"WW_OUTFALL_COMPUTATION", @"CAPACITY")]
        public double? Capacity 
        {
            // The attribute is looked up by name on every read, so a value changed elsewhere on
            // the same Feature is seen right away.
            get 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
				return attr.ValueNullableDouble;
            }

            // A present value is unwrapped so that attr.Value receives a plain double, while null
            // is written as null; assigning null therefore clears the field instead of being
            // ignored.
            set 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                if (value != null)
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
        /// Gets/Sets the value of: <c>CalculationFID</c>
        /// </summary>
        [FeatureAttribute(@"FID_CALCULATION")]
        [AttributeValidationRule(@"WW_OUTFALL_COMPUTATION", @"FID_CALCULATION")]
        public long? CalculationFID 
        {
            // Key of the parent WW_CALCULATION row, which the Calculation property below uses to
            // fetch it.
            get 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);
				return attr.ValueNullableLong;
            }

            // Follows the same pattern as the Capacity setter, but the unwrapped value is a long.
            set 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);
                if (value != null)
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
        /// Gets/Sets the value of: <c>OutfallFID</c>
        /// </summary>
        [FeatureAttribute(@"FID_OUTFALL")]
        [AttributeValidationRule(@"WW_OUTFALL_COMPUTATION", @"FID_OUTFALL")]
        public long? OutfallFID 
        {
            // Key of the parent WW_OUTFALL row, which the Outfall property uses.
            get 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_OUTFALL);
				return attr.ValueNullableLong;
            }

            set 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_OUTFALL);
                if (value != null)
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
        /// Gets/Sets the value of: <c>TargetValuesFID</c>
        /// </summary>
        [FeatureAttribute(@"FID_TARGET_VALUES")]
        [AttributeValidationRule(@"WW_OUTFALL_COMPUTATION", @"FID_TARGET_VALUES")]
        public long? TargetValuesFID 
        {
            // Key of the parent WW_TARGET_VALUES row, which the TargetValues property uses.
            get 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);
				return attr.ValueNullableLong;
            }

            set 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);
                if (value != null)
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
        /// Gets/Sets the value of: <c>HydObjectTypeID</c>
        /// </summary>
        [FeatureAttribute(@"ID_HYD_OBJECT_TYPE")]
        [AttributeValidationRule(@"WW_OUTFALL_COMPUTATION", @"ID_HYD_OBJECT_TYPE")]
        public long? HydObjectTypeID 
        {
            // Only the raw long is exposed here; unlike the FID_ attributes, no related-feature
            // property in this class resolves this value.
            get 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
				return attr.ValueNullableLong;
            }

            set 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                if (value != null)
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
        /// Gets/Sets the value of: <c>MaxFlow</c>
        /// </summary>
        [FeatureAttribute(@"MAX_FLOW")]
        [AttributeValidationRule(@"WW_OUTFALL_COMPUTATION", @"MAX_FLOW")]
        public double? MaxFlow 
        {
            // Uses the same nullable-double read as Capacity, applied to MAX_FLOW.
            get 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAX_FLOW);
				return attr.ValueNullableDouble;
            }

            set 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAX_FLOW);
                if (value != null)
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
        /// Gets/Sets the value of: <c>NameNumber</c>
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(@"NAME_NUMBER")]
        [AttributeValidationRule(@"WW_OUTFALL_COMPUTATION", @"NAME_NUMBER")]
        public string NameNumber 
        {
            get 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				// A database null is returned as string.Empty, so a field that was never set reads
				// as "".
				if (attr.IsDBNull)
				{
					return string.Empty;
				}

				return attr.ValueString;
            }

            set 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null and "" are both stored as string.Empty. For example, after NameNumber =
                // null, reading NameNumber gives "".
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
        /// Gets/Sets the value of: <c>Narrative</c>
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(@"NARRATIVE")]
        [AttributeValidationRule(@"WW_OUTFALL_COMPUTATION", @"NARRATIVE")]
        public string Narrative 
        {
            get 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
				// A database null is returned as string.Empty, in the same way as NameNumber.
				if (attr.IsDBNull)
				{
					return string.Empty;
				}

				return attr.ValueString;
            }

            set 
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // An empty or null narrative is stored as string.Empty, never as null.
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
        /// Gets related feature: <c>Calculation</c>
        /// </summary>
        [CanBeNull]
        [ParentRelation(@"WW_CALCULATION", @"FID", @"FID_CALCULATION")]
        public Calculation Calculation
        {
			get 
			{
				// When the key is missing, the getter returns null without a lookup.
				// CalculationFID is read again on the next line, so each access makes two
				// attribute reads.
				if (CalculationFID == null)
				{
					return null;
				}

				// The lookup takes the connection, the parent feature class name and the key; the
				// attribute on the ParentRelation above names the same class and columns.
				return Get<Calculation>(Connection, @"WW_CALCULATION", CalculationFID.Value);
			}
		}

        /// <summary>
        /// Gets related feature: <c>Outfall</c>
        /// </summary>
        [CanBeNull]
        [ParentRelation(@"WW_OUTFALL", @"FID", @"FID_OUTFALL")]
        public Outfall Outfall
        {
			get 
			{
				if (OutfallFID == null)
				{
					return null;
				}

				// Outfall is fetched through UtilityFeatureItem.Get instead of the unqualified Get
				// used by the other two relations, with the same arguments: connection, class name
				// and key.
				return UtilityFeatureItem.Get<Outfall>(Connection, @"WW_OUTFALL", OutfallFID.Value);
			}
		}

        /// <summary>
        /// Gets related feature: <c>TargetValues</c>
        /// </summary>
        [CanBeNull]
        [ParentRelation(@"WW_TARGET_VALUES", @"FID", @"FID_TARGET_VALUES")]
        public TargetValues TargetValues
        {
			get 
			{
				// When no TargetValues key is set, the getter returns null without a lookup.
				if (TargetValuesFID == null)
				{
					return null;
				}

				return Get<TargetValues>(Connection, @"WW_TARGET_VALUES", TargetValuesFID.Value);
			}
		}

        /// <inheritdoc />
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Ordinal comparison is case-sensitive and does not depend on culture, so a class
            // named "ww_outfall_computation" is rejected.
            return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <inheritdoc />
        public static bool IsValidFeature(Feature feature)
        {
            // A null argument returns false and logs a debug message instead of throwing, so the
            // method can be used as a guard.
            if (feature == null)
            {
                logger.Debug(@"argument is null");
                return false;
            }

            logger.DebugFormat(@"Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Uses the same name test as IsValidFeatureClass, but it is static, so it can run
            // before the item is built.
            return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
