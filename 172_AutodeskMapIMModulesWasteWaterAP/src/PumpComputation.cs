/*
 * Wraps a feature of the WW_PUMP_COMPUTATION class and exposes its columns as typed properties.
 * Each property looks up its attribute by name in Feature.Attributes on every get and set, so this
 * object caches nothing. Numeric columns map to nullable values. The text columns turn database
 * null into an empty string. The three parent properties take the stored FID values and load the
 * matching Calculation, Pump or TargetValues row through Connection. IsValidFeatureClass and the
 * static IsValidFeature accept a feature only when its class name equals FEATURE_CLASS_NAME.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using log4net;
using JetBrains.Annotations;
using PumpFeatureItem = Autodesk.Map.IM.Modules.Common.API.UtilityFeatureItem;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
  /// <summary>
  /// The same FEATURE_CLASS_NAME constant feeds this binding and both class-name checks at the
  /// bottom, so the table name is changed in one place.
  /// </summary>
  [FeatureItem(FEATURE_CLASS_NAME)]
  public class PumpComputation: FeatureItem
  {
    #region fields

    /// <summary>
    /// Used only by IsValidFeature, for debug messages.
    /// </summary>
    [NotNull]
    private static readonly ILog logger = LogManager.GetLogger(typeof(PumpComputation));
    #endregion

    #region constructors

    /// <summary>
    /// The feature is passed to the base class; the accessors below reach it through the inherited
    /// Feature and Connection members.
    /// </summary>
    public PumpComputation([NotNull] Feature feature)
    : base(feature)
    {
    }

    #endregion

    #region public constants

    public const string FEATURE_CLASS_NAME = "WW_PUMP_COMPUTATION";

    /// <summary>
    /// Each constant is used both in the property attributes and in the Attributes.Get lookup, so a
    /// misspelled value would point both at the wrong column.
    /// </summary>
    public const string ATTRIBUTE_CAPACITY = "CAPACITY";
    public const string ATTRIBUTE_DRY_FLOW = "DRY_FLOW";
    public const string ATTRIBUTE_FID_CALCULATION = "FID_CALCULATION";
    public const string ATTRIBUTE_FID_PUMP = "FID_PUMP";
    public const string ATTRIBUTE_FID_TARGET_VALUES = "FID_TARGET_VALUES";
    public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
    public const string ATTRIBUTE_MAX_FLOW = "MAX_FLOW";
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
    public const string ATTRIBUTE_WORK_DURATION = "WORK_DURATION";

    #endregion


    #region public members

    [FeatureAttribute(ATTRIBUTE_CAPACITY)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CAPACITY)]
    public double? Capacity
    {
      get
      {
        // The lookup runs on every read, so a change made to the same Feature through another
        // wrapper is seen at once.
        var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
        return attribute.ValueNullableDouble;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
        // An empty nullable assigns null to the attribute instead of a default, so clearing
        // Capacity does not store 0.0.
        if (value.HasValue)
          attribute.Value = value.Value;
        else
          attribute.Value = null;

      }
    }

    [FeatureAttribute(ATTRIBUTE_DRY_FLOW)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DRY_FLOW)]
    public double? DryFlow
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_DRY_FLOW);
        return attribute.ValueNullableDouble;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_DRY_FLOW);
        if (value.HasValue)
          attribute.Value = value.Value;
        else
          attribute.Value = null;

      }
    }

    /// <summary>
    /// This FID and the PumpFID and TargetValuesFID below hold the keys of parent rows, which the
    /// relation properties at the end resolve.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_CALCULATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CALCULATION)]
    public long? CalculationFID
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);
        return attribute.ValueNullableLong;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);
        if (value.HasValue)
          attribute.Value = value.Value;
        else
          attribute.Value = null;

      }
    }

    [FeatureAttribute(ATTRIBUTE_FID_PUMP)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_PUMP)]
    public long? PumpFID
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_PUMP);
        return attribute.ValueNullableLong;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_PUMP);
        if (value.HasValue)
          attribute.Value = value.Value;
        else
          attribute.Value = null;

      }
    }

    [FeatureAttribute(ATTRIBUTE_FID_TARGET_VALUES)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_TARGET_VALUES)]
    public long? TargetValuesFID
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);
        return attribute.ValueNullableLong;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);
        if (value.HasValue)
          attribute.Value = value.Value;
        else
          attribute.Value = null;

      }
    }

    [FeatureAttribute(ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
    public long? HydObjectTypeID
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
        return attribute.ValueNullableLong;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
        if (value.HasValue)
          attribute.Value = value.Value;
        else
          attribute.Value = null;

      }
    }

    [FeatureAttribute(ATTRIBUTE_MAX_FLOW)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAX_FLOW)]
    public double? MaxFlow
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_MAX_FLOW);
        return attribute.ValueNullableDouble;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_MAX_FLOW);
        if (value.HasValue)
          attribute.Value = value.Value;
        else
          attribute.Value = null;

      }
    }

    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
    [CanBeNull]
    public string NameNumber
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
    
        // Database null is returned as an empty string, so callers cannot tell an unset NameNumber
        // from an empty one.
        if (attribute.IsDBNull)
        {
      
          return string.Empty;
        }
        return attribute.ValueString;
    
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
    
        // Null and "" are both written as an empty string, not as null; for example, setting null
        // and reading back gives "".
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

    [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
    [CanBeNull]
    public string Narrative
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
    
        if (attribute.IsDBNull)
        {
      
          return string.Empty;
        }
        return attribute.ValueString;
    
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
    
        // Like NameNumber, a null Narrative is stored as an empty string.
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

    [FeatureAttribute(ATTRIBUTE_WORK_DURATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_WORK_DURATION)]
    public double? WorkDuration
    {
      get
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_WORK_DURATION);
        return attribute.ValueNullableDouble;
      }
      set
      {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_WORK_DURATION);
        if (value.HasValue)
          attribute.Value = value.Value;
        else
          attribute.Value = null;

      }
    }

    [CanBeNull]
    [ParentRelation("WW_CALCULATION", "FID", ATTRIBUTE_FID_CALCULATION)]
    public Calculation Calculation
    {
      get
      {
        // With no CalculationFID the getter returns null without querying. Otherwise it loads the
        // WW_CALCULATION row whose FID equals the stored value.
        if (CalculationFID == null)
          return null;

        return FeatureItem.Get<Calculation>(Connection, "WW_CALCULATION",(long)CalculationFID);
        
      }
    }

    [CanBeNull]
    [ParentRelation("WW_PUMP", "FID", ATTRIBUTE_FID_PUMP)]
    public Pump Pump
    {
      get
      {
        if (PumpFID == null)
          return null;

        // The Pump is fetched through the UtilityFeatureItem alias rather than FeatureItem, using
        // the WW_PUMP table.
        return PumpFeatureItem.Get<Pump>(Connection, "WW_PUMP",(long)PumpFID);
        
      }
    }

    [CanBeNull]
    [ParentRelation("WW_TARGET_VALUES", "FID", ATTRIBUTE_FID_TARGET_VALUES)]
    public TargetValues TargetValues
    {
      get
      {
        // A null TargetValuesFID short-circuits to null before any lookup.
        if (TargetValuesFID == null)
          return null;

        return FeatureItem.Get<TargetValues>(Connection, "WW_TARGET_VALUES",(long)TargetValuesFID);
        
      }
    }
    #endregion

    #region Is valid support members

    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
      // The comparison is ordinal and case-sensitive, so a class named "ww_pump_computation" is
      // rejected.
      return (string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal));
    }

        #endregion

    #region public static functions

    public static bool IsValidFeature(Feature feature)
    {
      // A null feature is logged and reported as invalid instead of throwing.
      if (feature == null)
      {
        logger.Debug("argument is null");
        return false;
      }

      // The FID and class are logged before the name check, so rejected features also appear in
      // the debug log.
      logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

      return (string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal));
    }

    #endregion
  }
}
