/*
 * Exposes a WW_DRY_WEATHER feature as a typed item whose properties read and write its attributes
 * by column name, with null clearing numeric columns and empty strings standing in for null text.
 * Load follows the FID_LOAD key up to a WW_LOAD record. DrainAreas and SubDrainAreas fetch child
 * rows that point back through their FID_DRY_WEATHER column, loading each collection once and
 * caching it in a private field. The obsolete Qrt property only forwards to Qrt24, and both
 * validation methods compare the feature class name with FEATURE_CLASS_NAME.
 */
using JetBrains.Annotations;
using log4net;
using System;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API;


/// <summary>
/// Represent the data stored in the Waste Water featureclass "WW_DRY_WEATHER." Developers should
/// use these objects instead of directly accessing feature class attributes.
/// </summary>
[FeatureItem(FEATURE_CLASS_NAME)]
public class DryWeather : FeatureItem
{
    /// <summary>
    /// log4net object
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(DryWeather));

    /// <summary>
    /// Marked obsolete with the error flag set, so any code still using Qrt fails to compile; it
    /// holds no value of its own and forwards both ways to Qrt24.
    /// </summary>
    [Obsolete("Use Qrt24 instead", true)]
    [CLSCompliant(false)]
    public double? Qrt
    {
        get { return Qrt24; }
        set { Qrt24 = value; }
    }

    [FeatureAttribute(ATTRIBUTE_DAILY_PEAK)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DAILY_PEAK)]
    public double? DailyPeak
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DAILY_PEAK);
            return attribute.ValueNullableDouble;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DAILY_PEAK);
            // Null clears the column instead of storing zero, so the getter reads back null.
            if (value.HasValue)
                attribute.Value = value.Value;
            else
                attribute.Value = null; // reset the value
        }
    }

    /// <summary>
    /// Foreign key to WW_LOAD; when null, Load returns null without a lookup.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_LOAD)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOAD)]
    public long? LoadFID
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOAD);
            return attribute.ValueNullableLong;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOAD);
            if (value.HasValue)
                attribute.Value = value.Value;
            else
                attribute.Value = null; // reset the value
        }
    }

    /// <summary>
    /// Stored separately from GroundInfiltrationPercent; setting one never updates the other.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_GROUND_INFILTRATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_GROUND_INFILTRATION)]
    public double? GroundInfiltration
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_GROUND_INFILTRATION);
            return attribute.ValueNullableDouble;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_GROUND_INFILTRATION);
            if (value.HasValue)
                attribute.Value = value.Value;
            else
                attribute.Value = null; // reset the value
        }
    }

    /// <summary>
    /// Independent column; nothing here derives it from GroundInfiltration.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_GROUND_INFILTRATION_PERCENT)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_GROUND_INFILTRATION_PERCENT)]
    public double? GroundInfiltrationPercent
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_GROUND_INFILTRATION_PERCENT);
            return attribute.ValueNullableDouble;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_GROUND_INFILTRATION_PERCENT);
            if (value.HasValue)
                attribute.Value = value.Value;
            else
                attribute.Value = null; // reset the value
        }
    }

    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
    public string NameNumber
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
            // A database null is returned as an empty string, matching the text properties of
            // DrainArea.
            if (attribute.IsDBNull)
                return string.Empty;
            else
                return attribute.ValueString;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
            // Null and empty input both store an empty string rather than null.
            if (!string.IsNullOrEmpty(value))
                attribute.Value = value;
            else
                attribute.Value = string.Empty; // reset the value
        }
    }

    /// <summary>
    /// Follows the same empty-string read and write rules as NameNumber.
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
    /// Backing property for the obsolete Qrt; both names read and write the QRT24 column.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_QRT24)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QRT24)]
    public double? Qrt24
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_QRT24);
            return attribute.ValueNullableDouble;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_QRT24);
            if (value.HasValue)
                attribute.Value = value.Value;
            else
                attribute.Value = null; // reset the value
        }
    }

    /// <summary>
    /// Nullable double column, cleared by setting null.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_WATER_CONSUMPTION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_WATER_CONSUMPTION)]
    public double? WaterConsumption
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_WATER_CONSUMPTION);
            return attribute.ValueNullableDouble;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_WATER_CONSUMPTION);
            if (value.HasValue)
                attribute.Value = value.Value;
            else
                attribute.Value = null; // reset the value
        }
    }

    [NotNull]
    [ChildRelation("WW_DRAIN_AREA", "FID", "FID", relationType: RelationType.OneToMany)]
    public FeatureItemCollection<DrainArea> DrainAreas
    {
        get
        {
            // Built on first read and reused, so later DrainArea rows are not seen unless the
            // field is reset to null.
            if (collectionDrainAreas is null)
            {
                // In memory mode the cache starts as a new collection on the connection instead of
                // a query result.
                if (IsMemoryMode)
                    collectionDrainAreas = new FeatureItemCollection<DrainArea>(Connection);
                else
                    collectionDrainAreas = Get<DrainArea, FeatureItemCollection<DrainArea>>(Connection, "WW_DRAIN_AREA", "FID_DRY_WEATHER", FID);
            }
            return collectionDrainAreas;
        }
    }

    [CanBeNull]
    [ParentRelation("WW_LOAD", "FID", "FID_LOAD")]
    public Load Load
    {
        get
        {
            // Each read with a key set performs a fresh Get against WW_LOAD.
            if (LoadFID is null)
                return null;
            else
                return Get<Load>(Connection, "WW_LOAD", LoadFID.Value);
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
                if (IsMemoryMode)
                    collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                else
                    collectionSubDrainAreas = Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_DRY_WEATHER", FID);
            }
            return collectionSubDrainAreas;
        }
    }

    /// <summary>
    /// Cache for DrainAreas, null until first read.
    /// </summary>
    [ClearFeatureCacheField] private FeatureItemCollection<DrainArea> collectionDrainAreas;
    /// <summary>
    /// Cache for SubDrainAreas, null until first read.
    /// </summary>
    [ClearFeatureCacheField] private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;


    /// <summary>
    /// Initializes a new instance of the <see cref="DryWeather"/> class from a Feature object
    /// </summary>
    /// <param name="feature">The Feature object</param>
    public DryWeather([NotNull] Feature feature) : base(feature) { }

    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
        // Ordinal comparison is case-sensitive, so only the exact string WW_DRY_WEATHER passes.
        return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }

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
        // Logs the FID and feature class before the check, at debug level only.
        logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
        // Uses the same ordinal test as IsValidFeatureClass.
        return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }


    /// <summary>
    /// Class name used by the FeatureItem attribute and both validation methods.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_DRY_WEATHER";

    /// <summary>
    /// Column names passed to Feature.Attributes.Get; FID_LOAD also keys the Load lookup.
    /// </summary>
    public const string ATTRIBUTE_DAILY_PEAK = "DAILY_PEAK";
    public const string ATTRIBUTE_FID_LOAD = "FID_LOAD";
    public const string ATTRIBUTE_GROUND_INFILTRATION = "GROUND_INFILTRATION";
    public const string ATTRIBUTE_GROUND_INFILTRATION_PERCENT = "GROUND_INFILTRATION_PERCENT";
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
    public const string ATTRIBUTE_QRT24 = "QRT24";
    public const string ATTRIBUTE_WATER_CONSUMPTION = "WATER_CONSUMPTION";

}
