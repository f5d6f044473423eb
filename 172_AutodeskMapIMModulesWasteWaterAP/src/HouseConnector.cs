/*
 * Wraps one WW_HOUSE_CONNECTOR record in typed properties. Each scalar property reads or writes
 * one named column through Feature.Attributes.Get: numbers and dates travel as nullable values,
 * and text maps a database null to empty text. The FID properties hold IDs of related rows, and
 * the navigation properties resolve those IDs through FeatureItem.Get on the shared Connection
 * every time they are read. The Maintenance and Marker child collections are built on first access
 * and then kept in private fields. Two checks, one static and one overriding the base, accept a
 * feature class only when its name equals WW_HOUSE_CONNECTOR exactly.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using FeatureClass = Autodesk.Map.IM.Data.FeatureClass;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// <para>FeatureClass: WW_HOUSE_CONNECTOR</para>
    /// <para>Description: Points the location of the point of connection of a house to the sewer network</para>
    /// </summary>
[FeatureItem(FEATURE_CLASS_NAME)]
    public class HouseConnector : NodeFeature
    {
        /// <summary>
        /// IsValidFeatureClass and IsValidFeature compare against this name ordinally, and the
        /// FeatureItem tag on the class uses it too. Any change in case or spelling therefore makes
        /// both checks reject features whose class carries the old name.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_HOUSE_CONNECTOR";

        #region Attribute Name Constants
        /// <summary>
        /// Each constant is the column name passed to Feature.Attributes.Get and to the
        /// FeatureAttribute and AttributeValidationRule tags of one property below. The three stay
        /// in step as long as the literal here is the only place the name is spelled.
        /// </summary>
        public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
        public const string ATTRIBUTE_CADASTRAL_INFO = "CADASTRAL_INFO";
        public const string ATTRIBUTE_CONNECTION_FEE = "CONNECTION_FEE";
        public const string ATTRIBUTE_CUSTOMER_NUMBER = "CUSTOMER_NUMBER";
        public const string ATTRIBUTE_DATE_ACQUIRED = "DATE_ACQUIRED";
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";
        /// <summary>
        /// The FID_ columns hold record IDs of related rows. FID_LOCATION points into WW_LOCATION
        /// and the other five point into WW_CONTACT, as the navigation properties near the end of
        /// the class resolve them.
        /// </summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";
        public const string ATTRIBUTE_HOUSE = "HOUSE";
        public const string ATTRIBUTE_HOUSE_SUPPLEMENT = "HOUSE_SUPPLEMENT";
        /// <summary>
        /// The ID_ columns hold numeric codes that are read and written as long?. Nothing in this
        /// class checks or interprets their values.
        /// </summary>
        public const string ATTRIBUTE_ID_ACCURACY = "ID_ACCURACY";
        public const string ATTRIBUTE_ID_CONDITION = "ID_CONDITION";
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ATTRIBUTE_ID_OWNERSHIP = "ID_OWNERSHIP";
        public const string ATTRIBUTE_ID_PRE_TREATMENT = "ID_PRE_TREATMENT";
        public const string ATTRIBUTE_JURISTIC_NAME_NUMBER = "JURISTIC_NAME_NUMBER";
        public const string ATTRIBUTE_LOCATION = "LOCATION";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_PUMP_POWER = "PUMP_POWER";
        public const string ATTRIBUTE_RETENSION_CAPACITY = "RETENSION_CAPACITY";
        public const string ATTRIBUTE_ROUTE_NUMBER = "ROUTE_NUMBER";
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";
        #endregion

        /// <summary>
        /// Cache for Maintenances. It stays null until that getter first runs, after which the same
        /// collection object is returned on every later read. In the code shown, only that getter
        /// assigns it.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances;

        /// <summary>
        /// Cache for Markers, filled lazily in the same way as the maintenance cache and likewise
        /// assigned only inside its own getter.
        /// </summary>
        [ClearFeatureCacheField]private FeatureItemCollection<Marker> collectionMarkers;

        #region Fields
        /// <summary>
        /// Static, so one logger serves every instance. Only IsValidFeature writes to it, and only
        /// at debug level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(HouseConnector));
        #endregion
        /// <summary>
        /// Creates a house connector feature.
        /// </summary>
        /// <param name="utilityPoint">Underlying database implementation</param>
        public HouseConnector([NotNull] UtilityPoint utilityPoint)
            : base(utilityPoint)
        {
        }

        #region Properties
        /// <summary>
        /// Attribute Double - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_BOTTOM_ELEVATION)]
        public double? BottomElevation
        {
            // The attribute is fetched by name on every access; the class keeps no field of its
            // own for the value.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
                // The nullable reading is passed through unchanged; this getter does not
                // substitute a default such as 0.
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);

                // The nullable is unwrapped so the attribute receives a plain double, and null is
                // written as null rather than 0. Example: BottomElevation = 12.5 stores 12.5, and
                // BottomElevation = null stores null.
                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute String - Required, Unlimited - max record width 8000 bytes
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CADASTRAL_INFO)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_CADASTRAL_INFO)]
        [CanBeNull]
        public string CadastralInfo
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
                // A database null is turned into empty text, so this getter does not return null
                // for an unset column. An unset column and a stored empty string read the same.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);

                // Null and empty input both store string.Empty, never a database null. Example:
                // after CadastralInfo = null, a read gives an empty string, not null, so the two
                // inputs cannot be told apart afterwards.
                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>
        /// Attribute Double - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CONNECTION_FEE)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_CONNECTION_FEE)]
        public double? ConnectionFee
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CONNECTION_FEE);
                // This getter passes the reading through just as BottomElevation does, so callers
                // must handle null before doing arithmetic on the fee.
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CONNECTION_FEE);

                // A zero fee and a missing fee stay distinct. ConnectionFee = 0 stores 0, while
                // ConnectionFee = null stores null.
                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute String - Required, Unlimited - max record width 8000 bytes
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CUSTOMER_NUMBER)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_CUSTOMER_NUMBER)]
        [CanBeNull]
        public string CustomerNumber
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CUSTOMER_NUMBER);
                // An unset customer number reads as empty text, so a test such as CustomerNumber
                // == null does not match a database null.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CUSTOMER_NUMBER);

                // string.IsNullOrEmpty sends both null and "" to the else branch. Whitespace such
                // as " " is not empty, so it is stored as given, without trimming.
                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>
        /// Attribute Date - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_ACQUIRED)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_DATE_ACQUIRED)]
        public DateTime? DateAcquired
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_ACQUIRED);
                // Dates pass through exactly as ValueNullableDateTime yields them; this getter
                // makes no time-zone or date-only adjustment.
                return attribute.ValueNullableDateTime;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_ACQUIRED);

                // The DateTime is stored as supplied, time of day included, and null clears the
                // column.
                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute Date - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // This date is read independently of DateAcquired and DateStartup; nothing here
                // enforces any ordering among the three.
                return attribute.ValueNullableDateTime;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);

                // Assigning null does not fill in a default such as the current time; null is
                // stored as null.
                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute Date - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_STARTUP)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_DATE_STARTUP)]
        public DateTime? DateStartup
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);
                return attribute.ValueNullableDateTime;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);

                // Same unwrap-or-null rule as the other date setters, so a startup date can be
                // cleared by assigning null.
                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute Number - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                // The stored number is the FID that ConcessionaireContact uses to fetch a
                // WW_CONTACT row. When this returns null, that navigation property returns null
                // without doing any lookup.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);

                // ConcessionaireContact keeps no cached contact, so a new FID changes what it
                // resolves to on its next read. Nothing here checks that the FID exists in
                // WW_CONTACT.
                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute Number - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                // Feeds InstallerContact in the same way, and a null here skips that lookup.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);

                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute Number - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_FID_LOCATION)]
        public long? LocationFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                return attribute.ValueNullableLong;
            }
            set
            {
                // No check is made that the ID exists in WW_LOCATION. The value is passed
                // unchanged to FeatureItem.Get when Location is read.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);

                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute Number - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                // This is a single contact reference into WW_CONTACT, read by MaintenanceContact.
                // It is separate from the Maintenances collection, which is queried by this
                // feature's own FID.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);

                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute Number - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                // Feeds OperatorContact; null here makes that property return null.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);

                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute Number - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                // Feeds OwnerContact. OwnershipID further down is a separate numeric code column,
                // not this reference.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);

                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute String - Required, Unlimited - max record width 8000 bytes
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_HOUSE)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_HOUSE)]
        [CanBeNull]
        public string House
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE);
                // Same empty-text rule as the other string getters: a database null reads as "".
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE);

                // After any write through this setter, the column holds either the given text or
                // an empty string, never a database null.
                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>
        /// Attribute String - Required, Unlimited - max record width 8000 bytes
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_HOUSE_SUPPLEMENT)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_HOUSE_SUPPLEMENT)]
        [CanBeNull]
        public string HouseSupplement
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE_SUPPLEMENT);
                // Read on its own; this class never combines it with House.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE_SUPPLEMENT);

                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>
        /// Attribute Number - Required, Nullable
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_ACCURACY)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_ID_ACCURACY)]
        public long? AccuracyID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                // The summary marks this column Nullable. The getter still passes null through
                // exactly as it does for the columns not so marked.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);

                // As in every numeric setter in the class, null is written as null and any other
                // value is unwrapped first.
                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute Number - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_CONDITION)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_ID_CONDITION)]
        public long? ConditionID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CONDITION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CONDITION);

                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute Number - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_ID_DISPOSITION_STATE)]
        public long? DispositionStateID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                // The code is returned as stored; which values are allowed is left to the
                // validation rule named in the tag.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);

                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute Number - Required, Nullable
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_OWNERSHIP)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_ID_OWNERSHIP)]
        public long? OwnershipID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_OWNERSHIP);
                // A numeric code column, distinct from the OwnerFID reference to a contact row.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_OWNERSHIP);

                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute Number - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_PRE_TREATMENT)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_ID_PRE_TREATMENT)]
        public long? PreTreatmentID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_PRE_TREATMENT);
                // Nullable pass-through like the other ID_ getters.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_PRE_TREATMENT);

                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute String - Required, Unlimited - max record width 8000 bytes
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_JURISTIC_NAME_NUMBER)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_JURISTIC_NAME_NUMBER)]
        [CanBeNull]
        public string JuristicNameNumber
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_JURISTIC_NAME_NUMBER);
                // A database null reads as "", so callers cannot tell an unset value from a stored
                // empty one.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_JURISTIC_NAME_NUMBER);

                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>
        /// Attribute String - Required, Unlimited - max record width 8000 bytes
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_LOCATION)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_LOCATION)]
        [CanBeNull]
        public string LocationString
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_LOCATION);
                // This is the free-text LOCATION column. The Location property further down
                // instead resolves FID_LOCATION to a WW_LOCATION row, and nothing here keeps the
                // two in step.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_LOCATION);

                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>
        /// Attribute String - Required, Unlimited - max record width 8000 bytes
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Same empty-text rule as the other string getters.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>
        /// Attribute String - Required, Unlimited - max record width 8000 bytes
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_NARRATIVE)]
        [CanBeNull]
        public string Narrative
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Returns the stored text, or "" for a database null.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

                // No length check is made on write. The summary mentions an 8000-byte record
                // width, but this setter stores the string as given.
                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>
        /// Attribute Double - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_PUMP_POWER)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_PUMP_POWER)]
        public double? PumpPower
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_PUMP_POWER);
                // The reading is returned unchanged, with no unit conversion in this getter.
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_PUMP_POWER);

                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute Double - Required
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_RETENSION_CAPACITY)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_RETENSION_CAPACITY)]
        public double? RetensionCapacity
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_RETENSION_CAPACITY);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_RETENSION_CAPACITY);

                // Unwrap-or-null, so 0 and an unset capacity are stored differently.
                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Attribute String - Required, Unlimited - max record width 8000 bytes
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ROUTE_NUMBER)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_ROUTE_NUMBER)]
        [CanBeNull]
        public string RouteNumber
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ROUTE_NUMBER);
                // A database null becomes "".
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ROUTE_NUMBER);

                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>
        /// Attribute String - Required, Unlimited - max record width 8000 bytes
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule("WW_HOUSE_CONNECTOR", ATTRIBUTE_USER_FLAG)]
        [CanBeNull]
        public string UserFlag
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // Although the name says flag, this column is read and written as text, with the
                // same empty-string rule as the other string properties.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }
        #endregion

        #region Methods
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The ordinal comparison is case-sensitive, so a class named "ww_house_connector" does
            // not match.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Check whether the given feature is of type HouseConnector
        /// </summary>
        /// <param name="feature">The given feature</param>
        /// <returns>True if the feature is a valid HouseConnector feature, false if it is not</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is not thrown on. It is logged at debug level and reported as not a
            // house connector.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and feature class before comparing, so debug logs list every candidate
            // checked, including those that fail.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // Applies the same ordinal test as IsValidFeatureClass to the feature's own class, so
            // both paths accept exactly the same name.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
        #endregion

        #region Navigation Properties

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        public Contact ConcessionaireContact
        {
            get
            {
                // With no FID there is no related contact, so null is returned without calling
                // FeatureItem.Get.
                if (!ConcessionaireFID.HasValue)
                {
                    return null;
                }

                // FeatureItem.Get is called again on every read and the result is not stored in
                // this object. A changed ConcessionaireFID is therefore used on the very next
                // read.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        public Contact InstallerContact
        {
            get
            {
                if (!InstallerFID.HasValue)
                {
                    return null;
                }

                // Same lookup as ConcessionaireContact, keyed by InstallerFID into WW_CONTACT.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
        public Location Location
        {
            get
            {
                if (!LocationFID.HasValue)
                {
                    return null;
                }

                // Uses the Location type and the WW_LOCATION table, unlike the five contact
                // properties, which read WW_CONTACT.
                return FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        public Contact MaintenanceContact
        {
            get
            {
                if (!MaintenanceFID.HasValue)
                {
                    return null;
                }

                // Resolves FID_MAINTENANCE to one contact. The Maintenances collection below is a
                // separate one-to-many query.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        public Contact OperatorContact
        {
            get
            {
                if (!OperatorFID.HasValue)
                {
                    return null;
                }

                // Lookup is repeated on each read; nothing is cached.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        public Contact OwnerContact
        {
            get
            {
                if (!OwnerFID.HasValue)
                {
                    return null;
                }

                // Same pattern, keyed by OwnerFID.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value);
            }
        }

        [NotNull]
        [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
            public FeatureItemCollection<Maintenance> Maintenances
        {
            get
            {
                // Only the first read builds the collection; later reads return the cached field.
                // Items added to the returned collection are therefore visible on later reads
                // through this property.
                if (collectionMaintenances == null)
                {
                    // In memory mode no query runs. A new collection tied to the connection is
                    // created instead of one queried from WW_MAINTENANCE.
                    if (IsMemoryMode)
                    {
                    collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                    }
                    else
                    {
                    // Otherwise the WW_MAINTENANCE rows whose FID_FEATURE column equals this
                    // feature's FID are fetched. That query runs only on this first read.
                    collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
                }
                }

                return collectionMaintenances;
            }
        }

        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
            get
            {
                // Same lazy pattern as Maintenances: the field is filled once and then reused.
                if (collectionMarkers == null)
                {
                    if (IsMemoryMode)
                    {
                        // In memory mode the collection is created from the connection alone, with
                        // no query against WW_MARKER.
                        collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                    }
                    else
                    {
                        // Fetches the WW_MARKER rows whose FID_FEATURE matches this feature's FID.
                        // Because this runs on first access only, FID should be set before Markers
                        // is first read.
                        collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
                    }
                }

                // Every call after the first returns the same instance, so all callers share one
                // collection.
                return collectionMarkers;
            }
        }

        #endregion
    }
}
