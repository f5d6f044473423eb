/*
 * Wraps one feature of class WW_HYD_PUMP and exposes its columns as typed properties. Each
 * property reads from or writes to the wrapped row's attribute collection on every access, so the
 * object holds no copy of the column values. Numeric columns become nullable double or long. Text
 * columns become strings, with string.Empty standing in for a database null. The FID columns drive
 * parent lookups to the computed net, two manholes and the pump. Four child collections are loaded
 * on first read and kept in fields, and the static IsValidFeature checks the class name before a
 * feature is wrapped.
 */
using System;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Represents a WW_HYD_PUMP feature
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class HydPump : FeatureItem
    {
        #region Constants

    
        /// <summary>
        /// The feature class name of feature.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_HYD_PUMP";
        
        /// <summary>
        /// Attribute for READ ONLY CAPACITY
        /// </summary>
        public const string ATTRIBUTE_CAPACITY = "CAPACITY";

        /// <summary>
        /// Attribute for READ ONLY CONTROL_MANHOLE_DESC
        /// </summary>
        public const string ATTRIBUTE_CONTROL_MANHOLE_DESC = "CONTROL_MANHOLE_DESC";

        /// <summary>
        /// Attribute for READ ONLY FID_COMPUTED_NET
        /// </summary>
        public const string ATTRIBUTE_FID_COMPUTED_NET = "FID_COMPUTED_NET";

        /// <summary>
        /// Attribute for READ ONLY FID_INPUT_MANHOLE
        /// </summary>
        public const string ATTRIBUTE_FID_INPUT_MANHOLE = "FID_INPUT_MANHOLE";

        /// <summary>
        /// Attribute for READ ONLY FID_OUTPUT_MANHOLE
        /// </summary>
        public const string ATTRIBUTE_FID_OUTPUT_MANHOLE = "FID_OUTPUT_MANHOLE";

        /// <summary>
        /// Attribute for READ ONLY FID_PUMP
        /// </summary>
        public const string ATTRIBUTE_FID_PUMP = "FID_PUMP";

        /// <summary>
        /// Attribute for READ ONLY ID_HYD_OBJECT_TYPE
        /// </summary>
        public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";

        /// <summary>
        /// Attribute for READ ONLY ID_HYD_PUMP_TYPE
        /// </summary>
        public const string ATTRIBUTE_ID_HYD_PUMP_TYPE = "ID_HYD_PUMP_TYPE";

        /// <summary>
        /// Attribute for READ ONLY ID_MODELING
        /// </summary>
        public const string ATTRIBUTE_ID_MODELING = "ID_MODELING";

        /// <summary>
        /// Attribute for READ ONLY INITIAL_CAPACITY
        /// </summary>
        public const string ATTRIBUTE_INITIAL_CAPACITY = "INITIAL_CAPACITY";

        /// <summary>
        /// Attribute for READ ONLY INPUT_MANHOLE
        /// </summary>
        public const string ATTRIBUTE_INPUT_MANHOLE = "INPUT_MANHOLE";

        /// <summary>
        /// Attribute for READ ONLY LEVEL_1
        /// </summary>
        public const string ATTRIBUTE_LEVEL_1 = "LEVEL_1";

        /// <summary>
        /// Attribute for READ ONLY LEVEL_2
        /// </summary>
        public const string ATTRIBUTE_LEVEL_2 = "LEVEL_2";

        /// <summary>
        /// Attribute for READ ONLY LEVEL_3
        /// </summary>
        public const string ATTRIBUTE_LEVEL_3 = "LEVEL_3";

        /// <summary>
        /// Attribute for READ ONLY LEVEL_4
        /// </summary>
        public const string ATTRIBUTE_LEVEL_4 = "LEVEL_4";

        /// <summary>
        /// Attribute for READ ONLY LEVEL_5
        /// </summary>
        public const string ATTRIBUTE_LEVEL_5 = "LEVEL_5";

        /// <summary>
        /// Attribute for READ ONLY NAME_NUMBER
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// Attribute for READ ONLY NARRATIVE
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// Attribute for READ ONLY OUTPUT_MANHOLE
        /// </summary>
        public const string ATTRIBUTE_OUTPUT_MANHOLE = "OUTPUT_MANHOLE";

        /// <summary>
        /// Attribute for READ ONLY POWER_LEVEL
        /// </summary>
        public const string ATTRIBUTE_POWER_LEVEL = "POWER_LEVEL";

        /// <summary>
        /// Attribute for READ ONLY REGULATING_STEP
        /// </summary>
        public const string ATTRIBUTE_REGULATING_STEP = "REGULATING_STEP";

        /// <summary>
        /// Attribute for READ ONLY SOIL_Z
        /// </summary>
        public const string ATTRIBUTE_SOIL_Z = "SOIL_Z";

        /// <summary>
        /// Attribute for READ ONLY SWITCHPOINT1_2
        /// </summary>
        public const string ATTRIBUTE_SWITCHPOINT1_2 = "SWITCHPOINT1_2";

        /// <summary>
        /// Attribute for READ ONLY SWITCHPOINT2_1
        /// </summary>
        public const string ATTRIBUTE_SWITCHPOINT2_1 = "SWITCHPOINT2_1";

        /// <summary>
        /// Attribute for READ ONLY SWITCHPOINT2_3
        /// </summary>
        public const string ATTRIBUTE_SWITCHPOINT2_3 = "SWITCHPOINT2_3";

        /// <summary>
        /// Attribute for READ ONLY SWITCHPOINT3_2
        /// </summary>
        public const string ATTRIBUTE_SWITCHPOINT3_2 = "SWITCHPOINT3_2";

        /// <summary>
        /// Attribute for READ ONLY SWITCHPOINT3_4
        /// </summary>
        public const string ATTRIBUTE_SWITCHPOINT3_4 = "SWITCHPOINT3_4";

        /// <summary>
        /// Attribute for READ ONLY SWITCHPOINT4_3
        /// </summary>
        public const string ATTRIBUTE_SWITCHPOINT4_3 = "SWITCHPOINT4_3";

        /// <summary>
        /// Attribute for READ ONLY SWITCHPOINT4_5
        /// </summary>
        public const string ATTRIBUTE_SWITCHPOINT4_5 = "SWITCHPOINT4_5";

        /// <summary>
        /// Attribute for READ ONLY SWITCHPOINT5_4
        /// </summary>
        public const string ATTRIBUTE_SWITCHPOINT5_4 = "SWITCHPOINT5_4";

        #endregion

        #region Constructor
        
        /// <summary>
        /// Static log4net logger named after HydPump and shared by all instances. In this file only
        /// IsValidFeature writes to it, at debug level.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(HydPump));

        /// <summary>
        /// Constructs a new instance of HydPump.
        /// </summary>
        /// <param name="feature">The feature object to wrap.</param>
        public HydPump([NotNull] Feature feature)
            : base(feature)
        {
        }
        #endregion
        
        #region Attribute Properties

        /// <summary>
        /// Get/Set READ ONLY CAPACITY
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CAPACITY)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CAPACITY)]
        public double? Capacity
        {
            // Every read goes back to the wrapped row and nothing is cached on this object, so a
            // change made to the row elsewhere shows up on the next read.
            get
            {
                // The cast to Row exposes the Attributes collection, and Get looks the column up
                // by the constant's text. The constant alone decides which column this property
                // touches.
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_CAPACITY);
                // ValueNullableDouble gives the value as double?, so callers must check HasValue
                // before using Capacity in arithmetic.
                return attr.ValueNullableDouble;
            }
            // Writes straight into the row's attribute. Nothing here saves the row, so storing the
            // change is left to the code that owns the feature.
            set
            {
                // The attribute is looked up again instead of being shared with the getter, so
                // getter and setter each stand on their own.
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_CAPACITY);
                // A present value is unwrapped so the attribute receives a plain double. For
                // example, setting 12.5 stores 12.5, while setting null assigns a null reference
                // instead.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY CONTROL_MANHOLE_DESC
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_CONTROL_MANHOLE_DESC)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CONTROL_MANHOLE_DESC)]
        public string ControlManholeDesc
        {
            // A database null comes back as string.Empty, so this getter never returns null even
            // though the property is marked CanBeNull.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_CONTROL_MANHOLE_DESC);
                // IsDBNull is tested first so ValueString is read only when the column actually
                // holds a value.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            // Null and empty input are handled alike, so after any assignment the column holds a
            // string.
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_CONTROL_MANHOLE_DESC);
                // For example, assigning null stores string.Empty, and the next read returns
                // string.Empty. This setter therefore never writes a database null back. Any
                // non-empty text, whitespace included, is stored unchanged.
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY FID_COMPUTED_NET
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_COMPUTED_NET)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_COMPUTED_NET)]
        public long? ComputedNetFID
        {
            // This value is the key that the ComputedNet property uses. When it has no value,
            // ComputedNet returns null without any lookup.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_FID_COMPUTED_NET);
                // ValueNullableLong gives the key as long?, matching the HasValue test in
                // ComputedNet.
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_FID_COMPUTED_NET);
                // Assigning null makes ComputedNet return null on its next read, because that
                // property looks the parent up afresh every time.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY FID_INPUT_MANHOLE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INPUT_MANHOLE)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INPUT_MANHOLE)]
        public long? InputManholeFID
        {
            // This is the key that GetInputManhole resolves against WW_MANHOLE.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_FID_INPUT_MANHOLE);
                // If it has no value, GetInputManhole returns null rather than querying.
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_FID_INPUT_MANHOLE);
                // Changing the key changes which manhole GetInputManhole loads on its next read.
                // The InputManhole text column is a separate attribute, and it is not updated
                // here.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY FID_OUTPUT_MANHOLE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OUTPUT_MANHOLE)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OUTPUT_MANHOLE)]
        public long? OutputManholeFID
        {
            // This is the key that GetOutputManhole resolves against WW_MANHOLE.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_FID_OUTPUT_MANHOLE);
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_FID_OUTPUT_MANHOLE);
                // Like InputManholeFID, this only changes the key. The OutputManhole text column
                // keeps whatever it held before.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY FID_PUMP
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_PUMP)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_PUMP)]
        public long? PumpFID
        {
            // This is the key that the Pump property resolves against WW_PUMP.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_FID_PUMP);
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_FID_PUMP);
                // Assigning null makes Pump return null. A non-null value is resolved only when
                // Pump is next read.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY ID_HYD_OBJECT_TYPE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        public long? HydObjectTypeID
        {
            // This file exposes the raw type id and never resolves it against another table.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                // Any long is accepted here without a range check; validation rules, if any, come
                // from the attribute on the property.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY ID_HYD_PUMP_TYPE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_PUMP_TYPE)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_PUMP_TYPE)]
        public long? HydPumpTypeID
        {
            // This is a raw type id, like HydObjectTypeID, and nothing in this file looks it up.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_HYD_PUMP_TYPE);
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_HYD_PUMP_TYPE);
                // The value is stored as given, for example 3 is written as 3, with no check that
                // such a type exists.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY ID_MODELING
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MODELING)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MODELING)]
        public long? ModelingID
        {
            // This raw id is read and written only through the row, with no lookup in this class.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_MODELING);
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_MODELING);
                // Null clears the value by assigning a null reference; any other value is stored
                // as its long.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY INITIAL_CAPACITY
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INITIAL_CAPACITY)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INITIAL_CAPACITY)]
        public double? InitialCapacity
        {
            // InitialCapacity is a column separate from Capacity, and setting one never changes
            // the other.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_INITIAL_CAPACITY);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_INITIAL_CAPACITY);
                // No relation to Capacity is enforced here. For example, InitialCapacity 10 and
                // Capacity 4 can both be stored.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY INPUT_MANHOLE
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_INPUT_MANHOLE)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INPUT_MANHOLE)]
        public string InputManhole
        {
            // This is free text kept apart from InputManholeFID. Editing it does not change which
            // manhole GetInputManhole returns.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_INPUT_MANHOLE);
                // A null column reads as string.Empty, like every other text property of this
                // class.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_INPUT_MANHOLE);
                // Null or "" both become string.Empty, so clearing this text never yields a
                // database null.
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY LEVEL_1
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_LEVEL_1)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LEVEL_1)]
        public double? Level1
        {
            // Level1 through Level5 are five independent double? columns.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_LEVEL_1);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_LEVEL_1);
                // No ordering between the levels is checked here. For example, Level2 may be set
                // below Level1.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY LEVEL_2
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_LEVEL_2)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LEVEL_2)]
        public double? Level2
        {
            // Reads LEVEL_2 through the same nullable-double path as Level1.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_LEVEL_2);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_LEVEL_2);
                // Writes only LEVEL_2; the other levels are untouched.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY LEVEL_3
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_LEVEL_3)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LEVEL_3)]
        public double? Level3
        {
            // Reads LEVEL_3 through the same nullable-double path as Level1.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_LEVEL_3);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_LEVEL_3);
                // Writes only LEVEL_3; the other levels are untouched.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY LEVEL_4
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_LEVEL_4)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LEVEL_4)]
        public double? Level4
        {
            // Reads LEVEL_4 through the same nullable-double path as Level1.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_LEVEL_4);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_LEVEL_4);
                // Writes only LEVEL_4; the other levels are untouched.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY LEVEL_5
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_LEVEL_5)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LEVEL_5)]
        public double? Level5
        {
            // Reads LEVEL_5, the last of the five level columns.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_LEVEL_5);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_LEVEL_5);
                // Writes only LEVEL_5; the other levels are untouched.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY NAME_NUMBER
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            // This is a text column with the same null-to-empty rule as ControlManholeDesc.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Setting NameNumber to "" or null both leave string.Empty in the column.
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY NARRATIVE
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            // This is a text column; a null column reads back as string.Empty.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_NARRATIVE);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Any non-empty narrative is stored as is, with no trimming or length check here.
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY OUTPUT_MANHOLE
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_OUTPUT_MANHOLE)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OUTPUT_MANHOLE)]
        public string OutputManhole
        {
            // This is free text kept apart from OutputManholeFID and GetOutputManhole.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_OUTPUT_MANHOLE);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_OUTPUT_MANHOLE);
                // Null or "" become string.Empty, so the column is never reset to a database null
                // through this property.
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY POWER_LEVEL
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_POWER_LEVEL)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POWER_LEVEL)]
        public double? PowerLevel
        {
            // The value is passed through as double? with no unit conversion or range check.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_POWER_LEVEL);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_POWER_LEVEL);
                // Null clears the value and any number is stored unchanged.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY REGULATING_STEP
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_REGULATING_STEP)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_REGULATING_STEP)]
        public double? RegulatingStep
        {
            // The value is passed through as double? and is not checked against the levels or
            // switchpoints.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_REGULATING_STEP);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_REGULATING_STEP);
                // Null clears the value and any number is stored unchanged.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY SOIL_Z
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SOIL_Z)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SOIL_Z)]
        public double? SoilZ
        {
            // The value is passed through as double? and is not compared with any level column
            // here.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SOIL_Z);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SOIL_Z);
                // Null clears the value and any number is stored unchanged.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY SWITCHPOINT1_2
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SWITCHPOINT1_2)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SWITCHPOINT1_2)]
        public double? Switchpoint12
        {
            // The eight Switchpoint properties map one column each. Digit pairs such as 1_2 and
            // 2_1 are distinct columns, read and written independently.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT1_2);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT1_2);
                // Nothing keeps Switchpoint12 consistent with Switchpoint21 or with the levels.
                // Each value is written as given.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY SWITCHPOINT2_1
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SWITCHPOINT2_1)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SWITCHPOINT2_1)]
        public double? Switchpoint21
        {
            // Reads SWITCHPOINT2_1 on its own, with no link to SWITCHPOINT1_2.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT2_1);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT2_1);
                // Writes only SWITCHPOINT2_1.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY SWITCHPOINT2_3
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SWITCHPOINT2_3)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SWITCHPOINT2_3)]
        public double? Switchpoint23
        {
            // Reads SWITCHPOINT2_3 through the shared nullable-double pattern.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT2_3);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT2_3);
                // Writes only SWITCHPOINT2_3.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY SWITCHPOINT3_2
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SWITCHPOINT3_2)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SWITCHPOINT3_2)]
        public double? Switchpoint32
        {
            // Reads SWITCHPOINT3_2, the counterpart column of SWITCHPOINT2_3.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT3_2);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT3_2);
                // Writes only SWITCHPOINT3_2.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY SWITCHPOINT3_4
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SWITCHPOINT3_4)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SWITCHPOINT3_4)]
        public double? Switchpoint34
        {
            // Reads SWITCHPOINT3_4 through the shared nullable-double pattern.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT3_4);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT3_4);
                // Writes only SWITCHPOINT3_4.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY SWITCHPOINT4_3
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SWITCHPOINT4_3)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SWITCHPOINT4_3)]
        public double? Switchpoint43
        {
            // Reads SWITCHPOINT4_3, the counterpart column of SWITCHPOINT3_4.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT4_3);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT4_3);
                // Writes only SWITCHPOINT4_3.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY SWITCHPOINT4_5
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SWITCHPOINT4_5)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SWITCHPOINT4_5)]
        public double? Switchpoint45
        {
            // Reads SWITCHPOINT4_5 through the shared nullable-double pattern.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT4_5);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT4_5);
                // Writes only SWITCHPOINT4_5.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Get/Set READ ONLY SWITCHPOINT5_4
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SWITCHPOINT5_4)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SWITCHPOINT5_4)]
        public double? Switchpoint54
        {
            // Reads SWITCHPOINT5_4, the last switchpoint column.
            get
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT5_4);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = ((Row)Feature).Attributes.Get(ATTRIBUTE_SWITCHPOINT5_4);
                // Writes only SWITCHPOINT5_4.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        #endregion

        #region Feature API Methods

        /// <summary>
        /// Gets the feature item of member FID (ComputedNetFID) from table WW_COMPUTED_NET
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_COMPUTED_NET", "FID", ATTRIBUTE_FID_COMPUTED_NET)]
        public ComputedNet ComputedNet
        {
            // Resolves the parent from ComputedNetFID on every read, with no cached result.
            // Repeated reads each perform a new lookup.
            get
            {
                // A missing key short-circuits to null, so no lookup is made for a pump with no
                // computed net.
                if (!ComputedNetFID.HasValue)
                    return null;
                // The lookup uses this feature's Connection and the key's value, fetched from the
                // WW_COMPUTED_NET table.
                return Get<ComputedNet>(Connection, "WW_COMPUTED_NET", ComputedNetFID.Value);
            }
            
        }

        /// <summary>
        /// Gets the feature item of member FID (InputManholeFID) from table WW_MANHOLE
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_MANHOLE", "FID", ATTRIBUTE_FID_INPUT_MANHOLE)]
        public Manhole GetInputManhole
        {
            // Resolves the input manhole on every read; the result is not stored on this object.
            get
            {
                // A missing InputManholeFID gives null here without querying.
                if (!InputManholeFID.HasValue)
                    return null;
                // The lookup goes through UtilityFeatureItem.Get with the WW_MANHOLE table and
                // this feature's Connection.
                return UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", InputManholeFID.Value);
            }
            
        }

        /// <summary>
        /// Gets the feature item of member FID (OutputManholeFID) from table WW_MANHOLE
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_MANHOLE", "FID", ATTRIBUTE_FID_OUTPUT_MANHOLE)]
        public Manhole GetOutputManhole
        {
            // Same pattern as GetInputManhole, keyed by OutputManholeFID instead, with each read
            // doing a fresh lookup.
            get
            {
                // A missing OutputManholeFID gives null without querying.
                if (!OutputManholeFID.HasValue)
                    return null;
                // The lookup reads from the same WW_MANHOLE table as the input manhole, so both
                // properties can return the same manhole if both keys are equal.
                return UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", OutputManholeFID.Value);
            }
            
        }

        /// <summary>
        /// Gets the feature item of member FID (PumpFID) from table WW_PUMP
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_PUMP", "FID", ATTRIBUTE_FID_PUMP)]
        public Pump Pump
        {
            // Resolves the parent pump from PumpFID on every read.
            get
            {
                // A missing PumpFID gives null without querying.
                if (!PumpFID.HasValue)
                    return null;
                // The lookup uses UtilityFeatureItem.Get against WW_PUMP with this feature's
                // Connection.
                return UtilityFeatureItem.Get<Pump>(Connection, "WW_PUMP", PumpFID.Value);
            }
            
        }

        /// <summary>
        /// This holds the loaded HydPumpLines collection. Null means it has not been loaded yet,
        /// and the ClearFeatureCacheField attribute marks it as a cache field.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydPumpLine> collectionHydPumpLines;

        /// <summary>
        /// Gets the collection of features based on WW_HYD_PUMP_LINE records
        /// related to this object.
        /// </summary>
        [ChildRelation("WW_HYD_PUMP_LINE", "FID", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<HydPumpLine> HydPumpLines
        {
            // This is a lazy load. The first read fills the field, and later reads return the same
            // collection object until the field is reset to null.
            get
            {
                // The field is set on the first read only, so the query below runs once per cached
                // value.
                if (collectionHydPumpLines == null)
                {
                    // In memory mode no query is made and an empty collection bound to Connection
                    // is cached. That empty collection keeps being returned until the field is
                    // cleared.
                    if (IsMemoryMode) // Return empty collection
                        collectionHydPumpLines = new FeatureItemCollection<HydPumpLine>(Connection);
                    else
                        collectionHydPumpLines = Get<HydPumpLine, FeatureItemCollection<HydPumpLine>>(Connection, "WW_HYD_PUMP_LINE", "FID_HYD_PUMP", FID);
                }
                // Never null: both branches above assign the field before this return.
                return collectionHydPumpLines;

            } 
        }

        /// <summary>
        /// This holds the loaded ImportedFeatures collection, with null meaning not loaded yet.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        /// <summary>
        /// Gets the collection of features based on WW_IMPORTED_FEATURE records
        /// related to this object.
        /// </summary>
        [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            // Lazy load with the same rules as HydPumpLines: load once, then return the cached
            // collection.
            get
            {
                // The field is filled only on the first read.
                if (collectionImportedFeatures == null)
                {
                    // Memory mode caches an empty collection instead of querying. Otherwise the
                    // records are selected from WW_IMPORTED_FEATURE whose FID_FEATURE equals this
                    // feature's FID.
                    if (IsMemoryMode) // Return empty collection
                        collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    else
                        collectionImportedFeatures = Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
                }
                // Never null, since each branch above assigns the field.
                return collectionImportedFeatures;

            } 
        }

        /// <summary>
        /// This holds the loaded SingleDischargers collection, with null meaning not loaded yet.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SingleDischarger> collectionSingleDischargers;

        /// <summary>
        /// Gets the collection of features based on WW_SINGLE_DISCHARGER records
        /// related to this object.
        /// </summary>
        [ChildRelation("WW_SINGLE_DISCHARGER", "FID", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<SingleDischarger> SingleDischargers
        {
            // Lazy load with the same rules as HydPumpLines.
            get
            {
                // The field is filled only on the first read.
                if (collectionSingleDischargers == null)
                {
                    // Memory mode caches an empty collection. Otherwise WW_SINGLE_DISCHARGER rows
                    // are selected where FID_HYD_FEATURE equals this FID.
                    if (IsMemoryMode) // Return empty collection
                        collectionSingleDischargers = new FeatureItemCollection<SingleDischarger>(Connection);
                    else
                        collectionSingleDischargers = Get<SingleDischarger, FeatureItemCollection<SingleDischarger>>(Connection, "WW_SINGLE_DISCHARGER", "FID_HYD_FEATURE", FID);
                }
                // Never null, since each branch above assigns the field.
                return collectionSingleDischargers;

            } 
        }

        /// <summary>
        /// This holds the loaded SubDrainAreas collection, with null meaning not loaded yet.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;

        /// <summary>
        /// Gets the collection of features based on WW_SUB_DRAIN_AREA records
        /// related to this object.
        /// </summary>
        [ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            // Lazy load with the same rules as HydPumpLines.
            get
            {
                // The field is filled only on the first read.
                if (collectionSubDrainAreas == null)
                {
                    // Memory mode caches an empty collection. Otherwise WW_SUB_DRAIN_AREA rows are
                    // selected where FID_HYD_FEATURE equals this FID.
                    if (IsMemoryMode) // Return empty collection
                        collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                    else
                        collectionSubDrainAreas = Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_HYD_FEATURE", FID);
                }
                // Never null, since each branch above assigns the field.
                return collectionSubDrainAreas;

            } 
        }

        #endregion
       
        #region Feature Class Data

        /// <summary>
        /// Returns true if feature class of this feature is 'WW_HYD_PUMP'.
        /// </summary>
        /// <param name="featureClass"></param>
        /// <returns></returns>
        protected override bool IsValidFeatureClass(Autodesk.Map.IM.Data.FeatureClass featureClass)
        {
            // The comparison is ordinal and case-sensitive, so a class named "ww_hyd_pump" gives
            // false while "WW_HYD_PUMP" gives true.
            return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }
        
        /// <summary>
        /// Returns true if the feature is a valid
        /// WW_HYD_PUMP feature.
        /// </summary>
        /// <param name="feature">The feature to check.</param>
        /// <returns>True/False if the feature is valid HydPump feature.</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is rejected before any member is read, so the logging and name check
            // below never see null.
            if (feature == null)
            {
                // This logs at debug level only and does not throw.
                logger.Debug("argument is null");
                // A null feature is reported as not valid rather than raising an error.
                return false;
            }
            // This traces the FID and feature class at debug level before the class name check.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // This uses the same ordinal, case-sensitive test as IsValidFeatureClass, but reads
            // the class from the feature itself.
            return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        #endregion

    }
}
