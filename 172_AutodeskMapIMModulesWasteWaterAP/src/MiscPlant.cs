/*
 * Wraps a point feature of the WW_MISC_PLANT class and exposes its columns as typed properties,
 * each of which reads or writes the named attribute on the underlying Feature at every access
 * instead of holding its own copy. Child relations are loaded lazily into cached collection
 * fields: in memory mode they start empty and bound to Connection, otherwise they are queried by
 * matching FID_FEATURE to this plant's FID. Parent relations are looked up on every read from the
 * stored foreign-key FID properties and give null when that key is unset. Changing an FID property
 * therefore changes what the matching parent property returns on its next read. Class checks
 * compare names ordinally against FEATURE_CLASS_NAME.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

/// <summary>
/// A miscellaneous plant
/// </summary>
[FeatureItem(FEATURE_CLASS_NAME)]
public class MiscPlant : NodeFeature
{
    /// <summary>
    /// Constructs an object based on a feature plus optional query source.
    /// </summary>
    /// <param name="utilityPoint">
    /// The UtilityPoint for this UtilityPointFeature
    /// </param>
    public MiscPlant([NotNull] UtilityPoint utilityPoint)
        : base(utilityPoint)
    {
    }
    #region Private Member Variables
    #region Feature Item Collections
    /// <summary>
    /// Cache for the child collections; null means not yet loaded, and the relation property fills
    /// it on first access and keeps returning that same instance afterwards.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<HydFreeOutfall>? collectionHydFreeOutfalls;
    [ClearFeatureCacheField]
    private FeatureItemCollection<HydStorageSite>? collectionHydStorageSites;
    [ClearFeatureCacheField]
    private FeatureItemCollection<ImportedFeature>? collectionImportedFeatures;
    [ClearFeatureCacheField]
    private FeatureItemCollection<WWSiteObservation>? collectionSiteObservations;
    [ClearFeatureCacheField]
    private FeatureItemCollection<StorSiteComputation>? collectionStorSiteComputations;
    #endregion
    #endregion
    #region Feature Attribute Properties
    /// <summary>
    /// Depth
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DEPTH)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DEPTH)]
    public double? Depth
    {
        // No value is cached here, so a read always reflects the Feature's current attribute,
        // including changes made through other code that shares the Feature.
        get
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
            return attr.ValueNullableDouble;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
            // A null assigns null to the attribute rather than a default number, so 0 and no value
            // stay distinct: Depth = 0.0 stores 0, Depth = null stores null.
            if (value.HasValue)
            {
                attr.Value = value.Value;
            }
            else
            {
                attr.Value = null;
            }
        }
    }
    /// <summary>
    /// Dimension 1
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
    public double? Dimension1
    {
        get
        {
            // Looked up by ATTRIBUTE_DIMENSION_1 on every call, so the property name and the
            // constant must stay paired.
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
            return attr.ValueNullableDouble;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
            // Same null handling as Depth: an empty nullable clears the attribute instead of
            // writing 0.
            if (value.HasValue)
            {
                attr.Value = value.Value;
            }
            else
            {
                attr.Value = null;
            }
        }
    }
    /// <summary>
    /// Dimension 2
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
    public double? Dimension2
    {
        get
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
            return attr.ValueNullableDouble;
        }
        set
        {
            // Each set fetches the attribute anew and writes immediately; there is no batching
            // between the properties.
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
            if (value.HasValue)
            {
                attr.Value = value.Value;
            }
            else
            {
                attr.Value = null;
            }
        }
    }
    /// <summary>
    /// Env. Parameters
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_ENV_PARAMETERS)]
    public long? EnvParametersFID
    {
        get
        {
            // Returns the raw foreign key; EnvParameters turns it into a row.
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
            return attr.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
            // Writing this key changes what EnvParameters returns on its next read, since that
            // property resolves the row from this value each time; null unlinks it.
            if (value.HasValue)
            {
                attr.Value = value.Value;
            }
            else
            {
                attr.Value = null;
            }
        }
    }
    /// <summary>
    /// Location
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
    public long? LocationFID
    {
        get
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
            return attr.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
            // Drives Location: setting null makes Location return null without any query.
            if (value.HasValue)
            {
                attr.Value = value.Value;
            }
            else
            {
                attr.Value = null;
            }
        }
    }
    /// <summary>
    /// Site
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_SITE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SITE)]
    public long? SiteFID
    {
        get
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
            return attr.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
            // Drives the Site override below; setting it re-points the plant to another WWSite on
            // the next Site read.
            if (value.HasValue)
            {
                attr.Value = value.Value;
            }
            else
            {
                attr.Value = null;
            }
        }
    }
    /// <summary>
    /// Installation Type
    /// Nullable: Yes
    /// Maximum Length: 0
    /// Codetable: SI_INSTALLATION_TYPE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_INSTALLATION_TYPE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INSTALLATION_TYPE)]
    public long? InstallationTypeID
    {
        get
        {
            // Returns the stored code key, not the codetable text named in the summary.
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
            return attr.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
            // The key is written as given; this setter does not check it against the
            // SI_INSTALLATION_TYPE codetable.
            if (value.HasValue)
            {
                attr.Value = value.Value;
            }
            else
            {
                attr.Value = null;
            }
        }
    }
    /// <summary>
    /// Material
    /// Nullable: Yes
    /// Maximum Length: 0
    /// Codetable: SI_MATERIAL
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
    public long? MaterialID
    {
        get
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
            return attr.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
            // Like InstallationTypeID, the key is stored unchecked against the SI_MATERIAL
            // codetable.
            if (value.HasValue)
            {
                attr.Value = value.Value;
            }
            else
            {
                attr.Value = null;
            }
        }
    }
    /// <summary>
    /// Input Elevation
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_INPUT_ELEVATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INPUT_ELEVATION)]
    public double? InputElevation
    {
        get
        {
            // Read fresh from the Feature each time, like every attribute property here.
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
            return attr.ValueNullableDouble;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
            // Null clears the attribute; any number, including negatives, is written unchanged.
            if (value.HasValue)
            {
                attr.Value = value.Value;
            }
            else
            {
                attr.Value = null;
            }
        }
    }
    /// <summary>
    /// Name Number
    /// Nullable: Yes
    /// Maximum Length: 42
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
    [CanBeNull]
    public string NameNumber
    {
        get
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
            // A database null reads back as string.Empty, so this getter does not return null
            // despite the CanBeNull mark, and a stored empty string and a null look the same to
            // callers.
            if (attr.IsDBNull) return string.Empty;
            return attr.ValueString;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
            // Both null and "" are written as string.Empty rather than null; the setter does not
            // trim the value or check its length against the 42 in the summary.
            if (!string.IsNullOrEmpty(value))
            {
                attr.Value = value;
            }
            else
            {
                attr.Value = string.Empty;
            }
        }
    }
    /// <summary>
    /// Name 1
    /// Nullable: Yes
    /// Maximum Length: 42
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER_1)]
    [CanBeNull]
    public string NameNumber1
    {
        get
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
            // Same rule as NameNumber: a database null comes back as an empty string.
            if (attr.IsDBNull) return string.Empty;
            return attr.ValueString;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
            // Null or empty input is stored as string.Empty, so setting null then reading gives
            // "".
            if (!string.IsNullOrEmpty(value))
            {
                attr.Value = value;
            }
            else
            {
                attr.Value = string.Empty;
            }
        }
    }
    /// <summary>
    /// Ouput Elevation
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_OUTPOUT_ELEVATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OUTPOUT_ELEVATION)]
    public double? OutpoutElevation
    {
        get
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
            // Uses the OUTPOUT_ELEVATION column exactly as spelled in ATTRIBUTE_OUTPOUT_ELEVATION.
            return attr.ValueNullableDouble;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
            // Null clears the attribute; a number is stored as is.
            if (value.HasValue)
            {
                attr.Value = value.Value;
            }
            else
            {
                attr.Value = null;
            }
        }
    }
    #endregion
    #region Feature Item Relation Properties
    [NotNull]
    [ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
    {
        get
        {
            // Loaded only on first access; later calls skip both branches and reuse the cached
            // collection.
            if (collectionHydFreeOutfalls == null)
            {
                // When IsMemoryMode is true no query runs: the collection starts empty and bound
                // to Connection.
                if (IsMemoryMode)
                {
                    collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(Connection);
                }
                else
                {
                    // Fetches the WW_HYD_FREE_OUTFALL rows whose FID_FEATURE equals this plant's
                    // FID.
                    collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", FID);
                }
            }
            // The same instance is returned each time, so items added to it stay visible through
            // this property while the field is kept.
            return collectionHydFreeOutfalls;
        }
    }
    [NotNull]
    [ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<HydStorageSite> HydStorageSites
    {
        get
        {
            // Same lazy pattern as HydFreeOutfalls, for the storage-site rows.
            if (collectionHydStorageSites == null)
            {
                if (IsMemoryMode)
                {
                    collectionHydStorageSites = new FeatureItemCollection<HydStorageSite>(Connection);
                }
                else
                {
                    // Rows of WW_HYD_STORAGE_SITE with FID_FEATURE equal to this FID.
                    collectionHydStorageSites = FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", FID);
                }
            }
            return collectionHydStorageSites;
        }
    }
    [NotNull]
    [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<ImportedFeature> ImportedFeatures
    {
        get
        {
            // Filled once per cached field, then reused.
            if (collectionImportedFeatures == null)
            {
                if (IsMemoryMode)
                {
                    collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                }
                else
                {
                    // Rows of WW_IMPORTED_FEATURE linked through FID_FEATURE to this plant.
                    collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
                }
            }
            return collectionImportedFeatures;
        }
    }
    [CanBeNull]
    [ParentRelation("WW_ENV_PARAMETERS", "FID", ATTRIBUTE_FID_ENV_PARAMETERS)]
    public EnvParameters? EnvParameters
    {
        get
        {
            // No key means no parent, so null is returned without touching the database.
            if (!EnvParametersFID.HasValue)
            {
                return null;
            }
            // Every read performs a new lookup by FID; repeated reads repeat it, so hold the
            // result when it is used more than once.
            return FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value);
        }
    }
    [CanBeNull]
    [ParentRelation("WW_LOCATION", "FID", ATTRIBUTE_FID_LOCATION)]
    public Location? Location
    {
        get
        {
            // An unset LocationFID gives null before any lookup.
            if (!LocationFID.HasValue)
            {
                return null;
            }
            // Resolved from WW_LOCATION by the current LocationFID at each read.
            return FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value);
        }
    }
    /// <summary>
    /// Site the plant is related to
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_SITE", "FID", ATTRIBUTE_FID_SITE)]
    public override WWSite? Site
    {
        get
        {
            // Overrides the base Site; an unset SiteFID gives null.
            if (!SiteFID.HasValue)
            {
                return null;
            }
            // Looks up the WW_SITE row by SiteFID each time, so it follows any change to that key.
            return FeatureItem.Get<WWSite>(Connection, "WW_SITE", SiteFID.Value);
        }
    }
    [NotNull]
    [ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<WWSiteObservation> SiteObservations
    {
        get
        {
            // Lazy load of the observation rows, cached after the first read.
            if (collectionSiteObservations == null)
            {
                if (IsMemoryMode)
                {
                    collectionSiteObservations = new FeatureItemCollection<WWSiteObservation>(Connection);
                }
                else
                {
                    // Queries WW_SITE_OBSERVE for rows whose FID_FEATURE matches this plant's FID.
                    collectionSiteObservations = FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(Connection, "WW_SITE_OBSERVE", "FID_FEATURE", FID);
                }
            }
            return collectionSiteObservations;
        }
    }
    [NotNull]
    [ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<StorSiteComputation> StorSiteComputations
    {
        get
        {
            // Lazy load of the storage computation rows, cached after the first read.
            if (collectionStorSiteComputations == null)
            {
                if (IsMemoryMode)
                {
                    collectionStorSiteComputations = new FeatureItemCollection<StorSiteComputation>(Connection);
                }
                else
                {
                    // Rows of WW_STOR_SITE_COMPUTATION with FID_FEATURE equal to this FID.
                    collectionStorSiteComputations = FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(Connection, "WW_STOR_SITE_COMPUTATION", "FID_FEATURE", FID);
                }
            }
            return collectionStorSiteComputations;
        }
    }
    #endregion
    #region FeatureItem
    /// <summary>
    /// Accepts only the WW_MISC_PLANT class; the ordinal comparison is case-sensitive, so a class
    /// named "ww_misc_plant" is rejected.
    /// </summary>
    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
        return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }
    /// <summary>
    /// Static check usable before constructing a wrapper; a null feature returns false with a debug
    /// log rather than throwing.
    /// </summary>
    public static bool IsValidFeature(Feature? feature)
    {
        if (feature == null)
        {
            logger.Debug("argument is null");
            return false;
        }
        // Logs the FID and class before comparing, then applies the same ordinal, case-sensitive
        // name match as IsValidFeatureClass.
        logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
        return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }
    // Logger
    static readonly ILog logger = LogManager.GetLogger(typeof(MiscPlant));
    #endregion
    /// <summary>
    /// Used by the FeatureItem attribute, every validation rule on this class and both class
    /// checks, so all of them change together if this value changes.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_MISC_PLANT";
    /// <summary>
    /// Depth
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    public const string ATTRIBUTE_DEPTH = "DEPTH";
    /// <summary>
    /// Dimension 1
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
    /// <summary>
    /// Dimension 2
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
    /// <summary>
    /// Env. Parameters
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
    /// <summary>
    /// Location
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
    /// <summary>
    /// Site
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    public const string ATTRIBUTE_FID_SITE = "FID_SITE";
    /// <summary>
    /// Installation Type
    /// Nullable: Yes
    /// Maximum Length: 0
    /// Codetable: SI_INSTALLATION_TYPE
    /// </summary>
    public const string ATTRIBUTE_ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
    /// <summary>
    /// Material
    /// Nullable: Yes
    /// Maximum Length: 0
    /// Codetable: SI_MATERIAL
    /// </summary>
    public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
    /// <summary>
    /// Input Elevation
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    public const string ATTRIBUTE_INPUT_ELEVATION = "INPUT_ELEVATION";
    /// <summary>
    /// Name Number
    /// Nullable: Yes
    /// Maximum Length: 42
    /// </summary>
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
    /// <summary>
    /// Name 1
    /// Nullable: Yes
    /// Maximum Length: 42
    /// </summary>
    public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";
    /// <summary>
    /// Ouput Elevation
    /// Nullable: Yes
    /// Maximum Length: 0
    /// </summary>
    public const string ATTRIBUTE_OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";
}
