/*
 * Wraps a WW_IMPORT_MEDIA feature as a typed object whose properties read and write named
 * attributes of the underlying feature. For the string attributes, a DB null reads back as an
 * empty string, and setting null or empty stores an empty string rather than DB null. The nullable
 * FID_IMPORT value links the record to its parent Import, which is looked up through the
 * connection each time the property is read. An instance check and a static check confirm that a
 * feature class or feature carries this exact class name.
 */
using System;
using System.Diagnostics;

using JetBrains.Annotations;

using log4net;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;


namespace Autodesk.Map.IM.Modules.WasteWater.API
{
  [FeatureItem(FEATURE_CLASS_NAME)]
  public class ImportMedia : FeatureItem
  {
    public const string FEATURE_CLASS_NAME = "WW_IMPORT_MEDIA";

    public const string ATTRIBUTE_FID_IMPORT = "FID_IMPORT";
    public const string ATTRIBUTE_FILE_NAME = "FILE_NAME";
    public const string ATTRIBUTE_ORIGINAL_PATH = "ORIGINAL_PATH";
    public const string ATTRIBUTE_SERVER_PATH = "SERVER_PATH";

    public ImportMedia([NotNull] Feature feature) : base(feature)
    {
    }

    [FeatureAttribute(ATTRIBUTE_FID_IMPORT)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_IMPORT)]
    public long? ImportFID
    {
      get { return Feature.Attributes.Get(ATTRIBUTE_FID_IMPORT).ValueNullableLong; }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_IMPORT);
        // A null value is written as null so the parent link can be cleared; otherwise the
        // unwrapped long is stored.
        if (value.HasValue)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_FILE_NAME)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FILE_NAME)]
    public string FileName
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FILE_NAME);
        // Despite CanBeNull, this getter does not return null, because a DB null maps to
        // string.Empty.
        return attribute.IsDBNull ? string.Empty : attribute.ValueString;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FILE_NAME);
        // Null and empty input both store string.Empty, so setting null and reading back yields an
        // empty string, not null.
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_ORIGINAL_PATH)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ORIGINAL_PATH)]
    public string OriginalPath
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ORIGINAL_PATH);
        return attribute.IsDBNull ? string.Empty : attribute.ValueString;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ORIGINAL_PATH);
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_SERVER_PATH)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SERVER_PATH)]
    public string ServerPath
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_SERVER_PATH);
        return attribute.IsDBNull ? string.Empty : attribute.ValueString;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_SERVER_PATH);
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    [CanBeNull]
    [ParentRelation(Import.FEATURE_CLASS_NAME, Import.ATTRIBUTE_FID, ATTRIBUTE_FID_IMPORT)]
    public Import Import
    {
      get
      {
        // Without a parent key no lookup is attempted; otherwise, for example, ImportFID 42
        // fetches the Import feature with FID 42.
        if (!ImportFID.HasValue)
          return null;
        return Get<Import>(Connection, Import.FEATURE_CLASS_NAME, ImportFID.Value);
      }
    }

    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
      // The ordinal comparison is case-sensitive, so a class named "ww_import_media" is rejected.
      return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }
  
    public static bool IsValidFeature(Feature feature)
    {
      if (feature == null)
      {
        // A null feature is logged and rejected rather than causing an exception.
        logger.Debug("argument is null");
        return false;
      }
      logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
      return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }
  
    private static readonly ILog logger = LogManager.GetLogger(typeof(ImportMedia));
  }
}
