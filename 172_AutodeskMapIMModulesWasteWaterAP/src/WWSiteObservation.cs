/*
 * Wraps a WW_SITE_OBSERVE feature as an Observation, mapping each public property onto one named
 * attribute of the underlying Feature. Values are read from and written to that attribute on every
 * access, with nothing cached. The Observation members this class has no column for throw
 * NotSupportedException in both directions. Three foreign keys, FID_FEATURE, FID_INSPECTION and
 * FID_SITE_REHABILITATION, drive the relation properties, each of which fetches a related item
 * through the Connection only when its key holds a value. IsValidFeatureClass and the static
 * IsValidFeature accept only the exact class name.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

[FeatureItem(FEATURE_CLASS_NAME)]
public class WWSiteObservation : Observation
{

    /// <summary>
    /// Used only by IsValidFeature, for debug traces.
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(WWSiteObservation));

    /// <summary>
    /// The same string feeds the FeatureItem attribute, every AttributeValidationRule and both
    /// class-name checks, so changing it changes all of them together.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_SITE_OBSERVE";

    /// <summary>
    /// Each ATTRIBUTE_ constant is passed both to Feature.Attributes.Get and to the
    /// FeatureAttribute and AttributeValidationRule attributes of its property, so a renamed column
    /// has to stay in step in both places.
    /// </summary>
    public const string ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED = "CLASS_VALUES_WRITE_PROTECTED";

    public const string ATTRIBUTE_FID_FEATURE = "FID_FEATURE";

    public const string ATTRIBUTE_FID_INSPECTION = "FID_INSPECTION";

    public const string ATTRIBUTE_FID_SITE_REHABILITATION = "FID_SITE_REHABILITATION";

    public const string ATTRIBUTE_ID_PHOTO_MEDIUM = "ID_PHOTO_MEDIUM";

    public const string ATTRIBUTE_IGNORED_ERRORS = "IGNORED_ERRORS";

    public const string ATTRIBUTE_IS_LATEST = "IS_LATEST";

    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

    public const string ATTRIBUTE_PICTURE_1 = "PICTURE_1";

    public const string ATTRIBUTE_PICTURE_2 = "PICTURE_2";

    public const string ATTRIBUTE_PICTURE_3 = "PICTURE_3";

    public const string ATTRIBUTE_PICTURE_4 = "PICTURE_4";

    public const string ATTRIBUTE_PICTURE_5 = "PICTURE_5";

    public const string ATTRIBUTE_REHABILITATION_DESIGNATION = "REHABILITATION_DESIGNATION";

    public WWSiteObservation([NotNull] Feature feature) : base(feature)
    {
    }

    /// <summary>
    /// This and the following unsupported overrides, down to PositionTo, throw on get and on set;
    /// code that reads or writes them through the Observation base type gets NotSupportedException
    /// for this class.
    /// </summary>
    public override string TimeCode
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    public override string ObservationCode
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    /// <summary>
    /// Returns the raw FID_FEATURE value, with no check of which feature class it refers to.
    /// </summary>
    public override long? MainFeatureFid => FeatureFID;

    /// <summary>
    /// Goes through Site, so it always looks FID_FEATURE up in WW_SITE and never in the other
    /// classes that share that key below; it is null when FID_FEATURE is null.
    /// </summary>
    public override FeatureItem MainFeatureItem => Site;

    /// <summary>
    /// Null when FID_SITE_REHABILITATION is empty, as SiteRehabilitation returns null then.
    /// </summary>
    public override Rehabilitation Rehabilitation => SiteRehabilitation;

    public override double? QuantificationNumeric1
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    public override double? QuantificationNumeric2
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    public override string QuantificationText1
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    public override string QuantificationText2
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    public override string Characterization1
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    public override string Characterization2
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    public override string Frame
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    public override string VideoCounter
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    public override string StandardAnnotationDwa
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    public override long? PositionFrom
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    public override long? PositionTo
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    [FeatureAttribute(ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED)]
    public bool? ClassificationValuesWriteProtected
    {
        get
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED);
            // ValueNullableBool lets a database null come back as null instead of false.
            return attributeValue.ValueNullableBool;
        }
        set
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED);
            // A value writes the unwrapped bool and null writes null, so clearing leaves the
            // column empty; every long? setter below follows the same pattern.
            if (value.HasValue)
            {
                attributeValue.Value = value.Value;
            }
            else
            {
                attributeValue.Value = null;
            }
        }
    }

    [FeatureAttribute(ATTRIBUTE_FID_FEATURE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_FEATURE)]
    public long? FeatureFID
    {
        get
        {
            // Read fresh on each call; MainFeatureFid and every relation property keyed on
            // FID_FEATURE call this getter.
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
            return attributeValue.ValueNullableLong;
        }
        set
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
            if (value.HasValue)
            {
                attributeValue.Value = value.Value;
            }
            else
            {
                attributeValue.Value = null;
            }
        }
    }

    [FeatureAttribute(ATTRIBUTE_FID_INSPECTION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSPECTION)]
    public override long? InspectionFID
    {
        get
        {
            // The key the Inspection relation property resolves against WW_INSPECTION.
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION);
            return attributeValue.ValueNullableLong;
        }
        set
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION);
            if (value.HasValue)
            {
                attributeValue.Value = value.Value;
            }
            else
            {
                attributeValue.Value = null;
            }
        }
    }

    [FeatureAttribute(ATTRIBUTE_FID_SITE_REHABILITATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SITE_REHABILITATION)]
    public long? SiteRehabilitationFID
    {
        get
        {
            // The key the SiteRehabilitation relation property resolves against
            // WW_SITE_REHABILITATION.
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_FID_SITE_REHABILITATION);
            return attributeValue.ValueNullableLong;
        }
        set
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_FID_SITE_REHABILITATION);
            if (value.HasValue)
            {
                attributeValue.Value = value.Value;
            }
            else
            {
                attributeValue.Value = null;
            }
        }
    }

    [FeatureAttribute(ATTRIBUTE_ID_PHOTO_MEDIUM)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PHOTO_MEDIUM)]
    public long? PhotoMediumID
    {
        get
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_PHOTO_MEDIUM);
            return attributeValue.ValueNullableLong;
        }
        set
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_PHOTO_MEDIUM);
            if (value.HasValue)
            {
                attributeValue.Value = value.Value;
            }
            else
            {
                attributeValue.Value = null;
            }
        }
    }

    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_IGNORED_ERRORS)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IGNORED_ERRORS)]
    public override string IgnoredErrors
    {
        get
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_IGNORED_ERRORS);
            // A database null is returned as string.Empty, so a caller sees "" both for an unset
            // column and for an empty one.
            if (attributeValue.IsDBNull)
            {
                return string.Empty;
            }
            return attributeValue.ValueString;
        }
        set
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_IGNORED_ERRORS);
            // Null and "" both store string.Empty, never null; for example, setting IgnoredErrors
            // = null gives the attribute the value string.Empty. Narrative, Picture1 to Picture5
            // and RehabilitationDesignation use the same read and write handling.
            if (!string.IsNullOrEmpty(value))
            {
                attributeValue.Value = value;
            }
            else
            {
                attributeValue.Value = string.Empty;
            }
        }
    }

    [FeatureAttribute(ATTRIBUTE_IS_LATEST)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_LATEST)]
    public override bool IsLatest
    {
        get
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_IS_LATEST);
            // Non-nullable: the getter uses ValueBool and the setter writes the bool directly,
            // with no null branch.
            return attributeValue.ValueBool;
        }
        set
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_IS_LATEST);
            attributeValue.Value = value;
        }
    }

    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
    public string Narrative
    {
        get
        {
            // Free text, with the same empty-string mapping on read and write as IgnoredErrors.
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
            if (attributeValue.IsDBNull)
            {
                return string.Empty;
            }
            return attributeValue.ValueString;
        }
        set
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
            if (!string.IsNullOrEmpty(value))
            {
                attributeValue.Value = value;
            }
            else
            {
                attributeValue.Value = string.Empty;
            }
        }
    }

    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_PICTURE_1)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_1)]
    public string Picture1
    {
        get
        {
            // Picture1 to Picture5 map five parallel columns in the same way; a further picture
            // column needs its own constant and a copy of this property.
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_PICTURE_1);
            if (attributeValue.IsDBNull)
            {
                return string.Empty;
            }
            return attributeValue.ValueString;
        }
        set
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_PICTURE_1);
            if (!string.IsNullOrEmpty(value))
            {
                attributeValue.Value = value;
            }
            else
            {
                attributeValue.Value = string.Empty;
            }
        }
    }

    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_PICTURE_2)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_2)]
    public string Picture2
    {
        get
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_PICTURE_2);
            if (attributeValue.IsDBNull)
            {
                return string.Empty;
            }
            return attributeValue.ValueString;
        }
        set
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_PICTURE_2);
            if (!string.IsNullOrEmpty(value))
            {
                attributeValue.Value = value;
            }
            else
            {
                attributeValue.Value = string.Empty;
            }
        }
    }

    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_PICTURE_3)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_3)]
    public string Picture3
    {
        get
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_PICTURE_3);
            if (attributeValue.IsDBNull)
            {
                return string.Empty;
            }
            return attributeValue.ValueString;
        }
        set
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_PICTURE_3);
            if (!string.IsNullOrEmpty(value))
            {
                attributeValue.Value = value;
            }
            else
            {
                attributeValue.Value = string.Empty;
            }
        }
    }

    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_PICTURE_4)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_4)]
    public string Picture4
    {
        get
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_PICTURE_4);
            if (attributeValue.IsDBNull)
            {
                return string.Empty;
            }
            return attributeValue.ValueString;
        }
        set
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_PICTURE_4);
            if (!string.IsNullOrEmpty(value))
            {
                attributeValue.Value = value;
            }
            else
            {
                attributeValue.Value = string.Empty;
            }
        }
    }

    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_PICTURE_5)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_5)]
    public string Picture5
    {
        get
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_PICTURE_5);
            if (attributeValue.IsDBNull)
            {
                return string.Empty;
            }
            return attributeValue.ValueString;
        }
        set
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_PICTURE_5);
            if (!string.IsNullOrEmpty(value))
            {
                attributeValue.Value = value;
            }
            else
            {
                attributeValue.Value = string.Empty;
            }
        }
    }

    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_REHABILITATION_DESIGNATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_REHABILITATION_DESIGNATION)]
    public string RehabilitationDesignation
    {
        get
        {
            // A text column kept apart from the SiteRehabilitationFID link; nothing in this class
            // keeps the two consistent.
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_REHABILITATION_DESIGNATION);
            if (attributeValue.IsDBNull)
            {
                return string.Empty;
            }
            return attributeValue.ValueString;
        }
        set
        {
            Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_REHABILITATION_DESIGNATION);
            if (!string.IsNullOrEmpty(value))
            {
                attributeValue.Value = value;
            }
            else
            {
                attributeValue.Value = string.Empty;
            }
        }
    }

    [CanBeNull]
    [ParentRelation("WW_ACC_BASIN", "FID", ATTRIBUTE_FID_FEATURE)]
    public AccumulationBasin AccBasin
    {
        get
        {
            // With no key the property returns null without querying the Connection; every
            // relation property below starts with the same guard.
            if (FeatureFID == null)
            {
                return null;
            }

            // All the relations keyed on FID_FEATURE use the same number, each in its own class;
            // for example, with FID_FEATURE = 42 AccBasin asks WW_ACC_BASIN for 42 and Pump asks
            // WW_PUMP for 42. The code does not decide which class actually holds the feature, so
            // the caller picks the property for the expected class.
            return UtilityFeatureItem.Get<AccumulationBasin>(Connection, "WW_ACC_BASIN", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_BASIN", "FID", ATTRIBUTE_FID_FEATURE)]
    public Basin Basin
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            return UtilityFeatureItem.Get<Basin>(Connection, "WW_BASIN", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_DISCHARGE", "FID", ATTRIBUTE_FID_FEATURE)]
    public Discharge Discharge
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            return UtilityFeatureItem.Get<Discharge>(Connection, "WW_DISCHARGE", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_DISPOSAL_TANK", "FID", ATTRIBUTE_FID_FEATURE)]
    public DisposalTank DisposalTank
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            return UtilityFeatureItem.Get<DisposalTank>(Connection, "WW_DISPOSAL_TANK", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_EMULSION_SPLIT", "FID", ATTRIBUTE_FID_FEATURE)]
    public EmulsionSplit EmulsionSplit
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            return UtilityFeatureItem.Get<EmulsionSplit>(Connection, "WW_EMULSION_SPLIT", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_FRENCH_DRAINS", "FID", ATTRIBUTE_FID_FEATURE)]
    public FrenchDrains FrenchDrains
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            return UtilityFeatureItem.Get<FrenchDrains>(Connection, "WW_FRENCH_DRAINS", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_MISC_PLANT", "FID", ATTRIBUTE_FID_FEATURE)]
    public MiscPlant MiscPlant
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            return UtilityFeatureItem.Get<MiscPlant>(Connection, "WW_MISC_PLANT", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_OUTFALL", "FID", ATTRIBUTE_FID_FEATURE)]
    public Outfall Outfall
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            return UtilityFeatureItem.Get<Outfall>(Connection, "WW_OUTFALL", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_PUMP", "FID", ATTRIBUTE_FID_FEATURE)]
    public Pump Pump
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            return UtilityFeatureItem.Get<Pump>(Connection, "WW_PUMP", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_RESTRICTOR", "FID", ATTRIBUTE_FID_FEATURE)]
    public Restrictor Restrictor
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            return UtilityFeatureItem.Get<Restrictor>(Connection, "WW_RESTRICTOR", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_SCREEN", "FID", ATTRIBUTE_FID_FEATURE)]
    public Screen Screen
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            return UtilityFeatureItem.Get<Screen>(Connection, "WW_SCREEN", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_SITE", "FID", ATTRIBUTE_FID_FEATURE)]
    public WWSite Site
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            // Site, Inspection and SiteRehabilitation fetch through FeatureItem.Get, while the
            // other relation properties use UtilityFeatureItem.Get.
            return FeatureItem.Get<WWSite>(Connection, "WW_SITE", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_STARCH", "FID", ATTRIBUTE_FID_FEATURE)]
    public Starch Starch
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            return UtilityFeatureItem.Get<Starch>(Connection, "WW_STARCH", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_STRAINER", "FID", ATTRIBUTE_FID_FEATURE)]
    public Strainer Strainer
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            return UtilityFeatureItem.Get<Strainer>(Connection, "WW_STRAINER", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_TREATMENT_PLANT", "FID", ATTRIBUTE_FID_FEATURE)]
    public TreatmentPlant TreatmentPlant
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            return UtilityFeatureItem.Get<TreatmentPlant>(Connection, "WW_TREATMENT_PLANT", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_VALVE", "FID", ATTRIBUTE_FID_FEATURE)]
    public Valve Valve
    {
        get
        {
            if (FeatureFID == null)
            {
                return null;
            }

            return UtilityFeatureItem.Get<Valve>(Connection, "WW_VALVE", FeatureFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_INSPECTION", "FID", ATTRIBUTE_FID_INSPECTION)]
    public override Inspection Inspection
    {
        get
        {
            if (InspectionFID == null)
            {
                return null;
            }

            // Keyed by FID_INSPECTION rather than FID_FEATURE, and typed as the Inspection base
            // class.
            return FeatureItem.Get<Inspection>(Connection, "WW_INSPECTION", InspectionFID.Value);
        }
    }

    [CanBeNull]
    [ParentRelation("WW_SITE_REHABILITATION", "FID", ATTRIBUTE_FID_SITE_REHABILITATION)]
    public WWSiteRehabilitation SiteRehabilitation
    {
        get
        {
            // Backs the Rehabilitation override; without FID_SITE_REHABILITATION both return null.
            if (SiteRehabilitationFID == null)
            {
                return null;
            }

            return FeatureItem.Get<WWSiteRehabilitation>(Connection, "WW_SITE_REHABILITATION", SiteRehabilitationFID.Value);
        }
    }

    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
        // Ordinal comparison is an exact, case-sensitive match, so a class named "ww_site_observe"
        // is rejected.
        return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }

    public static bool IsValidFeature(Feature feature)
    {
        // Static, so a raw Feature can be checked before it is wrapped; a null argument is logged
        // at debug level and rejected instead of throwing.
        if (feature == null)
        {
            logger.Debug("argument is null");
            return false;
        }

        // Logs the FID and feature class before the name comparison.
        logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

        // Applies the same ordinal name match as IsValidFeatureClass, here to the feature's own
        // class.
        return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }
}
