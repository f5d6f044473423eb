using System;
using Autodesk.Map.IM.Data;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
// ReSharper disable StringLiteralTypo

namespace Autodesk.Map.IM.Modules.WasteWater.API;

/// <summary>
/// Represents an intermediate point.
/// </summary>
[FeatureItem("WW_INTERMEDIATE_POINT")]
public class IntermediatePoint : NodeFeature
{
    /// <summary>Feature class name.</summary>
    public const string FEATURE_CLASS_NAME = "WW_INTERMEDIATE_POINT";
    /// <summary>bottom_elevation - Bottom invert level of look (manhole) in m</summary>
    public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
    /// <summary>date_creation - Field describes the date of creation of the facility</summary>
    public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
    /// <summary>name_number - An editable field for the user to provide names or numbers as desired.  Free text, alphanumerical field</summary>
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
    /// <summary>narrative - An editable field for the user to provide any free text about a specific object</summary>
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
    /// <summary>user_flag - This is a user defined field used to indicate specific condition, quality or function of the features.  Pre-defined lists of terms to populate this.</summary>
    public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";
    
    /// <summary>
    /// Maintenances for this features
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<Maintenance>? collectionMaintenances;
    /// <summary>
    /// Markers for this intermediate point
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<Marker>? collectionMarkers;
    /// <summary>
    /// Initializes a new instance of the <see cref="IntermediatePoint"/> class.
    /// </summary>
    /// <param name="utilityPoint">The UtilityPoint.</param>
    public IntermediatePoint([NotNull] UtilityPoint utilityPoint)
        : base(utilityPoint)
    {
    }

    #region Properties

    /// <summary>Gets or sets the bottom elevation.</summary>
    /// <value>The bottom elevation.</value>
    [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION)]
    [AttributeValidationRule("WW_INTERMEDIATE_POINT", ATTRIBUTE_BOTTOM_ELEVATION)]
    public double? BottomElevation
    {
        get
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
            // Bottom elevation is stored in metres, and a DB null comes back as null rather than
            // 0.
            return attr.ValueNullableDouble;
        }
        set
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
            if (value.HasValue)
                attr.Value = value.Value;
            else
                attr.Value = null;
        }
    }
    /// <summary>Gets or sets the date creation.</summary>
    /// <value>The date creation.</value>
    [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
    [AttributeValidationRule("WW_INTERMEDIATE_POINT", ATTRIBUTE_DATE_CREATION)]
    public DateTime? DateCreation
    {
        get
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
            return attr.ValueNullableDateTime;
        }
        set
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
            // Null clears the creation date to DB null; no default date is substituted.
            if (value.HasValue)
                attr.Value = value.Value;
            else
                attr.Value = null;
        }
    }
    /// <summary>Gets or sets the name number.</summary>
    /// <value>The name number.</value>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
    [AttributeValidationRule("WW_INTERMEDIATE_POINT", ATTRIBUTE_NAME_NUMBER)]
    public string NameNumber
    {
        get
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
            if (attr.IsDBNull)
                return string.Empty;
            return attr.ValueString!;
        }
        set
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
            // An empty name number is stored as an empty string, never as DB null.
            if (!string.IsNullOrEmpty(value))
                attr.Value = value;
            else
                attr.Value = string.Empty;
        }
    }

    /// <summary>Gets or sets the narrative.</summary>
    /// <value>The narrative.</value>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
    [AttributeValidationRule("WW_INTERMEDIATE_POINT", ATTRIBUTE_NARRATIVE)]
    public string Narrative
    {
        get
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
            if (attr.IsDBNull)
                return string.Empty;
            return attr.ValueString!;
        }
        set
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
            if (!string.IsNullOrEmpty(value))
                attr.Value = value;
            else
                attr.Value = string.Empty;
        }
    }
    /// <summary>Gets or sets the user flag.</summary>
    /// <value>The user flag.</value>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
    [AttributeValidationRule("WW_INTERMEDIATE_POINT", ATTRIBUTE_USER_FLAG)]
    public string UserFlag
    {
        get
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
            // The user flag reads as an empty string whenever the column is DB null.
            if (attr.IsDBNull)
                return string.Empty;
            return attr.ValueString!;
        }
        set
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
            if (!string.IsNullOrEmpty(value))
                attr.Value = value;
            else
                attr.Value = string.Empty;
        }
    }

    /// <summary>
    /// Gets the maintenances related to this intermediate point.
    /// </summary>
    /// <value>
    /// The maintenances.
    /// </value>
    [NotNull]
    [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<Maintenance> Maintenances
    {
        get
        {
            if (collectionMaintenances == null)
            {
                // In memory mode the maintenances start as an empty collection on the connection
                // and are not queried.
                if (IsMemoryMode)
                {
                    collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                }
                else
                {
                    // Maintenances are linked through FID_FEATURE, unlike the inspection children,
                    // which are linked through FID_INSPECTION_COLLECTION.
                    collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE",
                        "FID_FEATURE", FID);
                }
            }
            return collectionMaintenances;
        }
    }
    /// <summary>
    /// Gets the markers for this intermediate point
    /// </summary>
    /// <value>
    /// The markers.
    /// </value>
    [NotNull]
    [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<Marker> Markers
    {
        get
        {
            if (collectionMarkers == null)
            {
                if (IsMemoryMode)
                {
                    collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                }
                else
                {
                    // Markers use the same FID_FEATURE link, so both child lists are keyed by this
                    // point's FID.
                    collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER",
                        "FID_FEATURE", FID);
                }
            }
            return collectionMarkers;
        }
    }
    #endregion Properties

    #region implementation

    /// <summary>Validates the type of the feature.</summary>
    /// <param name="featureClass">The feature class.</param>
    /// <returns></returns>
    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
        // The class name must equal "WW_INTERMEDIATE_POINT" exactly, with case taken into account.
        return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }
    /// <summary>
    /// Validates if the specified feature is valid feature for this class
    /// </summary>
    /// <param name="feature">Feature to validate</param>
    /// <returns></returns>
    public static bool IsValidFeature(Feature? feature)
    {
        // A null feature only logs at debug level and returns false, so callers never get an
        // exception from this check.
        if (feature == null)
        {
            logger.Debug("argument is null");
            return false;
        }

        logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
        return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }
    // ReSharper disable once InconsistentNaming
    private static readonly ILog logger = LogManager.GetLogger(typeof(IntermediatePoint));
    #endregion
}
