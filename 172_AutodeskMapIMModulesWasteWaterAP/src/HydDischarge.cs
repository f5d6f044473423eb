using System;
using System.Linq;

using Autodesk.Map.IM.Data.DataValidation;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;

using JetBrains.Annotations;

using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{		
	/// <summary>
	/// Represented Feature class: WW_HYD_DISCHARGE
	/// </summary>	
	[FeatureItem("WW_HYD_DISCHARGE")]
	public class HydDischarge : FeatureItem
	{
		/// <summary>
		/// Name of related feature class for this class.
		/// The naming convention for constants in this class: ATTRIBUTE_[name in ALL UPPER CASE seperated by underscore]
		/// The Full names (identifiers) of the fields in this class are derived from the name if not provided explicitly (FullName="..."), 
		/// as the naming context cannot be taken for granted at least for the names of relationships
		/// </summary>
		public const string FEATURE_CLASS_NAME = "WW_HYD_DISCHARGE";	

		/// <summary>
		/// Constructor(s)		
		/// </summary>
		/// <param name="feature">feature instance wrapped by this instance</param>
		public HydDischarge([NotNull]Feature feature) : base(feature)
		{
		}

		#region Attributes of feature

		/// <summary>
		/// These cache fields carry ClearFeatureCacheField so that a feature cache reset sets them
		/// back to null, which forces the lazy getters below to reload. A new cached collection
		/// added without this attribute would keep stale data.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;
		[ClearFeatureCacheField]
		private FeatureItemCollection<SingleDischarger> collectionSingleDischargers;
		[ClearFeatureCacheField]
		private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;
		/// <summary>
		/// Attribute description
		/// Specifies the height of the box within which the weir will be operating. Only used for sutro weirs, which begin creating flow once the chamber height is reached. For others, it is not relevant.
		/// </summary>
		public const string ATTRIBUTE_CHAMBER_HEIGHT = "CHAMBER_HEIGHT";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The double value from attribute CHAMBER_HEIGHT</value>
		[FeatureAttributeAttribute("CHAMBER_HEIGHT")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CHAMBER_HEIGHT)]
		public double? ChamberHeight
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_CHAMBER_HEIGHT);
				return attribute.ValueNullableDouble;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_CHAMBER_HEIGHT);
				// A null value clears the column. No range is enforced here, so 0 or negative
				// heights are written as given.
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
		/// Attribute description
		/// Specifies the static elevation of the receiving body of water.
		/// </summary>
		public const string ATTRIBUTE_CONSTANT_WATER_LEVEL = "CONSTANT_WATER_LEVEL";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The double value from attribute CONSTANT_WATER_LEVEL</value>
		[FeatureAttributeAttribute("CONSTANT_WATER_LEVEL")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CONSTANT_WATER_LEVEL)]
		public double? ConstantWaterLevel
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_CONSTANT_WATER_LEVEL);
				return attribute.ValueNullableDouble;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_CONSTANT_WATER_LEVEL);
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
		/// Attribute description
		/// Upstream Hydraulic Net
		/// </summary>
		public const string ATTRIBUTE_FID_COMPUTED_NET = "FID_COMPUTED_NET";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The Int64 value from attribute FID_COMPUTED_NET</value>
		[FeatureAttributeAttribute("FID_COMPUTED_NET")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_COMPUTED_NET)]
		public Int64? ComputedNetFID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_COMPUTED_NET);
				return attribute.ValueNullableLong;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_COMPUTED_NET);
				// A null value clears the FID, and the ComputedNet property then returns null on
				// its next read.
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
		/// Attribute description
		/// Discharge manhole
		/// </summary>
		public const string ATTRIBUTE_FID_DISCHARGE = "FID_DISCHARGE";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The Int64 value from attribute FID_DISCHARGE</value>
		[FeatureAttributeAttribute("FID_DISCHARGE")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_DISCHARGE)]
		public Int64? DischargeFID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DISCHARGE);
				return attribute.ValueNullableLong;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DISCHARGE);
				// The Discharge parent is looked up from this value on every read, so changing it
				// takes effect at once.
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
		/// Attribute description
		/// Upstream manhole
		/// </summary>
		public const string ATTRIBUTE_FID_INPUT_MANHOLE = "FID_INPUT_MANHOLE";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The Int64 value from attribute FID_INPUT_MANHOLE</value>
		[FeatureAttributeAttribute("FID_INPUT_MANHOLE")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INPUT_MANHOLE)]
		public Int64? InputManholeFID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INPUT_MANHOLE);
				return attribute.ValueNullableLong;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INPUT_MANHOLE);
				// Changing this FID does not update the INPUT_MANHOLE text attribute; the two must
				// be kept in step by the caller if both are used.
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
		/// Attribute description
		/// Downstream manhole
		/// </summary>
		public const string ATTRIBUTE_FID_OUTPUT_MANHOLE = "FID_OUTPUT_MANHOLE";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The Int64 value from attribute FID_OUTPUT_MANHOLE</value>
		[FeatureAttributeAttribute("FID_OUTPUT_MANHOLE")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OUTPUT_MANHOLE)]
		public Int64? OutputManholeFID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OUTPUT_MANHOLE);
				return attribute.ValueNullableLong;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OUTPUT_MANHOLE);
				// Changing this FID does not update the OUTPUT_MANHOLE text attribute.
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
		/// Attribute description
		/// 
		/// </summary>
		public const string ATTRIBUTE_ID_BOUNDARY_CONDITION = "ID_BOUNDARY_CONDITION";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The Int64 value from attribute ID_BOUNDARY_CONDITION</value>
		[FeatureAttributeAttribute("ID_BOUNDARY_CONDITION")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_BOUNDARY_CONDITION)]
		public Int64? BoundaryConditionID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_BOUNDARY_CONDITION);
				return attribute.ValueNullableLong;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_BOUNDARY_CONDITION);
				// The value is stored as given. Nothing here checks that the ID exists in any
				// lookup table.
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
		/// Attribute description
		/// 
		/// </summary>
		public const string ATTRIBUTE_ID_HYD_DISCHARGE_TYPE = "ID_HYD_DISCHARGE_TYPE";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The Int64 value from attribute ID_HYD_DISCHARGE_TYPE</value>
		[FeatureAttributeAttribute("ID_HYD_DISCHARGE_TYPE")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_DISCHARGE_TYPE)]
		public Int64? HydDischargeTypeID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_DISCHARGE_TYPE);
				return attribute.ValueNullableLong;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_DISCHARGE_TYPE);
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
		/// Attribute description
		/// 
		/// </summary>
		public const string ATTRIBUTE_ID_HYD_MODELING = "ID_HYD_MODELING";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The Int64 value from attribute ID_HYD_MODELING</value>
		[FeatureAttributeAttribute("ID_HYD_MODELING")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_MODELING)]
		public Int64? HydModelingID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_MODELING);
				return attribute.ValueNullableLong;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_MODELING);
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
		/// Attribute description
		/// 
		/// </summary>
		public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The Int64 value from attribute ID_HYD_OBJECT_TYPE</value>
		[FeatureAttributeAttribute("ID_HYD_OBJECT_TYPE")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
		public Int64? HydObjectTypeID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
				return attribute.ValueNullableLong;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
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
		/// Attribute description
		/// 
		/// </summary>
		public const string ATTRIBUTE_INPUT_MANHOLE = "INPUT_MANHOLE";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The string value from attribute INPUT_MANHOLE</value>
		[FeatureAttributeAttribute("INPUT_MANHOLE")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INPUT_MANHOLE)]
		[CanBeNull]
		public string InputManhole
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_INPUT_MANHOLE);
				// A database null reads back as an empty string, never as null, despite CanBeNull.
				// Callers therefore cannot tell a null column from an empty one.
				return attribute.IsDBNull ? string.Empty : attribute.ValueString;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_INPUT_MANHOLE);
				// Both null and "" are stored as an empty string, never as a database null.
				// Setting null and then reading it back gives "".
				if (!string.IsNullOrEmpty(value))
				{
					attribute.Value = value;
				}
				else
				{
					// An empty string is written instead of null, so the stored value matches what
					// the getter returns for a database null.
					attribute.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Attribute description
		/// 
		/// </summary>
		public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The string value from attribute NAME_NUMBER</value>
		[FeatureAttributeAttribute("NAME_NUMBER")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
		[CanBeNull]
		public string NameNumber
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				return attribute.IsDBNull ? string.Empty : attribute.ValueString;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				// As with InputManhole, null or empty input is stored as "", so clearing
				// NameNumber never writes a database null.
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
		/// Attribute description
		/// 
		/// </summary>
		public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The string value from attribute NARRATIVE</value>
		[FeatureAttributeAttribute("NARRATIVE")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
		[CanBeNull]
		public string Narrative
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
				return attribute.IsDBNull ? string.Empty : attribute.ValueString;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
				// Null or empty input is stored as "", and a database null also reads as "", so
				// the two cases cannot be told apart on read.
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
		/// Attribute description
		/// 
		/// </summary>
		public const string ATTRIBUTE_OUTPUT_MANHOLE = "OUTPUT_MANHOLE";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The string value from attribute OUTPUT_MANHOLE</value>
		[FeatureAttributeAttribute("OUTPUT_MANHOLE")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OUTPUT_MANHOLE)]
		[CanBeNull]
		public string OutputManhole
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTPUT_MANHOLE);
				return attribute.IsDBNull ? string.Empty : attribute.ValueString;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTPUT_MANHOLE);
				// Null or empty input is stored as "". This text column is independent of
				// OutputManholeFID, and setting one never updates the other.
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
		/// Attribute description
		/// Refers to overall weir coefficient (not discharge coefficient) Ce2
		/// </summary>
		public const string ATTRIBUTE_OVERALL_COEFFICIENT = "OVERALL_COEFFICIENT";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The double value from attribute OVERALL_COEFFICIENT</value>
		[FeatureAttributeAttribute("OVERALL_COEFFICIENT")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OVERALL_COEFFICIENT)]
		public double? OverallCoefficient
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_OVERALL_COEFFICIENT);
				return attribute.ValueNullableDouble;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_OVERALL_COEFFICIENT);
				if (value != null)
				{
					// Coefficients are written unchanged, and 0 or negative values are not
					// rejected here.
					attribute.Value = value.Value;
				}
				else
				{
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		/// Attribute description
		/// Sets the weir elevation for orifices and weirs, it will be added to the elevation of the attached conduit.
		/// </summary>
		public const string ATTRIBUTE_THRESHOLD_HEIGHT = "THRESHOLD_HEIGHT";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The double value from attribute THRESHOLD_HEIGHT</value>
		[FeatureAttributeAttribute("THRESHOLD_HEIGHT")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_THRESHOLD_HEIGHT)]
		public double? ThresholdHeight
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_THRESHOLD_HEIGHT);
				return attribute.ValueNullableDouble;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_THRESHOLD_HEIGHT);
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
		/// Attribute description
		/// Specifies the length of the weir, if applicable.
		/// </summary>
		public const string ATTRIBUTE_THRESHOLD_LENGTH = "THRESHOLD_LENGTH";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The double value from attribute THRESHOLD_LENGTH</value>
		[FeatureAttributeAttribute("THRESHOLD_LENGTH")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_THRESHOLD_LENGTH)]
		public double? ThresholdLength
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_THRESHOLD_LENGTH);
				return attribute.ValueNullableDouble;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_THRESHOLD_LENGTH);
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
		#endregion

		#region Parent relations of feature
		/// <summary>
		/// Get return parent features of the type ComputedNet
		/// </summary>
		[ParentRelationAttribute("WW_COMPUTED_NET", "FID", "FID_COMPUTED_NET")]				
		[CanBeNull]
		public ComputedNet ComputedNet { get { 
			// A null ComputedNetFID returns null without a query. A FID with no matching
			// WW_COMPUTED_NET row can also give null.
			return ComputedNetFID == null ? null : FeatureItem.Get<ComputedNet>(Connection, "WW_COMPUTED_NET", ComputedNetFID.Value);
			} 
		}

		/// <summary>
		/// Get return parent features of the type Discharge
		/// </summary>
		[ParentRelationAttribute("WW_DISCHARGE", "FID", "FID_DISCHARGE")]				
		[CanBeNull]
		public Discharge Discharge { get { 
			// The Discharge parent is resolved through UtilityFeatureItem.Get, while ComputedNet
			// above uses FeatureItem.Get. The result is null when DischargeFID is null or has no
			// match.
			return DischargeFID == null ? null : UtilityFeatureItem.Get<Discharge>(Connection, "WW_DISCHARGE", DischargeFID.Value);
			} 
		}

		/// <summary>
		/// Get return parent features of the type Manhole
		/// </summary>
		[ParentRelationAttribute("WW_MANHOLE", "FID", "FID_INPUT_MANHOLE")]				
		[CanBeNull]
		public Manhole GetInputManhole { get { 
			// The parent manhole is resolved from the FID_INPUT_MANHOLE column only. The
			// INPUT_MANHOLE text attribute plays no part in the lookup.
			return InputManholeFID == null ? null : UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", InputManholeFID.Value);
			} 
		}

		/// <summary>
		/// Get return parent features of the type Manhole
		/// </summary>
		[ParentRelationAttribute("WW_MANHOLE", "FID", "FID_OUTPUT_MANHOLE")]				
		[CanBeNull]
		public Manhole GetOutputManhole { get { 
			// The parent manhole is resolved from the FID_OUTPUT_MANHOLE column only, so it can
			// differ from what the OUTPUT_MANHOLE text holds.
			return OutputManholeFID == null ? null : UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", OutputManholeFID.Value);
			} 
		}


		#endregion

		#region Child relations of feature
		/// <summary>
		/// Get related child features of the type ImportedFeature 
		/// </summary>
		/// <value>The collection of ImportedFeature</value>
		[ChildRelationAttribute("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<ImportedFeature> ImportedFeatures
		{
			get
			{
				// Loaded on first access only. Later reads return the same instance, so changes
				// made elsewhere to the related rows are not seen until the ClearFeatureCacheField
				// reset sets the field back to null.
				if (collectionImportedFeatures == null)
				{
					// In memory mode nothing is queried and the collection starts empty. Because
					// it is cached, it stays empty until the field is cleared, even if the mode
					// changes later.
					if(IsMemoryMode)
					{
						collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
					}
					else
					{
						// Imported features are matched on FID_FEATURE. The other two child
						// collections use FID_HYD_FEATURE, so the key column differs per table and
						// must not be copied between them.
						collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", this.FID);
					}
				}
				return collectionImportedFeatures;
			}
		}

		/// <summary>
		/// Get related child features of the type SingleDischarger 
		/// </summary>
		/// <value>The collection of SingleDischarger</value>
		[ChildRelationAttribute("WW_SINGLE_DISCHARGER", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<SingleDischarger> SingleDischargers
		{
			get
			{
				if (collectionSingleDischargers == null)
				{
					if(IsMemoryMode)
					{
						collectionSingleDischargers = new FeatureItemCollection<SingleDischarger>(Connection);
					}
					else
					{
						// Children are selected where FID_HYD_FEATURE equals this discharge's FID.
						collectionSingleDischargers = FeatureItem.Get<SingleDischarger, FeatureItemCollection<SingleDischarger>>(Connection, "WW_SINGLE_DISCHARGER", "FID_HYD_FEATURE", this.FID);
					}
				}
				return collectionSingleDischargers;
			}
		}

		/// <summary>
		/// Get related child features of the type SubDrainArea 
		/// </summary>
		/// <value>The collection of SubDrainArea</value>
		[ChildRelationAttribute("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<SubDrainArea> SubDrainAreas
		{
			get
			{
				if (collectionSubDrainAreas == null)
				{
					if(IsMemoryMode)
					{
						collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
					}
					else
					{
						// Children are selected where FID_HYD_FEATURE equals this discharge's FID,
						// the same key as SingleDischargers.
						collectionSubDrainAreas = FeatureItem.Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_HYD_FEATURE", this.FID);
					}
				}
				return collectionSubDrainAreas;
			}
		}


		#endregion

		/// <summary>
		/// One logger is shared by all instances of this type, and it is used only by the static
		/// validity check.
		/// </summary>
		private static readonly ILog logger = LogManager.GetLogger(typeof(HydDischarge));

		#region protected methods
		/// <inheritdoc />
		protected override bool IsValidFeatureClass(FeatureClass featureClass)
		{
			// The comparison is ordinal and case-sensitive, matching IsValidFeature. A differently
			// cased class name such as "ww_hyd_discharge" is rejected.
			return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
		}
		#endregion

		/// <summary>
		/// Determines whether a given feature is a valid HydDischarge
		/// </summary>
		/// <param name="feature">The feature to check.</param>
		/// <returns>
		///   <c>true</c> if the feature is a HydDischarge; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsValidFeature(Feature feature)
		{
			// A null feature returns false and logs at debug level instead of throwing.
			if (feature == null)
			{
				logger.Debug("argument is null");
				return false;
			}

			// The debug entry is written before the name comparison, so it is logged for rejected
			// features as well as matching ones.
			logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

			return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
		}
	}
}
