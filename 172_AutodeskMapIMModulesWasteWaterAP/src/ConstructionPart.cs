using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Common;
using JetBrains.Annotations;
using log4net;
using System;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

/// <summary>
/// Construction part feature item/wrapper class.
/// </summary>
[FeatureItem(FEATURE_CLASS_NAME)]
public class ConstructionPart : FeatureItem
{
    /// <summary>
    /// Name of the feature class which holds these objects.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_CONSTRUCTION_PART";

    /// <summary>
    /// Name of the attribute holding the foreign key for the relation
    /// to the feature class <see cref="Manhole.FEATURE_CLASS_NAME"/> 
    /// and may be <c>null</c>.
    /// </summary>
    public const string ATTRIBUTE_FID_MANHOLE = "FID_MANHOLE";

    /// <summary>
    /// Type:   FLOAT
    /// Width:  0
    /// Height: 0
    /// Srid:   0
    /// </summary>
    public const string ATTRIBUTE_HEIGHT = "HEIGHT";

    /// <summary>
    /// Name of the attribute containing the ID for the relation
    /// to the feature class <see cref="ConstructionShape.FEATURE_CLASS_NAME"/> 
    /// and may be <c>null</c>.
    /// </summary>
    public const string ATTRIBUTE_ID_CONSTRUCTION_SHAPE = "ID_CONSTRUCTION_SHAPE";
    
    /// <summary>
    /// Name of the attribute containing the ID for the relation
    /// to the feature class <see cref="Material.FEATURE_CLASS_NAME"/> 
    /// and may be <c>null</c>.
    /// </summary>
    public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";

    /// <summary>
    /// Name of the attribute containing the ID for the relation
    /// to the feature class <see cref="StructuralPart.FEATURE_CLASS_NAME"/> 
    /// and may be <c>null</c>.
    /// </summary>
    public const string ATTRIBUTE_ID_STRUCTURAL_PART = "ID_STRUCTURAL_PART";

    /// <summary>
    /// Type:   FLOAT
    /// Width:  0
    /// Height: 0
    /// Srid:   0
    /// </summary>
    public const string ATTRIBUTE_LENGTH = "LENGTH";

    /// <summary>
    /// Type:   VARCHAR
    /// Width:  50
    /// Height: 0
    /// Srid:   -1
    /// </summary>
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

    /// <summary>
    /// Type:   INTEGER
    /// Width:  0
    /// Height: 0
    /// Srid:   0
    /// </summary>
    /// <remarks>
    /// editable: no
    /// Default: 1
    /// </remarks>
    public const string ATTRIBUTE_NR_STRUCTURAL_PARTS = "NR_STRUCTURAL_PARTS";

    /// <summary>
    /// Type:   FLOAT
    /// Width:  0
    /// Height: 0
    /// Srid:   0
    /// </summary>
    public const string ATTRIBUTE_WIDTH = "WIDTH";

    /// <summary>
    /// The logger is static and shared by all instances. Only IsValidFeature writes to it, and only
    /// at debug level.
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(ConstructionPart));

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstructionPart"/> class. 
    /// </summary>
    /// <param name="feature">contained feature</param>
    public ConstructionPart([NotNull] Feature feature) : base(feature)
    {
    }

    /// <summary>
    /// ForeignKey (Name or enum) from the attribute FID_MANHOLE.
    /// <para>
    /// Validation:<br/>
    /// <see cref="AttributeValidationRule.Type"/> FLOAT<br/>
    /// <see cref="AttributeValidationRule.Width"/> 0<br/>
    /// <see cref="AttributeValidationRule.Height"/> 0<br/>
    /// <see cref="AttributeValidationRule.Srid"/> 0
    /// </para>
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_MANHOLE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANHOLE)]
    public long? ManholeFID
    {
        get
        {
            // The attribute is looked up on every read rather than cached, so the value always
            // reflects the current state of Feature.
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MANHOLE);

            return attribute.ValueNullableLong;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MANHOLE);

            // A null argument clears the foreign key, which the relation allows. A non-null value
            // is unwrapped first, so the attribute receives a plain long rather than a nullable.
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
    /// Height from the attribute HEIGHT.
    /// <para>
    /// Validation:<br/>
    /// <see cref="AttributeValidationRule.Type"/> FLOAT<br/>
    /// <see cref="AttributeValidationRule.Width"/> 0<br/>
    /// <see cref="AttributeValidationRule.Height"/> 0<br/>
    /// <see cref="AttributeValidationRule.Srid"/> 0
    /// </para>
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_HEIGHT)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_HEIGHT)]
    public double? Height
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_HEIGHT);

            return attribute.ValueNullableDouble;
        }
        // No range check is made here or in Length and Width. Zero or negative dimensions are
        // written through unchanged.
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_HEIGHT);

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
    /// ForeignKey (Name or enum) from the attribute ID_CONSTRUCTION_SHAPE.
    /// <para>
    /// Validation:<br/>
    /// <see cref="AttributeValidationRule.Type"/> FLOAT<br/>
    /// <see cref="AttributeValidationRule.Width"/> 0<br/>
    /// <see cref="AttributeValidationRule.Height"/> 0<br/>
    /// <see cref="AttributeValidationRule.Srid"/> 0
    /// </para>
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_CONSTRUCTION_SHAPE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_CONSTRUCTION_SHAPE)]
    public long? ConstructionShapeID
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CONSTRUCTION_SHAPE);

            return attribute.ValueNullableLong;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CONSTRUCTION_SHAPE);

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
    /// ForeignKey (Name or enum) from the attribute ID_MATERIAL.
    /// <para>
    /// Validation:<br/>
    /// <see cref="AttributeValidationRule.Type"/> FLOAT<br/>
    /// <see cref="AttributeValidationRule.Width"/> 0<br/>
    /// <see cref="AttributeValidationRule.Height"/> 0<br/>
    /// <see cref="AttributeValidationRule.Srid"/> 0
    /// </para>
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
    public long? MaterialID
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);

            return attribute.ValueNullableLong;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);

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
    /// ForeignKey (Name or enum) from the attribute ID_STRUCTURAL_PART.
    /// <para>
    /// Validation:<br/>
    /// <see cref="AttributeValidationRule.Type"/> FLOAT<br/>
    /// <see cref="AttributeValidationRule.Width"/> 0<br/>
    /// <see cref="AttributeValidationRule.Height"/> 0<br/>
    /// <see cref="AttributeValidationRule.Srid"/> 0
    /// </para>
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_STRUCTURAL_PART)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_STRUCTURAL_PART)]
    public long? StructuralPartID
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_STRUCTURAL_PART);

            return attribute.ValueNullableLong;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_STRUCTURAL_PART);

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
    /// Length from the attribute LENGTH.
    /// <para>
    /// Validation:<br/>
    /// <see cref="AttributeValidationRule.Type"/> FLOAT<br/>
    /// <see cref="AttributeValidationRule.Width"/> 0<br/>
    /// <see cref="AttributeValidationRule.Height"/> 0<br/>
    /// <see cref="AttributeValidationRule.Srid"/> 0
    /// </para>
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_LENGTH)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LENGTH)]
    public double? Length
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LENGTH);

            return attribute.ValueNullableDouble;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LENGTH);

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
    /// Narrative from the attribute NARRATIVE.
    /// <para>
    /// Validation:<br/>
    /// <see cref="AttributeValidationRule.Type"/> VARCHAR<br/>
    /// <see cref="AttributeValidationRule.Width"/> 50<br/>
    /// <see cref="AttributeValidationRule.Height"/> 0<br/>
    /// <see cref="AttributeValidationRule.Srid"/> -1
    /// </para>
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
    public string Narrative
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

            // A database null reads back as string.Empty, so callers cannot tell an unset
            // narrative from an empty one.
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }
            else
            {
                return attribute.ValueString;
            }
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

            // Null and empty input both store string.Empty, never null. Together with the getter,
            // the property reads back "" for either.
            if (!string.IsNullOrEmpty(value))
            {
                // The value is not checked against the 50-character column width. A longer string
                // is handed to the attribute unchanged.
                attribute.Value = value;
            }
            else
            {
                attribute.Value = string.Empty;
            }
        }
    }

    /// <summary>
    /// NrStructuralParts from the attribute NR_STRUCTURAL_PARTS.
    /// <para>
    /// Type:   INTEGER
    /// Width:  0
    /// Height: 0
    /// Srid:   0
    /// </para>
    /// </summary>
    /// <remarks>
    /// required: <code>True</code>
    /// editable: <code>False</code>
    /// built-in: <code>True</code>
    /// default value: <code>1</code>
    /// </remarks>
    [FeatureAttribute(ATTRIBUTE_NR_STRUCTURAL_PARTS)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NR_STRUCTURAL_PARTS)]
    public long? NrStructuralParts
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NR_STRUCTURAL_PARTS);

            return attribute.ValueNullableLong;
        }
        // The remarks mark this attribute as not editable with default 1, yet this setter writes
        // any value, including null, without checking.
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NR_STRUCTURAL_PARTS);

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
    /// Width from the attribute WIDTH.
    /// <para>
    /// Validation:<br/>
    /// <see cref="AttributeValidationRule.Type"/> FLOAT<br/>
    /// <see cref="AttributeValidationRule.Width"/> 0<br/>
    /// <see cref="AttributeValidationRule.Height"/> 0<br/>
    /// <see cref="AttributeValidationRule.Srid"/> 0
    /// </para>
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_WIDTH)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_WIDTH)]
    public double? Width
    {
        get
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_WIDTH);

            return attribute.ValueNullableDouble;
        }
        set
        {
            Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_WIDTH);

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
    /// Foreign Key Manhole in table WW_MANHOLE.
    /// <para>
    /// Type: FLOAT
    /// </para>
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_MANHOLE", "FID", ATTRIBUTE_FID_MANHOLE)]
    public Manhole Manhole
    {
        get
        {
            // Without a key there is nothing to look up, so null is returned without touching the
            // connection.
            if (ManholeFID == null)
            {
                return null;
            }
            // Each read does a fresh lookup and nothing is cached. After ManholeFID changes, the
            // next read follows the new key.
            return UtilityFeatureItem.Get<Manhole>(Connection, Manhole.FEATURE_CLASS_NAME, ManholeFID.Value);
        }
    }

    /// <summary>
    /// see <see cref="FeatureItem.IsValidFeatureClass(FeatureClass)"/> 
    /// </summary>
    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
        // The comparison is exact and case-sensitive, so "ww_construction_part" is rejected.
        return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }
    
    /// <summary>
    /// Validates, if a given feature fits to this class (and so the rest of the framework).
    /// </summary>
    /// <param name="feature">feature to validate</param>
    /// <returns>true, if the feature belongs to the feature class of this class.</returns>
    public static bool IsValidFeature(Feature feature)
    {
        // A null feature is reported as invalid rather than raising an exception, so a lookup
        // result can be passed in directly.
        if (feature == null)
        {
            logger.Debug(@"argument is null");
            return false;
        }

        // This is logged before the comparison, so a rejected feature still leaves a debug trace
        // of its FID and class.
        logger.DebugFormat(@"Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
        // This uses the same ordinal rule as IsValidFeatureClass, so the static and instance
        // checks accept exactly the same class name.
        return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }
}
