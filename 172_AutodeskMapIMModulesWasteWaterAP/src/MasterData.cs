/*
 * Wraps a feature of class WW_MASTERDATA_COLLECTION in typed properties, each of which looks up
 * its attribute by name on the wrapped Feature on every get and set. Only the child collections
 * are cached. Text attributes read a database null as an empty string and store null or empty
 * input as an empty string, while long and boolean attributes pass null straight through. Four
 * child collections are filled on first access by matching FID_MASTERDATA_COLLECTION against this
 * feature's FID, or are created empty in memory mode. The parent Import is resolved through
 * ImportFID on each read, and two checks test the feature class name by exact ordinal comparison.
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
  /// compare against, so changing FEATURE_CLASS_NAME moves all three together.
  /// </summary>
  [FeatureItem(FEATURE_CLASS_NAME)]
  public class MasterData : FeatureItem
  {
    /// <summary>
    /// Feature class name this wrapper accepts; the comparison is case-sensitive.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_MASTERDATA_COLLECTION";
    /// <summary>
    /// Column names are used both in the FeatureAttribute and AttributeValidationRule declarations
    /// and in the Attributes.Get lookups, so editing a constant changes the mapping and the
    /// validation rule at once.
    /// </summary>
    public const string ATTRIBUTE_DESCRIPTION = "DESCRIPTION";
    public const string ATTRIBUTE_FID_IMPORT = "FID_IMPORT";
    public const string ATTRIBUTE_ID_MASTERDATA = "ID_MASTERDATA";
    public const string ATTRIBUTE_IS_CONSTRUCTIONTECHNIQUE = "IS_CONSTRUCTIONTECHNIQUE";
    public const string ATTRIBUTE_IS_GEOMETRY = "IS_GEOMETRY";
    public const string ATTRIBUTE_IS_OUTERFIELD = "IS_OUTERFIELD";
    public const string ATTRIBUTE_IS_REHABILITATION = "IS_REHABILITATION";
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

    /// <summary>
    /// Shared by all instances; in this class only IsValidFeature writes to it.
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(MasterData));

    #region constructors

    /// <summary>
    ///   Constructor for the MasterData object
    /// </summary>
    public MasterData([NotNull] Feature feature)
      : base(feature)
    {

    }

    #endregion

    #region access to attributes


    /// <summary>
    /// Provides the attribute value for Description
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_DESCRIPTION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DESCRIPTION)]
    public string Description
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DESCRIPTION);
        // A database null is turned into an empty string, so this getter never returns null even
        // though the property is marked CanBeNull.
        if (attribute.IsDBNull)
        {
          return string.Empty;
        }

        return attribute.ValueString;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DESCRIPTION);
        // Null and empty input both store an empty string, so this setter never writes a database
        // null; for example Description = null stores "".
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
    /// Provides the attribute value for ImportFID
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_IMPORT)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_IMPORT)]
    public long? ImportFID
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_IMPORT);
        // A null result means the attribute holds no value; the Import property relies on that to
        // return no parent.
        return attribute.ValueNullableLong;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_IMPORT);
        // Unlike the string setters, null is written as null so the reference can be cleared;
        // otherwise the unwrapped long is stored.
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
    /// Provides the attribute value for MasterdataID
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_MASTERDATA)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MASTERDATA)]
    public long? MasterdataID
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MASTERDATA);
        return attribute.ValueNullableLong;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MASTERDATA);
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
    /// Provides the attribute value for IsConstructionTechnique
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_IS_CONSTRUCTIONTECHNIQUE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_CONSTRUCTIONTECHNIQUE)]
    public bool? IsConstructionTechnique
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_CONSTRUCTIONTECHNIQUE);
        return attribute.ValueNullableBool;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_CONSTRUCTIONTECHNIQUE);
        // Same null handling as the long setters: null clears the flag and true or false is stored
        // unwrapped, so the flag can be true, false or unset.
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
    /// Provides the attribute value for IsGeometry
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_IS_GEOMETRY)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_GEOMETRY)]
    public bool? IsGeometry
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_GEOMETRY);
        return attribute.ValueNullableBool;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_GEOMETRY);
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
    /// Provides the attribute value for IsOuterfield
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_IS_OUTERFIELD)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_OUTERFIELD)]
    public bool? IsOuterfield
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_OUTERFIELD);
        return attribute.ValueNullableBool;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_OUTERFIELD);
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
    /// Provides the attribute value for IsRehabilitation
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_IS_REHABILITATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_REHABILITATION)]
    public bool? IsRehabilitation
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_REHABILITATION);
        return attribute.ValueNullableBool;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_REHABILITATION);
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
    /// Provides the attribute value for NameNumber
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
    public string NameNumber
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
        if (attribute.IsDBNull)
        {
          return string.Empty;
        }

        return attribute.ValueString;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
        // Same rule as Description: null or empty becomes an empty string rather than a database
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
        // Same rule as Description: null or empty becomes an empty string rather than a database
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

    #endregion

    #region access to related features

    /// <summary>
    /// Cache for ComputedNets; it stays null until the first read and carries the
    /// ClearFeatureCacheField marker.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<ComputedNet> collectionComputedNets;

    [NotNull]
    [ChildRelation("WW_COMPUTED_NET", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<ComputedNet> ComputedNets
    {
      get
      {
        if (collectionComputedNets == null)
        {
          // In memory mode no lookup is made, and an empty collection on the same Connection is
          // used instead.
          if (IsMemoryMode)
          {
            this.collectionComputedNets = new FeatureItemCollection<ComputedNet>(Connection);
          }
          else
          {
            // Otherwise the WW_COMPUTED_NET rows whose FID_MASTERDATA_COLLECTION equals this FID
            // are fetched once, and later reads return the cached collection.
            this.collectionComputedNets = Get<ComputedNet, FeatureItemCollection<ComputedNet>>(Connection, "WW_COMPUTED_NET", "FID_MASTERDATA_COLLECTION", this.FID);
          }
        }

        return this.collectionComputedNets;
      }
    }


    [ClearFeatureCacheField]
    private FeatureItemCollection<Contract> collectionContracts;

    [NotNull]
    [ChildRelation("WW_CONTRACT", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<Contract> Contracts
    {
      get
      {
        if (collectionContracts == null)
        {
          if (IsMemoryMode)
          {
            this.collectionContracts = new FeatureItemCollection<Contract>(Connection);
          }
          else
          {
            // Same lazy pattern as ComputedNets, using WW_CONTRACT rows keyed by
            // FID_MASTERDATA_COLLECTION.
            this.collectionContracts = Get<Contract, FeatureItemCollection<Contract>>(Connection, "WW_CONTRACT", "FID_MASTERDATA_COLLECTION", this.FID);
          }
        }

        return this.collectionContracts;
      }
    }


    [ClearFeatureCacheField]
    private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

    [NotNull]
    [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<ImportedFeature> ImportedFeatures
    {
      get
      {
        if (collectionImportedFeatures == null)
        {
          if (IsMemoryMode)
          {
            this.collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
          }
          else
          {
            // Same lazy pattern as ComputedNets, using WW_IMPORTED_FEATURE rows keyed by
            // FID_MASTERDATA_COLLECTION.
            this.collectionImportedFeatures = Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_MASTERDATA_COLLECTION", this.FID);
          }
        }

        return this.collectionImportedFeatures;
      }
    }


    [CanBeNull]
    [ParentRelation("WW_IMPORT", "FID", ATTRIBUTE_FID_IMPORT)]
    public Import Import
    {
      get
      {
        // Without an import reference there is no parent. The result is not cached, so each read
        // calls Get again with the current ImportFID.
        if (ImportFID == null)
          return null;
        return Get<Import>(Connection, "WW_IMPORT", ImportFID.Value);
      }
    }


    [ClearFeatureCacheField]
    private FeatureItemCollection<Outerfield> collectionOuterfields;

    [NotNull]
    [ChildRelation("WW_OUTERFIELD", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<Outerfield> Outerfields
    {
      get
      {
        if (collectionOuterfields == null)
        {
          if (IsMemoryMode)
          {
            this.collectionOuterfields = new FeatureItemCollection<Outerfield>(Connection);
          }
          else
          {
            // Same lazy pattern as ComputedNets, using WW_OUTERFIELD rows keyed by
            // FID_MASTERDATA_COLLECTION.
            this.collectionOuterfields = Get<Outerfield, FeatureItemCollection<Outerfield>>(Connection, "WW_OUTERFIELD", "FID_MASTERDATA_COLLECTION", this.FID);
          }
        }

        return this.collectionOuterfields;
      }
    }


    #endregion

    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
      // The ordinal comparison is case-sensitive, so a class named "ww_masterdata_collection" is
      // rejected.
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
      // MasterData; it uses the same exact name match as IsValidFeatureClass.
      return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }

  }
}
