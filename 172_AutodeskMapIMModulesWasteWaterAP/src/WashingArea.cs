using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

/// <summary>
///  This class represents the WW_WASHING_AREA feature class.
/// </summary>
[FeatureItem(FEATURE_CLASS_NAME)]
public class WashingArea : PolygonFeatureItem
{
    /// <summary>
    /// The logger
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof (WashingArea));
    
    /// <summary>
    /// Returns the name of the <see cref="WashingArea"/> feature class. <br />
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_WASHING_AREA";
    
    /// <summary>
    /// The date creation
    /// </summary>
    public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
    
    /// <summary>
    /// The name number constant
    /// </summary>
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
    
    /// <summary>
    /// The narrative constant
    /// </summary>
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

    /// <summary>
    /// The user flag constant
    /// </summary>
    public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

    /// <summary>
    /// The collection sections
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<Section> collectionSections;

    /// <summary>
    /// Initializes a new instance of the <see cref="WashingArea"/> class.
    /// </summary>
    /// <param name="feature">The feature.</param>
    public WashingArea([NotNull] Feature feature) : base(feature) { }

    /// <summary>
    /// Gets or sets the DATE_CREATION attribute value
    /// </summary>
    /// <remarks> Date of creation of the record </remarks>
    [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
    public DateTime? DateCreation
    {
        get
        {
            var result = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);

            // A database null comes back as null instead of a default DateTime.
            return result.ValueNullableDateTime;
        }
        set
        {
            var result = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);

            // A null value clears the creation date to a database null.
            if (value.HasValue)
            {
                result.Value = value.Value;
            }
            else
            {
                result.Value = null;
            }
        }
    }

    /// <summary>
    /// Gets or sets the NAME_NUMBER attribute value
    /// </summary>
    /// <remarks> Name or reference number of the washing area.</remarks>
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
    [CanBeNull]
    public string NameNumber
    {
        get
        {
            var result = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
            
            // A database null is returned as an empty string, so this getter never returns null
            // despite the CanBeNull mark.
            if (result.IsDBNull)
            {
                return string.Empty;
            }

            return result.ValueString;
        }
        set
        {
            var result = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

            // Null and empty input are both stored as an empty string, so a cleared value never
            // goes back to a database null.
            if (!string.IsNullOrEmpty(value))
            {
                result.Value = value;
            }
            else
            {
                result.Value = string.Empty;
            }
        }
    }
    /// <summary>
    /// Gets or sets the NARRATIVE attribute value
    /// </summary>
    /// <remarks> Narrative of the washing area.</remarks>
    [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
    [CanBeNull]
    public string Narrative
    {
        get
        {
            var result = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
            
            // A database null is returned as an empty string.
            if (result.IsDBNull)
            {
                return string.Empty;
            }

            return result.ValueString;
        }
        set
        {
            var result = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

            // Null and empty input are both stored as an empty string.
            if (!string.IsNullOrEmpty(value))
            {
                result.Value = value;
            }
            else
            {
                result.Value = string.Empty;
            }
        }
    }
    /// <summary>
    /// Gets or sets the USER_FLAG attribute value
    /// </summary>
    /// <remarks> For user flagging the features. </remarks>
    [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
    [CanBeNull]
    public string UserFlag
    {
        get
        {
            var result = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
            
            // A database null is returned as an empty string.
            if (result.IsDBNull)
            {
                return string.Empty;
            }

            return result.ValueString;
        }
        set
        {
            var result = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

            // Null and empty input are both stored as an empty string, so a cleared flag reads
            // back as empty.
            if (!string.IsNullOrEmpty(value))
            {
                result.Value = value;
            }
            else
            {
                result.Value = string.Empty;
            }
        }
    }

    /// <summary>
    /// Gets the sections
    /// </summary>
    /// <value>
    /// The sections of the washing areas.
    /// </value>
    [NotNull]
    [ChildRelation(Section.FEATURE_CLASS_NAME, ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
    public FeatureItemCollection<Section> Sections
    {
        get
        {
            // The collection is built once and then reused. The field is marked
            // ClearFeatureCacheField so the cache can be reset and the sections reloaded.
            if (collectionSections != null) return collectionSections;
            
            // In memory mode nothing is queried and an empty collection is cached. Sections added
            // to it are not loaded from the database.
            if (IsMemoryMode)
            {
                collectionSections = new FeatureItemCollection<Section>(Connection); // Create a temp collection
            }
            else
            {
                // The sections are selected by their FID_WASHING_AREA equal to this area's FID.
                // This differs from the ChildRelation attribute, which names ATTRIBUTE_FID on both
                // sides.
                collectionSections =
                    SoftSplitUtilityLineFeatureItem.Get<Section, FeatureItemCollection<Section>>(Connection, Section.FEATURE_CLASS_NAME,
                        Section.ATTRIBUTE_FID_WASHING_AREA, FID);
            }

            return collectionSections;
        }
    }
    
    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
        // Uses an ordinal, case-sensitive match against WW_WASHING_AREA.
        return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }
    /// <summary>
    /// Validates the feature class of the specified Feature.
    /// </summary>
    /// <param name="feature">The feature.</param>
    /// <returns>True if the specified feature is valid.</returns>
    public static bool IsValidFeature(Feature feature)
    {
        // A null feature is reported as not valid instead of throwing.
        if (feature == null)
        {
            logger.Debug("argument is null");

            return false;
        }

        logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
        
        // Uses the same ordinal comparison as IsValidFeatureClass, so the two checks agree.
        return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }

}
