/*
 * Wraps one WW_CONTRACT feature as a typed object whose properties read and write that feature's
 * attributes by name through Feature.Attributes.Get. String properties turn a database null into
 * an empty string on read, and turn null or empty input into an empty string on write. Nullable
 * numeric and date properties pass null straight through. Two foreign-key IDs are resolved on
 * every read into parent items. Three child rehabilitation collections are loaded on first access
 * and then kept in fields, so later reads reuse the same instance. Static and instance checks
 * confirm that a feature belongs to the WW_CONTRACT class before it is wrapped.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DataValidation;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

/// <summary>
/// Binds this wrapper to the WW_CONTRACT feature class through the same name constant that
/// IsValidFeatureClass and IsValidFeature compare against, so renaming it changes all three
/// together.
/// </summary>
[FeatureItem(FEATURE_CLASS_NAME)]
public class Contract : FeatureItem
{
    /// <summary>
    /// Named coding system identifiers, of the kind held in ID_CODING_SYSTEM. The set is not
    /// contiguous (2 through 6, then 8), so code that walks a numeric range instead of naming these
    /// constants would take in IDs that have no constant here.
    /// </summary>
    public const long CODING_SYSTEM_ID_EN_13508_2 = 2;
    public const long CODING_SYSTEM_ID_EN_13508_2_DWA_M_149_2 = 3;
    public const long CODING_SYSTEM_ID_EN_13508_2_OTHER = 4;
    public const long CODING_SYSTEM_ID_ISYBAU_2001 = 5;
    public const long CODING_SYSTEM_ID_ISYBAU_1996 = 6;
    public const long CODING_SYSTEM_ID_ATV_M_143_2 = 8;

    /// <summary>
    /// The exact feature class name; IsValidFeatureClass and IsValidFeature compare it with
    /// string.Equals, which is ordinal and case-sensitive, so "ww_contract" would not match.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_CONTRACT";

    /// <summary>
    /// Attribute name constants; each is passed both to Feature.Attributes.Get in its property and
    /// to the FeatureAttribute and AttributeValidationRule attributes, so one constant keeps the
    /// lookup and the metadata in step.
    /// </summary>
    public const string ATTRIBUTE_CONSTRUCTION_LEADER_NAME = "CONSTRUCTION_LEADER_NAME";

    public const string ATTRIBUTE_CONTRACT_NUMBER = "CONTRACT_NUMBER";

    public const string ATTRIBUTE_CONTRACTOR = "CONTRACTOR";

    public const string ATTRIBUTE_DATE_CONTRACT = "DATE_CONTRACT";

    public const string ATTRIBUTE_DATE_END_INSPECTION = "DATE_END_INSPECTION";

    public const string ATTRIBUTE_DESCRIPTION = "DESCRIPTION";

    public const string ATTRIBUTE_EVALUATORNAME = "EVALUATORNAME";

    public const string ATTRIBUTE_FID_INSPECTION_COLLECTION = "FID_INSPECTION_COLLECTION";

    public const string ATTRIBUTE_FID_MASTERDATA_COLLECTION = "FID_MASTERDATA_COLLECTION";

    public const string ATTRIBUTE_ID_CODING_SYSTEM = "ID_CODING_SYSTEM";

    public const string ATTRIBUTE_ID_CONTRACT_REHAB = "ID_CONTRACT_REHAB";

    public const string ATTRIBUTE_ID_CONTRACT_STATUS = "ID_CONTRACT_STATUS";

    public const string ATTRIBUTE_ID_CONTRACT_TYPE = "ID_CONTRACT_TYPE";

    public const string ATTRIBUTE_ID_INSPECTION_PURPOSE = "ID_INSPECTION_PURPOSE";

    public const string ATTRIBUTE_IDCONTRACT = "IDCONTRACT";

    public const string ATTRIBUTE_INSPECTION_SITE = "INSPECTION_SITE";

    public const string ATTRIBUTE_OBJECTSUPPORT = "OBJECTSUPPORT";

    public const string ATTRIBUTE_ORDERER = "ORDERER";

    public const string ATTRIBUTE_QUALITYCONTROL = "QUALITYCONTROL";

    public const string ATTRIBUTE_SITESUPERVISION = "SITESUPERVISION";

    public const string ATTRIBUTE_SYSTEMNAME = "SYSTEMNAME";

    public const string ATTRIBUTE_VERSION = "VERSION";

    /// <summary>
    /// Lazily filled cache for ManholeRehabilitations; null means not yet loaded. Once the getter
    /// sets it, nothing in this class sets it back to null, so the same collection instance is
    /// returned on every later read.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<ManholeRehabilitation> collectionManholeRehabilitations;

    /// <summary>
    /// Lazily filled cache for SectionRehabilitations, with the same null-means-unloaded rule as
    /// the manhole field.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<SectionRehabilitation> collectionSectionRehabilitations;

    /// <summary>
    /// Lazily filled cache for SiteRehabilitations, with the same null-means-unloaded rule as the
    /// other two collection fields.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<WWSiteRehabilitation> collectionSiteRehabilitations;

    /// <summary>
    /// Adds no logic of its own; the feature is handed to the FeatureItem base, and every property
    /// below reads from that base's Feature and Connection.
    /// </summary>
    public Contract([NotNull] Feature feature) : base(feature)
    {
    }

    /// <summary>
    /// Domain CODING_SYSTEM_TBD
    /// </summary>
    [CanBeNull]
    public DomainEntry CodingSystem
    {
        // Resolves the stored coding system ID to its domain entry, so the caller gets the
        // domain's entry object rather than the bare number; the result is not cached and follows
        // any change to CodingSystemID.
        get
        {
            // Read once into a local so the HasValue check and both later lookups all use the same
            // value.
            long? codingSystemID = CodingSystemID;
            if (!codingSystemID.HasValue)
            {
                // No ID stored means no entry; the domain is never consulted in this case.
                return null;
            }

            // The domain is looked up by its literal name on each read, not through a constant.
            var domain = Connection.Domains["WW_CODING_SYSTEM_TBD"];
            // Contains guards the indexer. For example, CodingSystemID 3 returns the entry for 3
            // when the domain holds it, while an ID the domain lacks, say 99, falls through to
            // null instead of reaching the indexer.
            if (domain.Entries.Contains(codingSystemID.Value))
            {
                return domain.Entries[codingSystemID.Value];
            }
            return null;
        }
    }

    /// <summary>
    /// Attribute CONSTRUCTION_LEADER_NAME
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_CONSTRUCTION_LEADER_NAME)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CONSTRUCTION_LEADER_NAME)]
    public string ConstructionLeaderName
    {
        // String getter pattern used by every text property here: a database null comes back as
        // string.Empty, so callers can use the result without a null check.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CONSTRUCTION_LEADER_NAME);
            // Checks IsDBNull before reading ValueString, so the empty-string substitution happens
            // here rather than depending on what ValueString returns for a null column.
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }
            else
            {
                return attribute.ValueString;
            }
        }
        // String setter pattern: any non-empty value is stored as given, while both null and ""
        // are stored as string.Empty, so this setter never writes a database null.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CONSTRUCTION_LEADER_NAME);
            // IsNullOrEmpty folds null and "" into one branch; whitespace such as " " is non-empty
            // and is stored unchanged.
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
    /// Attribute CONTRACT_NUMBER
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_CONTRACT_NUMBER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CONTRACT_NUMBER)]
    public string ContractNumber
    {
        // Worked example: after ContractNumber = null the setter stores "", the column is no
        // longer DB null, and this getter returns "" through ValueString.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CONTRACT_NUMBER);
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }
            else
            {
                return attribute.ValueString;
            }
        }
        // Same normalization as the other string setters; an empty contract number and a missing
        // one become the same stored value.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CONTRACT_NUMBER);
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
    /// Attribute CONTRACTOR
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_CONTRACTOR)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CONTRACTOR)]
    public string Contractor
    {
        // Returns string.Empty for a DB-null CONTRACTOR column, otherwise ValueString.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CONTRACTOR);
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }
            else
            {
                return attribute.ValueString;
            }
        }
        // Null or empty input is stored as string.Empty.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CONTRACTOR);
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
    /// Attribute DATE_CONTRACT
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DATE_CONTRACT)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CONTRACT)]
    public DateTime? DateContract
    {
        // Unlike the string properties, a date returns the attribute's nullable value directly,
        // with no substitution of a default.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CONTRACT);
            return attribute.ValueNullableDateTime;
        }
        // Nullable setter pattern shared by the date and ID properties: a value is unwrapped and
        // stored, and null is written as null, so the column can be cleared.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CONTRACT);
            // Stores value.Value, the plain DateTime, rather than the nullable wrapper.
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
    /// Attribute DATE_END_INSPECTION
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DATE_END_INSPECTION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_END_INSPECTION)]
    public DateTime? DateEndInspection
    {
        // Returned as read through ValueNullableDateTime, with no conversion.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_END_INSPECTION);
            return attribute.ValueNullableDateTime;
        }
        // Passing null clears the end-of-inspection date.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_END_INSPECTION);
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
    /// Attribute DESCRIPTION
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_DESCRIPTION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DESCRIPTION)]
    public string Description
    {
        // Gives string.Empty when DESCRIPTION is DB null.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DESCRIPTION);
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }
            else
            {
                return attribute.ValueString;
            }
        }
        // Null or "" description is stored as string.Empty.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DESCRIPTION);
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
    /// Attribute EVALUATORNAME
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_EVALUATORNAME)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_EVALUATORNAME)]
    public string EvaluatorName
    {
        // Gives string.Empty when EVALUATORNAME is DB null.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_EVALUATORNAME);
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }
            else
            {
                return attribute.ValueString;
            }
        }
        // Null or "" is stored as string.Empty.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_EVALUATORNAME);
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
    /// Attribute FID_INSPECTION_COLLECTION
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_INSPECTION_COLLECTION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSPECTION_COLLECTION)]
    public long? InspectionCollectionFID
    {
        // This foreign key drives InspectionCollection; while it reads null, that property returns
        // null without a lookup.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION_COLLECTION);
            return attribute.ValueNullableLong;
        }
        // Setting a new FID takes effect on the next read of InspectionCollection, because that
        // property is not cached.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION_COLLECTION);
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
    /// Attribute FID_MASTERDATA_COLLECTION
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_MASTERDATA_COLLECTION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MASTERDATA_COLLECTION)]
    public long? MasterdataCollectionFID
    {
        // This foreign key drives MasterdataCollection; null here makes that property return null
        // without a lookup.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MASTERDATA_COLLECTION);
            return attribute.ValueNullableLong;
        }
        // Writing null detaches the contract from its master data collection as seen through
        // MasterdataCollection.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MASTERDATA_COLLECTION);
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
    /// Attribute ID_CODING_SYSTEM
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_CODING_SYSTEM)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_CODING_SYSTEM)]
    public long? CodingSystemID
    {
        // Source of the ID that CodingSystem resolves through the WW_CODING_SYSTEM_TBD domain.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CODING_SYSTEM);
            return attribute.ValueNullableLong;
        }
        // Any value is accepted here; whether it matches a domain entry is only checked later by
        // CodingSystem, which returns null for unknown IDs.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CODING_SYSTEM);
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
    /// Attribute ID_CONTRACT_REHAB
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_CONTRACT_REHAB)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_CONTRACT_REHAB)]
    public long? ContractRehabID
    {
        // Plain nullable long from ValueNullableLong, with no lookup of a related item.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CONTRACT_REHAB);
            return attribute.ValueNullableLong;
        }
        // Null clears the attribute; a value is stored unwrapped.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CONTRACT_REHAB);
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
    /// Attribute ID_CONTRACT_STATUS
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_CONTRACT_STATUS)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_CONTRACT_STATUS)]
    public long? ContractStatusID
    {
        // Raw status ID with no domain resolution here, unlike CodingSystem.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CONTRACT_STATUS);
            return attribute.ValueNullableLong;
        }
        // Null clears the status ID.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CONTRACT_STATUS);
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
    /// Attribute ID_CONTRACT_TYPE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_CONTRACT_TYPE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_CONTRACT_TYPE)]
    public long? ContractTypeID
    {
        // Raw contract type ID, returned without domain lookup.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CONTRACT_TYPE);
            return attribute.ValueNullableLong;
        }
        // Null clears the type ID.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CONTRACT_TYPE);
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
    /// Attribute ID_INSPECTION_PURPOSE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_INSPECTION_PURPOSE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INSPECTION_PURPOSE)]
    public long? InspectionPurposeID
    {
        // Raw inspection purpose ID, returned without domain lookup.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSPECTION_PURPOSE);
            return attribute.ValueNullableLong;
        }
        // Null clears the purpose ID.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSPECTION_PURPOSE);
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
    /// Attribute IDCONTRACT
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_IDCONTRACT)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IDCONTRACT)]
    public long? IDContract
    {
        // This is a stored attribute of its own and is separate from FID; the child collection
        // queries below use FID, not this value.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IDCONTRACT);
            return attribute.ValueNullableLong;
        }
        // Null clears IDCONTRACT.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IDCONTRACT);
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
    /// Attribute INSPECTION_SITE
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_INSPECTION_SITE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INSPECTION_SITE)]
    public string InspectionSite
    {
        // Gives string.Empty when INSPECTION_SITE is DB null.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INSPECTION_SITE);
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }
            else
            {
                return attribute.ValueString;
            }
        }
        // Null or "" is stored as string.Empty.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INSPECTION_SITE);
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
    /// Attribute OBJECTSUPPORT
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_OBJECTSUPPORT)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OBJECTSUPPORT)]
    public string ObjectSupport
    {
        // Gives string.Empty when OBJECTSUPPORT is DB null.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_OBJECTSUPPORT);
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }
            else
            {
                return attribute.ValueString;
            }
        }
        // Null or "" is stored as string.Empty.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_OBJECTSUPPORT);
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
    /// Attribute ORDERER
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_ORDERER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ORDERER)]
    public string Orderer
    {
        // Gives string.Empty when ORDERER is DB null.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ORDERER);
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }
            else
            {
                return attribute.ValueString;
            }
        }
        // Null or "" is stored as string.Empty.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ORDERER);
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
    /// Attribute QUALITYCONTROL
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_QUALITYCONTROL)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QUALITYCONTROL)]
    public string QualityControl
    {
        // Gives string.Empty when QUALITYCONTROL is DB null.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_QUALITYCONTROL);
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }
            else
            {
                return attribute.ValueString;
            }
        }
        // Null or "" is stored as string.Empty.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_QUALITYCONTROL);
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
    /// Attribute SITESUPERVISION
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_SITESUPERVISION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SITESUPERVISION)]
    public string SiteSupervision
    {
        // Gives string.Empty when SITESUPERVISION is DB null.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SITESUPERVISION);
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }
            else
            {
                return attribute.ValueString;
            }
        }
        // Null or "" is stored as string.Empty.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SITESUPERVISION);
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
    /// Attribute SYSTEMNAME
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_SYSTEMNAME)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SYSTEMNAME)]
    public string SystemName
    {
        // Gives string.Empty when SYSTEMNAME is DB null.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SYSTEMNAME);
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }
            else
            {
                return attribute.ValueString;
            }
        }
        // Null or "" is stored as string.Empty.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SYSTEMNAME);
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
    /// Attribute VERSION
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_VERSION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_VERSION)]
    public string Version
    {
        // Reads the VERSION attribute of this feature, returning string.Empty on DB null; it is
        // not a version of the wrapper type.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_VERSION);
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }
            else
            {
                return attribute.ValueString;
            }
        }
        // Null or "" is stored as string.Empty.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_VERSION);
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
    /// Try to get linked WW_INSPECTION_COLLECTION Feature with FID_INSPECTION_COLLECTION. If there is no relationship exist, then return null.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_INSPECTION_COLLECTION", "FID", "FID_INSPECTION_COLLECTION")]
    public InspectionData InspectionCollection
    {
        // Not cached: every read checks the FID and calls Get again, so repeated reads in a loop
        // repeat the lookup.
        get
        {
            // InspectionCollectionFID is read here and again below; each read goes back to the
            // attribute.
            if (!InspectionCollectionFID.HasValue)
            {
                return null;
            }
            // Looks up the parent by table name and FID through the shared Connection; the result
            // is whatever Get returns for that FID.
            return Get<InspectionData>(Connection, "WW_INSPECTION_COLLECTION", InspectionCollectionFID.Value);
        }
    }

    /// <summary>
    /// Try to get linked WW_MASTERDATA_COLLECTION Feature with FID_MASTERDATA_COLLECTION. If there is no relationship exist, then return null.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_MASTERDATA_COLLECTION", "FID", "FID_MASTERDATA_COLLECTION")]
    public MasterData MasterdataCollection
    {
        // Not cached either; each read repeats the FID check and the Get call.
        get
        {
            if (!MasterdataCollectionFID.HasValue)
            {
                return null;
            }
            // Same lookup shape as InspectionCollection, against WW_MASTERDATA_COLLECTION.
            return Get<MasterData>(Connection, "WW_MASTERDATA_COLLECTION", MasterdataCollectionFID.Value);
        }
    }

    /// <summary>
    /// Try to get child WW_MANHOLE_REHABILITATION features with FID_CONTRACT. If there is no relationship exist, this will return an empty collection.
    /// </summary>
    [NotNull]
    [ChildRelation("WW_MANHOLE_REHABILITATION", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<ManholeRehabilitation> ManholeRehabilitations
    {
        // Loads on first access and then returns the cached field, so items added to or removed
        // from the table afterwards are not seen through this instance.
        get
        {
            // Only a null field triggers loading; an already loaded collection, even an empty one,
            // is returned as is.
            if (collectionManholeRehabilitations == null)
            {
                // In memory mode no query is run, and an empty collection on the same connection
                // is cached instead.
                if (IsMemoryMode)
                {
                    collectionManholeRehabilitations = new FeatureItemCollection<ManholeRehabilitation>(Connection);
                }
                else
                {
                    // Selects WW_MANHOLE_REHABILITATION rows whose FID_CONTRACT equals this
                    // feature's FID, not IDContract.
                    collectionManholeRehabilitations = Get<ManholeRehabilitation,FeatureItemCollection<ManholeRehabilitation>>(Connection, "WW_MANHOLE_REHABILITATION", "FID_CONTRACT", FID);
                }
            }
            // Never null after the branches above, so callers can enumerate it without a check.
            return collectionManholeRehabilitations;
        }
    }

    /// <summary>
    /// Try to get child WW_SECTION_REHABILITATION features with FID_CONTRACT. If there is no relationship exist, this will return an empty collection.
    /// </summary>
    [NotNull]
    [ChildRelation("WW_SECTION_REHABILITATION", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<SectionRehabilitation> SectionRehabilitations
    {
        // Same lazy load-then-cache rule as ManholeRehabilitations, using the section field.
        get
        {
            if (collectionSectionRehabilitations == null)
            {
                // Memory mode caches an empty collection without querying.
                if (IsMemoryMode)
                {
                    collectionSectionRehabilitations = new FeatureItemCollection<SectionRehabilitation>(Connection);
                }
                else
                {
                    // Selects WW_SECTION_REHABILITATION rows by FID_CONTRACT equal to this FID.
                    collectionSectionRehabilitations = Get<SectionRehabilitation,FeatureItemCollection<SectionRehabilitation>>(Connection, "WW_SECTION_REHABILITATION", "FID_CONTRACT", FID);
                }
            }
            return collectionSectionRehabilitations;
        }
    }

    /// <summary>
    /// Try to get child WW_SITE_REHABILITATION features with FID_CONTRACT. If there is no relationship exist, this will return an empty collection.
    /// </summary>
    [NotNull]
    [ChildRelation("WW_SITE_REHABILITATION", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<WWSiteRehabilitation> SiteRehabilitations
    {
        // Same lazy load-then-cache rule, using the site field.
        get
        {
            if (collectionSiteRehabilitations == null)
            {
                // Memory mode caches an empty collection without querying.
                if (IsMemoryMode)
                {
                    collectionSiteRehabilitations = new FeatureItemCollection<WWSiteRehabilitation>(Connection);
                }
                else
                {
                    // Selects WW_SITE_REHABILITATION rows by FID_CONTRACT equal to this FID.
                    collectionSiteRehabilitations = Get<WWSiteRehabilitation,FeatureItemCollection<WWSiteRehabilitation>>(Connection, "WW_SITE_REHABILITATION", "FID_CONTRACT", FID);
                }
            }
            return collectionSiteRehabilitations;
        }
    }

    /// <summary>
    /// Check if the feature class name of the feature is valid.
    /// </summary>
    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
        // Ordinal, case-sensitive match of the class name against WW_CONTRACT.
        return string.Equals(FEATURE_CLASS_NAME, featureClass.Name);
    }

    /// <summary>
    /// Check if the feature class name of the feature is valid.
    /// </summary>
    public static bool IsValidFeature(Feature feature)
    {
        // A null feature is reported as invalid rather than raising an exception.
        if (feature == null)
        {
            logger.Debug("argument is null");
            return false;
        }
        // Logs the FID and feature class at debug level before the name comparison.
        logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
        // Same comparison as IsValidFeatureClass, but usable before a Contract is built, for
        // example to screen features ahead of calling the constructor.
        return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name);
    }

    /// <summary>
    /// Static and readonly, so it is created during type initialization before IsValidFeature can
    /// use it, and is shared by all instances.
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(Contract));
}
