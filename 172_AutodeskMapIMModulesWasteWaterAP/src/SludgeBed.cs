/*
 * Wraps a feature from the WW_SLUDGE_BED feature class as a polygon feature item and exposes its
 * columns as typed properties that read and write straight through Feature.Attributes, keeping no
 * local copy of any value. Nullable number and date properties turn null into a null attribute
 * value, while the string properties turn both database null and null or empty input into an empty
 * string. Five contact FID properties each feed a Contact parent lookup in WW_CONTACT, done again
 * on every access. The maintenance and marker child collections are built on first access and
 * cached in fields marked for feature cache clearing.
 */
using System;
using log4net;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// The FeatureItem attribute, every AttributeValidationRule and both validity checks use the
    /// same FEATURE_CLASS_NAME constant, so changing it moves the registration and the checks
    /// together.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class SludgeBed : PolygonFeatureItem
    {
        #region Class Constants

        /// <summary>
        /// Compared ordinally in IsValidFeatureClass and IsValidFeature, so the feature class name
        /// must match this text exactly, including case.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_SLUDGE_BED";
        /// <summary>
        /// Each attribute constant is the column name passed to Feature.Attributes.Get by its
        /// property and to that property's FeatureAttribute and AttributeValidationRule attributes,
        /// so it must match the column in the feature class.
        /// </summary>
        public const string ATTRIBUTE_CAPACITY = "CAPACITY";
        public const string ATTRIBUTE_DATE_ACQUIRED = "DATE_ACQUIRED";
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        #endregion

        #region Constructors

        /// <summary>
        /// Passes the feature unchanged to PolygonFeatureItem; the NotNull annotation states that
        /// callers must not pass null.
        /// </summary>
        public SludgeBed([NotNull] Feature feature) : base(feature)
        {
        }

        #endregion

        #region Properties

        [FeatureAttribute(ATTRIBUTE_CAPACITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CAPACITY)]
        public double? Capacity
        {
            // Reads the column on every call through ValueNullableDouble, so the value always
            // reflects the feature's current attribute.
            get { return Feature.Attributes.Get(ATTRIBUTE_CAPACITY).ValueNullableDouble; }
            // The same setter pattern repeats for every nullable property below: a value is
            // unwrapped before it is stored, and null is written explicitly.
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                if (value.HasValue)
                {
                    // Stores the unwrapped double, so setting Capacity to 12.5 writes 12.5 rather
                    // than a boxed nullable.
                    attribute.Value = value.Value;
                }
                else
                {
                    // Writing null on purpose clears any earlier value; skipping this branch would
                    // leave the old capacity in place.
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_DATE_ACQUIRED)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_ACQUIRED)]
        public DateTime? DateAcquired
        {
            // Same nullable pattern as Capacity, but read through ValueNullableDateTime.
            get { return Feature.Attributes.Get(ATTRIBUTE_DATE_ACQUIRED).ValueNullableDateTime; }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_ACQUIRED);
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

        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            // Read through ValueNullableDateTime like DateAcquired.
            get { return Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION).ValueNullableDateTime; }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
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

        [FeatureAttribute(ATTRIBUTE_DATE_STARTUP)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_STARTUP)]
        public DateTime? DateStartup
        {
            // Read through ValueNullableDateTime like the other date properties.
            get { return Feature.Attributes.Get(ATTRIBUTE_DATE_STARTUP).ValueNullableDateTime; }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);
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

        [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
        public double? Dimension1
        {
            // Same nullable double pattern as Capacity.
            get { return Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1).ValueNullableDouble; }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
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

        [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
        public double? Dimension2
        {
            // Same nullable double pattern as Dimension1.
            get { return Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2).ValueNullableDouble; }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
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
        /// Key read by ConcessionaireContact on each access, so changing it changes which contact
        /// that property loads next time.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE).ValueNullableLong; }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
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

        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID
        {
            // Key read by InstallerContact on each access.
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER).ValueNullableLong; }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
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

        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID
        {
            // Key read by MaintenanceContact on each access; this is a contact FID, separate from
            // the Maintenances child collection.
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE).ValueNullableLong; }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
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

        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID
        {
            // Key read by OperatorContact on each access.
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR).ValueNullableLong; }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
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

        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID
        {
            // Key read by OwnerContact on each access.
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_OWNER).ValueNullableLong; }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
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

        [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
        public long? DispositionStateID
        {
            // Stored and read as a nullable long like the FID properties, but no parent relation
            // property uses it.
            get { return Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE).ValueNullableLong; }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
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

        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber
        {
            // Despite the CanBeNull annotation, this getter never returns null, because a database
            // null comes back as an empty string.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Checks IsDBNull before reading ValueString, so a null column yields String.Empty
                // instead of reaching ValueString.
                if (attr.IsDBNull)
                {
                    return String.Empty;
                }
                else
                {
                    return attr.ValueString;
                }
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null and empty input are handled the same way: both store String.Empty, so
                // assigning null never writes a database null, and a later read returns an empty
                // string.
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = String.Empty;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        [CanBeNull]
        public string Narrative
        {
            // Same empty-string mapping as NameNumber: a database null reads as String.Empty.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (attr.IsDBNull)
                {
                    return String.Empty;
                }
                else
                {
                    return attr.ValueString;
                }
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // As in NameNumber, null or empty input is stored as String.Empty.
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = String.Empty;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        [CanBeNull]
        public string UserFlag
        {
            // Same empty-string mapping as NameNumber and Narrative.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                if (attr.IsDBNull)
                {
                    return String.Empty;
                }
                else
                {
                    return attr.ValueString;
                }
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // Null or empty input is stored as String.Empty, as in the other string setters.
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = String.Empty;
                }
            }
        }

        #region Maintenances

        /// <summary>
        /// Null means the collection has not been loaded yet. The ClearFeatureCacheField attribute
        /// marks this cache field for clearing.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances;

        /// <summary>
        ///   Gets a collection of Maintenances that represent the child relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            get
            {
                // Loads only on the first read; later reads return the same instance, so related
                // rows added elsewhere are not seen until the field is null again.
                if (collectionMaintenances == null)
                {
                    // In memory mode nothing is queried: the property returns an empty collection
                    // bound to Connection.
                    if (IsMemoryMode)
                    {
                        collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                    }
                    else
                    {
                        // Loads the WW_MAINTENANCE rows whose FID_FEATURE equals this sludge bed's
                        // FID; for FID 42 these are the maintenance rows with FID_FEATURE = 42.
                        collectionMaintenances = Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection,
                            "WW_MAINTENANCE",
                            "FID_FEATURE",
                            FID);
                    }
                }

                // Returns the cached instance, so callers share one collection per SludgeBed
                // object.
                return collectionMaintenances;
            }
        }

        #endregion

        #region Markers

        /// <summary>
        /// Cache for Markers, following the same null-until-loaded rule as collectionMaintenances.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMarkers;

        /// <summary>
        ///   Gets a collection of Markers that represent the child relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
            get
            {
                // Built once on first access, as Maintenances is.
                if (collectionMarkers == null)
                {
                    if (IsMemoryMode)
                    {
                        // Memory mode gives an empty collection without a query.
                        collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                    }
                    else
                    {
                        // Loads the WW_MARKER rows whose FID_FEATURE equals this feature's FID.
                        collectionMarkers = Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
                    }
                }

                return collectionMarkers;
            }
        }

        #endregion

        /// <summary>
        /// Not cached: each read checks ConcessionaireFID again, returns null with no lookup when
        /// it is null, and otherwise calls Get&lt;Contact&gt; on WW_CONTACT; for example, FID 7
        /// looks up contact 7.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_CONCESSIONAIRE)]
        public Contact ConcessionaireContact => ConcessionaireFID.HasValue
            ? Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value) : null;

        /// <summary>
        /// Same uncached lookup, keyed by InstallerFID.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_INSTALLER)]
        public Contact InstallerContact => InstallerFID.HasValue
            ? Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value) : null;

        /// <summary>
        /// Same uncached lookup, keyed by MaintenanceFID.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_MAINTENANCE)]
        public Contact MaintenanceContact => MaintenanceFID.HasValue
            ? Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value) : null;

        /// <summary>
        /// Same uncached lookup, keyed by OperatorFID.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_OPERATOR)]
        public Contact OperatorContact => OperatorFID.HasValue
            ? Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value) : null;

        /// <summary>
        /// Same uncached lookup, keyed by OwnerFID.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_OWNER)]
        public Contact OwnerContact => OwnerFID.HasValue
            ? Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value) : null;

        #endregion

        #region Methods

        /// <summary>
        /// Instance override that accepts only a feature class named exactly WW_SLUDGE_BED; the
        /// ordinal comparison rejects "ww_sludge_bed". A null featureClass throws when Name is
        /// read.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Static check that can run before any SludgeBed is built. A null feature returns false,
        /// and any other feature is judged only by its feature class name.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            if (feature == null)
            {
                // Logs and returns false instead of throwing, so callers can filter a null feature
                // like any other mismatch.
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and feature class before comparing, so both accepted and rejected
            // features appear in debug output.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Uses the same ordinal name test as IsValidFeatureClass, so the static and instance
            // checks agree.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        #endregion

        #region Fields

        /// <summary>
        /// One static logger shared by every SludgeBed instance, used only by IsValidFeature.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(SludgeBed));

        #endregion
    }
}
