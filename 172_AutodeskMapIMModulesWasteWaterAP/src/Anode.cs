/*
 * Wraps one WW_ANODE point feature and exposes its columns as typed properties that read and write
 * the underlying Feature.Attributes by column name on every access. The FID_* key properties feed
 * the parent relation getters, which return null when the key is unset and otherwise fetch the
 * related Contact or Section through the item's Connection. The Maintenances and Markers child
 * collections are built on first read and then kept in private fields, so later reads return the
 * same instance. IsValidFeatureClass and the static IsValidFeature both decide membership by an
 * exact ordinal match of the feature class name against WW_ANODE.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using System;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary> Anode:WW_ANODE, </summary>
    [FeatureItem("WW_ANODE")]
    public class Anode : PointFeatureItem
    {
        /// <summary>Anode Feature class name</summary>
        public const string FEATURE_CLASS_NAME = "WW_ANODE";
        /// <summary>FC: WW_ANODE; FD: ANODE_WEIGHT; ALIAS: Gross Anode Weight;</summary>
        public const string ATTRIBUTE_ANODE_WEIGHT = "ANODE_WEIGHT";
        /// <summary>FC: WW_ANODE; FD: DATE_CREATION; ALIAS: Date Created;</summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        /// <summary>FC: WW_ANODE; FD: DATE_INSPECTED; ALIAS: Date Inspected;</summary>
        public const string ATTRIBUTE_DATE_INSPECTED = "DATE_INSPECTED";
        /// <summary>FC: WW_ANODE; FD: FID_CONCESSIONAIRE; ALIAS: Concessionaire Contact;</summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        /// <summary>FC: WW_ANODE; FD: FID_INSTALLER; ALIAS: Installer Contact;</summary>
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";
        /// <summary>FC: WW_ANODE; FD: FID_MAINTENANCE; ALIAS: Maintenance Contact;</summary>
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";
        /// <summary>FC: WW_ANODE; FD: FID_OPERATOR; ALIAS: Operator Contact;</summary>
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";
        /// <summary>FC: WW_ANODE; FD: FID_OWNER; ALIAS: Owner Contact;</summary>
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";
        /// <summary>FC: WW_ANODE; FD: FID_SECTION; ALIAS: Section ID;</summary>
        public const string ATTRIBUTE_FID_SECTION = "FID_SECTION";
        /// <summary>FC: WW_ANODE; FD: ID_ANODE_MATERIAL; ALIAS: Material Type;</summary>
        public const string ATTRIBUTE_ID_ANODE_MATERIAL = "ID_ANODE_MATERIAL";
        /// <summary>FC: WW_ANODE; FD: NAME_NUMBER; ALIAS: Anode Designator;</summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        /// <summary>FC: WW_ANODE; FD: NARRATIVE; ALIAS: Narrative;</summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        /// <summary>FC: WW_ANODE; FD: USER_FLAG; ALIAS: User Flag;</summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// Cache behind Maintenances: null until the property is first read, then holds that
        /// collection for the life of this item unless something resets it.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances;

        /// <summary>
        /// Cache behind Markers, filled the same way as collectionMaintenances on the first read of
        /// Markers.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMarkers;

        /// <summary>Anode ctor for map object use</summary>
        /// <param name="feature">Instance of feature object table.</param>
        public Anode([NotNull] Feature feature) :
            base(feature)
        { }

        /// <summary>Gross Anode Weight</summary>
        /// <value>The FieldType of the field is esriFieldTypeDouble</value>
        [FeatureAttribute(ATTRIBUTE_ANODE_WEIGHT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ANODE_WEIGHT)]
        public double? AnodeWeight
        {
            // No value is stored on the item itself; every read goes back to the feature's
            // attribute, so changes made directly on Feature show up here at once.
            get
            {
                // The attribute is looked up by its column-name constant, so renaming the constant
                // without the column breaks both getter and setter.
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ANODE_WEIGHT);
                // The nullable reader matches the double? property type, so a column with no value
                // can come back as null rather than as a number.
                return attribute.ValueNullableDouble;
            }
            // Writing goes straight to the feature attribute; persisting the change is left to
            // whatever saves the Feature.
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ANODE_WEIGHT);
                // A null property value is written as null, clearing the column; for example
                // AnodeWeight = 12.5 stores 12.5, and AnodeWeight = null stores null.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Date Created</summary>
        /// <value>The FieldType of the field is esriFieldTypeDate</value>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // Same read pattern as AnodeWeight, but through the nullable DateTime reader for
                // this date column.
                return attribute.ValueNullableDateTime;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // HasValue picks between the unwrapped DateTime and null, so the attribute never
                // receives a boxed Nullable.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Date Inspected</summary>
        /// <value>The FieldType of the field is esriFieldTypeDate</value>
        [FeatureAttribute(ATTRIBUTE_DATE_INSPECTED)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_INSPECTED)]
        public DateTime? DateInspected
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_INSPECTED);
                // Date Inspected is read independently of Date Created; nothing here orders or
                // compares the two dates.
                return attribute.ValueNullableDateTime;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_INSPECTED);
                // As with DateCreation, assigning null clears the stored inspection date.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Concessionaire Contact</summary>
        /// <value>The FieldType of the field is esriFieldTypeInteger</value>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                // This key is what ConcessionaireContact uses to look up its WW_CONTACT row.
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                // Clearing this key to null makes ConcessionaireContact return null without
                // querying.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Installer Contact</summary>
        /// <value>The FieldType of the field is esriFieldTypeInteger</value>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                // Backs InstallerContact; a null key there short-circuits the lookup.
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                // Any long is written as given; the setter does not check that a WW_CONTACT row
                // with this FID exists.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Maintenance Contact</summary>
        /// <value>The FieldType of the field is esriFieldTypeInteger</value>
        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                // Holds the key that MaintenanceContact resolves; it is unrelated to the
                // Maintenances child collection, which is found through FID_FEATURE instead.
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                // Null clears the maintenance contact link.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Operator Contact</summary>
        /// <value>The FieldType of the field is esriFieldTypeInteger</value>
        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                // Backs OperatorContact.
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                // The value is stored unchecked, as for the other contact keys.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Owner Contact</summary>
        /// <value>The FieldType of the field is esriFieldTypeInteger</value>
        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                // Backs OwnerContact; for example OwnerFID = 42 leads OwnerContact to call
                // Get<Contact>(Connection, "WW_CONTACT", 42).
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                // Null clears the owner link.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Section ID</summary>
        /// <value>The FieldType of the field is esriFieldTypeInteger</value>
        [FeatureAttribute(ATTRIBUTE_FID_SECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SECTION)]
        public long? SectionFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SECTION);
                // Key into WW_SECTION used by the Section property below.
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SECTION);
                // Setting a new section key changes what Section returns on its next read, because
                // Section is never cached.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Material Type</summary>
        /// <value>The FieldType of the field is esriFieldTypeInteger</value>
        [FeatureAttribute(ATTRIBUTE_ID_ANODE_MATERIAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ANODE_MATERIAL)]
        public long? AnodeMaterialID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ANODE_MATERIAL);
                // Returned as a raw long; this class does not resolve it to a material name.
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ANODE_MATERIAL);
                // Null clears the material type.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Anode Designator</summary>
        /// <value>The FieldType of the field is esriFieldTypeString</value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A database null is turned into string.Empty, so this getter does not return null
                // even though the property is marked CanBeNull.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Both null and "" are written as string.Empty, so this setter cannot put the
                // column back to a database null; setting null and reading back gives "".
                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>Narrative</summary>
        /// <value>The FieldType of the field is esriFieldTypeString</value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Same null-to-empty mapping as NameNumber, so callers cannot tell an unset
                // narrative from an empty one.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Null input is stored as an empty string, not as a database null.
                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>User Flag</summary>
        /// <value>The FieldType of the field is esriFieldTypeString</value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // Returns string.Empty for a database null, like the other string getters.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // Null and empty values collapse to string.Empty here as well.
                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>Concessionaire Contact relation of the concerned class.</summary>
        /// <value>Represents Parent relation.</value>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        public Contact ConcessionaireContact
        {
            get
            {
                // Returns null before any lookup when the key is unset, so no query runs for an
                // empty link.
                if (!this.ConcessionaireFID.HasValue)
                    return null;
                // Each read runs a fresh lookup by FID in WW_CONTACT; nothing is cached, so
                // repeated reads repeat the fetch.
                return Get<Contact>(Connection, "WW_CONTACT", this.ConcessionaireFID.Value);
            }
        }

        /// <summary>Installer Contact relation of the concerned class.</summary>
        /// <value>Represents Parent relation.</value>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        public Contact InstallerContact
        {
            get
            {
                if (!this.InstallerFID.HasValue)
                    return null;
                // Same lookup as ConcessionaireContact, keyed by InstallerFID.
                return Get<Contact>(Connection, "WW_CONTACT", this.InstallerFID.Value);
            }
        }

        /// <summary>Maintenance Contact relation of the concerned class.</summary>
        /// <value>Represents Parent relation.</value>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        public Contact MaintenanceContact
        {
            get
            {
                if (!this.MaintenanceFID.HasValue)
                    return null;
                // Keyed by MaintenanceFID; this returns the contact, not the Maintenance children.
                return Get<Contact>(Connection, "WW_CONTACT", this.MaintenanceFID.Value);
            }
        }

        /// <summary>Operator Contact relation of the concerned class.</summary>
        /// <value>Represents Parent relation.</value>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        public Contact OperatorContact
        {
            get
            {
                if (!this.OperatorFID.HasValue)
                    return null;
                // Keyed by OperatorFID, read fresh on every access.
                return Get<Contact>(Connection, "WW_CONTACT", this.OperatorFID.Value);
            }
        }

        /// <summary>Owner Contact relation of the concerned class.</summary>
        /// <value>Represents Parent relation.</value>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        public Contact OwnerContact
        {
            get
            {
                if (!this.OwnerFID.HasValue)
                    return null;
                // Keyed by OwnerFID.
                return Get<Contact>(Connection, "WW_CONTACT", this.OwnerFID.Value);
            }
        }

        /// <summary>Section ID relation of the concerned class.</summary>
        /// <value>Represents Parent relation.</value>
        [CanBeNull]
        [ParentRelation("WW_SECTION", "FID", "FID_SECTION")]
        public Section Section
        {
            get
            {
                // Without a section key there is no parent section and null is returned.
                if (!this.SectionFID.HasValue)
                    return null;
                // Fetches from WW_SECTION and types the result as Section.
                return Get<Section>(Connection, "WW_SECTION", this.SectionFID.Value);
            }
        }

        /// <summary>Represents Maintenances.</summary>
        /// <value>Represents Child relation.</value>
        [NotNull]
        [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            get
            {
                // Built only once; after that the cached collection is returned even if new
                // maintenance rows were added elsewhere.
                if (collectionMaintenances == null)
                {
                    // In memory mode no query is run and an empty collection bound to the
                    // connection is created; otherwise rows of WW_MAINTENANCE whose FID_FEATURE
                    // equals this item's FID are loaded.
                    if (IsMemoryMode)
                        collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                    else
                        collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
                }
                // Whichever collection was built first is kept, so a later change of IsMemoryMode
                // does not rebuild it.
                return collectionMaintenances;
            }
        }

        /// <summary>Represents Markers.</summary>
        /// <value>Represents Child relation.</value>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
            get
            {
                // Same lazy pattern as Maintenances, caching into collectionMarkers.
                if (collectionMarkers == null)
                {
                    // Memory mode gives an empty collection; otherwise WW_MARKER rows with
                    // FID_FEATURE equal to this FID are fetched.
                    if (IsMemoryMode)
                        collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                    else
                        collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
                }
                // Later reads return this cached instance.
                return collectionMarkers;
            }
        }

        /// <summary>Validate feature class of the w level item object</summary>
        /// <param name="featureClass">Feature class to check.</param>
        /// <returns><c>True</c> If evaluation was successful, <c>False</c> otherwise.</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Ordinal comparison is case-sensitive, so a class named "ww_anode" is rejected.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>This method validates whether feature belongs to this FeatureItem class</summary>
        /// <param name="feature">Represent the Feature.</param>
        /// <returns>True if validated else false.</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is not treated as an error: the check logs and returns false rather
            // than throwing.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and feature class before comparing, only at debug level.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Same exact ordinal name check as IsValidFeatureClass, but static, so a Feature can
            // be tested before an Anode is built around it.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
        /// <summary>
        /// One logger is shared by all Anode instances and by the static IsValidFeature.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Anode));
    }

}
