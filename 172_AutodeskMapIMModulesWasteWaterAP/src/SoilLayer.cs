/*
 * Wraps one feature of the WW_SOIL_LAYER class as a typed item, following the same attribute
 * pattern as SoilCharacteristic. Each property reads or writes one column of Feature.Attributes
 * directly: nullable numbers pass null through, and text columns store and return an empty string
 * in place of null. The only relation is the parent SoilCharacteristic, found through the
 * SoilCharacteristicFID column. This type keeps no cached fields, so every read of that relation
 * queries again. The two static and instance validity checks accept only an exact, case-sensitive
 * match of the class name.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;

using JetBrains.Annotations;

using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    [FeatureItem("WW_SOIL_LAYER")]
    public class SoilLayer : FeatureItem
    {
        /// <summary>
        /// Compared ordinally by both validity checks, so case and spelling must match the feature
        /// class name exactly.
        /// </summary>
        public new const string FEATURE_CLASS_NAME = "WW_SOIL_LAYER";

        public new const string ATTRIBUTE_FID_SOIL_CHARACTERISTIC = "FID_SOIL_CHARACTERISTIC";
        public new const string ATTRIBUTE_ID_METHOD_KF = "ID_METHOD_KF";
        public new const string ATTRIBUTE_KFVALUE = "KFVALUE";
        public new const string ATTRIBUTE_LOWER_LIMIT = "LOWER_LIMIT";
        public new const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public new const string ATTRIBUTE_SOIL_TYPE = "SOIL_TYPE";
        public new const string ATTRIBUTE_UPPER_LIMIT = "UPPER_LIMIT";
        /// <summary>
        /// Used only by IsValidFeature for its debug traces.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(SoilLayer));

        /// <constructor />
        public SoilLayer([NotNull] Feature feature)
            : base(feature)
        { }

        #region <Attributes>

        /// <summary>
        /// Attribute FID_SOIL_CHARACTERISTIC: .
        /// </summary>
        [FeatureAttribute("FID_SOIL_CHARACTERISTIC")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SOIL_CHARACTERISTIC)]
        public long? SoilCharacteristicFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_SOIL_CHARACTERISTIC);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_SOIL_CHARACTERISTIC);
                // Null clears the link. Because SoilCharacteristic.SoilLayers filters on this
                // column, changing it moves the layer to another characteristic's list the next
                // time that list is loaded.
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
        /// Attribute ID_METHOD_KF: .
        /// </summary>
        [FeatureAttribute("ID_METHOD_KF")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_METHOD_KF)]
        public long? MethodKfID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_METHOD_KF);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_METHOD_KF);
                if (value != null)
                {
                    // The unwrapped long is stored; the getter returns null when the column is
                    // unset.
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Attribute KFVALUE: .
        /// </summary>
        [FeatureAttribute("KFVALUE")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_KFVALUE)]
        public double? Kfvalue
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_KFVALUE);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_KFVALUE);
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
        /// Attribute LOWER_LIMIT: .
        /// </summary>
        [FeatureAttribute("LOWER_LIMIT")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LOWER_LIMIT)]
        public double? LowerLimit
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_LOWER_LIMIT);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_LOWER_LIMIT);
                if (value != null)
                {
                    // The value is stored as given: this setter does not compare it with
                    // UpperLimit or check any range.
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Attribute NARRATIVE: .
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("NARRATIVE")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // A database null reads back as an empty string rather than null.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Null and empty input both store string.Empty, so clearing the text and setting
                // "" leave the same stored value.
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
        /// Attribute SOIL_TYPE: .
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("SOIL_TYPE")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SOIL_TYPE)]
        public string SoilType
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SOIL_TYPE);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SOIL_TYPE);
                // As with Narrative, null is never written; reading back after setting null
                // returns "".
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
        /// Attribute UPPER_LIMIT: .
        /// </summary>
        [FeatureAttribute("UPPER_LIMIT")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_UPPER_LIMIT)]
        public double? UpperLimit
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_UPPER_LIMIT);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_UPPER_LIMIT);
                // Null input clears the column instead of keeping the previous limit.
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

        #endregion

        #region <Relations>
        /// <summary>
        /// Parent relation table.
        /// </summary>
        [CanBeNull, ParentRelation("WW_SOIL_CHARACTERISTIC", "FID", "FID_SOIL_CHARACTERISTIC")]
        public SoilCharacteristic SoilCharacteristic
        {
            get
            {
                // With no FID set, this returns null without querying, matching [CanBeNull].
                if (this.SoilCharacteristicFID == null)
                {
                    return default;
                }
                // Fetched again from WW_SOIL_CHARACTERISTIC on every read; nothing is cached, so a
                // changed SoilCharacteristicFID takes effect immediately.
                return Get<SoilCharacteristic>(
                    Connection, "WW_SOIL_CHARACTERISTIC", this.SoilCharacteristicFID.Value);
            }
        }
        #endregion

        /// <summary>
        /// Accepts only the class whose name equals FEATURE_CLASS_NAME under ordinal comparison;
        /// "ww_soil_layer" is rejected.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        public static bool IsValidFeature(Feature feature)
        {
            // Null input is logged at debug level and yields false instead of an exception.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and class, then applies the same name test as IsValidFeatureClass.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            return (string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal));
        }
    }
}
