/*
 * Wraps one feature of the WW_DISPOSAL_TANK class in a typed object whose properties read and
 * write named attributes through Feature.Attributes, so callers work with double?, long?,
 * DateTime?, bool? and string values rather than raw attribute objects. Related rows are reached
 * in two ways. Child collections are queried on first access and then cached in private fields for
 * the life of the instance. Parent records, such as contacts and the location, are fetched again
 * on every read using the matching FID attribute. Two checks compare a feature class name with the
 * class constant to decide whether a feature belongs to this type.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using System;
using Autodesk.Map.IM.Modules.Common.API;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// The FeatureItem tag and FEATURE_CLASS_NAME carry the same table name and should stay
    /// identical. IsValidFeatureClass and IsValidFeature compare against the constant, not the tag,
    /// using an ordinal, case-sensitive match.
    /// </summary>
    [FeatureItem("WW_DISPOSAL_TANK")]
    public class DisposalTank : NodeFeature
    {
        #region Static Feature Type related things

        #region Logging related things

        /// <summary>
        /// Shared by all instances. Within this class it is written only by the static
        /// IsValidFeature, and only at Debug level, so nothing appears unless log4net emits debug
        /// output for this type's logger.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.
                                                               GetLogger(typeof(DisposalTank));

        #endregion

        /// <summary>
        /// Name of the backing feature class. Both validity checks compare it ordinally, so a class
        /// reported as "ww_disposal_tank" in lower case is rejected even though it differs only in
        /// case.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_DISPOSAL_TANK";

        /// <summary>
        /// Each ATTRIBUTE_ constant below is the column name passed to Feature.Attributes.Get and
        /// is repeated in the FeatureAttribute and AttributeValidationRule tags of its property.
        /// Because the properties use the constants rather than literals, renaming one constant
        /// changes the lookup, the attribute tag and the validation rule key together.
        /// </summary>
        public const string ATTRIBUTE_ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";

        public const string ATTRIBUTE_AREA = "AREA";

        public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";

        public const string ATTRIBUTE_CAPACITY = "CAPACITY";

        public const string ATTRIBUTE_CONNECTED_AREA = "CONNECTED_AREA";

        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        public const string ATTRIBUTE_DEPTH = "DEPTH";

        public const string ATTRIBUTE_DETENTION_CAPACITY = "DETENTION_CAPACITY";

        public const string ATTRIBUTE_DIAMETER = "DIAMETER";

        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";

        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";

        public const string ATTRIBUTE_ELEVATION = "ELEVATION";

        /// <summary>
        /// FID_ attributes hold keys of related records. ConcessionaireContact, EnvParameters,
        /// InstallerContact, Location, MaintenanceContact, OperatorContact and OwnerContact each
        /// read the matching FID property and look the record up by that key.
        /// </summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";

        public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";

        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";

        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";

        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";

        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";

        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";

        /// <summary>
        /// The ID_ attributes are long-valued codes exposed through the ...ID properties. In this
        /// class they are only read and written as numbers; no lookup of what a code refers to
        /// happens here.
        /// </summary>
        public const string ATTRIBUTE_ID_DISPOSAL_FUNCTION = "ID_DISPOSAL_FUNCTION";

        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

        public const string ATTRIBUTE_ID_FILTER_TYPE = "ID_FILTER_TYPE";

        public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";

        public const string ATTRIBUTE_ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";

        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";

        public const string ATTRIBUTE_ID_SURFACE_CONNECTION = "ID_SURFACE_CONNECTION";

        public const string ATTRIBUTE_ID_TYPE = "ID_TYPE";

        public const string ATTRIBUTE_ID_USAGE = "ID_USAGE";

        public const string ATTRIBUTE_IS_HANDOVER = "IS_HANDOVER";

        public const string ATTRIBUTE_LISA_GUID = "LISA_GUID";

        public const string ATTRIBUTE_MANUFACTURER_TYPE = "MANUFACTURER_TYPE";

        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";

        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        public const string ATTRIBUTE_NORMAL_HEAD_DIMENSION = "NORMAL_HEAD_DIMENSION";

        public const string ATTRIBUTE_NORMAL_PRESSURE = "NORMAL_PRESSURE";

        public const string ATTRIBUTE_OVERFLOW_ELEVATION = "OVERFLOW_ELEVATION";

        public const string ATTRIBUTE_RESTRICTOR_DISCHARGE = "RESTRICTOR_DISCHARGE";

        /// <summary>
        /// Backs both SequenceID and the obsolete Sequenceid alias, which forwards to SequenceID in
        /// both directions.
        /// </summary>
        public const string ATTRIBUTE_SEQUENCEID = "SEQUENCEID";

        public const string ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";

        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        #endregion Static Feature Type related things

        /// <summary>
        /// Passes the point straight to NodeFeature. Every property here works through the base's
        /// Feature, Connection, FID and IsMemoryMode. The child-collection cache fields start null,
        /// so the first read of each collection triggers its load. NotNull is an annotation hint
        /// only; the argument is not checked in this constructor.
        /// </summary>
        public DisposalTank([NotNull]UtilityPoint utilityPoint)
            : base(utilityPoint)
        {
        }

        #region Convenience properties working on attributes

        /// <summary>
        /// The error flag on Obsolete makes any compiled reference to this property a build error,
        /// so it exists only as an alias for SequenceID. CLSCompliant(false) is needed because
        /// Sequenceid and SequenceID differ only in letter case, which the Common Language
        /// Specification does not allow for public members.
        /// </summary>
        [Obsolete("Use SequenceID instead", true)]
        [CLSCompliant(false)]
        public long? Sequenceid
        {
            get
            {
                return SequenceID;
            }
            set
            {
                // Writing through SequenceID gives the alias the same null handling: a null clears
                // the attribute, and a value is stored boxed as a long.
                SequenceID = value;
            }
        }

        /// <summary>
        /// Text attribute; the same mapping applies to LisaGuid, ManufacturerType, NameNumber,
        /// NameNumber1, Narrative and UserFlag. The getter turns a database NULL into string.Empty,
        /// and the setter turns null or "" into string.Empty. Code that needs to tell a missing
        /// value from an empty one has to read the attribute directly.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_ADDRESSOFMANUFACTURER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ADDRESSOFMANUFACTURER)]
        public string AddressOfManufacturer
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);
                // IsDBNull is tested before ValueString is read, so a NULL column comes back as ""
                // rather than through ValueString's own handling of NULL.
                if (attribute.IsDBNull) return string.Empty;
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);
                // Both null and "" take the else branch and store string.Empty. A caller clearing
                // the field with either value therefore issues the same write, and the setter
                // never assigns a null reference to a text attribute.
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
        /// Nullable double read through ValueNullableDouble. The same getter and setter shape is
        /// used by every double? property in this class.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_AREA)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AREA)]
        public double? Area
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_AREA);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_AREA);
                // Both branches assign the value; the split only makes the null case explicit. A
                // non-null double? is boxed as its underlying double, while null writes a null
                // reference. For example, Area = 12.5 stores a boxed double 12.5, and Area = null
                // clears the attribute.
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Stored independently of Elevation and OverflowElevation. Nothing in this class relates
        /// these three heights or checks their order, so setting one leaves the others unchanged.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BOTTOM_ELEVATION)]
        public double? BottomElevation
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Independent of DetentionCapacity. This setter performs no range or sign check of its
        /// own, so a value such as -3.0 reaches the attribute exactly as given.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CAPACITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CAPACITY)]
        public double? Capacity
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Unlike Area, this is a long? read through ValueNullableLong, so fractional values cannot
        /// be written through it. Assigning 12 stores a boxed long 12.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CONNECTED_AREA)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CONNECTED_AREA)]
        public long? ConnectedArea
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CONNECTED_AREA);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CONNECTED_AREA);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Nullable DateTime. A non-null value is boxed as a DateTime and passed to the attribute
        /// as is, with its Kind and time of day unchanged; this class does no time-zone or
        /// date-only conversion.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                return attribute.ValueNullableDateTime;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Depth is its own attribute and is not derived from BottomElevation or Elevation here;
        /// keeping the values consistent is up to the caller.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DEPTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DEPTH)]
        public double? Depth
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Separate double? from Capacity, with the same null mapping. Neither setter refers to the
        /// other.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DETENTION_CAPACITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DETENTION_CAPACITY)]
        public double? DetentionCapacity
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DETENTION_CAPACITY);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DETENTION_CAPACITY);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Diameter, Dimension1 and Dimension2 are three unrelated double? attributes. Nothing here
        /// requires that only the round or only the rectangular measures be set, or that the unused
        /// ones be null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIAMETER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIAMETER)]
        public double? Diameter
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIAMETER);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIAMETER);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// First of two paired dimensions; it follows the Area pattern and is written without
        /// reference to Dimension2 or Diameter.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
        public double? Dimension1
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
        public double? Dimension2
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Plain double? height, stored as given. No offset from BottomElevation or Depth is
        /// applied on read or write.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ELEVATION)]
        public double? Elevation
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ELEVATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ELEVATION);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Key read by ConcessionaireContact. When it is null, that property returns null without a
        /// query. Because the parent lookup is not cached, the next ConcessionaireContact read
        /// after a change follows the new key.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Key into WW_ENV_PARAMETERS used by the EnvParameters property, with the same null
        /// short-circuit as the contact keys.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_ENV_PARAMETERS)]
        public long? EnvParametersFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// InstallerFID, MaintenanceFID, OperatorFID and OwnerFID, together with ConcessionaireFID,
        /// all point into WW_CONTACT. The same contact FID may sit in several of them, and each
        /// role is resolved by its own property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Key into WW_LOCATION read by the Location property; a null key makes Location return
        /// null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
        public long? LocationFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Code attribute written as a plain number. The setter stores any long it receives, with
        /// no check here that the code exists in a lookup table.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_DISPOSAL_FUNCTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSAL_FUNCTION)]
        public long? DisposalFunctionID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSAL_FUNCTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSAL_FUNCTION);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
        public long? DispositionStateID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_FILTER_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_FILTER_TYPE)]
        public long? FilterTypeID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_FILTER_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_FILTER_TYPE);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
        public long? HydraulicFunctionID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_INSTALLATION_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INSTALLATION_TYPE)]
        public long? InstallationTypeID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
        public long? MaterialID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_SURFACE_CONNECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SURFACE_CONNECTION)]
        public long? SurfaceConnectionID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SURFACE_CONNECTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SURFACE_CONNECTION);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_TYPE)]
        public long? TypeID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_TYPE);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_USAGE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_USAGE)]
        public long? UsageID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_USAGE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_USAGE);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Three-state flag read through ValueNullableBool. Assigning false writes a boxed false,
        /// which the column keeps as distinct from null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_HANDOVER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_HANDOVER)]
        public bool? IsHandover
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
                return attribute.ValueNullableBool;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Kept as text rather than parsed as a Guid, so the string is stored exactly as given with
        /// no format check. Null or "" becomes string.Empty as in AddressOfManufacturer.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_LISA_GUID)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LISA_GUID)]
        public string LisaGuid
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);
                if (attribute.IsDBNull) return string.Empty;
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);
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

        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_MANUFACTURER_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MANUFACTURER_TYPE)]
        public string ManufacturerType
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);
                if (attribute.IsDBNull) return string.Empty;
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);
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
        /// NameNumber and NameNumber1 are two independent text attributes. Neither setter trims the
        /// value or checks it for uniqueness.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                if (attribute.IsDBNull) return string.Empty;
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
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

        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER_1)]
        public string NameNumber1
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                if (attribute.IsDBNull) return string.Empty;
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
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
        /// Free text with the same empty-string mapping. A value made only of spaces is not empty
        /// for IsNullOrEmpty, so "   " is stored unchanged rather than becoming string.Empty.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (attribute.IsDBNull) return string.Empty;
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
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

        [FeatureAttribute(ATTRIBUTE_NORMAL_HEAD_DIMENSION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NORMAL_HEAD_DIMENSION)]
        public double? NormalHeadDimension
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NORMAL_HEAD_DIMENSION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NORMAL_HEAD_DIMENSION);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_NORMAL_PRESSURE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NORMAL_PRESSURE)]
        public double? NormalPressure
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NORMAL_PRESSURE);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NORMAL_PRESSURE);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_OVERFLOW_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OVERFLOW_ELEVATION)]
        public double? OverflowElevation
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_OVERFLOW_ELEVATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_OVERFLOW_ELEVATION);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_RESTRICTOR_DISCHARGE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_RESTRICTOR_DISCHARGE)]
        public double? RestrictorDischarge
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_RESTRICTOR_DISCHARGE);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_RESTRICTOR_DISCHARGE);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Nullable long sequence number. The obsolete Sequenceid alias reads and writes through
        /// this property, so both share this null handling.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SEQUENCEID)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SEQUENCEID)]
        public long? SequenceID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Held as a long? rather than text, so a construction number with leading zeros such as
        /// "007" can only be stored as 7 through this property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
        public long? UfisConstructionNumber
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
                if (value != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Text flag rather than a bool, unlike IsHandover. It follows the string mapping, so
        /// clearing it writes string.Empty rather than null.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                if (attribute.IsDBNull) return string.Empty;
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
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

        #endregion Convenience properties working on attributes

        #region Functions to get associated features

        /// <summary>
        /// Children in WW_COVER whose FID_FEATURE_1 equals this feature's FID. Covers2 reaches the
        /// same table through FID_FEATURE_2, so a cover linked to this tank through both columns
        /// appears in both collections.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Cover> Covers1
        {
            get
            {
                // Loaded once per instance. After the first read the cached collection is
                // returned, so covers added to the table by other code afterwards are not seen
                // until the cache field becomes null again.
                if (_collectionCovers1 == null)
                {
                    // In memory mode no query runs; an empty collection bound to the connection is
                    // created instead. Every child collection in this class uses the same branch.
                    if (IsMemoryMode)
                    {
                        _collectionCovers1 = new FeatureItemCollection<Cover>(Connection);
                    }
                    else
                    {
                        // Queries WW_COVER for rows whose FID_FEATURE_1 column equals FID.
                        // ToUpperInvariant leaves the already upper-case literal unchanged.
                        _collectionCovers1 = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER".ToUpperInvariant(), "FID_FEATURE_1", FID);
                    }
                }
                return _collectionCovers1;
            }
        }

        /// <summary>
        /// Same as Covers1 but filtered on FID_FEATURE_2 and cached in its own field, so the two
        /// collections load and are cleared separately.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Cover> Covers2
        {
            get
            {
                if (_collectionCovers2 == null)
                {
                    if (IsMemoryMode)
                    {
                        _collectionCovers2 = new FeatureItemCollection<Cover>(Connection);
                    }
                    else
                    {
                        _collectionCovers2 = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER".ToUpperInvariant(), "FID_FEATURE_2", FID);
                    }
                }
                return _collectionCovers2;
            }
        }

        /// <summary>
        /// Not cached: each read calls FeatureItem.Get again, so two reads may return different
        /// objects. Keep the result in a local variable when it is used several times.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_CONCESSIONAIRE)]
        public Contact ConcessionaireContact
        {
            get
            {
                // A null key returns null at once without touching the connection. A non-null key
                // is passed straight to FeatureItem.Get, whose result decides what is returned for
                // a key with no matching row.
                if (ConcessionaireFID == null) return null;
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value);
            }
        }

        /// <summary>
        /// Resolved from WW_ENV_PARAMETERS through EnvParametersFID, with the same null
        /// short-circuit and no caching as the contact lookups.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_ENV_PARAMETERS", "FID", ATTRIBUTE_FID_ENV_PARAMETERS)]
        public EnvParameters EnvParameters
        {
            get
            {
                if (EnvParametersFID == null) return null;
                return FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value);
            }
        }

        /// <summary>
        /// One of five WW_CONTACT lookups, alongside the concessionaire, maintenance, operator and
        /// owner lookups. They differ only in which FID attribute supplies the key.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_INSTALLER)]
        public Contact InstallerContact
        {
            get
            {
                if (InstallerFID == null) return null;
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value);
            }
        }

        /// <summary>
        /// Single parent location resolved from WW_LOCATION through LocationFID and fetched again
        /// on every read.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_LOCATION", "FID", ATTRIBUTE_FID_LOCATION)]
        public Location Location
        {
            get
            {
                if (LocationFID == null) return null;
                return FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value);
            }
        }

        /// <summary>
        /// Contact for the maintenance role. This is separate from the Maintenances child
        /// collection, which lists WW_MAINTENANCE rows pointing back at this feature.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_MAINTENANCE)]
        public Contact MaintenanceContact
        {
            get
            {
                if (MaintenanceFID == null) return null;
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value);
            }
        }

        /// <summary>
        /// Operator contact, resolved through OperatorFID in the same way as the other contact
        /// roles.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_OPERATOR)]
        public Contact OperatorContact
        {
            get
            {
                if (OperatorFID == null) return null;
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value);
            }
        }

        /// <summary>
        /// Owner contact, resolved through OwnerFID; a null key returns null without a query.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_OWNER)]
        public Contact OwnerContact
        {
            get
            {
                if (OwnerFID == null) return null;
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value);
            }
        }

        /// <summary>
        /// WW_HYD_FREE_OUTFALL rows whose FID_FEATURE equals this feature's FID. The lazy load and
        /// memory-mode behaviour match Covers1.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
        {
            get
            {
                if (_collectionHydFreeOutfalls == null)
                {
                    if (IsMemoryMode)
                    {
                        _collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(Connection);
                    }
                    else
                    {
                        _collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection, "WW_HYD_FREE_OUTFALL".ToUpperInvariant(), "FID_FEATURE", FID);
                    }
                }
                return _collectionHydFreeOutfalls;
            }
        }

        /// <summary>
        /// WW_HYD_STORAGE_SITE rows keyed by FID_FEATURE, cached in _collectionHydStorageSites
        /// after the first read.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydStorageSite> HydStorageSites
        {
            get
            {
                if (_collectionHydStorageSites == null)
                {
                    if (IsMemoryMode)
                    {
                        _collectionHydStorageSites = new FeatureItemCollection<HydStorageSite>(Connection);
                    }
                    else
                    {
                        _collectionHydStorageSites = FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(Connection, "WW_HYD_STORAGE_SITE".ToUpperInvariant(), "FID_FEATURE", FID);
                    }
                }
                return _collectionHydStorageSites;
            }
        }

        /// <summary>
        /// WW_IMPORTED_FEATURE rows keyed by FID_FEATURE, loaded once and then reused from
        /// _collectionImportedFeatures.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            get
            {
                if (_collectionImportedFeatures == null)
                {
                    if (IsMemoryMode)
                    {
                        _collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    }
                    else
                    {
                        _collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE".ToUpperInvariant(), "FID_FEATURE", FID);
                    }
                }
                return _collectionImportedFeatures;
            }
        }

        /// <summary>
        /// WW_MAINTENANCE rows that point at this feature through FID_FEATURE. This is distinct
        /// from MaintenanceContact, which follows this feature's own FID_MAINTENANCE key outward.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            get
            {
                if (_collectionMaintenances == null)
                {
                    if (IsMemoryMode)
                    {
                        _collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                    }
                    else
                    {
                        _collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE".ToUpperInvariant(), "FID_FEATURE", FID);
                    }
                }
                return _collectionMaintenances;
            }
        }

        /// <summary>
        /// WW_MARKER rows keyed by FID_FEATURE, with the same load-once caching.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
            get
            {
                if (_collectionMarkers == null)
                {
                    if (IsMemoryMode)
                    {
                        _collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                    }
                    else
                    {
                        _collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER".ToUpperInvariant(), "FID_FEATURE", FID);
                    }
                }
                return _collectionMarkers;
            }
        }

        /// <summary>
        /// The table literal WW_SITE_OBSERVE differs from both the property name and the
        /// WWSiteObservation type, so searches for where this table is used should look for the
        /// shorter literal.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<WWSiteObservation> SiteObservations
        {
            get
            {
                if (_collectionSiteObservations == null)
                {
                    if (IsMemoryMode)
                    {
                        _collectionSiteObservations = new FeatureItemCollection<WWSiteObservation>(Connection);
                    }
                    else
                    {
                        _collectionSiteObservations = FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(Connection, "WW_SITE_OBSERVE".ToUpperInvariant(), "FID_FEATURE", FID);
                    }
                }
                return _collectionSiteObservations;
            }
        }

        /// <summary>
        /// WW_STOR_SITE_COMPUTATION rows keyed by FID_FEATURE, cached in
        /// _collectionStorSiteComputations.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<StorSiteComputation> StorSiteComputations
        {
            get
            {
                if (_collectionStorSiteComputations == null)
                {
                    if (IsMemoryMode)
                    {
                        _collectionStorSiteComputations = new FeatureItemCollection<StorSiteComputation>(Connection);
                    }
                    else
                    {
                        _collectionStorSiteComputations = FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(Connection, "WW_STOR_SITE_COMPUTATION".ToUpperInvariant(), "FID_FEATURE", FID);
                    }
                }
                return _collectionStorSiteComputations;
            }
        }

        /// <summary>
        /// Unlike the other child collections, which filter on FID_FEATURE, FID_FEATURE_1 or
        /// FID_FEATURE_2, this one matches WW_SUB_DRAIN_AREA rows whose FID_END_POINT_ATTR equals
        /// this feature's FID.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            get
            {
                if (_collectionSubDrainAreas == null)
                {
                    if (IsMemoryMode)
                    {
                        _collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                    }
                    else
                    {
                        _collectionSubDrainAreas = FeatureItem.Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA".ToUpperInvariant(), "FID_END_POINT_ATTR", FID);
                    }
                }
                return _collectionSubDrainAreas;
            }
        }

        #endregion Functions to get associated features

        #region Cache for objects to minimize the trips

        /// <summary>
        /// Backing caches for the child collection properties. Each starts null, is filled on the
        /// first read of its property and carries ClearFeatureCacheField. Whenever a field is null
        /// again, the next read repeats the query or the memory-mode creation.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> _collectionCovers1;

        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> _collectionCovers2;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydFreeOutfall> _collectionHydFreeOutfalls;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydStorageSite> _collectionHydStorageSites;

        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> _collectionImportedFeatures;

        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> _collectionMaintenances;

        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> _collectionMarkers;

        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSiteObservation> _collectionSiteObservations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<StorSiteComputation> _collectionStorSiteComputations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<SubDrainArea> _collectionSubDrainAreas;

        #endregion Cache for objects to minimize the trips

        #region other functions

        /// <summary>
        /// Base-class hook taking a FeatureClass. The test is by name only, ordinal and
        /// case-sensitive, so "WW_DISPOSAL_TANK" matches but "Ww_Disposal_Tank" does not.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Requires a non-null featureClass, because Name is read without a check.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Static counterpart that can be used before any wrapper exists, for example to filter
        /// features before constructing a DisposalTank. It returns false for null and otherwise
        /// applies the same ordinal name comparison as IsValidFeatureClass.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            if (feature == null)
            {
                // A null argument is logged at Debug and answered with false rather than an
                // exception.
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and the FeatureClass object, formatted through its string conversion,
            // before the name test, so rejected and accepted features both leave a debug line.
            logger.DebugFormat("Validate feature {0} fc: {1}",
                feature.FID, feature.FeatureClass);
            // Requires feature.FeatureClass to be set. For the same class, the result always
            // equals what IsValidFeatureClass returns.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        #endregion other functions
    }
}
