/*
 * Wraps a WW_REPORT_IMPORT_CONFLICT feature, which records a single attribute whose imported value
 * differs from the existing one. Typed properties read and write its columns through
 * Feature.Attributes on every access. Two of them, the attribute name and the feature class name,
 * reject empty input. The two FID columns are plain longs. ImportedFeature turns the imported FID
 * into a loaded WW_IMPORTED_FEATURE row through Connection. The class-name checks match those of
 * the other feature wrappers.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using log4net;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
  [FeatureItem(FEATURE_CLASS_NAME)]
  public class ReportImportConflict: FeatureItem
  {
    #region fields

    /// <summary>
    /// Used only by IsValidFeature for debug output.
    /// </summary>
    [NotNull]
    private static readonly ILog logger = LogManager.GetLogger(typeof(ReportImportConflict));
    #endregion

    #region constructors

    public ReportImportConflict([NotNull] Feature feature)
    : base(feature)
    {
    }

    #endregion

    #region public constants

    public const string FEATURE_CLASS_NAME = "WW_REPORT_IMPORT_CONFLICT";

    public const string ATTRIBUTE_ATTRIBUTE_NAME = "ATTRIBUTE_NAME";
    public const string ATTRIBUTE_EXISTING_VALUE = "EXISTING_VALUE";
    public const string ATTRIBUTE_FEATURE_CLASS_NAME = "FEATURE_CLASS_NAME";
    public const string ATTRIBUTE_FID_FEATURE = "FID_FEATURE";
    public const string ATTRIBUTE_FID_IMPORTED_FEATURE = "FID_IMPORTED_FEATURE";
    public const string ATTRIBUTE_IMPORT_VALUE = "IMPORT_VALUE";

    #endregion


    #region public members

    /// <summary>
    /// Declared NotNull: the setter throws ArgumentNullException for both null and "". The getter
    /// returns ValueString with no database-null check.
    /// </summary>
    [NotNull]
    [FeatureAttribute(ATTRIBUTE_ATTRIBUTE_NAME)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ATTRIBUTE_NAME)]
    public string AttributeName
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ATTRIBUTE_NAME);
        return attribute.ValueString;
      }
      set
      {
        if (string.IsNullOrEmpty(value))
        {
          throw new ArgumentNullException(nameof(value));
        }
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ATTRIBUTE_NAME);
        attribute.Value = value;

      }
    }

    [FeatureAttribute(ATTRIBUTE_EXISTING_VALUE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_EXISTING_VALUE)]
    [CanBeNull]
    public string ExistingValue
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_EXISTING_VALUE);
    
        // Database null is returned as an empty string rather than null.
        if (attribute.IsDBNull)
        {
      
          return string.Empty;
        }
        return attribute.ValueString;
    
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_EXISTING_VALUE);
    
        // Null and "" are both stored as an empty string. The value read back is then "", never
        // null.
        if (!string.IsNullOrEmpty(value))
        {
          attribute.Value = value;
        }
        else
        {
          attribute.Value = string.Empty;
        }
      }
    }

    [NotNull]
    [FeatureAttribute(ATTRIBUTE_FEATURE_CLASS_NAME)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FEATURE_CLASS_NAME)]
    public string FeatureClassName
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FEATURE_CLASS_NAME);
        return attribute.ValueString;
      }
      set
      {
        // As with AttributeName, an empty class name is rejected with ArgumentNullException, not
        // ArgumentException.
        if (string.IsNullOrEmpty(value))
        {
          throw new ArgumentNullException(nameof(value));
        }
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FEATURE_CLASS_NAME);
        attribute.Value = value;

      }
    }

    /// <summary>
    /// Unlike the nullable FIDs in PumpComputation, this is a plain long read with ValueLong, and
    /// the setter has no way to clear it.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_FEATURE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_FEATURE)]
    public long FeatureFID
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
        return attribute.ValueLong;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
        attribute.Value = value;

      }
    }

    [FeatureAttribute(ATTRIBUTE_FID_IMPORTED_FEATURE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_IMPORTED_FEATURE)]
    public long ImportedFeatureFID
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_IMPORTED_FEATURE);
        return attribute.ValueLong;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_IMPORTED_FEATURE);
        attribute.Value = value;

      }
    }

    [FeatureAttribute(ATTRIBUTE_IMPORT_VALUE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IMPORT_VALUE)]
    [CanBeNull]
    public string ImportValue
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_IMPORT_VALUE);
    
        if (attribute.IsDBNull)
        {
      
          return string.Empty;
        }
        return attribute.ValueString;
    
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_IMPORT_VALUE);
    
        // Same mapping as ExistingValue: a null import value is written as an empty string.
        if (!string.IsNullOrEmpty(value))
        {
          attribute.Value = value;
        }
        else
        {
          attribute.Value = string.Empty;
        }
      }
    }

    [NotNull]
    [ParentRelation("WW_IMPORTED_FEATURE", "FID", ATTRIBUTE_FID_IMPORTED_FEATURE)]
    public ImportedFeature ImportedFeature
    {
      get
      {
        // Since ImportedFeatureFID is a plain long, there is no null short-circuit; the lookup
        // runs on every read with the stored key.
        return FeatureItem.Get<ImportedFeature>(Connection, "WW_IMPORTED_FEATURE",ImportedFeatureFID);
        
      }
    }
    #endregion

    #region Is valid support members

    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
      // Ordinal, case-sensitive match against WW_REPORT_IMPORT_CONFLICT.
      return (string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal));
    }

        #endregion

    #region public static functions

    public static bool IsValidFeature(Feature feature)
    {
      // Returns false for null and logs it, instead of throwing.
      if (feature == null)
      {
        logger.Debug("argument is null");
        return false;
      }

      // The log records the FID and class before the check, whether or not the feature matches.
      logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

      return (string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal));
    }

    #endregion
  }
}
