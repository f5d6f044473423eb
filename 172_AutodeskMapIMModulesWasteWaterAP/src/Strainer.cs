/*
 * Wraps a utility point of the WW_STRAINER feature class as a typed node feature, exposing its
 * columns as properties and its related records as collections and parent objects. Every scalar
 * getter and setter fetches the attribute anew through Feature.Attributes.Get, so values are read
 * from and written to the underlying feature with no local copy. String properties turn a database
 * null into an empty string on read, and store an empty string when given null or empty. The five
 * child collections are loaded on first access and then kept in fields marked
 * ClearFeatureCacheField, while the two parent relations are looked up by their stored FID on
 * every call. Two checks, one static and one overridden, accept a feature only when its class name
 * equals FEATURE_CLASS_NAME exactly.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using System;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

/// <summary>
/// Binds the class to WW_STRAINER; the same text appears in FEATURE_CLASS_NAME and in every
/// AttributeValidationRule, and the class checks compare against the constant, so all of these must
/// stay identical.
/// </summary>
[FeatureItem("WW_STRAINER")]
public class Strainer : NodeFeature
{
    /// <summary>
    /// Only hands the utility point to the base class; the collection fields stay null here so
    /// nothing is queried until a collection is first read.
    /// </summary>
    public Strainer([NotNull] UtilityPoint utilityPoint) : base(utilityPoint)
    {
    }

    /// <summary>
    /// Compared with StringComparison.Ordinal in both class checks, so the match is case-sensitive:
    /// a class named "ww_strainer" would be rejected.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_STRAINER";

    /// <summary>
    /// Each constant is a column name used both in the FeatureAttribute and validation attributes
    /// and in the Feature.Attributes.Get calls of its property, so renaming a column means changing
    /// only this string.
    /// </summary>
    public const string ATTRIBUTE_ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";
    public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
    public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
    public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
    public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
    public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
    public const string ATTRIBUTE_ID_INSTALLATION = "ID_INSTALLATION";
    public const string ATTRIBUTE_ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
    public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
    public const string ATTRIBUTE_ID_STRAINER_BODY = "ID_STRAINER_BODY";
    public const string ATTRIBUTE_ID_STRAINER_FACE = "ID_STRAINER_FACE";
    public const string ATTRIBUTE_ID_STRAINER_TYPE = "ID_STRAINER_TYPE";
    public const string ATTRIBUTE_IS_HANDOVER = "IS_HANDOVER";
    public const string ATTRIBUTE_LISA_GUID = "LISA_GUID";
    public const string ATTRIBUTE_MANUFACTURER_TYPE = "MANUFACTURER_TYPE";
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
    public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
    public const string ATTRIBUTE_SEQUENCEID = "SEQUENCEID";
    public const string ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";

    /// <summary>
    /// A null field means the collection has not been loaded yet; the matching property getter
    /// fills it once and returns the same instance afterwards.
    /// </summary>
    [ClearFeatureCacheField] private FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;
    [ClearFeatureCacheField] private FeatureItemCollection<HydStorageSite> collectionHydStorageSites;
    [ClearFeatureCacheField] private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;
    [ClearFeatureCacheField] private FeatureItemCollection<WWSiteObservation> collectionSiteObservations;
    [ClearFeatureCacheField] private FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations;

    #region Properties

    /// <summary>
    /// Marked obsolete with error set to true, so any code that names Sequenceid fails to compile;
    /// the accessors simply forward to SequenceID and share its storage.
    /// </summary>
    [Obsolete("Use SequenceID instead", true)]
    [CLSCompliant(false)]
    public long? Sequenceid
    {
        set => SequenceID = value;
        get => SequenceID;
    }
    /// <summary>
    /// Despite CanBeNull, the getter never returns null: a database null becomes string.Empty.
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_ADDRESSOFMANUFACTURER)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_ADDRESSOFMANUFACTURER)]
    public string AddressOfManufacturer
    {
        get
        {
            // The attribute is fetched on each read rather than held in a field, so the value
            // always reflects the current feature.
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);
            return attribute.IsDBNull ? string.Empty : attribute.ValueString;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);
            // Null and "" both fall through to store string.Empty, so a caller cannot write a
            // database null through this property.
            if (!string.IsNullOrEmpty(value))
            {
                attribute.Value = value;
                return;
            }
            attribute.Value = string.Empty;
        }
    }
    /// <summary>
    /// Unlike the string properties, a null here is stored as null, and reading relies on
    /// ValueNullableDateTime to report a missing value as null.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_DATE_CREATION)]
    public DateTime? DateCreation
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
            return attribute.ValueNullableDateTime;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
            // Passing value.Value rather than the nullable keeps the stored object a plain
            // DateTime when set.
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
    /// Foreign key read by the EnvParameters relation; when it is null that relation returns null
    /// without querying.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_FID_ENV_PARAMETERS)]
    public long? EnvParametersFID
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
            return attribute.ValueNullableLong;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
            // A null argument writes null, which clears the link so EnvParameters later yields
            // null.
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
    /// Foreign key for the Location relation; setting it changes what Location returns on its next
    /// read, since that relation is not cached.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_FID_LOCATION)]
    public long? LocationFID
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
            return attribute.ValueNullableLong;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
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
    /// The ID properties from here to StrainerTypeID all share one pattern: a nullable long read
    /// through ValueNullableLong and written as either the unwrapped number or null.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_ID_DISPOSITION_STATE)]
    public long? DispositionStateID
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
            return attribute.ValueNullableLong;
        }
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
    /// <summary>
    /// Same nullable long mapping as DispositionStateID; null on read means the column is empty.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
    public long? HydraulicFunctionID
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
            return attribute.ValueNullableLong;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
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
    /// Same nullable long mapping; a value of 0 is stored as 0, not treated as missing.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_INSTALLATION)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_ID_INSTALLATION)]
    public long? InstallationID
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION);
            return attribute.ValueNullableLong;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION);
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
    [FeatureAttribute(ATTRIBUTE_ID_INSTALLATION_TYPE)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_ID_INSTALLATION_TYPE)]
    public long? InstallationTypeID
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
            return attribute.ValueNullableLong;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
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
    /// Same nullable long mapping as the other ID properties.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_ID_MATERIAL)]
    public long? MaterialID
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
            return attribute.ValueNullableLong;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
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
    /// Same nullable long mapping; StrainerFaceID and StrainerTypeID below follow it too.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_STRAINER_BODY)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_ID_STRAINER_BODY)]
    public long? StrainerBodyID
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_STRAINER_BODY);
            return attribute.ValueNullableLong;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_STRAINER_BODY);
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
    [FeatureAttribute(ATTRIBUTE_ID_STRAINER_FACE)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_ID_STRAINER_FACE)]
    public long? StrainerFaceID
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_STRAINER_FACE);
            return attribute.ValueNullableLong;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_STRAINER_FACE);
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
    [FeatureAttribute(ATTRIBUTE_ID_STRAINER_TYPE)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_ID_STRAINER_TYPE)]
    public long? StrainerTypeID
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_STRAINER_TYPE);
            return attribute.ValueNullableLong;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_STRAINER_TYPE);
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
    /// Three states are possible: true, false, or null for an unset column, read through
    /// ValueNullableBool.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_IS_HANDOVER)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_IS_HANDOVER)]
    public bool? IsHandover
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
            return attribute.ValueNullableBool;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
            if (value.HasValue)
            {
                // The bool is unwrapped before storing, and null clears the column, so false and
                // unset stay distinct.
                attribute.Value = value.Value;
            }
            else
            {
                attribute.Value = null;
            }
        }
    }
    /// <summary>
    /// Kept as plain text, not parsed as a Guid; an unset value reads as an empty string and null
    /// or "" is stored as string.Empty.
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_LISA_GUID)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_LISA_GUID)]
    public string LisaGuid
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);
            return attribute.IsDBNull ? string.Empty : attribute.ValueString;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);
            if (!string.IsNullOrEmpty(value))
            {
                attribute.Value = value;
                return;
            }
            attribute.Value = string.Empty;
        }
    }
    /// <summary>
    /// Same string mapping as AddressOfManufacturer: database null reads as "", null or "" writes
    /// string.Empty.
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_MANUFACTURER_TYPE)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_MANUFACTURER_TYPE)]
    public string ManufacturerType
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);
            return attribute.IsDBNull ? string.Empty : attribute.ValueString;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);
            if (!string.IsNullOrEmpty(value))
            {
                attribute.Value = value;
                return;
            }
            attribute.Value = string.Empty;
        }
    }
    /// <summary>
    /// Same string mapping; NameNumber and NameNumber1 map to two separate columns.
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_NAME_NUMBER)]
    public string NameNumber
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
            return attribute.IsDBNull ? string.Empty : attribute.ValueString;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
            if (!string.IsNullOrEmpty(value))
            {
                attribute.Value = value;
                return;
            }
            attribute.Value = string.Empty;
        }
    }
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_NAME_NUMBER_1)]
    public string NameNumber1
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
            return attribute.IsDBNull ? string.Empty : attribute.ValueString;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
            if (!string.IsNullOrEmpty(value))
            {
                attribute.Value = value;
                return;
            }
            attribute.Value = string.Empty;
        }
    }
    /// <summary>
    /// Same string mapping; any non-empty text, including whitespace only, is stored as given.
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_NARRATIVE)]
    public string Narrative
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
            return attribute.IsDBNull ? string.Empty : attribute.ValueString;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
            if (!string.IsNullOrEmpty(value))
            {
                attribute.Value = value;
                return;
            }
            attribute.Value = string.Empty;
        }
    }
    /// <summary>
    /// Storage behind the obsolete Sequenceid alias; both names read and write the SEQUENCEID
    /// column.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_SEQUENCEID)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_SEQUENCEID)]
    public long? SequenceID
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
            return attribute.ValueNullableLong;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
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
    /// Typed as a nullable long, so only numeric construction numbers can be stored through this
    /// property.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
    [AttributeValidationRule("WW_STRAINER", ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
    public long? UfisConstructionNumber
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
            return attribute.ValueNullableLong;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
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
    /// Lazily loaded list of free-outfall records whose FID_FEATURE equals this feature's FID.
    /// </summary>
    [NotNull]
    [ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
    {
        get
        {
            // Once filled, the field is returned as is, so records added to the table later are
            // not seen until the field is null again.
            if (collectionHydFreeOutfalls == null)
            {
                // In memory mode an empty collection on the same connection is created instead of
                // querying, so it holds only items added in memory.
                collectionHydFreeOutfalls = IsMemoryMode ? new FeatureItemCollection<HydFreeOutfall>(this.Connection) : FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(this.Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", this.FID);
            }
            return collectionHydFreeOutfalls;
        }
    }
    /// <summary>
    /// Storage-site children, loaded the same way from WW_HYD_STORAGE_SITE by FID_FEATURE.
    /// </summary>
    [NotNull]
    [ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<HydStorageSite> HydStorageSites
    {
        get
        {
            if (collectionHydStorageSites == null)
            {
                // Memory mode gives an empty collection; otherwise the rows are queried once and
                // cached.
                collectionHydStorageSites = IsMemoryMode ? new FeatureItemCollection<HydStorageSite>(this.Connection) : FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(this.Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", this.FID);
            }
            return collectionHydStorageSites;
        }
    }
    /// <summary>
    /// Imported-feature children from WW_IMPORTED_FEATURE, matched on FID_FEATURE and cached after
    /// first use.
    /// </summary>
    [NotNull]
    [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<ImportedFeature> ImportedFeatures
    {
        get
        {
            if (collectionImportedFeatures == null)
            {
                collectionImportedFeatures = IsMemoryMode ? new FeatureItemCollection<ImportedFeature>(this.Connection) : FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(this.Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", this.FID);
            }
            return collectionImportedFeatures;
        }
    }
    /// <summary>
    /// Site observations from WW_SITE_OBSERVE, cached in collectionSiteObservations after the first
    /// read.
    /// </summary>
    [NotNull]
    [ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<WWSiteObservation> SiteObservations
    {
        get
        {
            if (collectionSiteObservations == null)
            {
                collectionSiteObservations = IsMemoryMode ? new FeatureItemCollection<WWSiteObservation>(this.Connection) : FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(this.Connection, "WW_SITE_OBSERVE", "FID_FEATURE", this.FID);
            }
            return collectionSiteObservations;
        }
    }
    /// <summary>
    /// Storage computations from WW_STOR_SITE_COMPUTATION, loaded once per cache lifetime like the
    /// other children.
    /// </summary>
    [NotNull]
    [ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<StorSiteComputation> StorSiteComputations
    {
        get
        {
            if (collectionStorSiteComputations == null)
            {
                collectionStorSiteComputations = IsMemoryMode ? new FeatureItemCollection<StorSiteComputation>(this.Connection) : FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(this.Connection, "WW_STOR_SITE_COMPUTATION", "FID_FEATURE", this.FID);
            }
            return collectionStorSiteComputations;
        }
    }

    #endregion Properties

    #region Relations

    /// <summary>
    /// Not cached: each read does a fresh lookup, so repeated access in a loop repeats the query.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
    public EnvParameters EnvParameters
    {
        get
        {
            // An unset EnvParametersFID returns null without touching the connection.
            if (!EnvParametersFID.HasValue)
            {
                return null;
            }
            // EnvParametersFID is read twice here, so each call fetches the attribute twice.
            return FeatureItem.Get<EnvParameters>(this.Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value);
        }
    }
    /// <summary>
    /// Same pattern as EnvParameters: null when LocationFID is unset, otherwise a lookup in
    /// WW_LOCATION by that FID.
    /// </summary>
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
            return FeatureItem.Get<Location>(this.Connection, "WW_LOCATION", LocationFID.Value);
        }
    }

    #endregion Relations

    /// <summary>
    /// Used by the base class to accept or reject a feature class; only an exact ordinal match on
    /// the name passes.
    /// </summary>
    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
        return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }

    /// <summary>
    /// One static logger for the class, used only by IsValidFeature.
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(Strainer));

    /// <summary>
    /// Static check usable before wrapping a feature: a null argument logs at debug level and
    /// returns false instead of throwing.
    /// </summary>
    public static bool IsValidFeature(Feature feature)
    {
        if (feature == null)
        {
            logger.Debug("argument is null");
            return false;
        }

        // Logs the FID and class before comparing, so rejected features can be traced in debug
        // output.
        logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
        // Same ordinal name comparison as IsValidFeatureClass, so both checks accept exactly the
        // same features.
        return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }
}
