/*
 * Wraps a WW_METER feature taken from a utility point as a typed object, so that callers read and
 * write its attributes as C# values instead of raw attribute objects. Each scalar property looks
 * up one named attribute on the underlying Feature on every access, with no cached value; numeric
 * and date values travel as nullables, and text values are normalised to empty strings. The FID_*
 * attributes also feed parent-relation properties, which fetch the referenced contact or
 * manufacturer item on every read. The maintenance and marker child collections are fetched on
 * first access and then kept in fields marked for cache clearing. The static check and the
 * overridden class check both accept a feature only when its class name is exactly WW_METER.
 */
using System;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Binds this wrapper type to the WW_METER feature class through the same constant that the
    /// class checks at the end of the file compare against.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class Meter : NodeFeature
    {
        /// <summary>
        /// Compared ordinally by both IsValidFeatureClass and IsValidFeature, so a change in case
        /// here makes every existing WW_METER feature fail validation.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_METER";
        /// <summary>
        /// Each attribute constant serves as both the key for Feature.Attributes.Get in the
        /// accessors and the argument of the FeatureAttribute and AttributeValidationRule
        /// attributes, so renaming one changes both the lookup and the validation binding.
        /// </summary>
        public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
        /// <summary>
        /// The FID_* values hold feature ids of related records; the ParentRelation attributes
        /// below name these constants as the foreign-key columns.
        /// </summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string ATTRIBUTE_FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";
        public const string ATTRIBUTE_ID_METER_TYPE = "ID_METER_TYPE";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// Used only by IsValidFeature, at debug level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Meter));

        /// <summary>
        /// All attribute access below goes through the Feature of the point passed here, so it must
        /// not be null.
        /// </summary>
        public Meter([NotNull] UtilityPoint utilityPoint) : base(utilityPoint)
        {
        }

        /// <summary>
        /// Every read and write looks up the attribute anew, so a value changed elsewhere on the
        /// same Feature shows up here immediately.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BOTTOM_ELEVATION)]
        public double? BottomElevation
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
                // A database null comes back as null rather than as 0.0, so callers can tell a
                // missing elevation from a zero one.
                return attribute.ValueNullableDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
                // With a value, the plain double is stored; a null argument stores null, which
                // clears the attribute instead of writing 0.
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
        /// Uses the same nullable pattern as BottomElevation, with DateTime in place of double.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // A null here means no creation date is stored, not a default DateTime.
                return attribute.ValueNullableDateTime;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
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
        /// Follows the nullable double pattern; the setter stores null for a missing dimension.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
        public double? Dimension1
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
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
        /// Same pattern as Dimension1, bound to DIMENSION_2.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
        public double? Dimension2
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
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
        /// Stores the id of the WW_CONTACT row that ConcessionaireContact loads; writing null here
        /// makes that property return null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                // Returns null when the column holds a database null, which the contact lookup
                // treats as no related contact.
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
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
        /// Holds the contact id read by InstallerContact; the same nullable long pattern applies.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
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
        /// Holds the contact id read by MaintenanceContact, not a link to the Maintenances child
        /// collection.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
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
        /// Holds the WW_MANUFACTURER id read by the Manufacturer property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MANUFACTURER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANUFACTURER)]
        public long? ManufacturerFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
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
        /// Holds the contact id read by OperatorContact.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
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
        /// Holds the contact id read by OwnerContact.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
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
        /// A plain nullable id with no relation property in this class; it is read and written the
        /// same way as the FID values.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_METER_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_METER_TYPE)]
        public long? MeterTypeID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_ID_METER_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_ID_METER_TYPE);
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
        /// Text attributes use a different null rule from the numeric ones: the getter turns a
        /// database null into an empty string, and the setter never writes null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Checks IsDBNull before reading ValueString, so a null column reads as
                // string.Empty rather than going through ValueString.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = 
                    Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Both null and "" end up in the else branch and store string.Empty, so for
                // example setting null and then reading back gives an empty string and not null.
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
        /// Follows the same empty-string normalisation as NameNumber, bound to NARRATIVE.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        [CanBeNull]
        public string Narrative
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Clearing the narrative stores an empty string, never a database null.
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
        /// Follows the same empty-string normalisation as NameNumber, bound to USER_FLAG.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        [CanBeNull]
        public string UserFlag
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute =
                    Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // A null or empty flag is stored as string.Empty.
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
        /// Gets the maintenance of this Meter.
        /// </summary>
        /// <value>The maintenances.</value>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances = null;
        /// <summary>
        /// Returns a collection created on first access and reused on later reads, so maintenance
        /// rows added by other code are not picked up until the cached field is reset.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            get
            {
                // A null field means nothing has been loaded yet; after the first read the
                // collection is never null, which matches the NotNull contract.
                if (collectionMaintenances == null)
                {
                    // In memory mode no query is run, and the property hands out an empty
                    // collection tied to the current connection.
                    if (IsMemoryMode)
                    {
                        collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                    }
                    else
                    {
                        // Loads the WW_MAINTENANCE rows whose FID_FEATURE equals this meter's FID.
                        collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
                    }
                }
                return collectionMaintenances;
            }
        }

        /// <summary>
        /// Gets the markers of this Meter.
        /// </summary>
        /// <value>The markers.</value>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMarkers = null;
        /// <summary>
        /// Uses the same lazy, cached loading as Maintenances, applied to WW_MARKER rows.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
            get
            {
                if (collectionMarkers == null)
                {
                    // Memory mode again skips the query and starts from an empty collection.
                    if (IsMemoryMode)
                    {
                        collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                    }
                    else
                    {
                        // Selects the WW_MARKER rows whose FID_FEATURE matches this meter's FID.
                        collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
                    }
                }
                return collectionMarkers;
            }
        }

        /// <summary>
        /// Nothing is cached here, so each read re-reads ConcessionaireFID and runs a fresh lookup;
        /// keep the result in a local variable if you need it more than once.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_CONCESSIONAIRE)]
        public Contact ConcessionaireContact
        {
            get
            {
                // A missing id returns null at once, so no lookup is attempted for an unset
                // reference.
                if (!ConcessionaireFID.HasValue)
                {
                    return null;
                }
                // Looks up the single WW_CONTACT item whose id is the stored concessionaire FID.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value);
            }
        }

        /// <summary>
        /// Follows the same uncached lookup as ConcessionaireContact, driven by InstallerFID.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_INSTALLER)]
        public Contact InstallerContact
        {
            get
            {
                if (!InstallerFID.HasValue)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value);
            }
        }

        /// <summary>
        /// Resolves MaintenanceFID to a WW_CONTACT item; it is unrelated to the Maintenances
        /// collection.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_MAINTENANCE)]
        public Contact MaintenanceContact
        {
            get
            {
                if (!MaintenanceFID.HasValue)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value);
            }
        }

        /// <summary>
        /// Unlike the contact properties, this one looks up the WW_MANUFACTURER class, using
        /// ManufacturerFID.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_MANUFACTURER", "FID", ATTRIBUTE_FID_MANUFACTURER)]
        public Manufacturer Manufacturer
        {
            get
            {
                if (!ManufacturerFID.HasValue)
                {
                    return null;
                }
                // Runs a fresh lookup on each read, in the same way as the contact properties.
                return FeatureItem.Get<Manufacturer>(Connection, "WW_MANUFACTURER", ManufacturerFID.Value);
            }
        }

        /// <summary>
        /// Returns null when OperatorFID is unset, and otherwise the WW_CONTACT item with that id.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_OPERATOR)]
        public Contact OperatorContact
        {
            get
            {
                if (!OperatorFID.HasValue)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value);
            }
        }

        /// <summary>
        /// Returns null when OwnerFID is unset, and otherwise the WW_CONTACT item with that id.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_OWNER)]
        public Contact OwnerContact
        {
            get
            {
                if (!OwnerFID.HasValue)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value);
            }
        }

        /// <summary>
        /// Accepts a feature class only when its name equals WW_METER under ordinal comparison, so
        /// a name like "ww_meter" is rejected.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Lets callers check a raw Feature before wrapping it; a null argument returns false
        /// instead of throwing.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            if (feature == null)
            {
                // Logs the null argument at debug level only, so at default log levels the false
                // result is the only signal.
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and the feature class before the comparison, which helps when tracing
            // why a feature was rejected.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Applies the same ordinal name rule as IsValidFeatureClass, so the static check and
            // the instance check agree.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
