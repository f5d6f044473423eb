/*
 * Wraps a utility point of the WW_LAGOON feature class as a typed object. Each stored attribute is
 * exposed as a property that reads or writes the underlying Feature's attribute by its column-name
 * constant on every access, so the object itself keeps no attribute values. Numeric, boolean and
 * date attributes map an empty column to a C# null. Text attributes read a database null as an
 * empty string and write null or empty input as an empty string. Five contact properties resolve
 * FID columns into WW_CONTACT items on every call, while the maintenance and marker child
 * collections are loaded once and then cached in private fields.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using System;
using System.Data.Common;
using System.Linq;
using log4net;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
	/// <summary>
	/// Sewage pond or lagoon.
	/// </summary>
	[FeatureItem("WW_LAGOON")]
	public class Lagoon : NodeFeature
	{
        #region private fields

        /// <summary>
        /// Cache behind Maintenances. It stays null until that getter first runs, then holds the
        /// loaded or empty collection, which the getter returns from then on without querying again
        /// while the field stays set.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances;

        /// <summary>
        /// Cache behind Markers, filled on first access the same way as the maintenance cache and
        /// reused on every later read.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMarkers;

        /// <summary>
        /// One logger shared by every instance and by the static check; in this class only
        /// IsValidFeature writes to it, at debug level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Lagoon));

        #endregion

        /// <summary>
        /// Initializes a new instance of Autodesk.Map.IM.Module.Lagoon from an existing UtilityPoint.
        /// </summary>
        /// <param name="utilityPoint">UtilityPoint to use for creating this instance of Lagoon.</param>
        public Lagoon([NotNull] UtilityPoint utilityPoint) : base(utilityPoint)
        {

        }

        /// <summary>
        /// Gets or sets FC attribute AERATOR
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_AERATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AERATOR)]
        public bool? Aerator
        {
            // Reads the attribute fresh from the feature on every call, so a value written through
            // another reference to the same feature is seen here.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_AERATOR);
                return attribute.ValueNullableBool;
            }
            // A non-null bool is unwrapped before storing, while null is written as null. For
            // example, Aerator = null after Aerator = true clears the attribute instead of keeping
            // true.
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_AERATOR);
                if (value != null)
                {
                    // value.Value is reached only when value has a value, so the unwrap cannot
                    // throw here.
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets FC attribute AERATOR_POWER
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_AERATOR_POWER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AERATOR_POWER)]
        public double? AeratorPower
        {
            // Returns the stored power as a double?, null when the attribute holds nothing; no
            // unit conversion is done here.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_AERATOR_POWER);
                return attribute.ValueNullableDouble;
            }
            // This setter does no range checking of its own: setting 0 writes 0, not null, and
            // negative numbers are written unchanged.
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_AERATOR_POWER);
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

        /// <summary>
        /// Gets or sets FC attribute AREA
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_AREA)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AREA)]
        public double? Area
        {
            // Area is read as a stored attribute and is not computed from the point geometry or
            // from Dimension1 and Dimension2.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_AREA);
                return attribute.ValueNullableDouble;
            }
            // Setting Area does not update Dimension1 or Dimension2; the three values are stored
            // independently. For example, Area = 200 with both dimensions at 10 is kept exactly as
            // given.
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_AREA);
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

        /// <summary>
        /// Gets or sets FC attribute AVG_DEPTH
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_AVG_DEPTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AVG_DEPTH)]
        public double? AvgDepth
        {
            // Same nullable-double pattern as AeratorPower: a null result means the depth
            // attribute is unset, which is different from a depth of 0.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_AVG_DEPTH);
                return attribute.ValueNullableDouble;
            }
            // Writing null clears the depth rather than setting it to zero.
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_AVG_DEPTH);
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

        /// <summary>
        /// Gets or sets FC attribute BOTTOM_ELEVATION
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BOTTOM_ELEVATION)]
        public double? BottomElevation
        {
            // Read separately from AvgDepth; nothing in this class derives one value from the
            // other.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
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

        /// <summary>
        /// Gets or sets FC attribute DATE_ANALYSIS
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_ANALYSIS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_ANALYSIS)]
        public DateTime? DateAnalysis
        {
            // Returns the stored date as a DateTime?, null when the attribute is unset.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_ANALYSIS);
                return attribute.ValueNullableDateTime;
            }
            // The DateTime is passed through as received; this setter does no time zone or Kind
            // conversion of its own.
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_ANALYSIS);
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

        /// <summary>
        /// Gets or sets FC attribute DATE_CONSTRUCTION
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CONSTRUCTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CONSTRUCTION)]
        public DateTime? DateConstruction
        {
            // Same nullable-date read as DateAnalysis, with no defaulting when the column is
            // empty.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CONSTRUCTION);
                return attribute.ValueNullableDateTime;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CONSTRUCTION);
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

        /// <summary>
        /// Gets or sets FC attribute DATE_CREATION
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                return attribute.ValueNullableDateTime;
            }
            // Nothing in this class fills the creation date automatically; it holds only what a
            // caller sets through here.
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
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

        /// <summary>
        /// Gets or sets FC attribute DIMENSION_1
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
        public double? Dimension1
        {
            // Dimension1 and Dimension2 are plain stored numbers, and this class enforces no
            // relation between them or with Area.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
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

        /// <summary>
        /// Gets or sets FC attribute DIMENSION_2
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
        public double? Dimension2
        {
            // Independent of Dimension1; a null result means only this attribute is unset.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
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

        /// <summary>
        /// Gets or sets FC attribute FID_CONCESSIONAIRE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID
        {
            // ConcessionaireContact uses this id to look up a WW_CONTACT item, and a null here
            // makes that getter return null.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                return attribute.ValueNullableLong;
            }
            // Changing the id changes which contact ConcessionaireContact returns on its next
            // call, because the contact is not cached.
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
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

        /// <summary>
        /// Gets or sets FC attribute FID_INSTALLER
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID
        {
            // Backs InstallerContact in the same way that ConcessionaireFID backs
            // ConcessionaireContact.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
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

        /// <summary>
        /// Gets or sets FC attribute FID_MAINTENANCE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID
        {
            // Backs MaintenanceContact. It is a single contact id and is separate from the
            // Maintenances child collection.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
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

        /// <summary>
        /// Gets or sets FC attribute FID_OPERATOR
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID
        {
            // Backs OperatorContact; a null id yields a null contact.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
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

        /// <summary>
        /// Gets or sets FC attribute FID_OWNER
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID
        {
            // Backs OwnerContact; a null id yields a null contact.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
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

        /// <summary>
        /// Gets or sets FC attribute ID_LAGOON_TYPE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_LAGOON_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_LAGOON_TYPE)]
        public long? LagoonTypeID
        {
            // Returns the raw numeric id; no lookup of what the id refers to is done here.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_LAGOON_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_LAGOON_TYPE);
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

        /// <summary>
        /// Gets or sets FC attribute ID_SEWAGE_TEST
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_SEWAGE_TEST)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SEWAGE_TEST)]
        public long? SewageTestID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SEWAGE_TEST);
                return attribute.ValueNullableLong;
            }
            // Like the other ID_ columns, any long is stored as given, and this setter does not
            // check that it matches an existing entry.
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SEWAGE_TEST);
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

        /// <summary>
        /// Gets or sets FC attribute ID_SOIL_CONDITION
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_SOIL_CONDITION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SOIL_CONDITION)]
        public long? SoilConditionID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_CONDITION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_CONDITION);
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

        /// <summary>
        /// Gets or sets FC attribute ID_SOIL_EROSION_COEFFICIENT
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_SOIL_EROSION_COEFFICIENT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SOIL_EROSION_COEFFICIENT)]
        public long? SoilErosionCoefficientID
        {
            // Returns the stored id as a long?, or null when the column is empty.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_EROSION_COEFFICIENT);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_EROSION_COEFFICIENT);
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

        /// <summary>
        /// Gets or sets FC attribute ID_SOIL_FAMILY
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_SOIL_FAMILY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SOIL_FAMILY)]
        public long? SoilFamilyID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_FAMILY);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_FAMILY);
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

        /// <summary>
        /// Gets or sets FC attribute ID_SOIL_TEXTURE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_SOIL_TEXTURE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SOIL_TEXTURE)]
        public long? SoilTextureID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_TEXTURE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_TEXTURE);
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

        /// <summary>
        /// Gets or sets FC attribute NAME_NUMBER
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            // A database null comes back as string.Empty, so a DBNull attribute never reads as
            // null. Otherwise the stored text is returned through ValueString.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            // Null and empty input both store string.Empty instead of null, so NameNumber = null
            // reads back as an empty string. Whitespace such as a single space is stored as is,
            // because IsNullOrEmpty does not trim.
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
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
        /// Gets or sets FC attribute NARRATIVE
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            // Same empty-for-null mapping as NameNumber.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            // Narrative is never set to a database null through this setter; clearing it writes an
            // empty string.
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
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
        /// Gets or sets FC attribute NR_PUMPS
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NR_PUMPS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NR_PUMPS)]
        public long? NrPumps
        {
            // Stored as a nullable long. A null result means no pump count is recorded, which is
            // different from a count of 0.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NR_PUMPS);
                return attribute.ValueNullableLong;
            }
            // Negative or zero counts are written unchanged; only null clears the column.
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NR_PUMPS);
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

        /// <summary>
        /// Gets or sets FC attribute USER_FLAG
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag
        {
            // Follows the text pattern: DBNull reads as an empty string.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            // Empty and null input both become string.Empty. For example, UserFlag = "" and
            // UserFlag = null store the same value.
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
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
        /// Gets to parent relation ConcessionaireContact
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        public Contact ConcessionaireContact
        {
            // Queries WW_CONTACT by FID on every access and keeps no cache, so repeated reads
            // repeat the lookup and always reflect the current ConcessionaireFID.
            get
            {
                // Without this check, .Value on a null id would throw InvalidOperationException
                // instead of returning null.
                if (this.ConcessionaireFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", this.ConcessionaireFID.Value);
            }
        }

        /// <summary>
        /// Gets to parent relation InstallerContact
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        public Contact InstallerContact
        {
            // Same uncached lookup keyed by InstallerFID; returns null when that id is null.
            get
            {
                if (this.InstallerFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", this.InstallerFID.Value);
            }
        }

        /// <summary>
        /// Gets to parent relation MaintenanceContact
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        public Contact MaintenanceContact
        {
            // Same uncached lookup keyed by MaintenanceFID, the single contact id rather than the
            // Maintenances collection.
            get
            {
                if (this.MaintenanceFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", this.MaintenanceFID.Value);
            }
        }

        /// <summary>
        /// Gets to parent relation OperatorContact
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        public Contact OperatorContact
        {
            // Same uncached lookup keyed by OperatorFID; returns null when that id is null.
            get
            {
                if (this.OperatorFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", this.OperatorFID.Value);
            }
        }

        /// <summary>
        /// Gets to parent relation OwnerContact
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        public Contact OwnerContact
        {
            // Same uncached lookup keyed by OwnerFID; returns null when that id is null.
            get
            {
                if (this.OwnerFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", this.OwnerFID.Value);
            }
        }

        /// <summary>
        /// Gets to child relation Maintenances
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            // Builds the collection on first access and returns the cached instance afterwards, so
            // items added to it stay visible on later reads of this property.
            get
            {
                if (collectionMaintenances == null)
                {
                    // In memory mode no query is run; the cache starts as an empty collection
                    // bound to the connection.
                    if (this.IsMemoryMode)
                    {
                        collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                    }
                    else
                    {
                        // Otherwise loads the WW_MAINTENANCE items whose FID_FEATURE column equals
                        // this lagoon's FID.
                        collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", this.FID);
                    }
                }
                return collectionMaintenances;
            }
        }

        /// <summary>
        /// Gets to child relation Markers
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
            // Same lazy, cached pattern as Maintenances, applied to WW_MARKER.
            get
            {
                if (collectionMarkers == null)
                {
                    // The memory-mode choice is made only on first access. If IsMemoryMode changes
                    // later, the collection cached at that first access is still returned.
                    if (this.IsMemoryMode)
                    {
                        collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                    }
                    else
                    {
                        // Markers are matched on their FID_FEATURE column against this lagoon's
                        // FID.
                        collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", this.FID);
                    }
                }
                return collectionMarkers;
            }
        }

		#region implemented abstract members of FeatureItemBase

		/// <summary>
		/// Accepts a feature class only when its name is exactly WW_LAGOON.
		/// </summary>
		protected override bool IsValidFeatureClass(FeatureClass featureClass)
		{
			// Ordinal comparison is case-sensitive and culture-independent, so "ww_lagoon" or
			// "WW_Lagoon" is rejected.
			return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
		}

		#endregion

		#region Static members
		/// <summary>
		/// The name of the corresponding Feature class
		/// </summary>
		public const string FEATURE_CLASS_NAME = "WW_LAGOON";

		/// <summary>
		/// The name of attribute AERATOR.
		/// </summary>
		public const string ATTRIBUTE_AERATOR = "AERATOR";

		/// <summary>
		/// The name of attribute AERATOR_POWER.
		/// </summary>
		public const string ATTRIBUTE_AERATOR_POWER = "AERATOR_POWER";

		/// <summary>
		/// The name of attribute AREA.
		/// </summary>
		public const string ATTRIBUTE_AREA = "AREA";

		/// <summary>
		/// The name of attribute AVG_DEPTH.
		/// </summary>
		public const string ATTRIBUTE_AVG_DEPTH = "AVG_DEPTH";

		/// <summary>
		/// The name of attribute BOTTOM_ELEVATION.
		/// </summary>
		public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";

		/// <summary>
		/// The name of attribute DATE_ANALYSIS.
		/// </summary>
		public const string ATTRIBUTE_DATE_ANALYSIS = "DATE_ANALYSIS";

		/// <summary>
		/// The name of attribute DATE_CONSTRUCTION.
		/// </summary>
		public const string ATTRIBUTE_DATE_CONSTRUCTION = "DATE_CONSTRUCTION";

		/// <summary>
		/// The name of attribute DATE_CREATION.
		/// </summary>
		public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

		/// <summary>
		/// The name of attribute DIMENSION_1.
		/// </summary>
		public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";

		/// <summary>
		/// The name of attribute DIMENSION_2.
		/// </summary>
		public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";

		/// <summary>
		/// The name of attribute FID_CONCESSIONAIRE.
		/// </summary>
		public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";

		/// <summary>
		/// The name of attribute FID_INSTALLER.
		/// </summary>
		public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";

		/// <summary>
		/// The name of attribute FID_MAINTENANCE.
		/// </summary>
		public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";

		/// <summary>
		/// The name of attribute FID_OPERATOR.
		/// </summary>
		public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";

		/// <summary>
		/// The name of attribute FID_OWNER.
		/// </summary>
		public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";

		/// <summary>
		/// The name of attribute ID_LAGOON_TYPE.
		/// </summary>
		public const string ATTRIBUTE_ID_LAGOON_TYPE = "ID_LAGOON_TYPE";

		/// <summary>
		/// The name of attribute ID_SEWAGE_TEST.
		/// </summary>
		public const string ATTRIBUTE_ID_SEWAGE_TEST = "ID_SEWAGE_TEST";

		/// <summary>
		/// The name of attribute ID_SOIL_CONDITION.
		/// </summary>
		public const string ATTRIBUTE_ID_SOIL_CONDITION = "ID_SOIL_CONDITION";

		/// <summary>
		/// The name of attribute ID_SOIL_EROSION_COEFFICIENT.
		/// </summary>
		public const string ATTRIBUTE_ID_SOIL_EROSION_COEFFICIENT = "ID_SOIL_EROSION_COEFFICIENT";

		/// <summary>
		/// The name of attribute ID_SOIL_FAMILY.
		/// </summary>
		public const string ATTRIBUTE_ID_SOIL_FAMILY = "ID_SOIL_FAMILY";

		/// <summary>
		/// The name of attribute ID_SOIL_TEXTURE.
		/// </summary>
		public const string ATTRIBUTE_ID_SOIL_TEXTURE = "ID_SOIL_TEXTURE";

		/// <summary>
		/// The name of attribute NAME_NUMBER.
		/// </summary>
		public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

		/// <summary>
		/// The name of attribute NARRATIVE.
		/// </summary>
		public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

		/// <summary>
		/// The name of attribute NR_PUMPS.
		/// </summary>
		public const string ATTRIBUTE_NR_PUMPS = "NR_PUMPS";

		/// <summary>
		/// The name of attribute USER_FLAG.
		/// </summary>
		public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

		/// <summary>
		/// Static check usable before a Lagoon is constructed, for example to filter features. It
		/// returns false for null instead of throwing, and true only when the feature's class name
		/// matches FEATURE_CLASS_NAME.
		/// </summary>
		public static bool IsValidFeature(Feature feature)
		{
			if (feature == null)
			{
				// Null input is logged at debug level and then rejected.
				logger.Debug("argument is null");
				return false;
			}
			// Logs the FID and feature class before comparing, so both accepted and rejected
			// features leave a debug trace.
			logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
			// Uses the same ordinal, case-sensitive match as IsValidFeatureClass, so both checks
			// agree on which class names pass.
			return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
		}

		#endregion
	}
}
