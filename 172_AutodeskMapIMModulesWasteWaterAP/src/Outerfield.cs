using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using System;
using System.Diagnostics;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
  /// <summary>
  /// Class for Outerfield point features.
  /// </summary>
  [FeatureItem("WW_OUTERFIELD")]
  public class Outerfield : PointFeatureItem
  {
    #region [ Static and Const ]

    /// <summary>
    /// Feature class name.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_OUTERFIELD";

    /// <summary>
    /// Attribute name DATE_HIGHWASSER
    /// </summary>
    public const string ATTRIBUTE_DATE_HIGHWASSER = "DATE_HIGHWASSER";

    /// <summary>
    /// Attribute name EXPLANATION
    /// </summary>
    public const string ATTRIBUTE_EXPLANATION = "EXPLANATION";

    /// <summary>
    /// Attribute name FID_MASTERDATA_COLLECTION
    /// </summary>
    public const string ATTRIBUTE_FID_MASTERDATA_COLLECTION = "FID_MASTERDATA_COLLECTION";

    /// <summary>
    /// Attribute name ID_INCLINATION
    /// </summary>
    public const string ATTRIBUTE_ID_INCLINATION = "ID_INCLINATION";

    /// <summary>
    /// Attribute name ID_POINT_ATTRIBUTE
    /// </summary>
    public const string ATTRIBUTE_ID_POINT_ATTRIBUTE = "ID_POINT_ATTRIBUTE";

    /// <summary>
    /// Attribute name ID_UTILIZATION
    /// </summary>
    public const string ATTRIBUTE_ID_UTILIZATION = "ID_UTILIZATION";

    /// <summary>
    /// Attribute name ID_WATER_PROT_AREA
    /// </summary>
    public const string ATTRIBUTE_ID_WATER_PROT_AREA = "ID_WATER_PROT_AREA";

    /// <summary>
    /// Attribute name MAX_HIGHWASSER
    /// </summary>
    public const string ATTRIBUTE_MAX_HIGHWASSER = "MAX_HIGHWASSER";

    /// <summary>
    /// Attribute name NAME_NUMBER
    /// </summary>
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

    /// <summary>
    /// Attribute name NARRATIVE
    /// </summary>
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

    /// <summary>
    /// Attribute name QTYGKFVALUE
    /// </summary>
    public const string ATTRIBUTE_QTYGKFVALUE = "QTYGKFVALUE";

    /// <summary>
    /// Attribute name QTYSOILTYPE
    /// </summary>
    public const string ATTRIBUTE_QTYSOILTYPE = "QTYSOILTYPE";

    #endregion

    #region [ logger]

    /// <summary>
    /// There is a single static logger for this type, used only by the static IsValidFeature check.
    /// </summary>
    private static readonly log4net.ILog logger =
            log4net.LogManager.GetLogger(
                typeof(Outerfield)
            );

    #endregion

    #region [ Constructors ]

    /// <summary>
    /// Initializes a new instance of the <see cref="Outerfield" /> class.
    /// </summary>
    public Outerfield(
        [NotNull] Feature feature
    )
        : base(feature) { }

    #endregion

    #region [ Properties ]

    /// <summary>
    /// Get or Set Attribute Value of DATE_HIGHWASSER 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_HIGHWASSER)]
    [FeatureAttribute(ATTRIBUTE_DATE_HIGHWASSER)]
    public DateTime? DateHighwasser
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DATE_HIGHWASSER);
        return attr.ValueNullableDateTime;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DATE_HIGHWASSER);
        // A null date clears the column to a database null, and the getter returns null for it.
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
    /// Get or Set Attribute Value of EXPLANATION 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_EXPLANATION)]
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_EXPLANATION)]
    public string Explanation
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_EXPLANATION);
        // A database null comes back as an empty string, so callers never receive null from this
        // getter.
        return attr.IsDBNull ? string.Empty : attr.ValueString;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_EXPLANATION);
        // Null and empty input are both written as an empty string rather than a database null.
        // Setting null and then reading therefore gives an empty string, not null.
        if (!String.IsNullOrEmpty(value))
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
    /// Get or Set Attribute Value of FID_MASTERDATA_COLLECTION 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MASTERDATA_COLLECTION)]
    [FeatureAttribute(ATTRIBUTE_FID_MASTERDATA_COLLECTION)]
    public long? MasterdataCollectionFID
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_MASTERDATA_COLLECTION);
        return attr.ValueNullableLong;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_MASTERDATA_COLLECTION);
        // This foreign key may be null. MasterdataCollection then returns null without a lookup.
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
    /// Get or Set Attribute Value of ID_INCLINATION 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INCLINATION)]
    [FeatureAttribute(ATTRIBUTE_ID_INCLINATION)]
    public long? InclinationID
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_INCLINATION);
        return attr.ValueNullableLong;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_INCLINATION);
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
    /// Get or Set Attribute Value of ID_POINT_ATTRIBUTE 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_POINT_ATTRIBUTE)]
    [FeatureAttribute(ATTRIBUTE_ID_POINT_ATTRIBUTE)]
    public long? PointAttributeID
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_POINT_ATTRIBUTE);
        return attr.ValueNullableLong;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_POINT_ATTRIBUTE);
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
    /// Get or Set Attribute Value of ID_UTILIZATION 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_UTILIZATION)]
    [FeatureAttribute(ATTRIBUTE_ID_UTILIZATION)]
    public long? UtilizationID
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_UTILIZATION);
        return attr.ValueNullableLong;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_UTILIZATION);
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
    /// Get or Set Attribute Value of ID_WATER_PROT_AREA 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_WATER_PROT_AREA)]
    [FeatureAttribute(ATTRIBUTE_ID_WATER_PROT_AREA)]
    public long? WaterProtAreaID
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_WATER_PROT_AREA);
        return attr.ValueNullableLong;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_WATER_PROT_AREA);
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
    /// Get or Set Attribute Value of MAX_HIGHWASSER 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAX_HIGHWASSER)]
    [FeatureAttribute(ATTRIBUTE_MAX_HIGHWASSER)]
    public double? MaxHighwasser
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_MAX_HIGHWASSER);
        return attr.ValueNullableDouble;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_MAX_HIGHWASSER);
        // A null value is stored as a database null. Zero is a real value and is stored as zero,
        // not treated as missing.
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
    /// Get or Set Attribute Value of NAME_NUMBER 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
    public string NameNumber
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
        return attr.IsDBNull ? string.Empty : attr.ValueString;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
        // Empty and null are stored the same way, as an empty string. This keeps NAME_NUMBER from
        // becoming a database null through this setter.
        if (!String.IsNullOrEmpty(value))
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
    /// Get or Set Attribute Value of NARRATIVE 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
    public string Narrative
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
        return attr.IsDBNull ? string.Empty : attr.ValueString;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
        if (!String.IsNullOrEmpty(value))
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
    /// Get or Set Attribute Value of QTYGKFVALUE 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QTYGKFVALUE)]
    [FeatureAttribute(ATTRIBUTE_QTYGKFVALUE)]
    public double? QtygkfValue
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_QTYGKFVALUE);
        return attr.ValueNullableDouble;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_QTYGKFVALUE);
        // A null value writes a database null, so the getter can tell a missing value from zero.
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
    /// Get or Set Attribute Value of QTYSOILTYPE 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QTYSOILTYPE)]
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_QTYSOILTYPE)]
    public string QtySoilType
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_QTYSOILTYPE);
        return attr.IsDBNull ? string.Empty : attr.ValueString;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_QTYSOILTYPE);
        // As with the other text attributes, an empty or null soil type is saved as an empty
        // string.
        if (!String.IsNullOrEmpty(value))
        {
          attr.Value = value;
        }
        else
        {
          attr.Value = string.Empty;
        }
      }
    }

    [ClearFeatureCacheField]
    private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

    /// <summary>
    /// Get ImportedFeature.
    /// </summary>
    [NotNull]
    [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<ImportedFeature> ImportedFeatures
    {
      get
      {
        // The collection is created on first access and kept in the field. Repeated reads reuse it
        // and do not query the database again.
        if (collectionImportedFeatures == null)
        {
          // Unlike OperationData, imported features here are matched through FID_FEATURE, not
          // FID_OPERATING_COLLECTION. In memory mode an empty collection is created and nothing is
          // loaded.
          collectionImportedFeatures = IsMemoryMode
              ? new FeatureItemCollection<ImportedFeature>(Connection)
              : Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(
                  Connection,
                  "WW_IMPORTED_FEATURE",
                  "FID_FEATURE",
                  FID);
        }

        return collectionImportedFeatures;
      }
    }

    /// <summary>
    /// Get MasterData.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_MASTERDATA_COLLECTION", "FID", "FID_MASTERDATA_COLLECTION")]
    public MasterData MasterdataCollection
    {
      get
      {
        // If there is no master data FID, null is returned and no query is made.
        if (!MasterdataCollectionFID.HasValue)
        {
          return null;
        }

        // The result is not cached, so each access looks the parent up again by its FID.
        return Get<MasterData>(
            Connection,
            "WW_MASTERDATA_COLLECTION",
            MasterdataCollectionFID.Value
        );

      }
    }

    #endregion

    #region [ Methode ]

    /// <summary>
    /// Determines whether this instance is valid feature class.
    /// </summary>
    /// <param name="featureClass">The feature class.</param>
    /// <returns><c>true</c> if the feature class is valid for this items; otherwise <c>false</c>.</returns>
    protected override bool IsValidFeatureClass(
        FeatureClass featureClass
    )
    {
      // The match is ordinal and case-sensitive against WW_OUTERFIELD, so names that differ only
      // in letter case do not match.
      return String.Equals(
          FEATURE_CLASS_NAME,
          featureClass.Name,
          StringComparison.Ordinal
      );
    }

    /// <summary>
    /// Determines whether [is valid feature] [the specified feature].
    /// </summary>
    /// <param name="feature">The feature.</param>
    /// <returns><c>true</c> if [is valid feature] [the specified feature]; otherwise, <c>false</c>.</returns>
    public static bool IsValidFeature(
        Feature feature
    )
    {
      // A null feature yields false with a debug log entry rather than an exception.
      if (feature == null)
      {
        logger.Debug("argument is null");
        return false;
      }

      logger.DebugFormat(
          "Validate feature {0} fc: {1}",
          feature.FID,
          feature.FeatureClass
      );
      // This is the same ordinal name test as IsValidFeatureClass. FeatureClass is assumed to be
      // non-null once the feature itself is.
      return String.Equals(
          FEATURE_CLASS_NAME,
          feature.FeatureClass.Name,
          StringComparison.Ordinal
      );
    }

    #endregion
  }
}
