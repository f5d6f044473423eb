/*
 * Exposes a WW_DRAIN_AREA feature as a typed polygon item whose properties read and write the
 * underlying feature's attributes by column name. Numeric setters store null to clear a value.
 * Text getters turn a database null into an empty string, and text setters store an empty string
 * for null or empty input. DryWeather follows the FID_DRY_WEATHER key up to its parent record,
 * while Sections and SubDrainAreas load their child collections once and keep them in private
 * fields. IsValidFeature and IsValidFeatureClass both accept a feature only when its class name
 * matches FEATURE_CLASS_NAME exactly.
 */
using System;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using System.Linq;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

/// <summary>
/// Tagged with FEATURE_CLASS_NAME, the same constant both validation methods compare against, so
/// changing that string moves all three together.
/// </summary>
[FeatureItem(FEATURE_CLASS_NAME)]
public class DrainArea : PolygonFeatureItem
{
    #region Class variables
    /// <summary>
    /// log4net object
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(DrainArea));

    /// <summary>
    /// Null until Sections is first read, then returned as-is on every later read; WW_SECTION rows
    /// added afterwards are not seen by this instance unless the field is reset to null.
    /// </summary>
    [ClearFeatureCacheField] private FeatureItemCollection<Section> collectionSections;
    /// <summary>
    /// Holds SubDrainAreas under the same first-read caching rule as the Sections field.
    /// </summary>
    [ClearFeatureCacheField] private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;

    #endregion

    #region object constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="DrainArea"/> class from a Feature object
    /// </summary>
    /// <param name="feature">The Feature object</param>
    public DrainArea([NotNull] Feature feature) : base(feature) { }
    #endregion

    #region properties

    /// <summary>
    /// Foreign key to WW_DRY_WEATHER; null means no parent, and the DryWeather property then
    /// returns null without a lookup.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_DRY_WEATHER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_DRY_WEATHER)]
    public long? DryWeatherFID
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DRY_WEATHER);
            return attribute.ValueNullableLong;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DRY_WEATHER);
            // Writing null clears the column instead of storing zero, so the getter reads back
            // null.
            if (value.HasValue)
                attribute.Value = value.Value;
            else
                attribute.Value = null; // reset the value
        }
    }

    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_IDENTIFIER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IDENTIFIER)]
    public string Identifier
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IDENTIFIER);
            // A database null is returned as an empty string, so callers cannot tell an unset
            // identifier from one set to empty.
            if (attribute.IsDBNull)
                return string.Empty;
            else
                return attribute.ValueString;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IDENTIFIER);
            // Null and empty input both store an empty string rather than null, so the two are
            // treated alike.
            if (!string.IsNullOrEmpty(value))
                attribute.Value = value;
            else
                attribute.Value = string.Empty; // reset the value
        }
    }

    /// <summary>
    /// Nullable count column; setting null clears it, as with DryWeatherFID.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_INHABITANT)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INHABITANT)]
    public long? Inhabitant
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_INHABITANT);
            return attribute.ValueNullableLong;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_INHABITANT);
            if (value.HasValue)
                attribute.Value = value.Value;
            else
                attribute.Value = null; // reset the value
        }
    }

    /// <summary>
    /// Nullable double column, cleared by setting null; no relation to Inhabitant is computed here.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_INHABITANT_DENSITY)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INHABITANT_DENSITY)]
    public double? InhabitantDensity
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_INHABITANT_DENSITY);
            return attribute.ValueNullableDouble;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_INHABITANT_DENSITY);
            if (value.HasValue)
                attribute.Value = value.Value;
            else
                attribute.Value = null; // reset the value
        }
    }

    /// <summary>
    /// Follows the same empty-string read and write rules as Identifier.
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
    public string NameNumber
    {
        get
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
            if (attribute.IsDBNull)
                return string.Empty;
            else
                return attribute.ValueString;
        }
        set
        {
            var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
            if (!string.IsNullOrEmpty(value))
                attribute.Value = value;
            else
                attribute.Value = string.Empty; // reset the value
        }
    }

    /// <summary>
    /// Follows the same empty-string read and write rules as Identifier.
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
    public string Narrative
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
            if (attribute.IsDBNull)
                return string.Empty;
            else
                return attribute.ValueString;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
            if (!string.IsNullOrEmpty(value))
                attribute.Value = value;
            else
                attribute.Value = string.Empty; // reset the value
        }
    }

    /// <summary>
    /// Follows the same empty-string read and write rules as Identifier.
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
    public string UserFlag
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
            if (attribute.IsDBNull)
                return string.Empty;
            else
                return attribute.ValueString;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
            if (!string.IsNullOrEmpty(value))
                attribute.Value = value;
            else
                attribute.Value = string.Empty; // reset the value
        }
    }

    [CanBeNull]
    [ParentRelation("WW_DRY_WEATHER", "FID", "FID_DRY_WEATHER")]
    public DryWeather DryWeather
    {
        get
        {
            // Reads DryWeatherFID once for the check and again for the lookup; each read of this
            // property performs a fresh Get.
            if (DryWeatherFID == null)
                return null;
            else
                return Get<DryWeather>(Connection, "WW_DRY_WEATHER", DryWeatherFID.Value);
        }
    }

    [NotNull]
    [ChildRelation("WW_SECTION", "FID", "FID", relationType: RelationType.OneToMany)]
    public FeatureItemCollection<Section> Sections
    {
        get
        {
            if (collectionSections is null)
            {
                // In memory mode the cache starts as a new collection on the connection instead of
                // a query result.
                if (IsMemoryMode)
                    collectionSections = new FeatureItemCollection<Section>(Connection);
                else
                    collectionSections = SoftSplitUtilityLineFeatureItem.Get<Section, FeatureItemCollection<Section>>(Connection, "WW_SECTION", "FID_DRAIN_AREA", FID);
            }
            return collectionSections;
        }
    }

    [NotNull]
    [ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", relationType: RelationType.OneToMany)]
    public FeatureItemCollection<SubDrainArea> SubDrainAreas
    {
        get
        {
            if (collectionSubDrainAreas is null)
            {
                // In memory mode the cache starts as a new collection on the connection instead of
                // a query result.
                if (IsMemoryMode)
                    collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                else
                    collectionSubDrainAreas = Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_DRAIN_AREA", FID);
            }
            return collectionSubDrainAreas;
        }
    }

    #endregion

    #region methods

    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
        // Ordinal comparison is case-sensitive, so only the exact string WW_DRAIN_AREA passes.
        return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }

    #endregion

    #region static methods

    /// <summary>
    /// Check if a feature has the correct feature class for this type.
    /// </summary>
    /// <param name="feature"></param>
    /// <returns></returns>
    public static bool IsValidFeature(Feature feature)
    {
        // A null feature yields false after a debug log instead of an exception.
        if (feature is null)
        {
            logger.Debug("argument is null");
            return false;
        }
        logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
        // Uses the same ordinal test as IsValidFeatureClass, so a class named ww_drain_area is
        // rejected.
        return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }

    #endregion
    /// <summary>
    /// Class name used by the FeatureItem attribute and both validation methods.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_DRAIN_AREA";

    /// <summary>
    /// Column names passed to Feature.Attributes.Get; FID_DRY_WEATHER is also the key
    /// DryWeather.DrainAreas queries by.
    /// </summary>
    public const string ATTRIBUTE_FID_DRY_WEATHER = "FID_DRY_WEATHER";
    public const string ATTRIBUTE_IDENTIFIER = "IDENTIFIER";
    public const string ATTRIBUTE_INHABITANT = "INHABITANT";
    public const string ATTRIBUTE_INHABITANT_DENSITY = "INHABITANT_DENSITY";
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
    public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

}
