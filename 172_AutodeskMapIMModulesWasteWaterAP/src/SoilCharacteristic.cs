/*
 * Wraps one feature of the WW_SOIL_CHARACTERISTIC class as a typed point item, so callers use
 * properties instead of looking up attributes by column name. Each attribute property looks up its
 * column in Feature.Attributes on every get and set, with no local copy: nullable numbers pass
 * null through, while text columns turn database null and null input into an empty string. Two
 * child lists, ImportedFeatures and SoilLayers, are loaded on first access and then cached in
 * private fields, but the parent OperatingCollection is looked up again on every read. SoilLayers
 * is filtered on FID_SOIL_CHARACTERISTIC, the same column that SoilLayer.SoilCharacteristicFID
 * writes, so the link is visible from both sides.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;

using JetBrains.Annotations;

using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    [FeatureItem("WW_SOIL_CHARACTERISTIC")]
    public class SoilCharacteristic : PointFeatureItem
    {
        /// <summary>
        /// Both validity checks below compare this text ordinally, which is case-sensitive, so it
        /// must match the feature class name exactly.
        /// </summary>
        public new const string FEATURE_CLASS_NAME = "WW_SOIL_CHARACTERISTIC";

        public new const string ATTRIBUTE_FID_OPERATING_COLLECTION = "FID_OPERATING_COLLECTION";
        public new const string ATTRIBUTE_GW_DISTANCE = "GW_DISTANCE";
        public new const string ATTRIBUTE_ID_ACCURACY = "ID_ACCURACY";
        public new const string ATTRIBUTE_ID_ANALYSIS_TYPE = "ID_ANALYSIS_TYPE";
        public new const string ATTRIBUTE_KFVALUE = "KFVALUE";
        public new const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public new const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public new const string ATTRIBUTE_OUTERFIELD = "OUTERFIELD";
        public new const string ATTRIBUTE_SOIL_TYPE = "SOIL_TYPE";
        /// <summary>
        /// Used only by IsValidFeature to trace each check.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(SoilCharacteristic));

        /// <constructor />
        public SoilCharacteristic([NotNull] Feature feature)
            : base(feature)
        { }

        #region <Attributes>

        /// <summary>
        /// Attribute FID_OPERATING_COLLECTION: .
        /// </summary>
        [FeatureAttribute("FID_OPERATING_COLLECTION")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATING_COLLECTION)]
        public long? OperatingCollectionFID
        {
            // Returns null when the column holds no value, so callers must test HasValue before
            // using the number.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATING_COLLECTION);
                return attr.ValueNullableLong;
            }
            // Every assignment goes to the attribute at once; there is no pending state in this
            // object.
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATING_COLLECTION);
                // Both branches assign, so setting null clears the stored FID instead of keeping
                // the old one, and OperatingCollection then returns null.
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
        /// Attribute GW_DISTANCE: .
        /// </summary>
        [FeatureAttribute("GW_DISTANCE")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_GW_DISTANCE)]
        public double? GwDistance
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_GW_DISTANCE);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_GW_DISTANCE);
                if (value != null)
                {
                    // value.Value unwraps the nullable, so the attribute receives a plain double
                    // rather than a Nullable wrapper.
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Attribute ID_ACCURACY: .
        /// </summary>
        [FeatureAttribute("ID_ACCURACY")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ACCURACY)]
        public long? AccuracyID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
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
        /// Attribute ID_ANALYSIS_TYPE: .
        /// </summary>
        [FeatureAttribute("ID_ANALYSIS_TYPE")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ANALYSIS_TYPE)]
        public long? AnalysisTypeID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_ANALYSIS_TYPE);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_ANALYSIS_TYPE);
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
        /// Attribute NAME_NUMBER: .
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("NAME_NUMBER")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            // The getter never passes a database null through: an unset column reads as an empty
            // string.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null and empty input both store string.Empty, so this setter cannot write null.
                // For example, setting NameNumber to null and reading it back yields "", the same
                // as setting "".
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
                // Same rule as NameNumber: a database null reads back as "", so an empty result
                // cannot tell unset text from text that was cleared.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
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
        /// Attribute OUTERFIELD: .
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("OUTERFIELD")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OUTERFIELD)]
        public string Outerfield
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_OUTERFIELD);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_OUTERFIELD);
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

        #endregion

        #region <Relations>
        /// <summary>
        /// Child relation table.
        /// </summary>
        [NotNull, ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            get
            {
                // The collection is built once per instance and reused while the field stays
                // non-null; the field carries [ClearFeatureCacheField], and once it is null again
                // the next read rebuilds it.
                if (this.collectionImportedFeatures == null)
                {
                    // In memory mode no query runs: a new collection bound to Connection stands
                    // in, so items already stored for this FID are not loaded.
                    if (IsMemoryMode)
                    {
                        this.collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    }
                    else
                    {
                        // Loads the WW_IMPORTED_FEATURE rows whose FID_FEATURE column equals this
                        // feature's FID.
                        this.collectionImportedFeatures =
                            Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(
                                Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
                    }
                }
                return this.collectionImportedFeatures;
            }
        }
        /// <summary>
        /// Backing cache for ImportedFeatures; null means not yet loaded.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        /// <summary>
        /// Parent relation table.
        /// </summary>
        [CanBeNull, ParentRelation("WW_OPERATING_COLLECTION", "FID", "FID_OPERATING_COLLECTION")]
        public OperationData OperatingCollection
        {
            get
            {
                // With no FID there is no lookup and the result is null, matching [CanBeNull].
                if (this.OperatingCollectionFID == null)
                {
                    return default;
                }
                // Unlike the child lists, this result is not cached, so each read performs a new
                // Get by FID and reflects the latest OperatingCollectionFID.
                return Get<OperationData>(
                    Connection, "WW_OPERATING_COLLECTION", this.OperatingCollectionFID.Value);
            }
        }

        /// <summary>
        /// Child relation table.
        /// </summary>
        [NotNull, ChildRelation("WW_SOIL_LAYER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SoilLayer> SoilLayers
        {
            get
            {
                if (this.collectionSoilLayers == null)
                {
                    // Same memory-mode rule as ImportedFeatures: an empty collection is created
                    // instead of a database read.
                    if (IsMemoryMode)
                    {
                        this.collectionSoilLayers = new FeatureItemCollection<SoilLayer>(Connection);
                    }
                    else
                    {
                        // Selects WW_SOIL_LAYER rows whose FID_SOIL_CHARACTERISTIC equals this
                        // FID. A layer whose SoilCharacteristicFID is changed after this list is
                        // cached will not appear here until the cache field is reset to null.
                        this.collectionSoilLayers =
                            Get<SoilLayer, FeatureItemCollection<SoilLayer>>(
                                Connection, "WW_SOIL_LAYER", "FID_SOIL_CHARACTERISTIC", FID);
                    }
                }
                return this.collectionSoilLayers;
            }
        }
        /// <summary>
        /// Backing cache for SoilLayers; null means not yet loaded.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SoilLayer> collectionSoilLayers;
        #endregion

        /// <summary>
        /// Accepts a class only if its name equals FEATURE_CLASS_NAME exactly. A class named
        /// "ww_soil_characteristic" returns false because the comparison is ordinal.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Static check that callers can run before wrapping a Feature in this type.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is logged at debug level and reported invalid rather than throwing.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Writes the FID and feature class to the debug log before the same ordinal name test
            // as IsValidFeatureClass.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            return (string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal));
        }
    }
}
