/*
 * Wraps a feature of class WW_MEASURING in typed properties that read and write its attributes by
 * name on every access. Text attributes return an empty string for a database null and store null
 * or empty input as an empty string, while date, long and double attributes pass null straight
 * through. The parent MeasuringStation is looked up through MeasuringStationFID on every read. The
 * class name is checked by exact ordinal comparison, both for an existing instance and,
 * statically, for a bare Feature.
 */
using System;
using System.Data.Common;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
  /// <summary>
  /// The FeatureItem attribute uses the same class name that IsValidFeatureClass and IsValidFeature
  /// compare against.
  /// </summary>
  [FeatureItem(FEATURE_CLASS_NAME)]
  public class Measuring : FeatureItem
  {
    /// <summary>
    /// Feature class name this wrapper accepts; the comparison is case-sensitive.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_MEASURING";
    public const string ATTRIBUTE_DATE_ACQUIRED = "DATE_ACQUIRED";
    /// <summary>
    /// This column is also the key named in the ParentRelation on MeasuringStation.
    /// </summary>
    public const string ATTRIBUTE_FID_MEASURING_STATION = "FID_MEASURING_STATION";
    public const string ATTRIBUTE_ID_MEASURING_TYPE = "ID_MEASURING_TYPE";
    public const string ATTRIBUTE_MEASURED_UNIT = "MEASURED_UNIT";
    public const string ATTRIBUTE_MEASURED_VALUE = "MEASURED_VALUE";
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

    /// <summary>
    /// Shared by all instances; in this class only IsValidFeature writes to it.
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(Measuring));

    #region constructors

    /// <summary>
    ///   Constructor for the Measuring object
    /// </summary>
    public Measuring([NotNull] Feature feature)
      : base(feature)
    {

    }

    #endregion

    #region access to attributes


    /// <summary>
    /// Provides the attribute value for DateAcquired
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DATE_ACQUIRED)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_ACQUIRED)]
    public DateTime? DateAcquired
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_ACQUIRED);
        // A null result means no acquisition date is set; the value is never defaulted.
        return attribute.ValueNullableDateTime;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_ACQUIRED);
        // Null is written as null to clear the date; otherwise the unwrapped DateTime is stored.
        if (value != null)
        {
          attribute.Value = value.Value;
        }
        else
        {
          attribute.Value = null;
        }
      }
    }
    /// <summary>
    /// Provides the attribute value for MeasuringStationFID
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_MEASURING_STATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MEASURING_STATION)]
    public long? MeasuringStationFID
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MEASURING_STATION);
        return attribute.ValueNullableLong;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MEASURING_STATION);
        // Clearing this reference makes MeasuringStation return null on its next read.
        if (value != null)
        {
          attribute.Value = value.Value;
        }
        else
        {
          attribute.Value = null;
        }
      }
    }
    /// <summary>
    /// Provides the attribute value for MeasuringTypeID
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_MEASURING_TYPE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MEASURING_TYPE)]
    public long? MeasuringTypeID
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MEASURING_TYPE);
        return attribute.ValueNullableLong;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MEASURING_TYPE);
        if (value != null)
        {
          attribute.Value = value.Value;
        }
        else
        {
          attribute.Value = null;
        }
      }
    }
    /// <summary>
    /// Provides the attribute value for MeasuredUnit
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_MEASURED_UNIT)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MEASURED_UNIT)]
    public string MeasuredUnit
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURED_UNIT);
        // A database null is turned into an empty string, so callers never see null here despite
        // CanBeNull.
        if (attribute.IsDBNull)
        {
          return string.Empty;
        }

        return attribute.ValueString;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURED_UNIT);
        // Null and empty input both store an empty string, so this setter never writes a database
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
    /// <summary>
    /// Provides the attribute value for MeasuredValue
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_MEASURED_VALUE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MEASURED_VALUE)]
    public double? MeasuredValue
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURED_VALUE);
        return attribute.ValueNullableDouble;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURED_VALUE);
        // Null clears the value, while 0.0 is stored as a real measurement, so "no value" and zero
        // stay distinct.
        if (value != null)
        {
          attribute.Value = value.Value;
        }
        else
        {
          attribute.Value = null;
        }
      }
    }
    /// <summary>
    /// Provides the attribute value for Narrative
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
        {
          return string.Empty;
        }

        return attribute.ValueString;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
        // Same rule as MeasuredUnit: null or empty becomes an empty string.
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

    #endregion

    #region access to related features


    [CanBeNull]
    [ParentRelation("WW_MEASURING_STATION", "FID", ATTRIBUTE_FID_MEASURING_STATION)]
    public MeasuringStation MeasuringStation
    {
      get
      {
        // Without a station reference there is no parent. The result is not cached, so each read
        // calls Get again with the current MeasuringStationFID.
        if (MeasuringStationFID == null)
          return null;
        return Get<MeasuringStation>(Connection, "WW_MEASURING_STATION", MeasuringStationFID.Value);
      }
    }


    #endregion

    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
      // The ordinal comparison is case-sensitive, so "ww_measuring" is rejected.
      return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }

    public static bool IsValidFeature(Feature feature)
    {
      // A null feature returns false after a debug message instead of throwing.
      if (feature == null)
      {
        logger.Debug("argument is null");
        return false;
      }

      logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
      // Because this method is static, callers can test a Feature before wrapping it in a
      // Measuring.
      return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }

  }
}
