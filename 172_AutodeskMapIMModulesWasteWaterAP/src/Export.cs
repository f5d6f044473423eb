/*
 * Wraps one feature of the WW_EXPORT feature class so its columns can be read and written as typed
 * properties. Each property looks up its attribute by name through Feature.Attributes.Get on every
 * access, so nothing is cached and every read sees the feature's current value. String properties
 * turn a database null into an empty string on read, and turn null or empty into an empty string
 * on write. The nullable date and long properties pass null straight through in both directions.
 * Two checks compare a feature class name ordinally with FEATURE_CLASS_NAME: the static one lets
 * callers test a feature before wrapping it.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;

using JetBrains.Annotations;

using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
  /// <summary>
  /// The same constant drives this binding and both class-name checks at the end, so they stay in
  /// step when it changes.
  /// </summary>
  [ FeatureItem(FEATURE_CLASS_NAME) ]
  public class Export : MetadataFeature
  {
    #region Constants

    /// <summary>
    /// Compared with StringComparison.Ordinal, so case must match exactly: "ww_export" is rejected.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_EXPORT";

    /// <summary>
    /// Each attribute name is used both in the property's FeatureAttribute and
    /// AttributeValidationRule markers and in its Get lookup, so one constant keeps the marker and
    /// the lookup on the same column.
    /// </summary>
    public const string ATTRIBUTE_AREAOFRESPONSIBILITY = "AREAOFRESPONSIBILITY";

    public const string ATTRIBUTE_BUILDINGIMPLEMENTATIONOFFICE = "BUILDINGIMPLEMENTATIONOFFICE";

    public const string ATTRIBUTE_COMMENTS = "COMMENTS";

    public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

    public const string ATTRIBUTE_FILENAME = "FILENAME";

    public const string ATTRIBUTE_FILEREFERENCENO = "FILEREFERENCENO";

    public const string ATTRIBUTE_ID_RESPONSIBILITY_TYPE = "ID_RESPONSIBILITY_TYPE";

    public const string ATTRIBUTE_NAME = "NAME";

    public const string ATTRIBUTE_NUMBEROFBUILDINGIMPLEMENTATION = "NUMBEROFBUILDINGIMPLEMENTATION";

    public const string ATTRIBUTE_PROPERTY_NAME = "PROPERTY_NAME";

    public const string ATTRIBUTE_PROPERTY_NUMBER = "PROPERTY_NUMBER";

    public const string ATTRIBUTE_PROPERTYMANAGEMENTOFFICE = "PROPERTYMANAGEMENTOFFICE";

    public const string ATTRIBUTE_SITESUPERVISIONOFFICE = "SITESUPERVISIONOFFICE";

    public const string ATTRIBUTE_VERSION = "VERSION";
    #endregion

    /// <summary>
    /// Shared by every instance; only IsValidFeature writes to it, and only at Debug level.
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(Export));

    /// <summary>
    /// The feature is handed unchanged to MetadataFeature, and every property below reaches it
    /// through the inherited Feature.
    /// </summary>
    public Export([NotNull] Feature feature)
      : base(feature)
    {
    }

    [FeatureAttribute(ATTRIBUTE_AREAOFRESPONSIBILITY)]
    [ AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AREAOFRESPONSIBILITY) ]
    [CanBeNull]
    public override string AreaOfResponsibility
    {
      // A database null is returned as string.Empty instead of null, so callers comparing with ""
      // get the same result for an unset and an empty column.
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_AREAOFRESPONSIBILITY);
        if (attribute.IsDBNull)
          return string.Empty;
        return attribute.ValueString;
      }
      // Null and "" are both stored as string.Empty, so this setter never writes a database null;
      // assigning null and then reading back gives "" rather than the previous value.
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_AREAOFRESPONSIBILITY);
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    [FeatureAttribute(ATTRIBUTE_BUILDINGIMPLEMENTATIONOFFICE)]
    [ AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BUILDINGIMPLEMENTATIONOFFICE) ]
    [CanBeNull]
    public override string BuildingImplementationOffice
    {
      // Same read rule as AreaOfResponsibility: a database null becomes string.Empty.
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_BUILDINGIMPLEMENTATIONOFFICE);
        if (attribute.IsDBNull)
          return string.Empty;
        return attribute.ValueString;
      }
      // Null or empty input is written as string.Empty, never as a database null.
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_BUILDINGIMPLEMENTATIONOFFICE);
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    [FeatureAttribute(ATTRIBUTE_COMMENTS)]
    [ AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_COMMENTS) ]
    [CanBeNull]
    public override string Comments
    {
      get
      {
        // The free-text comments column follows the same null-to-empty rule as the other string
        // properties.
        var attribute = Feature.Attributes.Get(ATTRIBUTE_COMMENTS);
        if (attribute.IsDBNull)
          return string.Empty;
        return attribute.ValueString;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_COMMENTS);
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
    [ AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION) ]
    public override DateTime? DateCreation
    {
      // There is no IsDBNull check here; the nullable accessor supplies null for an unset date,
      // unlike the string getters that substitute "".
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
        return attribute.ValueNullableDateTime;
      }
      // Unlike the string setters, null is written as null, so this property can clear the column.
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
        if (value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    [FeatureAttribute(ATTRIBUTE_FILENAME)]
    [ AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FILENAME) ]
    [CanBeNull]
    public override string FileName
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FILENAME);
        // A missing file name reads as "", so callers that need to tell "unset" from "blank"
        // cannot do so through this property.
        if (attribute.IsDBNull)
          return string.Empty;
        return attribute.ValueString;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FILENAME);
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    [FeatureAttribute(ATTRIBUTE_FILEREFERENCENO)]
    [ AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FILEREFERENCENO) ]
    [CanBeNull]
    public override string FileReferenceNo
    {
      // The reference number is held as text, so leading zeros or separators are kept as entered.
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FILEREFERENCENO);
        if (attribute.IsDBNull)
          return string.Empty;
        return attribute.ValueString;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FILEREFERENCENO);
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    [FeatureAttribute(ATTRIBUTE_ID_RESPONSIBILITY_TYPE)]
    [ AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_RESPONSIBILITY_TYPE) ]
    public override long? ResponsibilityTypeID
    {
      // Read through the nullable long accessor, so an unset ID comes back as null rather than 0.
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_RESPONSIBILITY_TYPE);
        return attribute.ValueNullableLong;
      }
      // A null ID is written as null, clearing the column; any other value is stored as its long
      // value.
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_RESPONSIBILITY_TYPE);
        if (value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    [FeatureAttribute(ATTRIBUTE_NAME)]
    [ AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME) ]
    [CanBeNull]
    public override string Name
    {
      // Overrides the base Name; like the other strings, a database null reads as "".
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME);
        if (attribute.IsDBNull)
          return string.Empty;
        return attribute.ValueString;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME);
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    [FeatureAttribute(ATTRIBUTE_NUMBEROFBUILDINGIMPLEMENTATION)]
    [ AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NUMBEROFBUILDINGIMPLEMENTATION) ]
    [CanBeNull]
    public override string NumberOfBuildingImplementation
    {
      // Though the name suggests a number, this column is read and written as a string, so no
      // numeric parsing or range check happens here.
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NUMBEROFBUILDINGIMPLEMENTATION);
        if (attribute.IsDBNull)
          return string.Empty;
        return attribute.ValueString;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NUMBEROFBUILDINGIMPLEMENTATION);
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    [FeatureAttribute(ATTRIBUTE_PROPERTY_NAME)]
    [ AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PROPERTY_NAME) ]
    [CanBeNull]
    public override string PropertyName
    {
      // Same database-null-to-empty rule as the other string getters.
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_PROPERTY_NAME);
        if (attribute.IsDBNull)
          return string.Empty;
        return attribute.ValueString;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_PROPERTY_NAME);
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    [FeatureAttribute(ATTRIBUTE_PROPERTY_NUMBER)]
    [ AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PROPERTY_NUMBER) ]
    [CanBeNull]
    public override string PropertyNumber
    {
      // The property number is text, so "007" and "7" are stored and returned as different values.
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_PROPERTY_NUMBER);
        if (attribute.IsDBNull)
          return string.Empty;
        return attribute.ValueString;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_PROPERTY_NUMBER);
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    [FeatureAttribute(ATTRIBUTE_PROPERTYMANAGEMENTOFFICE)]
    [ AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PROPERTYMANAGEMENTOFFICE) ]
    [CanBeNull]
    public override string PropertyManagementOffice
    {
      // Returns "" for a database null, matching the other office properties.
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_PROPERTYMANAGEMENTOFFICE);
        if (attribute.IsDBNull)
          return string.Empty;
        return attribute.ValueString;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_PROPERTYMANAGEMENTOFFICE);
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    [FeatureAttribute(ATTRIBUTE_SITESUPERVISIONOFFICE)]
    [ AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SITESUPERVISIONOFFICE) ]
    [CanBeNull]
    public override string SiteSupervisionOffice
    {
      // Reads the site supervision office with the same null handling as the other office columns.
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_SITESUPERVISIONOFFICE);
        if (attribute.IsDBNull)
          return string.Empty;
        return attribute.ValueString;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_SITESUPERVISIONOFFICE);
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    [FeatureAttribute(ATTRIBUTE_VERSION)]
    [ AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_VERSION) ]
    [CanBeNull]
    public override string Version
    {
      // The version is plain text; nothing here compares or orders versions.
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_VERSION);
        if (attribute.IsDBNull)
          return string.Empty;
        return attribute.ValueString;
      }
      // Clearing the version with null stores "" rather than a database null, as for every string
      // setter.
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_VERSION);
        if (!string.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    /// <summary>
    /// featureClass is dereferenced without a null check, so a null argument throws instead of
    /// returning false.
    /// </summary>
    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
      return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }

    public static bool IsValidFeature(Feature feature)
    {
      // A null feature is logged and reported as invalid instead of throwing.
      if (feature == null)
      {
        logger.Debug("argument is null");
        return false;
      }

      // The FID and feature class are logged before the comparison so a rejected feature can be
      // identified in debug output.
      logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
      // feature.FeatureClass is dereferenced here, so a feature with no class throws; a class
      // named "WW_EXPORT" returns true and "Ww_Export" returns false.
      return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }
  }
}
