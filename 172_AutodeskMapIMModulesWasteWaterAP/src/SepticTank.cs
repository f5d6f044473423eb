using System;
using System.ComponentModel.DataAnnotations;
using log4net;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// WasteWater SepticTank NodeFeature
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class SepticTank : NodeFeature
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_SEPTIC_TANK";

        /// <summary>
        /// The AREA attribute name
        /// </summary>
        public const string ATTRIBUTE_AREA = "AREA";

        /// <summary>
        /// The BOTTOM_ELEVATION attribute name
        /// </summary>
        public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";

        /// <summary>
        /// The CAPACITY attribute name
        /// </summary>
        public const string ATTRIBUTE_CAPACITY = "CAPACITY";

        /// <summary>
        /// The DATE_CREATION attribute name
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        /// <summary>
        /// The DIMENSION_1 attribute name
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";

        /// <summary>
        /// The DIMENSION_2 attribute name
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";

        /// <summary>
        /// The FID_CONCESSIONAIRE attribute name
        /// </summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";

        /// <summary>
        /// The FID_INSTALLER attribute name
        /// </summary>
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";

        /// <summary>
        /// The FID_MAINTENANCE attribute name
        /// </summary>
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";

        /// <summary>
        /// The FID_OPERATOR attribute name
        /// </summary>
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";

        /// <summary>
        /// The FID_OWNER attribute name
        /// </summary>
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";

        /// <summary>
        /// The FLOW_RATE attribute name
        /// </summary>
        public const string ATTRIBUTE_FLOW_RATE = "FLOW_RATE";

        /// <summary>
        /// The ID_MATERIAL attribute name
        /// </summary>
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";

        /// <summary>
        /// The ID_STRUCT_CONDITION attribute name
        /// </summary>
        public const string ATTRIBUTE_ID_STRUCT_CONDITION = "ID_STRUCT_CONDITION";

        /// <summary>
        /// The NAME_NUMBER attribute name
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// The NARRATIVE attribute name
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// The SOIL_PERCOLATION_RATE attribute name
        /// </summary>
        public const string ATTRIBUTE_SOIL_PERCOLATION_RATE = "SOIL_PERCOLATION_RATE";

        /// <summary>
        /// The USER_FLAG attribute name
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// gets or sets the value of the AREA attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_AREA)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AREA)]
        public double? Area
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_AREA).ValueNullableDouble); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_AREA);
                // A null value writes a database null, which clears the attribute. The nullable
                // double getters read it back as null.
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the BOTTOM_ELEVATION attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BOTTOM_ELEVATION)]
        public double? BottomElevation
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION).ValueNullableDouble); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the CAPACITY attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CAPACITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CAPACITY)]
        public double? Capacity
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_CAPACITY).ValueNullableDouble); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the DATE_CREATION attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION).ValueNullableDateTime); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // A null value clears the stored date to a database null.
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the DIMENSION_1 attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
        public double? Dimension1
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1).ValueNullableDouble); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the DIMENSION_2 attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
        public double? Dimension2
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2).ValueNullableDouble); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the FID_CONCESSIONAIRE attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE).ValueNullableLong); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                // A null value clears the link, so ConcessionaireContact then returns null without
                // a lookup.
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the FID_INSTALLER attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER).ValueNullableLong); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                // A null value clears the link, so InstallerContact then returns null.
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the FID_MAINTENANCE attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE).ValueNullableLong); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                // A null value clears the link, so MaintenanceContact then returns null.
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the FID_OPERATOR attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR).ValueNullableLong); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                // A null value clears the link, so OperatorContact then returns null.
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the FID_OWNER attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_FID_OWNER).ValueNullableLong); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                // A null value clears the link, so OwnerContact then returns null.
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the FLOW_RATE attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FLOW_RATE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FLOW_RATE)]
        public double? FlowRate
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_FLOW_RATE).ValueNullableDouble); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_FLOW_RATE);
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the ID_MATERIAL attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
        public long? MaterialID
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL).ValueNullableLong); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the ID_STRUCT_CONDITION attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_STRUCT_CONDITION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_STRUCT_CONDITION)]
        public long? StructConditionID
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_ID_STRUCT_CONDITION).ValueNullableLong); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_ID_STRUCT_CONDITION);
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the NAME_NUMBER attribute
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A database null reads back as an empty string, so callers cannot tell a null
                // column from an empty one through this getter.
                if (att.IsDBNull)
                    return string.Empty;
                return att.ValueString;
            }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null and empty input are both stored as an empty string, never as a database
                // null. Once written through this setter, IsDBNull stays false for this attribute.
                if (!string.IsNullOrEmpty(value))
                    att.Value = value;
                else
                    att.Value = string.Empty;
            }
        }

        /// <summary>
        /// gets or sets the value of the NARRATIVE attribute
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // A database null reads back as an empty string, the same as for NameNumber, so
                // null and empty look alike to callers.
                if (att.IsDBNull)
                    return string.Empty;
                return att.ValueString;
            }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Null and empty input are both stored as an empty string rather than a database
                // null.
                if (!string.IsNullOrEmpty(value))
                    att.Value = value;
                else
                    att.Value = string.Empty;
            }
        }

        /// <summary>
        /// gets or sets the value of the SOIL_PERCOLATION_RATE attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SOIL_PERCOLATION_RATE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SOIL_PERCOLATION_RATE)]
        public double? SoilPercolationRate
        {
            get { return (Feature.Attributes.Get(ATTRIBUTE_SOIL_PERCOLATION_RATE).ValueNullableDouble); }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_SOIL_PERCOLATION_RATE);
                if (value.HasValue)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// gets or sets the value of the USER_FLAG attribute
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag
        {
            get
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // A database null reads back as an empty string, so null and empty look alike to
                // callers.
                if (att.IsDBNull)
                    return string.Empty;
                return att.ValueString;
            }
            set
            {
                var att = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // Null and empty input are both stored as an empty string rather than a database
                // null.
                if (!string.IsNullOrEmpty(value))
                    att.Value = value;
                else
                    att.Value = string.Empty;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SepticTank" /> class.
        /// </summary>
        /// <param name="utilityPoint">The utility point.</param>
        public SepticTank([NotNull] UtilityPoint utilityPoint)
            : base(utilityPoint) {}

        /// <summary>
        /// Gets Covers1.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionCovers1;
		
        /// <summary>
        /// Gets Covers1.
        /// </summary>
        [NotNull, ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Cover> Covers1
        {
            get
            {
                // The collection is built on first access and cached in the field. Later reads
                // return the same instance until the field is reset through its
                // ClearFeatureCacheField marking, so rows added elsewhere in the meantime are not
                // seen.
                if (collectionCovers1 == null)
                {
					// In memory mode nothing is queried. The result is a new empty collection on
					// this connection, so covers already stored for this tank do not appear here.
					if (IsMemoryMode)
					{
						collectionCovers1 = new FeatureItemCollection<Cover>(Connection);
					}
					else
					{
						// Covers are matched on the FID_FEATURE_1 column of WW_COVER against this
						// tank's FID. Covers2 uses FID_FEATURE_2 instead, so a cover appears in
						// one list or the other depending on which column holds the FID.
						collectionCovers1 = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_1", FID);
					}
                }
                return collectionCovers1;
            }
        }

        /// <summary>
        /// Gets Covers2.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionCovers2;
		
        /// <summary>
        /// Gets Covers2.
        /// </summary>
        [NotNull, ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Cover> Covers2
        {
            get
            {
                if (collectionCovers2 == null)
                {
					// In memory mode this is a new empty collection and no stored covers are
					// loaded.
					if (IsMemoryMode)
					{
						collectionCovers2 = new FeatureItemCollection<Cover>(Connection);
					}
					else
					{
						// This matches on FID_FEATURE_2, which is the only difference from
						// Covers1.
						collectionCovers2 = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_2", FID);
					}
                }
                return collectionCovers2;
            }
        }

        /// <summary>
        /// Gets Maintenances.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances;
		
        /// <summary>
        /// Gets Maintenances.
        /// </summary>
        [NotNull, ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            get
            {
                if (collectionMaintenances == null)
                {
					// In memory mode no query runs, so the cached collection starts empty whatever
					// is stored for this FID.
					if (IsMemoryMode)
					{
						collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
					}
					else
					{
						// Maintenance rows are found through their FID_FEATURE column equal to
						// this tank's FID. The result is cached in the field after the first read.
						collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
					}
                }
                return collectionMaintenances;
            }
        }

        /// <summary>
        /// Gets Markers.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMarkers;
		
        /// <summary>
        /// Gets Markers.
        /// </summary>
        [NotNull, ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
            get
            {
                if (collectionMarkers == null)
                {
					// In memory mode the collection starts empty and is not loaded from WW_MARKER.
					if (IsMemoryMode)
					{
						collectionMarkers = new FeatureItemCollection<Marker>(Connection);
					}
					else
					{
						// Markers are found through their FID_FEATURE column equal to this tank's
						// FID, and the result is cached after the first read.
						collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
					}
                }
                return collectionMarkers;
            }
        }

        /// <summary>
        /// Gets the related WW_CONTACT (in concessionaire) feature.
        /// </summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        public Contact ConcessionaireContact
        {
            get
            {
                // No concessionaire FID means no lookup runs and null is returned. This value is
                // not cached, so each read runs Get again while an FID is set.
                if (!ConcessionaireFID.HasValue)
                {
                    return null;
                }
                else
                {
                    // The lookup uses the current FID attribute value, so changing
                    // ConcessionaireFID changes what the next read returns.
                    return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value);
                }
            }
        }

        /// <summary>
        /// Gets the related WW_CONTACT (in installer) feature.
        /// </summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        public Contact InstallerContact
        {
            get
            {
                // No installer FID gives null without a lookup. Each read with an FID set runs Get
                // again, because nothing is cached.
                if (!InstallerFID.HasValue)
                {
                    return null;
                }
                else
                {
                    return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value);
                }
            }
        }

        /// <summary>
        /// Gets the related WW_CONTACT (in maintenance) feature.
        /// </summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        public Contact MaintenanceContact
        {
            get
            {
                // No maintenance contact FID gives null. Otherwise each read looks the contact up
                // again in WW_CONTACT.
                if (!MaintenanceFID.HasValue)
                {
                    return null;
                }
                else
                {
                    return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value);
                }
            }
        }

        /// <summary>
        /// Gets the related WW_CONTACT (in operator) feature.
        /// </summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        public Contact OperatorContact
        {
            get
            {
                // No operator FID gives null. Otherwise each read looks the contact up again in
                // WW_CONTACT.
                if (!OperatorFID.HasValue)
                {
                    return null;
                }
                else
                {
                    return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value);
                }
            }
        }

        /// <summary>
        /// Gets the related WW_CONTACT (in owner) feature.
        /// </summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        public Contact OwnerContact
        {
            get
            {
                // No owner FID gives null. Otherwise each read looks the contact up again in
                // WW_CONTACT.
                if (!OwnerFID.HasValue)
                {
                    return null;
                }
                else
                {
                    return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value);
                }
            }
        }

        /// <summary>
        /// Gets SubDrainAreas.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;
		
        /// <summary>
        /// Gets SubDrainAreas.
        /// </summary>
        [NotNull, ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            get
            {
                if (collectionSubDrainAreas == null)
                {
					// In memory mode this is a new empty collection and stored sub drain areas are
					// not loaded.
					if (IsMemoryMode)
					{
						collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
					}
					else
					{
						// Sub drain areas link to this tank through their FID_END_POINT_ATTR
						// column, not through an FID_FEATURE column like the other child lists.
						collectionSubDrainAreas = FeatureItem.Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", FID);
					}
                }
                return collectionSubDrainAreas;
            }
        }

        /// <summary>
        /// Determines whether the validation is correct for the SepticTank feature class.
        /// </summary>
        /// <param name="featureClass">The feature class.</param>
        /// <returns>
        ///   <c>true</c> if [is valid feature class] [the specified feature class]; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The comparison is ordinal, so it is case sensitive: "ww_septic_tank" does not match.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }


        /// <summary>
        /// Validates the specified feature.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns><c>true</c> if the feature has the right class; otherwise <c>false</c></returns> 
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is reported as invalid instead of throwing.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }
            // This runs only for a non-null feature, and it reads FeatureClass before the name
            // comparison below.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // The comparison is ordinal and case sensitive, the same rule as IsValidFeatureClass.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Static field initializers run before any static method of the class is first used, so
        /// this logger is set before IsValidFeature runs, even though it is declared last.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(SepticTank));
    }
}
