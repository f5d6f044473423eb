/*
 * Wraps a WW_HYD_PUMP_LINE feature. Its three columns are read and written as nullable .NET
 * values, and its pump link resolves to a HydPump item. Every property goes straight to
 * Feature.Attributes on each call, so nothing is cached and each write lands on the wrapped
 * feature at once. The HydPump relation reads HydPumpFID first and queries only when that key
 * holds a value. Two class-name checks, one on the instance and one static, accept a feature only
 * when its class name matches exactly under ordinal comparison.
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
    public class HydPumpLine : FeatureItem
    {
        /// <summary>
        /// Shared by every instance of this type; only the static IsValidFeature writes to it, at
        /// debug level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(HydPumpLine));

        /// <summary>
        /// The relation lookup, the attribute bindings and both validity checks use this string, so
        /// it must equal the stored class name character for character.
        /// </summary>
        public const String FEATURE_CLASS_NAME = "WW_HYD_PUMP_LINE";
        public const String ATTRIBUTE_FID_HYD_PUMP = "FID_HYD_PUMP";
        public const String ATTRIBUTE_POWER_LEVEL = "POWER_LEVEL";
        public const String ATTRIBUTE_REGULATING_STEP = "REGULATING_STEP";

        public HydPumpLine([NotNull] Feature feature) : base(feature)
        {
        }

        #region fields

        /// <summary>
        /// Foreign key to a HydPump feature. When it is null, the HydPump property returns null
        /// without a query.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_HYD_PUMP)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_HYD_PUMP)]
        public Int64? HydPumpFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYD_PUMP);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYD_PUMP);
                // A null input is written as null rather than a default number, so assigning null
                // clears the column.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_POWER_LEVEL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POWER_LEVEL)]
        public Double? PowerLevel
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_POWER_LEVEL);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_POWER_LEVEL);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_REGULATING_STEP)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_REGULATING_STEP)]
        public Double? RegulatingStep
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_REGULATING_STEP);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_REGULATING_STEP);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }
        #endregion

        #region relations

        [CanBeNull]
        [ParentRelation(HydPump.FEATURE_CLASS_NAME, HydPump.ATTRIBUTE_FID, ATTRIBUTE_FID_HYD_PUMP)]
        public HydPump HydPump
        {
            get
            {
                // With no key there is nothing to look up, so this returns null before Connection
                // is used.
                if (!HydPumpFID.HasValue)
                    return null;
                // Resolves the pump from its class name and this line's key. This runs on every
                // read because the result is not kept.
                return Get<HydPump>(Connection, HydPump.FEATURE_CLASS_NAME, HydPumpFID.Value);
            }
        }
        #endregion

        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Ordinal comparison is case-sensitive: a class named "ww_hyd_pump_line" fails this
            // check.
            return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        public static bool IsValidFeature(Feature feature)
        {
            // A null feature yields false and a debug entry instead of an exception.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // Applies the same exact-name rule as IsValidFeatureClass, and can be called before a
            // wrapper is constructed.
            return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
