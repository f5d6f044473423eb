/*
 * Wraps a feature of class WW_OPERATING_COLLECTION in typed properties that read and write its
 * attributes through Feature.Attributes, and exposes its related records. String getters turn a
 * database null into an empty string, and string setters store an empty string for null or empty
 * input, while the nullable long and bool setters store null. The child collections of imported
 * features, measuring stations and soil characteristics are built once on first read and kept in
 * fields marked ClearFeatureCacheField. The parent Import is looked up again on every read through
 * FID_IMPORT. Both class checks compare the feature class name ordinally with FEATURE_CLASS_NAME.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;
// ReSharper disable MemberCanBePrivate.Global

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
  /// <summary>
  /// Class for Operation Data.
  /// </summary>
  [FeatureItem("WW_OPERATING_COLLECTION")]
  public class OperationData : FeatureItem
  {
    #region [ Static and Const ]

    /// <summary>
    /// Feature class name.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_OPERATING_COLLECTION";

    /// <summary>
    /// Attribute name DESCRIPTION
    /// </summary>
    public const string ATTRIBUTE_DESCRIPTION = "DESCRIPTION";

    /// <summary>
    /// Attribute name FID_IMPORT
    /// </summary>
    public const string ATTRIBUTE_FID_IMPORT = "FID_IMPORT";

    /// <summary>
    /// Attribute name IS_OBSERVATION
    /// </summary>
    public const string ATTRIBUTE_IS_OBSERVATION = "IS_OBSERVATION";

    /// <summary>
    /// Attribute name NAME_NUMBER
    /// </summary>
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

    /// <summary>
    /// Attribute name NARRATIVE
    /// </summary>
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

    #endregion

    #region [ logger]

    /// <summary>
    /// One logger shared by all instances; only IsValidFeature writes to it, at debug level.
    /// </summary>
    private static readonly log4net.ILog logger =
            log4net.LogManager.GetLogger(
                typeof(OperationData)
            );

    #endregion

    #region [ Constructors ]

    /// <summary>
    /// Initializes a new instance of the <see cref="OperationData" /> class.
    /// </summary>
    public OperationData(
        [NotNull] Feature feature
    )
        : base(feature) { }

    #endregion

    #region [ Properties ]

    /// <summary>
    /// Get or Set Attribute Value of DESCRIPTION 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DESCRIPTION)]
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_DESCRIPTION)]
    public string Description
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DESCRIPTION);
        // Because of the IsDBNull check this getter never returns null, so a stored empty string
        // and a database null both read back as "".
        return attr.IsDBNull ? string.Empty : attr.ValueString;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DESCRIPTION);
        // Null and "" both end up as string.Empty, so this setter never writes a database null;
        // setting null and reading back gives "".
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
    /// Get or Set Attribute Value of FID_IMPORT 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_IMPORT)]
    [FeatureAttribute(ATTRIBUTE_FID_IMPORT)]
    public long? ImportFID
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_IMPORT);
        return attr.ValueNullableLong;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_IMPORT);
        // Unlike the string properties, a null here clears the attribute to a database null.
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
    /// Get or Set Attribute Value of IS_OBSERVATION 
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_OBSERVATION)]
    [FeatureAttribute(ATTRIBUTE_IS_OBSERVATION)]
    public bool? IsObservation
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_IS_OBSERVATION);
        return attr.ValueNullableBool;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_IS_OBSERVATION);
        // A null value clears the flag to a database null, so a read afterwards gives null rather
        // than false.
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
        // Same null-to-empty mapping as Description, so callers cannot tell an unset value from an
        // empty one.
        return attr.IsDBNull ? string.Empty : attr.ValueString;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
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
        // Null or empty input is stored as string.Empty, matching the other string setters in this
        // class.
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
    /// Stays null until ImportedFeatures is first read; after that the same collection instance is
    /// returned.
    /// </summary>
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
        if (collectionImportedFeatures == null)
        {
          // In memory mode an empty collection bound to Connection is created without any query;
          // otherwise the rows of WW_IMPORTED_FEATURE whose FID_OPERATING_COLLECTION equals this
          // feature's FID are loaded.
          collectionImportedFeatures = IsMemoryMode
              ? new FeatureItemCollection<ImportedFeature>(Connection)
              : Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(
                  Connection,
                  "WW_IMPORTED_FEATURE",
                  "FID_OPERATING_COLLECTION",
                  FID);
        }

        // Later reads return this cached collection, so rows added to the database after the first
        // read are not seen through it.
        return collectionImportedFeatures;
      }
    }

    [ClearFeatureCacheField]
    private FeatureItemCollection<MeasuringStation> collectionMeasuringStations;

    /// <summary>
    /// Get MeasuringStation.
    /// </summary>
    [NotNull]
    [ChildRelation("WW_MEASURING_STATION", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<MeasuringStation> MeasuringStations
    {
      get
      {

        if (collectionMeasuringStations == null)
        {
          // Same lazy pattern as ImportedFeatures: an empty collection in memory mode, otherwise
          // the WW_MEASURING_STATION rows whose FID_OPERATING_COLLECTION matches this FID.
          collectionMeasuringStations = IsMemoryMode
              ? new FeatureItemCollection<MeasuringStation>(Connection)
              : Get<
                  MeasuringStation,
                  FeatureItemCollection<MeasuringStation>>(
                  Connection,
                  "WW_MEASURING_STATION",
                  "FID_OPERATING_COLLECTION",
                  FID);
        }

        return collectionMeasuringStations;
      }
    }

    /// <summary>
    /// Get Import.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_IMPORT", "FID", "FID_IMPORT")]
    public Import Import
    {
      get
      {
        // With no FID_IMPORT set, null is returned and no lookup is made.
        if (!ImportFID.HasValue)
        {
          return null;
        }

        // Not cached: each read repeats the lookup. For example, with ImportFID 42 this calls
        // Get<Import>(Connection, "WW_IMPORT", 42).
        return Get<Import>(Connection, "WW_IMPORT", ImportFID.Value);
      }
    }

    [ClearFeatureCacheField]
    private FeatureItemCollection<SoilCharacteristic> collectionSoilCharacteristics;

    /// <summary>
    /// Get SoilCharacteristic.
    /// </summary>
    [NotNull]
    [ChildRelation("WW_SOIL_CHARACTERISTIC", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<SoilCharacteristic> SoilCharacteristics
    {
      get
      {

        if (collectionSoilCharacteristics == null)
        {
          // Same lazy pattern again for WW_SOIL_CHARACTERISTIC rows linked by
          // FID_OPERATING_COLLECTION to this FID.
          collectionSoilCharacteristics = IsMemoryMode
              ? new FeatureItemCollection<SoilCharacteristic>(Connection)
              : Get<
                  SoilCharacteristic,
                  FeatureItemCollection<SoilCharacteristic>>(
                  Connection,
                  "WW_SOIL_CHARACTERISTIC",
                  "FID_OPERATING_COLLECTION",
                  FID);
        }

        return collectionSoilCharacteristics;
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
      // The ordinal comparison is case sensitive, so a class named "ww_operating_collection" is
      // rejected.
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
      // A null feature is logged and reported as not valid rather than raising an exception.
      if (feature == null)
      {
        logger.Debug("argument is null");
        return false;
      }

      // Logs the FID and feature class before the check, whatever the outcome.
      logger.DebugFormat(
          "Validate feature {0} fc: {1}",
          feature.FID,
          feature.FeatureClass
      );
      // Applies the same name rule as IsValidFeatureClass, but as a static method it can be called
      // before an OperationData is constructed.
      return String.Equals(
          FEATURE_CLASS_NAME,
          feature.FeatureClass.Name,
          StringComparison.Ordinal
      );
    }

    #endregion
  }
}
