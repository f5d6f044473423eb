/*
 * Wraps one feature of the WW_MANUFACTURER class as a typed object whose properties read and write
 * its attribute columns by name, and whose child collections list the casings, covers, manholes,
 * markers, meters, pumps, sections and valves that point back to it through FID_MANUFACTURER. The
 * string properties turn a database null into an empty string when read, and store null or empty
 * input as an empty string. Each child collection is built on its first read and then kept in its
 * own field. IsValidFeatureClass and the static IsValidFeature both accept a class only when its
 * name equals FEATURE_CLASS_NAME exactly.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using JetBrains.Annotations;
    using log4net;
    using Autodesk.Map.IM.Data;
    using RelationType = Autodesk.Map.IM.Modules.Common.API.RelationType;
    using DataValidation = Autodesk.Map.IM.Data.DataValidation;
    using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
    using Autodesk.Map.IM.Modules.Common.API;
    using Attribute = Autodesk.Map.IM.Data.Attribute;

    /// <summary>
    /// The literal here repeats FEATURE_CLASS_NAME, so a change to the class name has to be made in
    /// both places.
    /// </summary>
    [FeatureItemAttribute("WW_MANUFACTURER")]
    public class Manufacturer : FeatureItem
    {
        /// <summary>
        /// Used only by IsValidFeature, which writes debug messages through it.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Manufacturer));
        
        /// <summary>
        /// Compared with StringComparison.Ordinal in both validity checks, so the match is
        /// case-sensitive and "ww_manufacturer" would be rejected.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_MANUFACTURER";
        /// <summary>
        /// Cache for Casings, null until that property is first read. Each of the eight collection
        /// fields below caches one child property in the same way and carries the same attribute.
        /// </summary>
        [ClearFeatureCacheFieldAttribute]
        private FeatureItemCollection<Casing> collectionCasings;
        [ClearFeatureCacheFieldAttribute]
        private FeatureItemCollection<Cover> collectionCovers;
        [ClearFeatureCacheFieldAttribute]
        private FeatureItemCollection<Manhole> collectionManholes;
        [ClearFeatureCacheFieldAttribute]
        private FeatureItemCollection<Marker> collectionMarkers;
        [ClearFeatureCacheFieldAttribute]
        private FeatureItemCollection<Meter> collectionMeters;
        [ClearFeatureCacheFieldAttribute]
        private FeatureItemCollection<Pump> collectionPumps;
        [ClearFeatureCacheFieldAttribute]
        private FeatureItemCollection<Section> collectionSections;
        [ClearFeatureCacheFieldAttribute]
        private FeatureItemCollection<Valve> collectionValves;

        /// <summary>
        /// Column names passed to Feature.Attributes.Get by the properties below. The
        /// FeatureAttributeAttribute and validation attributes on those properties repeat the same
        /// names as literals, so a rename must touch both.
        /// </summary>
        public const string ATTRIBUTE_COMPANY = "COMPANY";
        public const string ATTRIBUTE_COMPANY_2 = "COMPANY_2";
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";
                
        /// <summary>
        /// The feature is handed unchanged to the base class; NotNull marks that callers must not
        /// pass null.
        /// </summary>
        public Manufacturer([NotNull] Feature feature)
            : base(feature)
        {
        }

        [DataValidation.AttributeValidationRuleAttribute("WW_MANUFACTURER", "COMPANY")]
        [CanBeNull]
        [FeatureAttributeAttribute("COMPANY")]
        public string Company
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COMPANY);
                // A database null is returned as string.Empty, so this getter never yields null
                // despite the CanBeNull mark.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COMPANY);
                // Both null and "" end up as string.Empty on the attribute, never as null. For
                // example, setting null and reading back gives "", the same as a database null.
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

        [DataValidation.AttributeValidationRuleAttribute("WW_MANUFACTURER", "COMPANY_2")]
        [CanBeNull]
        [FeatureAttributeAttribute("COMPANY_2")]
        public string Company2
        {
            get
            {
                // Same read mapping as Company: a database null comes back as string.Empty.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COMPANY_2);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COMPANY_2);
                // Same write mapping as Company: null or empty input is stored as string.Empty.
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

        [DataValidation.AttributeValidationRuleAttribute("WW_MANUFACTURER", "DATE_CREATION")]
        [FeatureAttributeAttribute("DATE_CREATION")]
        public DateTime? DateCreation
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // Unlike the string getters, there is no IsDBNull check; the nullable accessor
                // supplies the result directly.
                return attribute.ValueNullableDateTime;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // Unlike the string setters, a null here is written as null rather than replaced
                // with a default. A non-null date is stored unwrapped from its Nullable.
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [DataValidation.AttributeValidationRuleAttribute("WW_MANUFACTURER", "NARRATIVE")]
        [CanBeNull]
        [FeatureAttributeAttribute("NARRATIVE")]
        public string Narrative
        {
            get
            {
                // Same read mapping as Company: a database null comes back as string.Empty.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Same write mapping as Company: null or empty input is stored as string.Empty.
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

        [DataValidation.AttributeValidationRuleAttribute("WW_MANUFACTURER", "USER_FLAG")]
        [CanBeNull]
        [FeatureAttributeAttribute("USER_FLAG")]
        public string UserFlag
        {
            get
            {
                // Same read mapping as Company: a database null comes back as string.Empty.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // Same write mapping as Company: null or empty input is stored as string.Empty.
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
        /// Casings is a collection of Casing. 
        /// </summary>
        [NotNull]
        [ChildRelationAttribute("WW_CASING", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Casing> Casings
        {
            get
            {
                // The collection is built once and cached. For example, with FID 42 outside memory
                // mode, the first read loads the WW_CASING rows whose FID_MANUFACTURER is 42.
                // Later reads return that same instance without querying again.
                if(null == collectionCasings)
                {
                    // In memory mode, no query is run and the property starts as an empty
                    // collection tied to Connection.
                    if (IsMemoryMode)
                    {
                        collectionCasings = new FeatureItemCollection<Casing>(Connection);
                    }
                    else
                    {
                        // Filters WW_CASING on FID_MANUFACTURER equal to this feature's FID.
                        collectionCasings = FeatureItem.Get<Casing, FeatureItemCollection<Casing>>(Connection, "WW_CASING", "FID_MANUFACTURER", FID);
                    }
                }
                return collectionCasings;
            }
        }

        /// <summary>
        /// Covers is a collection of Cover. 
        /// </summary>
        [NotNull]
        [ChildRelationAttribute("WW_COVER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Cover> Covers
        {
            get
            {
                // Same load-once pattern as Casings, filtering WW_COVER on FID_MANUFACTURER.
                if(null == collectionCovers)
                {
                    if (IsMemoryMode)
                    {
                        collectionCovers = new FeatureItemCollection<Cover>(Connection);
                    }
                    else
                    {
                        collectionCovers = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_MANUFACTURER", FID);
                    }
                }
                return collectionCovers;
            }
        }

        /// <summary>
        /// Manholes is a collection of Manhole. 
        /// </summary>
        [NotNull]
        [ChildRelationAttribute("WW_MANHOLE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Manhole> Manholes
        {
            get
            {
                // Same load-once pattern, but the query goes through UtilityFeatureItem.Get
                // instead of FeatureItem.Get.
                if(null == collectionManholes)
                {
                    if (IsMemoryMode)
                    {
                        collectionManholes = new FeatureItemCollection<Manhole>(Connection);
                    }
                    else
                    {
                        collectionManholes = UtilityFeatureItem.Get<Manhole, FeatureItemCollection<Manhole>>(Connection, "WW_MANHOLE", "FID_MANUFACTURER", FID);
                    }
                }
                return collectionManholes;
            }
        }

        /// <summary>
        /// Markers is a collection of Marker. 
        /// </summary>
        [NotNull]
        [ChildRelationAttribute("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
            get
            {
                // Same load-once pattern as Casings, filtering WW_MARKER on FID_MANUFACTURER
                // through FeatureItem.Get.
                if(null == collectionMarkers)
                {
                    if (IsMemoryMode)
                    {
                        collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                    }
                    else
                    {
                        collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_MANUFACTURER", FID);
                    }
                }
                return collectionMarkers;
            }
        }

        /// <summary>
        /// Meters is a collection of Meter. 
        /// </summary>
        [NotNull]
        [ChildRelationAttribute("WW_METER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Meter> Meters
        {
            get
            {
                // Same load-once pattern as Manholes, filtering WW_METER through
                // UtilityFeatureItem.Get.
                if(null == collectionMeters)
                {
                    if (IsMemoryMode)
                    {
                        collectionMeters = new FeatureItemCollection<Meter>(Connection);
                    }
                    else
                    {
                        collectionMeters = UtilityFeatureItem.Get<Meter, FeatureItemCollection<Meter>>(Connection, "WW_METER", "FID_MANUFACTURER", FID);
                    }
                }
                return collectionMeters;
            }
        }

        /// <summary>
        /// Pumps is a collection of Pump. 
        /// </summary>
        [NotNull]
        [ChildRelationAttribute("WW_PUMP", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Pump> Pumps
        {
            get
            {
                // Same load-once pattern as Manholes, filtering WW_PUMP through
                // UtilityFeatureItem.Get.
                if(null == collectionPumps)
                {
                    if (IsMemoryMode)
                    {
                        collectionPumps = new FeatureItemCollection<Pump>(Connection);
                    }
                    else
                    {
                        collectionPumps = UtilityFeatureItem.Get<Pump, FeatureItemCollection<Pump>>(Connection, "WW_PUMP", "FID_MANUFACTURER", FID);
                    }
                }
                return collectionPumps;
            }
        }

        /// <summary>
        /// Sections is a collection of Section. 
        /// </summary>
        [NotNull]
        [ChildRelationAttribute("WW_SECTION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Section> Sections
        {
            get
            {
                // Same load-once pattern; this is the only collection that queries through
                // SoftSplitUtilityLineFeatureItem.Get.
                if(null == collectionSections)
                {
                    if (IsMemoryMode)
                    {
                        collectionSections = new FeatureItemCollection<Section>(Connection);
                    }
                    else
                    {
                        collectionSections = SoftSplitUtilityLineFeatureItem.Get<Section, FeatureItemCollection<Section>>(Connection, "WW_SECTION", "FID_MANUFACTURER", FID);
                    }
                }
                return collectionSections;
            }
        }

        /// <summary>
        /// Valves is a collection of Valve. 
        /// </summary>
        [NotNull]
        [ChildRelationAttribute("WW_VALVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Valve> Valves
        {
            get
            {
                // Same load-once pattern as Manholes, filtering WW_VALVE through
                // UtilityFeatureItem.Get.
                if(null == collectionValves)
                {
                    if (IsMemoryMode)
                    {
                        collectionValves = new FeatureItemCollection<Valve>(Connection);
                    }
                    else
                    {
                        collectionValves = UtilityFeatureItem.Get<Valve, FeatureItemCollection<Valve>>(Connection, "WW_VALVE", "FID_MANUFACTURER", FID);
                    }
                }
                return collectionValves;
            }           
        }

        /// <summary>
        /// Overrides the base class's check on which feature class this wrapper accepts; only the
        /// exact name WW_MANUFACTURER passes.
        /// </summary>
        protected override bool IsValidFeatureClass([NotNull] FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }  

        /// <summary>
        /// Determine if a row has the expected class. This method can be utilized before performing a cast
        /// on a row which may not be the correct class, this method provides an efficient check for scenarios
        /// where complex class/schema checks are not required.
        /// </summary>
        /// <param name="feature">The feature to inspect</param>
        /// <returns>True if the feature is a class assignable to <c>Manufacturer</c> otherwise false.</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null argument is logged and gives false instead of throwing, so callers can test
            // any feature before casting.
            if (feature == null)
            {

                logger.Debug("argument is null");
                return false;
            }
        
            // Logs the FID and feature class before the comparison.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // Same ordinal name comparison as IsValidFeatureClass. For example, a feature of class
            // WW_VALVE returns false, while WW_MANUFACTURER returns true.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
