/*
 * Wraps one WW_FITTING record as a typed node object whose properties all go through the
 * attributes of the inherited Feature. Scalar properties read or write one named attribute each,
 * mapping database NULL to a null number or an empty string. Parent properties turn a stored FID
 * into a lookup of the referenced record. Child collections load the records whose foreign key
 * equals this fitting's FID on first read and keep them in fields. Static helpers build query
 * conditions for the fitting table and fetch its utility feature class, and two checks accept only
 * features whose class name matches exactly.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using static Autodesk.Map.IM.Data.Spatial_Mask;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using Polygon = Autodesk.Map.IM.Graphic.Polygon;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
  /// <summary>
  /// Exposes a WW_FITTING feature through typed members and keeps no scalar state of its own. Every
  /// property read and write goes straight to the inherited Feature's attributes; only the six
  /// child collections below are held in fields between calls.
  /// </summary>
  [FeatureItem(FEATURE_CLASS_NAME)]
  public class Fitting : NodeFeature
  {
    #region members

    /// <summary>
    /// Shared by all instances and used only by IsValidFeature, at debug level, to record a null
    /// argument and each feature it checks.
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(Fitting));

    /// <summary>
    /// Filled by ImportedFeatures on its first read; while it is non-null, later reads return this
    /// same collection instead of querying again.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

    /// <summary>
    /// Filled lazily by Maintenances and reused for as long as it stays non-null.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<Maintenance> collectionMaintenances;

    /// <summary>
    /// Filled lazily by ManholeClassifications and reused for as long as it stays non-null.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<ManholeClassification> collectionManholeClassifications;

    /// <summary>
    /// Filled lazily by ManholeObservations and reused for as long as it stays non-null.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<ManholeObservation> collectionManholeObservations;

    /// <summary>
    /// Filled lazily by Markers and reused for as long as it stays non-null.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<Marker> collectionMarkers;

    /// <summary>
    /// Filled lazily by SectionObservations and reused for as long as it stays non-null.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<SectionObservation> collectionSectionObservations;

    #endregion

    /// <summary>
    /// This name keys the class attribute, the table in query conditions, the lookup in a
    /// connection's feature classes, every validation rule and the ordinal checks at the end of the
    /// class, so changing it changes all of them together.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_FITTING";
    /// <summary>
    /// Each attribute name below is passed unchanged to Feature.Attributes.Get and to the
    /// FeatureAttribute and validation attributes. It must therefore match the attribute name
    /// defined on the feature class exactly.
    /// </summary>
    public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
    public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
    public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
    public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
    public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
    public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
    public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";
    public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
    public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";
    public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";
    public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";
    public const string ATTRIBUTE_ID_ACCURACY = "ID_ACCURACY";
    public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
    public const string ATTRIBUTE_ID_FUNCTION = "ID_FUNCTION";
    public const string ATTRIBUTE_ID_HEIGHT_ACCURACY = "ID_HEIGHT_ACCURACY";
    public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
    public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
    public const string ATTRIBUTE_LISA_GUID = "LISA_GUID";
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
    public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
    public const string ATTRIBUTE_RELATIVE_SYMBOL_ORIENTATION = "RELATIVE_SYMBOL_ORIENTATION";
    public const string ATTRIBUTE_SEQUENCEID = "SEQUENCEID";
    public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

    #region "Constructors"

    /// <summary>
    /// Hands the utility point to NodeFeature and adds nothing else; the collection fields start
    /// null and are filled only when their properties are first read.
    /// </summary>
    public Fitting([NotNull] UtilityPoint utilityPoint)
      : base(utilityPoint)
    {
            
    }

    #endregion

    #region "Public Methods"

    #region "Static Methods"

    /// <summary>
    /// Gets the Exclusion by Function Condition.
    /// </summary>
    /// <param name="exclusionFunctionIDs">The list of Function IDs to exclude</param>
    /// <returns>The condition that excludes Fittings with the Function IDs specified.</returns>
    [CanBeNull]
    public static Condition GetConditionToExcludeFittingsByFunction([NotNull] IList<long> exclusionFunctionIDs)
    {
      // An empty list yields null rather than a condition, so callers must treat null as no
      // filter. A null list is not checked and fails here on Count.
      if (exclusionFunctionIDs.Count == 0)
      {
        return null;
      }

      // The field is bound to a table reference built with the alias f, so the condition suits a
      // query that names the fitting table by that same alias.
      QTable fittingTable = new QTable(Fitting.FEATURE_CLASS_NAME, "f");
      QField functionIDField = new QField(fittingTable, ATTRIBUTE_ID_FUNCTION);

      // NOT IN alone would drop rows whose ID_FUNCTION is NULL, because SQL compares NULL as
      // unknown; the IsNull branch keeps those rows. Example: with exclusions 3 and 5, a fitting
      // with function 3 is filtered out, while functions 7 and NULL both pass.
      return Condition.Or(
        Condition.Not(Condition.In(functionIDField, exclusionFunctionIDs)),
        Condition.IsNull(functionIDField));
    }

    /// <summary>
    /// Gets the Spatial Condition of this Feature Class.
    /// </summary>
    /// <param name="boundingCube">The bounding cube describing the area of interest.</param>
    /// <param name="sms">The Spatial Mask which compares the specified Bounding Cube to this Feature Class's bounding cube</param>
    /// <param name="tbConnection">A connection to the database.</param>
    /// <returns>The condition that will allow a query to find this Fitting. Null if operation cannot 
    /// be completed possibly because this Fitting is not in the database.</returns>
    [CanBeNull]
    public static Condition GetSpatialCondition(BoundingCube boundingCube, Struct sms, TBConnection tbConnection)
    {
      // The class is looked up by name on the given connection and wrapped by the factory. The
      // spatial test that compares the bounding cube under the mask is done by
      // UtilityFeatureClass.
      FeatureClass featureClass = tbConnection.FeatureClasses[FEATURE_CLASS_NAME];
      UtilityFeatureClass utilFeatureClass = UtilityFeatureClassFactory.GetInstance(featureClass);

      return utilFeatureClass.GetSpatialCondition(boundingCube, sms);
    }

    /// <summary>
    /// Get a UtilityFeatureClass for this Feature Class.
    /// </summary>
    /// <param name="tbConnection">A database connection.</param>
    /// <returns>An instance of the UtilityFeatureClass or null.</returns>
    [CanBeNull]
    public static UtilityFeatureClass GetUtilityFeatureClass([NotNull] TBConnection tbConnection)
    {
      // Same lookup as GetSpatialCondition, but here the result is checked before it reaches the
      // factory.
      FeatureClass featureClass = tbConnection.FeatureClasses[FEATURE_CLASS_NAME];

      // A connection without a WW_FITTING class gives null here, and callers must handle that.
      if(featureClass == null)
      {
        return null;
      }
      return UtilityFeatureClassFactory.GetInstance(featureClass);
    }

    #endregion

    #region "Properties"
    /// <summary>
    /// BOTTOM_ELEVATION
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BOTTOM_ELEVATION)]
    public double? BottomElevation
    {
      get
      {
        // Reads the attribute's nullable double, so a database NULL comes back as null, not zero.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);

        return attr.ValueNullableDouble;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);

        // A present value is written as the plain double. An empty nullable writes null, which
        // clears the attribute instead of storing 0; so setting null after 2.5 leaves the getter
        // returning null.
        if (value.HasValue)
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
    /// DATE_CREATION
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
    public DateTime? DateCreation
    {
      get
      {
        // ValueNullableDateTime is returned as it is; this getter substitutes no default date for
        // a missing one.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);

        return attr.ValueNullableDateTime;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);

        // Only a present date is written; null clears the stored creation date instead of writing
        // DateTime.MinValue.
        if (value.HasValue)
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
    /// DIMENSION_1
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
    public double? Dimension1
    {
      get
      {
        // Same nullable-double mapping as BottomElevation, so null means the dimension is unset.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);

        return attr.ValueNullableDouble;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);

        if (value.HasValue)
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
    /// DIMENSION_2
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
    public double? Dimension2
    {
      get
      {
        // Read independently of DIMENSION_1; nothing here ties the two dimensions together or
        // checks them against each other.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);

        return attr.ValueNullableDouble;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);

        if (value.HasValue)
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
    /// FID_CONCESSIONAIRE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
    public long? ConcessionaireFID
    {
      get
      {
        // Holds the FID of the concessionaire record, and ConcessionaireContact reads this value
        // to decide whether to look anything up.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);

        return attr.ValueNullableLong;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);

        // Clearing this to null also makes ConcessionaireContact return null without a query,
        // because that getter tests HasValue first.
        if (value.HasValue)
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
    /// FID_ENV_PARAMETERS
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_ENV_PARAMETERS)]
    public long? EnvParametersFID
    {
      get
      {
        // EnvParameters reads this FID, and a null here means no parent lookup is made.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);

        return attr.ValueNullableLong;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);

        if (value.HasValue)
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
    /// FID_INSTALLER
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
    public long? InstallerFID
    {
      get
      {
        // Read by InstallerContact. The stored number is a raw FID, and nothing here checks that a
        // matching contact exists.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);

        return attr.ValueNullableLong;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);

        if (value.HasValue)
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
    /// FID_LOCATION
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
    public long? LocationFID
    {
      get
      {
        // Location resolves this value against the Location class, not against Contact.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);

        return attr.ValueNullableLong;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);

        if (value.HasValue)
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
    /// FID_MAINTENANCE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
    public long? MaintenanceFID
    {
      get
      {
        // MaintenanceContact resolves this FID against the Contact class. This is separate from
        // the Maintenances collection, which is found through the child records' own foreign key.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);

        return attr.ValueNullableLong;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);

        if (value.HasValue)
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
    /// FID_OPERATOR
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
    public long? OperatorFID
    {
      get
      {
        // Read by OperatorContact, which treats null as no operator and makes no query.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);

        return attr.ValueNullableLong;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);

        if (value.HasValue)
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
    /// FID_OWNER
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
    public long? OwnerFID
    {
      get
      {
        // Read by OwnerContact; like the other FID properties, it stores only the key and not the
        // contact.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);

        return attr.ValueNullableLong;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);

        if (value.HasValue)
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
    /// ID_ACCURACY
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_ACCURACY)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ACCURACY)]
    public long? AccuracyID
    {
      get
      {
        // Returns the stored ID as a nullable long; the value it refers to is not resolved here.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);

        return attr.ValueNullableLong;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);

        if (value.HasValue)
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
    /// ID_DISPOSITION_STATE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
    public long? DispositionStateID
    {
      get
      {
        // Nullable long with the same write rule as the other ID properties: null clears the
        // attribute.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);

        return attr.ValueNullableLong;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);

        if (value.HasValue)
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
    /// ID_FUNCTION
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_FUNCTION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_FUNCTION)]
    public long? FunctionID
    {
      get
      {
        // GetConditionToExcludeFittingsByFunction filters on this same ID_FUNCTION attribute, so a
        // fitting whose FunctionID is null always passes that exclusion.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_FUNCTION);

        return attr.ValueNullableLong;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_FUNCTION);

        if (value.HasValue)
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
    /// ID_HEIGHT_ACCURACY
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_HEIGHT_ACCURACY)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HEIGHT_ACCURACY)]
    public long? HeightAccuracyID
    {
      get
      {
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_HEIGHT_ACCURACY);

        return attr.ValueNullableLong;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HEIGHT_ACCURACY);

        if (value.HasValue)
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
    /// ID_HYDRAULIC_FUNCTION
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
    public long? HydraulicFunctionID
    {
      get
      {
        // Separate from ID_FUNCTION; the exclusion condition above does not look at this
        // attribute.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);

        return attr.ValueNullableLong;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);

        if (value.HasValue)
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
    /// ID_MATERIAL
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
    public long? MaterialID
    {
      get
      {
        // Nullable long, read and written like AccuracyID.
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);

        return attr.ValueNullableLong;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);

        if (value.HasValue)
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
    /// LISA_GUID
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_LISA_GUID)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LISA_GUID)]
    [CanBeNull]
    public string LisaGuid
    {
      get
      {
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);

        // A database NULL is reported as an empty string, so callers see empty rather than null
        // for a missing value.
        if(attr.IsDBNull)
        {
          return String.Empty;
        }
        return attr.ValueString;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);

        // Null and empty input are both stored as an empty string, so this setter never writes
        // null to the attribute.
        if (!string.IsNullOrEmpty(value))
        {
          attribute.Value = value;
        }
        else
        {
          attribute.Value = String.Empty;
        }
      }
    }

    /// <summary>
    /// NAME_NUMBER
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
    [CanBeNull]
    public string NameNumber
    {
      get
      {
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

        // Same NULL-to-empty mapping as LisaGuid.
        if(attr.IsDBNull)
        {
          return String.Empty;
        }
        return attr.ValueString;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

        // Whitespace is not trimmed or treated as empty, so a single space is stored as it is.
        if (!string.IsNullOrEmpty(value))
        {
          attribute.Value = value;
        }
        else
        {
          attribute.Value = String.Empty;
        }
      }
    }

    /// <summary>
    /// NAME_NUMBER_1
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER_1)]
    [CanBeNull]
    public string NameNumber1
    {
      get
      {
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);

        // This is a separate attribute from NAME_NUMBER; writing one never changes the other.
        if(attr.IsDBNull)
        {
          return String.Empty;
        }
        return attr.ValueString;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);

        if (!string.IsNullOrEmpty(value))
        {
          attribute.Value = value;
        }
        else
        {
          attribute.Value = String.Empty;
        }
      }
    }

    /// <summary>
    /// NARRATIVE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
    [CanBeNull]
    public string Narrative
    {
      get
      {
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

        if(attr.IsDBNull)
        {
          return String.Empty;
        }
        return attr.ValueString;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

        // This setter checks no length before writing, and any text that is not empty goes through
        // unchanged.
        if (!string.IsNullOrEmpty(value))
        {
          attribute.Value = value;
        }
        else
        {
          attribute.Value = String.Empty;
        }
      }
    }

    /// <summary>
    /// RELATIVE_SYMBOL_ORIENTATION
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_RELATIVE_SYMBOL_ORIENTATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_RELATIVE_SYMBOL_ORIENTATION)]
    public double? RelativeSymbolOrientation
    {
      get
      {
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_RELATIVE_SYMBOL_ORIENTATION);

        // Stored as a plain nullable double with no normalisation here, so a value such as 370 is
        // written and read back unchanged.
        return attr.ValueNullableDouble;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_RELATIVE_SYMBOL_ORIENTATION);

        if (value.HasValue)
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
    /// SEQUENCEID
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_SEQUENCEID)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SEQUENCEID)]
    public long? SequenceID
    {
      get
      {
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);

        // Nullable long with the same clear-on-null rule as the other numeric properties.
        return attr.ValueNullableLong;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);

        if (value.HasValue)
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
    /// USER FLAG
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
    [CanBeNull]
    public string UserFlag
    {
      get
      {
        Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

        // Like the other string properties, a NULL flag reads as an empty string.
        if(attr.IsDBNull)
        {
          return String.Empty;
        }
        return attr.ValueString;
      }
      set
      {
        Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

        // An empty or null flag is written as an empty string, not as NULL.
        if (!string.IsNullOrEmpty(value))
        {
          attribute.Value = value;
        }
        else
        {
          attribute.Value = String.Empty;
        }
      }
    }

    /// <summary>
    /// Parent Feature ConcessionaireContact
    /// </summary>
    [CanBeNull]
    [ParentRelation(Contact.FEATURE_CLASS_NAME, Contact.ATTRIBUTE_FID, ATTRIBUTE_FID_CONCESSIONAIRE)]
    public Contact ConcessionaireContact
    {
      get
      {
        // Without a concessionaire FID no lookup is made and null is returned.
        if(!this.ConcessionaireFID.HasValue)
        {
          return null;
        }

        // Looked up by FID in the Contact class each time the property is read; nothing in this
        // class keeps the result.
        return FeatureItem.Get<Contact>(Connection, Contact.FEATURE_CLASS_NAME, this.ConcessionaireFID.Value);
      }
    }

    /// <summary>
    /// Parent Feature EnvParameters
    /// </summary>
    [CanBeNull]
    [ParentRelation(EnvParameters.FEATURE_CLASS_NAME, EnvParameters.ATTRIBUTE_FID, ATTRIBUTE_FID_ENV_PARAMETERS)]
    public EnvParameters EnvParameters
    {
      get
      {
        // A missing EnvParametersFID short-circuits to null before any query.
        if(!this.EnvParametersFID.HasValue)
        {
          return null;
        }

        // Resolved against the EnvParameters class using the FID read just above.
        return FeatureItem.Get<EnvParameters>(Connection, EnvParameters.FEATURE_CLASS_NAME, this.EnvParametersFID.Value);
      }
    }

    /// <summary>
    /// Parent Feature InstallerContact
    /// </summary>
    [CanBeNull]
    [ParentRelation(Contact.FEATURE_CLASS_NAME, Contact.ATTRIBUTE_FID, ATTRIBUTE_FID_INSTALLER)]
    public Contact InstallerContact
    {
      get
      {
        // Shares the Contact class with the other contact properties; only the FID attribute that
        // supplies the key differs.
        if(!this.InstallerFID.HasValue)
        {
          return null;
        }

        return FeatureItem.Get<Contact>(Connection, Contact.FEATURE_CLASS_NAME, this.InstallerFID.Value);
      }
    }

    /// <summary>
    /// Parent Feature Location
    /// </summary>
    [CanBeNull]
    [ParentRelation(Location.FEATURE_CLASS_NAME, Location.ATTRIBUTE_FID, ATTRIBUTE_FID_LOCATION)]
    public Location Location
    {
      get
      {
        if(!this.LocationFID.HasValue)
        {
          return null;
        }

        // Fetched from the Location class on every read, with no caching in this class.
        return FeatureItem.Get<Location>(Connection, Location.FEATURE_CLASS_NAME, this.LocationFID.Value);
      }
    }

    /// <summary>
    /// Parent Feature MaintenanceContact
    /// </summary>
    [CanBeNull]
    [ParentRelation(Contact.FEATURE_CLASS_NAME, Contact.ATTRIBUTE_FID, ATTRIBUTE_FID_MAINTENANCE)]
    public Contact MaintenanceContact
    {
      get
      {
        // A null MaintenanceFID gives null here even if Maintenances holds records.
        if(!this.MaintenanceFID.HasValue)
        {
          return null;
        }

        return FeatureItem.Get<Contact>(Connection, Contact.FEATURE_CLASS_NAME, this.MaintenanceFID.Value);
      }
    }

    /// <summary>
    /// Parent Feature OperatorContact
    /// </summary>
    [CanBeNull]
    [ParentRelation(Contact.FEATURE_CLASS_NAME, Contact.ATTRIBUTE_FID, ATTRIBUTE_FID_OPERATOR)]
    public Contact OperatorContact
    {
      get
      {
        // A null OperatorFID returns null without touching the connection.
        if(!this.OperatorFID.HasValue)
        {
          return null;
        }

        return FeatureItem.Get<Contact>(Connection, Contact.FEATURE_CLASS_NAME, this.OperatorFID.Value);
      }
    }

    /// <summary>
    /// Parent Feature OwnerContact
    /// </summary>
    [CanBeNull]
    [ParentRelation(Contact.FEATURE_CLASS_NAME, Contact.ATTRIBUTE_FID, ATTRIBUTE_FID_OWNER)]
    public Contact OwnerContact
    {
      get
      {
        // A null OwnerFID returns null without touching the connection.
        if(!this.OwnerFID.HasValue)
        {
          return null;
        }

        return FeatureItem.Get<Contact>(Connection, Contact.FEATURE_CLASS_NAME, this.OwnerFID.Value);
      }
    }

    /// <summary>
    /// 1=>n Feature collection of ImportedFeature.
    /// </summary>
    [NotNull]
    [ChildRelation(ImportedFeature.FEATURE_CLASS_NAME, ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
    public FeatureItemCollection<ImportedFeature> ImportedFeatures
    {
      get
      {
        // Loaded only once: the first read fills the field, and every later read returns it until
        // the field is set back to null.
        if(collectionImportedFeatures == null)
        {
          // In memory mode no query is run and an empty collection bound to this connection is
          // created. Because the field is then non-null, that collection stays in use even if
          // later reads happen outside memory mode.
          if(IsMemoryMode)
          {
            collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(this.Connection);
          }
          else
          {
            // Loads ImportedFeature records whose FID_FEATURE equals this fitting's FID.
            collectionImportedFeatures =
              FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, ImportedFeature.FEATURE_CLASS_NAME, ImportedFeature.ATTRIBUTE_FID_FEATURE, FID);
          }
        }
        return collectionImportedFeatures;
      }
    }

    /// <summary>
    /// 1=>n Feature collection of Maintenance.
    /// </summary>
    [NotNull]
    [ChildRelation(Maintenance.FEATURE_CLASS_NAME, ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
    public FeatureItemCollection<Maintenance> Maintenances
    {
      get
      {
        if(collectionMaintenances == null)
        {
          // Same memory-mode rule as ImportedFeatures: an empty, connection-bound collection and
          // no query.
          if(IsMemoryMode)
          {
            collectionMaintenances = new FeatureItemCollection<Maintenance>(this.Connection);
          }
          else
          {
            // Child records are matched on Maintenance.FID_FEATURE against this fitting's FID.
            collectionMaintenances =
              FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, Maintenance.FEATURE_CLASS_NAME, Maintenance.ATTRIBUTE_FID_FEATURE, FID);
          }
        }
        return collectionMaintenances;
      }
    }

    /// <summary>
    /// 1=>n Feature collection of ManholeClassification.
    /// </summary>
    [NotNull]
    [ChildRelation(ManholeClassification.FEATURE_CLASS_NAME, ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
    public FeatureItemCollection<ManholeClassification> ManholeClassifications
    {
      get
      {
        if(collectionManholeClassifications == null)
        {
          if(IsMemoryMode)
          {
            collectionManholeClassifications = new FeatureItemCollection<ManholeClassification>(this.Connection);
          }
          else
          {
            // Manhole classifications point back through FID_MANHOLE rather than FID_FEATURE, so
            // the fitting's FID is matched against that attribute.
            collectionManholeClassifications =
              FeatureItem.Get<ManholeClassification, FeatureItemCollection<ManholeClassification>>(Connection, ManholeClassification.FEATURE_CLASS_NAME, ManholeClassification.ATTRIBUTE_FID_MANHOLE, FID);
          }
        }
        return collectionManholeClassifications;
      }
    }

    /// <summary>
    /// 1=>n Feature collection of ManholeObservation.
    /// </summary>
    [NotNull]
    [ChildRelation(ManholeObservation.FEATURE_CLASS_NAME, ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
    public FeatureItemCollection<ManholeObservation> ManholeObservations
    {
      get
      {
        if(collectionManholeObservations == null)
        {
          if(IsMemoryMode)
          {
            collectionManholeObservations = new FeatureItemCollection<ManholeObservation>(this.Connection);
          }
          else
          {
            // Manhole observations are also keyed by FID_MANHOLE.
            collectionManholeObservations =
              FeatureItem.Get<ManholeObservation, FeatureItemCollection<ManholeObservation>>(Connection, ManholeObservation.FEATURE_CLASS_NAME, ManholeObservation.ATTRIBUTE_FID_MANHOLE, FID);
          }
        }
        return collectionManholeObservations;
      }
    }

    /// <summary>
    /// 1=>n Feature collection of Marker.
    /// </summary>
    [NotNull]
    [ChildRelation(Marker.FEATURE_CLASS_NAME, ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
    public FeatureItemCollection<Marker> Markers
    {
      get
      {
        if(collectionMarkers == null)
        {
          if(IsMemoryMode)
          {
            collectionMarkers = new FeatureItemCollection<Marker>(this.Connection);
          }
          else
          {
            // Markers are keyed by FID_FEATURE, like imported features and maintenances.
            collectionMarkers =
              FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, Marker.FEATURE_CLASS_NAME, Marker.ATTRIBUTE_FID_FEATURE, FID);
          }
        }
        return collectionMarkers;
      }
    }

    /// <summary>
    /// 1=>n Feature collection of SectionObservation.
    /// </summary>
    [NotNull]
    [ChildRelation(SectionObservation.FEATURE_CLASS_NAME, ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
    public FeatureItemCollection<SectionObservation> SectionObservations
    {
      get
      {
        if(collectionSectionObservations == null)
        {
          if(IsMemoryMode)
          {
            collectionSectionObservations = new FeatureItemCollection<SectionObservation>(this.Connection);
          }
          else
          {
            // Section observations are keyed by FID_FITTING. Each child collection uses its own
            // foreign key attribute, so a new collection must name the attribute its child class
            // actually uses.
            collectionSectionObservations =
              FeatureItem.Get<SectionObservation, FeatureItemCollection<SectionObservation>>(Connection, SectionObservation.FEATURE_CLASS_NAME, SectionObservation.ATTRIBUTE_FID_FITTING, FID);
          }
        }
        return collectionSectionObservations;
      }
    }
    #endregion

    /// <summary>
    /// Vertify the specified feature class
    /// </summary>
    /// <param name="featureClass">the feature class to vertifiy</param>
    /// <returns>true if the feature class can be accepted to create the object</returns>
    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
      // Exact ordinal match, so names such as ww_fitting or WW_FITTING_X are rejected and only
      // this exact class name passes.
      return (string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal));
    }
    /// <summary>
    /// Determines if a given feature is valid for this item.
    /// </summary>
    /// <param name="feature">the feature in question</param>
    /// <returns>true if this feature is valid for this item</returns>
    public static bool IsValidFeature(Feature feature)
    {
      if (feature == null)
      {
        // A null feature is logged and rejected instead of throwing.
        logger.Debug("argument is null");
        return false;
      }
      // Logs the FID and class of every feature checked, before the name comparison decides the
      // result.
      logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
      // Same exact, case-sensitive comparison as IsValidFeatureClass, applied to the feature's own
      // class.
      return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }
    #endregion "Public Methods"
  }
}
