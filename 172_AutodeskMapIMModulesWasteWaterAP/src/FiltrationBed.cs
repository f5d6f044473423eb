/*
 * Wraps one WW_FILTRATION_BED polygon feature as a typed item. Scalar properties read and write
 * the feature's attributes directly, with no local copies. Five FID properties hold keys into
 * WW_CONTACT, and matching properties fetch those Contact rows on demand. Maintenance and marker
 * child records are loaded into lazily built collections that are cached in fields for later
 * calls. IsValidFeatureClass and the static IsValidFeature accept a feature only when its class
 * name matches FEATURE_CLASS_NAME exactly, case included.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Entity class for objects backed by feature class WW_FILTRATION_BED
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class FiltrationBed : PolygonFeatureItem
    {
        #region Fields

        /// <summary>
        /// Constant for the backing feature class name for this feature type
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_FILTRATION_BED";
        /// <summary>
        /// Constant for the DATE_CREATION attribute
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        /// <summary>
        /// Constant for the FID_CONCESSIONAIRE attribute
        /// </summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        /// <summary>
        /// Constant for the FID_INSTALLER attribute
        /// </summary>
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";
        /// <summary>
        /// Constant for the FID_MAINTENANCE attribute
        /// </summary>
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";
        /// <summary>
        /// Constant for the FID_OPERATOR attribute
        /// </summary>
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";
        /// <summary>
        /// Constant for the FID_OWNER attribute
        /// </summary>
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";
        /// <summary>
        /// Constant for the NAME_NUMBER attribute
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        /// <summary>
        /// Constant for the NARRATIVE attribute
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        /// <summary>
        /// Constant for the USER_FLAG attribute
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// log4net logger
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(FiltrationBed));

        /// <summary>
        /// Cache behind Maintenances. It stays null until the first read, then holds the collection
        /// that every later read returns. It carries ClearFeatureCacheField, as collectionMarkers
        /// does.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances;

        /// <summary>
        /// Cache behind Markers, filled on first read in the same way as collectionMaintenances.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMarkers;
        #endregion

        #region Constructors

        /// <summary>
        /// Hands the feature to the PolygonFeatureItem base, which exposes it as Feature. This
        /// constructor copies nothing, so every property below goes to that feature each time it is
        /// used.
        /// </summary>
        public FiltrationBed([NotNull] Feature feature) : base(feature)
        {
        }

        #endregion
        #region Light Properties

        /// <summary>
        /// The two attributes tie this property to the DATE_CREATION column, both for mapping and
        /// for the validation rule of this feature class.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                return att.ValueNullableDateTime;
            }

            set
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // Unwraps the nullable, so att.Value gets either a plain DateTime or null. Setting
                // null clears the attribute, and the getter then returns null through
                // ValueNullableDateTime.
                if (value != null)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        /// <summary>
        /// Stores the FID of a WW_CONTACT row, which ConcessionaireContact resolves. InstallerFID,
        /// MaintenanceFID, OperatorFID and OwnerFID follow the same read and write pattern for
        /// their own columns.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID
        {
            get
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                return att.ValueNullableLong;
            }

            set
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                // A null value is written as null, not as 0, so "no concessionaire" stays distinct
                // from a contact whose FID is 0.
                if (value != null)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID
        {
            get
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                return att.ValueNullableLong;
            }

            set
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                if (value != null)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID
        {
            get
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                return att.ValueNullableLong;
            }

            set
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                if (value != null)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID
        {
            get
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                return att.ValueNullableLong;
            }

            set
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                if (value != null)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID
        {
            get
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                return att.ValueNullableLong;
            }

            set
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                if (value != null)
                    att.Value = value.Value;
                else
                    att.Value = null;
            }
        }

        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A database null reads back as an empty string, not null, so an unset NAME_NUMBER
                // returns "".
                if (att.IsDBNull)
                    return string.Empty;

                return att.ValueString;
            }

            set
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Both null and "" are written as an empty string. After either one, the getter
                // returns "", whether the store keeps the empty string or turns it into a database
                // null.
                if (!string.IsNullOrEmpty(value))
                    att.Value = value;
                else
                    att.Value = string.Empty;
            }
        }

        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Same null-to-empty rule as NameNumber, here for the NARRATIVE column.
                if (att.IsDBNull)
                    return string.Empty;

                return att.ValueString;
            }

            set
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // As with NameNumber, null and "" both store an empty string, so this setter never
                // writes a null value.
                if (!string.IsNullOrEmpty(value))
                    att.Value = value;
                else
                    att.Value = string.Empty;
            }
        }

        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag
        {
            get
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // A database null in USER_FLAG reads back as an empty string.
                if (att.IsDBNull)
                    return string.Empty;

                return att.ValueString;
            }

            set
            {
                var att = this.Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // Null and "" are both written as an empty string.
                if (!string.IsNullOrEmpty(value))
                    att.Value = value;
                else
                    att.Value = string.Empty;
            }
        }
        #endregion

        #region Heavy Properties

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        public Contact ConcessionaireContact
        {
            get
            {
                // With no concessionaire FID stored, this returns null without querying. Otherwise
                // it loads the WW_CONTACT row whose FID equals the stored value. The property
                // keeps no cache field, so every access calls Get again.
                if (ConcessionaireFID == null)
                    return null;

                // ConcessionaireFID is read twice, once for the null check and once here. Each
                // read goes back to the feature attribute.
                return Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        public Contact InstallerContact
        {
            get
            {
                if (InstallerFID == null)
                    return null;

                // Same lookup as ConcessionaireContact, keyed by InstallerFID.
                return Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        public Contact MaintenanceContact
        {
            get
            {
                if (MaintenanceFID == null)
                    return null;

                // Same lookup, keyed by MaintenanceFID.
                return Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        public Contact OperatorContact
        {
            get
            {
                if (OperatorFID == null)
                    return null;

                // Same lookup, keyed by OperatorFID.
                return Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        public Contact OwnerContact
        {
            get
            {
                if (OwnerFID == null)
                    return null;

                // Same lookup, keyed by OwnerFID.
                return Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value);
            }
        }

        [NotNull]
        [ChildRelation("WW_MAINTENANCE", "FID", "FID")]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            get
            {
                // The collection is built only on the first read. After that, the cached instance
                // is returned even if FID or the mode changes.
                if (collectionMaintenances == null)
                {
                    // In memory mode, an empty collection bound to Connection is created and
                    // nothing is queried. Otherwise the WW_MAINTENANCE rows whose FID_FEATURE
                    // equals this item's FID are loaded.
                    if (IsMemoryMode)
                        collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                    else
                        collectionMaintenances = Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
                }

                // Each call returns the same instance, so items added to it stay visible through
                // this property until the field is reset.
                return collectionMaintenances;
            }
        }

        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID")]
        public FeatureItemCollection<Marker> Markers
        {
            get
            {
                if (collectionMarkers == null)
                {
                    // Works like Maintenances: in memory mode it starts empty, and otherwise it
                    // loads the WW_MARKER rows whose FID_FEATURE equals this item's FID.
                    if (IsMemoryMode)
                        collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                    else
                        collectionMarkers = Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
                }

                // Later reads return the same cached marker collection.
                return collectionMarkers;
            }
        }

        #endregion    

        /// <inheritdoc />
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The ordinal comparison is exact and case-sensitive, so a class named
            // "ww_filtration_bed" is rejected.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Check if a feature has a supported feature class
        /// </summary>
        /// <param name="feature">Feature</param>
        /// <returns>True if feature has a supported feature class, otherwise false</returns>
        public new static bool IsValidFeature(Feature feature)
        {
            // A null feature returns false and logs at debug level instead of throwing.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and feature class before checking, so every accepted or rejected
            // feature appears in debug output.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // Applies the same ordinal, case-sensitive name test as IsValidFeatureClass, but to
            // the feature's own class. Because it is declared new static, it hides any base member
            // of the same name rather than overriding it, so it runs only when called through
            // FiltrationBed.
            var ret = string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);

            return ret;
        }
    }
}
