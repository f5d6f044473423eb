/*
 * Wraps one utility point whose feature class is WW_OIL_WATER_SEP and exposes its attributes as
 * typed properties, each reading and writing Feature.Attributes by a name constant. String
 * properties turn DB null into string.Empty on read, and store string.Empty for null or empty
 * input. Numeric, date and bool properties pass null straight through. Child collections load once
 * per instance on first read and are kept in private cache fields; parent objects are fetched
 * again on every read from the matching FID_ key. The static IsValidFeature and the
 * IsValidFeatureClass override accept a feature only by an ordinal match of its class name.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API {
  /// <summary>
  /// Manages properties of Oil-Water separator objects.
  /// </summary>
  [FeatureItem("WW_OIL_WATER_SEP")]
  public class OilWaterSep: NodeFeature {
    /// <summary>
    /// FeatureClass name
    /// </summary>
    public const string FEATURE_CLASS_NAME      = "WW_OIL_WATER_SEP";

    /// <summary>
    /// Each constant is passed to Feature.Attributes.Get in its property and to that property's
    /// FeatureAttribute and AttributeValidationRule tags, so changing a value moves the read, the
    /// write and the validation lookup together.
    /// </summary>
    public const string                   ATTRIBUTE_ALARMSYSTEMCOMMENTS               = "ALARMSYSTEMCOMMENTS";
    public const string                   ATTRIBUTE_AREA                              = "AREA";
    public const string                   ATTRIBUTE_BOTTOM_ELEVATION                  = "BOTTOM_ELEVATION";
    public const string                   ATTRIBUTE_CAPACITY                          = "CAPACITY";
    public const string                   ATTRIBUTE_DATE_CREATION                     = "DATE_CREATION";
    public const string                   ATTRIBUTE_DEPTH                             = "DEPTH";
    public const string                   ATTRIBUTE_DIMENSION_1                       = "DIMENSION_1";
    public const string                   ATTRIBUTE_DIMENSION_2                       = "DIMENSION_2";
    /// <summary>
    /// The FID_ names hold long keys that the parent-relation getters further down use to fetch the
    /// related Contact, EnvParameters, Location or WWSite item.
    /// </summary>
    public const string                   ATTRIBUTE_FID_CONCESSIONAIRE                = "FID_CONCESSIONAIRE";
    public const string                   ATTRIBUTE_FID_ENV_PARAMETERS                = "FID_ENV_PARAMETERS";
    public const string                   ATTRIBUTE_FID_INSTALLER                     = "FID_INSTALLER";
    public const string                   ATTRIBUTE_FID_LOCATION                      = "FID_LOCATION";
    public const string                   ATTRIBUTE_FID_MAINTENANCE                   = "FID_MAINTENANCE";
    public const string                   ATTRIBUTE_FID_OPERATOR                      = "FID_OPERATOR";
    public const string                   ATTRIBUTE_FID_OWNER                         = "FID_OWNER";
    public const string                   ATTRIBUTE_FID_SITE                          = "FID_SITE";
    public const string                   ATTRIBUTE_FLOW_CAPACITY                     = "FLOW_CAPACITY";
    /// <summary>
    /// The ID_ names also hold long keys, but no getter in this class follows them to a related
    /// object; they are exposed only as raw values.
    /// </summary>
    public const string                   ATTRIBUTE_ID_ALARM_SYSTEM                   = "ID_ALARM_SYSTEM";
    public const string                   ATTRIBUTE_ID_DISPOSITION_STATE              = "ID_DISPOSITION_STATE";
    public const string                   ATTRIBUTE_ID_INSTALLATION_TYPE              = "ID_INSTALLATION_TYPE";
    public const string                   ATTRIBUTE_ID_MATERIAL                       = "ID_MATERIAL";
    public const string                   ATTRIBUTE_ID_SEPARATOR_TYPE                 = "ID_SEPARATOR_TYPE";
    public const string                   ATTRIBUTE_INPUT_ELEVATION                   = "INPUT_ELEVATION";
    public const string                   ATTRIBUTE_INPUT_ELEVATION_1                 = "INPUT_ELEVATION_1";
    public const string                   ATTRIBUTE_INPUT_ELEVATION_2                 = "INPUT_ELEVATION_2";
    public const string                   ATTRIBUTE_IS_CLOSEOFF                       = "IS_CLOSEOFF";
    public const string                   ATTRIBUTE_LAYERTHICKNESS                    = "LAYERTHICKNESS";
    public const string                   ATTRIBUTE_NAME_NUMBER                       = "NAME_NUMBER";
    public const string                   ATTRIBUTE_NAME_NUMBER_1                     = "NAME_NUMBER_1";
    public const string                   ATTRIBUTE_NARRATIVE                         = "NARRATIVE";
    public const string                   ATTRIBUTE_NOMINAL_SIZE                      = "NOMINAL_SIZE";
    /// <summary>
    /// OUTPOUT_ELEVATION and OUTPUT_ELEVATION are separate names, and each is read and written only
    /// by its own property.
    /// </summary>
    public const string                   ATTRIBUTE_OUTPOUT_ELEVATION                 = "OUTPOUT_ELEVATION";
    public const string                   ATTRIBUTE_OUTPUT_ELEVATION                  = "OUTPUT_ELEVATION";
    public const string                   ATTRIBUTE_SEP_CODE                          = "SEP_CODE";
    public const string                   ATTRIBUTE_SEP_PROCESS_NAME                  = "SEP_PROCESS_NAME";
    public const string                   ATTRIBUTE_SEP_VOLUME                        = "SEP_VOLUME";
    public const string                   ATTRIBUTE_TEMP_OPTIM                        = "TEMP_OPTIM";
    public const string                   ATTRIBUTE_USER_FLAG                         = "USER_FLAG";


    /// <summary>
    /// Cache for Covers1: null until that getter first runs, then returned unchanged on every later
    /// read through this instance.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<Cover> collectionCovers1;
    /// <summary>
    /// Cache for Covers2, kept apart from collectionCovers1 because the two are loaded through
    /// different key columns of WW_COVER.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<Cover> collectionCovers2;
    /// <summary>
    /// Cache for ImportedFeatures; filled on first access and then reused.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;
    /// <summary>
    /// Cache for Maintenances; not related to the MaintenanceFID contact key, which is resolved
    /// without caching.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<Maintenance> collectionMaintenances;
    /// <summary>
    /// Cache for Markers; filled on first access.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<Marker> collectionMarkers;
    /// <summary>
    /// Cache for SubDrainAreas, loaded through FID_END_POINT_ATTR rather than FID_FEATURE.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="utilityPoint"></param>
    public OilWaterSep([NotNull] UtilityPoint utilityPoint)
      : base(utilityPoint) {
    }

    #region Properties

    /// <summary>
    /// String properties in this class share one shape. A DB null reads back as string.Empty, and
    /// both null and "" are written as string.Empty. So assigning null never stores a DB null
    /// through these setters.
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_ALARMSYSTEMCOMMENTS)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ALARMSYSTEMCOMMENTS)]
    public string Alarmsystemcomments {
      // The attribute is fetched by name on each get and each set; nothing is cached in this
      // object, so every read sees the feature's current attribute value.
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ALARMSYSTEMCOMMENTS);
        // IsDBNull is tested before ValueString is read. Example: an unset comment comes back as
        // "", not as null.
        return attribute.IsDBNull == false
          ? attribute.ValueString
          : string.Empty;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ALARMSYSTEMCOMMENTS);
        // IsNullOrEmpty sends null and "" down the same branch. Example: value = null takes the
        // else branch and stores string.Empty.
        if(!String.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    /// <summary>
    /// Numeric properties use the nullable pattern: an unset AREA reads as null, not 0, because
    /// ValueNullableDouble is returned as is.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_AREA)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AREA)]
    public double? Area {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_AREA);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_AREA);
        // A non-null value is unwrapped with .Value so the attribute receives a plain double; null
        // is passed through to clear the attribute.
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// BOTTOM_ELEVATION uses the same nullable double mapping as Area and is not derived from Depth
    /// or any other property here.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BOTTOM_ELEVATION)]
    public double? BottomElevation {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// Capacity is stored on its own; FlowCapacity and SepVolume are separate attributes and are
    /// not computed from it.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_CAPACITY)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CAPACITY)]
    public double? Capacity {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// DateCreation goes through ValueNullableDateTime. Setting null clears the date rather than
    /// writing DateTime.MinValue.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
    public DateTime? DateCreation {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
        return attribute.ValueNullableDateTime;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// Depth is independent of BottomElevation and the input and output elevations; nothing in this
    /// class keeps them consistent.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DEPTH)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DEPTH)]
    public double? Depth {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// DIMENSION_1 and DIMENSION_2 are stored separately, and Area is not computed from them in
    /// this class.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
    public double? Dimension1 {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
    public double? Dimension2 {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// foreign key of WW_CONTACT
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
    public long? ConcessionaireFID {
      // ConcessionaireContact reads this key. When it is null, that getter returns null without
      // any lookup.
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
        return attribute.ValueNullableLong;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// foreign key of WW_ENV_PARAMETERS
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_ENV_PARAMETERS)]
    public long? EnvParametersFID {
      // EnvParameters below reads this key. A changed value takes effect on the next read, because
      // the parent object is not cached.
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
        return attribute.ValueNullableLong;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// foreign key of WW_CONTACT
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
    public long? InstallerFID {
      // InstallerContact reads this key; like the other contact keys it points into WW_CONTACT.
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
        return attribute.ValueNullableLong;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// foreign key of WW_LOCATION
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
    public long? LocationFID {
      // Location below reads this key; setting it to null makes Location return null.
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
        return attribute.ValueNullableLong;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// foreign key of WW_CONTACT
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
    public long? MaintenanceFID {
      // MaintenanceContact reads this key. It is separate from the Maintenances child collection,
      // which is looked up through FID_FEATURE instead.
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
        return attribute.ValueNullableLong;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// foreign key of WW_CONTACT
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
    public long? OperatorFID {
      // OperatorContact reads this key.
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
        return attribute.ValueNullableLong;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// foreign key of WW_CONTACT
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
    public long? OwnerFID {
      // OwnerContact reads this key.
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
        return attribute.ValueNullableLong;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// foreign key of WW_SITE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_SITE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SITE)]
    public long? SiteFID {
      // The overridden Site property reads this key, so any code going through the base Site
      // member depends on this attribute.
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
        return attribute.ValueNullableLong;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// FlowCapacity is a nullable double, kept apart from Capacity.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FLOW_CAPACITY)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FLOW_CAPACITY)]
    public double? FlowCapacity {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FLOW_CAPACITY);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_FLOW_CAPACITY);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// foreign key of WW_DL_ALARM_SYSTEM
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_ALARM_SYSTEM)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ALARM_SYSTEM)]
    public long? AlarmSystemID {
      // AlarmSystemID is returned as the raw long; no property here turns it into an object.
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ALARM_SYSTEM);
        return attribute.ValueNullableLong;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ALARM_SYSTEM);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// foreign key of WW_DL_DISPOSITION_STATE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
    public long? DispositionStateID {
      // DispositionStateID is likewise read and written only as a raw long key.
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
        return attribute.ValueNullableLong;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// ID_INSTALLATION_TYPE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_INSTALLATION_TYPE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INSTALLATION_TYPE)]
    public long? InstallationTypeID {
      // InstallationTypeID is read and written as a raw long; null clears it.
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
        return attribute.ValueNullableLong;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
    public long? MaterialID {
      // MaterialID is a raw long key with the same null handling as the other ID_ properties.
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
        return attribute.ValueNullableLong;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// foreign key of WW_DL_SEPARATOR_TYPE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_SEPARATOR_TYPE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SEPARATOR_TYPE)]
    public long? SeparatorTypeID {
      // SeparatorTypeID is a raw long key; no related object is loaded for it here.
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SEPARATOR_TYPE);
        return attribute.ValueNullableLong;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SEPARATOR_TYPE);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// InputElevation, InputElevation1 and InputElevation2 are three separate attributes, each read
    /// and written on its own.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_INPUT_ELEVATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INPUT_ELEVATION)]
    public double? InputElevation {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    [FeatureAttribute(ATTRIBUTE_INPUT_ELEVATION_1)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INPUT_ELEVATION_1)]
    public double? InputElevation1 {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION_1);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION_1);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    [FeatureAttribute(ATTRIBUTE_INPUT_ELEVATION_2)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INPUT_ELEVATION_2)]
    public double? InputElevation2 {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION_2);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION_2);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// IsCloseoff has three states: true, false, and null when the attribute is unset. Setting null
    /// clears it instead of storing false.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_IS_CLOSEOFF)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_CLOSEOFF)]
    public bool? IsCloseoff {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_CLOSEOFF);
        return attribute.ValueNullableBool;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_CLOSEOFF);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// Layerthickness is a long, so a fractional thickness cannot pass through this property.
    /// Example: a caller holding 2.5 has to convert it, and a cast to long truncates it to 2.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_LAYERTHICKNESS)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LAYERTHICKNESS)]
    public long? Layerthickness {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_LAYERTHICKNESS);
        return attribute.ValueNullableLong;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_LAYERTHICKNESS);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// NameNumber follows the string pattern: null in, string.Empty stored, and a DB null reads as
    /// "".
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
    public string NameNumber {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
        return attribute.IsDBNull == false
          ? attribute.ValueString
          : string.Empty;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
        if(!String.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    /// <summary>
    /// NameNumber1 is a separate attribute from NameNumber; writing one leaves the other unchanged.
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER_1)]
    public string NameNumber1 {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
        return attribute.IsDBNull == false
          ? attribute.ValueString
          : string.Empty;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
        if(!String.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    /// <summary>
    /// Narrative uses the same string mapping; an empty narrative and a missing one both read back
    /// as "".
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
    public string Narrative {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
        return attribute.IsDBNull == false
          ? attribute.ValueString
          : string.Empty;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
        if(!String.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    /// <summary>
    /// NominalSize is a nullable double.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_NOMINAL_SIZE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NOMINAL_SIZE)]
    public double? NominalSize {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NOMINAL_SIZE);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_NOMINAL_SIZE);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// OutpoutElevation reads and writes OUTPOUT_ELEVATION only.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_OUTPOUT_ELEVATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OUTPOUT_ELEVATION)]
    public double? OutpoutElevation {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// OutputElevation reads and writes OUTPUT_ELEVATION only.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_OUTPUT_ELEVATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OUTPUT_ELEVATION)]
    public double? OutputElevation {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTPUT_ELEVATION);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTPUT_ELEVATION);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// SepCode follows the string pattern, so callers can compare it to "" without a null check.
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_SEP_CODE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SEP_CODE)]
    public string SepCode {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_SEP_CODE);
        return attribute.IsDBNull == false
          ? attribute.ValueString
          : string.Empty;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_SEP_CODE);
        if(!String.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    /// <summary>
    /// SepProcessName is typed double?, so through this property it is read with
    /// ValueNullableDouble and accepts only numbers or null.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_SEP_PROCESS_NAME)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SEP_PROCESS_NAME)]
    public double? SepProcessName {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_SEP_PROCESS_NAME);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_SEP_PROCESS_NAME);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// SepVolume is a nullable double, separate from Capacity.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_SEP_VOLUME)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SEP_VOLUME)]
    public double? SepVolume {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_SEP_VOLUME);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_SEP_VOLUME);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// TempOptim is a nullable double; an unset value reads as null.
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_TEMP_OPTIM)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_TEMP_OPTIM)]
    public double? TempOptim {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_TEMP_OPTIM);
        return attribute.ValueNullableDouble;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_TEMP_OPTIM);
        if(value != null)
          attribute.Value = value.Value;
        else
          attribute.Value = null;
      }
    }

    /// <summary>
    /// UserFlag follows the string pattern; null and "" both store string.Empty.
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
    public string UserFlag {
      get {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
        return attribute.IsDBNull == false
          ? attribute.ValueString
          : string.Empty;
      }
      set {
        var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
        if(!String.IsNullOrEmpty(value))
          attribute.Value = value;
        else
          attribute.Value = string.Empty;
      }
    }

    #endregion Properties

    #region Collections

    /// <summary>
    /// Covers CoversKey collection
    /// </summary>
    [NotNull]
    [ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<Cover> Covers1 {
      // The first read builds the collection and stores it in collectionCovers1. Every later read
      // returns that same instance, even if related rows change elsewhere afterwards.
      get {
        if(collectionCovers1 == null) {
          // In memory mode no query runs and the collection starts empty on Connection. Otherwise
          // FeatureItem.Get fetches WW_COVER items whose FID_FEATURE_1 equals this feature's FID.
          if(IsMemoryMode)
            collectionCovers1 = new FeatureItemCollection<Cover>(Connection);
          else
            collectionCovers1 = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_1", FID);
        }
        return collectionCovers1;
      }
    }

    /// <summary>
    /// Covers CoversKey collection
    /// </summary>
    [NotNull]
    [ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<Cover> Covers2 {
      // Same lazy scheme as Covers1 but keyed on FID_FEATURE_2. A cover that holds this FID in
      // both columns appears in both collections.
      get {
        if(collectionCovers2 == null) {
          if(IsMemoryMode)
            collectionCovers2 = new FeatureItemCollection<Cover>(Connection);
          else
            collectionCovers2 = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_2", FID);
        }
        return collectionCovers2;
      }
    }

    /// <summary>
    /// ImportedFeatures ImportedKey collection
    /// </summary>
    [NotNull]
    [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<ImportedFeature> ImportedFeatures {
      // Loads WW_IMPORTED_FEATURE items whose FID_FEATURE equals this FID; in memory mode it
      // starts empty.
      get {
        if(collectionImportedFeatures == null) {
          if(IsMemoryMode)
            collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
          else
            collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
        }
        return collectionImportedFeatures;
      }
    }

    /// <summary>
    /// Maintenances MaintenancesKey collection
    /// </summary>
    [NotNull]
    [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<Maintenance> Maintenances {
      // Loads WW_MAINTENANCE items by FID_FEATURE on first read, then keeps returning the cached
      // collection.
      get {
        if(collectionMaintenances == null) {
          if(IsMemoryMode)
            collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
          else
            collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
        }
        return collectionMaintenances;
      }      
    }
    
    /// <summary>
    /// Markers MarkersKey collection
    /// </summary>
    [NotNull]
    [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<Marker> Markers {
      // Loads WW_MARKER items by FID_FEATURE on first read; in memory mode it is an empty
      // collection on Connection.
      get {
        if(collectionMarkers == null) {
          if(IsMemoryMode)
            collectionMarkers = new FeatureItemCollection<Marker>(Connection);
          else
            collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
        }
        return collectionMarkers;
      }
    }

    /// <summary>
    /// The concessionaire contact of the oil water separator. (WW_CONTACT) is the parent of WW_OIL_WATER_SEP.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
    public Contact ConcessionaireContact {
      // Nothing is cached here, so each read may query again. A null ConcessionaireFID
      // short-circuits to null; otherwise WW_CONTACT is looked up by that key. The key getter runs
      // twice per read.
      get { return ConcessionaireFID == null ? null : FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value); }
    }

    /// <summary>
    /// The env parameters of the oil water separator. (WW_ENV_PARAMETERS) is the parent of WW_OIL_WATER_SEP.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
    public EnvParameters EnvParameters {
      // Returns null when EnvParametersFID is null; otherwise fetches the WW_ENV_PARAMETERS item
      // on every read.
      get { return EnvParametersFID == null ? null : FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value); }
    }

    /// <summary>
    /// The installer contact of the oil water separator. (WW_CONTACT) is the parent of WW_OIL_WATER_SEP.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
    public Contact InstallerContact {
      // Same WW_CONTACT lookup as ConcessionaireContact, but keyed by InstallerFID.
      get { return InstallerFID == null ? null : FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value); }
    }

    /// <summary>
    /// The location of the oil water separator. (WW_LOCATION) is the parent of WW_OIL_WATER_SEP.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
    public Location Location {
      // Fetches the WW_LOCATION item for LocationFID on each read, or returns null when the key is
      // unset.
      get { return LocationFID == null ? null : FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value); }
    }

    /// <summary>
    /// The maintenance contact of the oil water separator. (WW_CONTACT) is the parent of WW_OIL_WATER_SEP.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
    public Contact MaintenanceContact {
      // WW_CONTACT lookup keyed by MaintenanceFID; null key gives null.
      get { return MaintenanceFID == null ? null : FeatureItem.Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value); }
    }

    /// <summary>
    /// The operator contact of the oil water separator. (WW_CONTACT) is the parent of WW_OIL_WATER_SEP.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
    public Contact OperatorContact {
      // WW_CONTACT lookup keyed by OperatorFID; null key gives null.
      get { return OperatorFID == null ? null : FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value); }
    }

    /// <summary>
    /// The owner contact of the oil water separator. (WW_CONTACT) is the parent of WW_OIL_WATER_SEP.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
    public Contact OwnerContact {
      // WW_CONTACT lookup keyed by OwnerFID; null key gives null.
      get { return OwnerFID == null ? null : FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value); }
    }

    /// <summary>
    /// The site of the oil water separator. (WW_SITE) is the parent of WW_OIL_WATER_SEP.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_SITE", "FID", "FID_SITE")]
    public override WWSite Site {
      // Overrides the base Site: fetches a WWSite from WW_SITE by SiteFID on every read, or
      // returns null when SiteFID is null.
      get { return SiteFID == null ? null : FeatureItem.Get<WWSite>(Connection, "WW_SITE", SiteFID.Value); }
    }
    /// <summary>
    /// SubDrainAreas FK_WW_SDA_WW_EP_ATTR_Key collection
    /// </summary>
    [NotNull]
    [ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]      
    public FeatureItemCollection<SubDrainArea> SubDrainAreas {
      // Loaded on first read from WW_SUB_DRAIN_AREA by FID_END_POINT_ATTR matching this FID, then
      // cached in collectionSubDrainAreas.
      get {
        if(collectionSubDrainAreas == null) {
          if(IsMemoryMode)
            collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
          else
            collectionSubDrainAreas = FeatureItem.Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", FID);
        }
        return collectionSubDrainAreas;
      }
    }

    #endregion Collections

    #region feature class handling

    /// <summary>
    /// Check if it's a valid feature(only checks the feature class!):
    /// 
    /// </summary>
    /// <param name="featureClass"></param>
    /// <returns></returns>
    protected override bool IsValidFeatureClass(FeatureClass featureClass) {
      // The ordinal match is exact and case sensitive, so "ww_oil_water_sep" is rejected.
      // featureClass must not be null, since its Name is dereferenced.
      return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }

    /// <summary>
    /// A single static logger, shared by every instance and by the static IsValidFeature check.
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(OilWaterSep));

    /// <summary>
    /// Check if it's a valid feature(only checks the feature class!):
    /// </summary>
    /// <param name="feature"></param>
    /// <returns></returns>
    public static bool IsValidFeature(Feature feature) {
      // A null feature is logged at debug level and rejected with false instead of throwing.
      if(feature == null) {
        logger.Debug("argument is null");
        return false;
      }
      logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
      // Uses the same ordinal name test as IsValidFeatureClass, reached through
      // feature.FeatureClass. Only the class name is checked, not attribute values.
      return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }

    #endregion feature class handling
  }
}
