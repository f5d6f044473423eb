/*
 * Wraps one utility point as a typed record of the WW_GREASE_TRAP feature class, with one property
 * per stored column that reads and writes through Feature.Attributes. Numeric, date and FID
 * properties convert between nullable values and the stored attribute. String properties map a
 * database null to an empty string. FID values drive the parent properties, which fetch the
 * related record on every read and return null when the FID is unset. Child collections are filled
 * on first access and cached in private fields. A static check and an instance override both
 * compare feature class names ordinally against FEATURE_CLASS_NAME.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using FeatureClass = Autodesk.Map.IM.Data.FeatureClass;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
	/// <summary>
	/// Binds the class to the WW_GREASE_TRAP feature class. FEATURE_CLASS_NAME holds the same text
	/// and is what both validation checks compare against, so the two must change together.
	/// </summary>
	[FeatureItemAttribute("WW_GREASE_TRAP")]
	public class GreaseTrap : NodeFeature
	{
		
		/// <summary>
		/// Shared by all instances. Only IsValidFeature writes to it, and only at debug level.
		/// </summary>
		private static readonly ILog logger = LogManager.GetLogger(typeof(GreaseTrap));
		
		/// <summary>
		/// Passes the point straight to NodeFeature and does nothing else. The Feature that every
		/// property below reads through comes from that base, and nothing is loaded or checked
		/// here.
		/// </summary>
		public GreaseTrap([NotNull] UtilityPoint utilityPoint) : base(utilityPoint)
		{
		}

		/// <summary>
		/// Compared ordinally and case-sensitively in IsValidFeatureClass and IsValidFeature, so a
		/// class named ww_grease_trap would not pass either check.
		/// </summary>
		public const string FEATURE_CLASS_NAME = "WW_GREASE_TRAP";

		/// <summary>
		/// Column names for the attributes. Each property uses its constant three times: in
		/// FeatureAttribute, in AttributeValidationRule and in the Attributes.Get lookup. Changing
		/// a value therefore moves all three to another column together.
		/// </summary>
		public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
			
		public const string ATTRIBUTE_CAPACITY = "CAPACITY";
			
		public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
			
		public const string ATTRIBUTE_DEPTH = "DEPTH";
			
		public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
			
		public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
			
		public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
			
		public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
			
		public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";
			
		public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
			
		public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";
			
		public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";
			
		public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";
			
		public const string ATTRIBUTE_FID_SITE = "FID_SITE";
			
		public const string ATTRIBUTE_FLOW_RATE = "FLOW_RATE";
			
		public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
			
		public const string ATTRIBUTE_ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
			
		public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
			
		public const string ATTRIBUTE_ID_STRUCT_CONDITION = "ID_STRUCT_CONDITION";
			
		public const string ATTRIBUTE_INPUT_ELEVATION = "INPUT_ELEVATION";
			
		public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
			
		public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";
			
		public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
			
		public const string ATTRIBUTE_NOMINAL_SIZE = "NOMINAL_SIZE";
			
		public const string ATTRIBUTE_OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";
			
		public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";
		
		/// <summary>
		/// Nullable double pattern shared by every numeric property below. The getter returns
		/// ValueNullableDouble, and the setter writes either the unwrapped number or null.
		/// Assigning null clears the column rather than writing zero: setting 12.5 stores 12.5,
		/// while setting null and reading back gives null, not 0.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BOTTOM_ELEVATION)]
		public double? BottomElevation
		{
			get
			{
				// The attribute is looked up by name on every get and set; this object caches none
				// of the scalar values.
				var attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
				return attribute.ValueNullableDouble;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
				// The null branch is the only way to empty the column. Any number, including 0,
				// takes the first branch and is stored as a plain double.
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
		
		[FeatureAttribute(ATTRIBUTE_CAPACITY)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CAPACITY)]
		public double? Capacity
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
				return attribute.ValueNullableDouble;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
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
		/// Same pattern for dates: ValueNullableDateTime on read, and the DateTime or null on
		/// write.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
		public DateTime? DateCreation
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
				return attribute.ValueNullableDateTime;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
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
		
		[FeatureAttribute(ATTRIBUTE_DEPTH)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DEPTH)]
		public double? Depth
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
				return attribute.ValueNullableDouble;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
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
		
		[FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
		public double? Dimension1
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
				return attribute.ValueNullableDouble;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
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
		
		[FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
		public double? Dimension2
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
				return attribute.ValueNullableDouble;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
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
		/// FID properties follow the same nullable pattern with long values. ConcessionaireContact,
		/// EnvParameters, InstallerContact, Location, MaintenanceContact, OperatorContact,
		/// OwnerContact and Site read these values to find their related record. Assigning one of
		/// them changes what the matching lookup returns on its next read.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
		public long? ConcessionaireFID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
				return attribute.ValueNullableLong;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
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
		
		[FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_ENV_PARAMETERS)]
		public long? EnvParametersFID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
				return attribute.ValueNullableLong;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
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
		
		[FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
		public long? InstallerFID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
				return attribute.ValueNullableLong;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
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
		
		[FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
		public long? LocationFID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
				return attribute.ValueNullableLong;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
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
		
		[FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
		public long? MaintenanceFID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
				return attribute.ValueNullableLong;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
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
		
		[FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
		public long? OperatorFID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
				return attribute.ValueNullableLong;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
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
		
		[FeatureAttribute(ATTRIBUTE_FID_OWNER)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
		public long? OwnerFID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
				return attribute.ValueNullableLong;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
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
		
		[FeatureAttribute(ATTRIBUTE_FID_SITE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SITE)]
		public long? SiteFID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
				return attribute.ValueNullableLong;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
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
		
		[FeatureAttribute(ATTRIBUTE_FLOW_RATE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FLOW_RATE)]
		public double? FlowRate
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FLOW_RATE);
				return attribute.ValueNullableDouble;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FLOW_RATE);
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
		/// ID properties hold plain long values with the same null handling. Unlike the FID
		/// properties, none of them is followed to another record by this class.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
		public long? DispositionStateID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
				return attribute.ValueNullableLong;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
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
		
		[FeatureAttribute(ATTRIBUTE_ID_INSTALLATION_TYPE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INSTALLATION_TYPE)]
		public long? InstallationTypeID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
				return attribute.ValueNullableLong;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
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
		
		[FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
		public long? MaterialID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
				return attribute.ValueNullableLong;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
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
		
		[FeatureAttribute(ATTRIBUTE_ID_STRUCT_CONDITION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_STRUCT_CONDITION)]
		public long? StructConditionID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_STRUCT_CONDITION);
				return attribute.ValueNullableLong;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_STRUCT_CONDITION);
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
		
		[FeatureAttribute(ATTRIBUTE_INPUT_ELEVATION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INPUT_ELEVATION)]
		public double? InputElevation
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
				return attribute.ValueNullableDouble;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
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
		/// String pattern used by NameNumber, NameNumber1, Narrative and UserFlag. A database null
		/// reads back as string.Empty, and assigning null or an empty string writes string.Empty.
		/// So null and an empty string behave alike on both sides, and the setter never writes null
		/// to the attribute.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
		[CanBeNull]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
		public string NameNumber
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				// IsDBNull is checked before ValueString so that a missing value comes back as an
				// empty string.
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				// Any non-empty text is stored as given, including text that is only whitespace.
				// Only null and an empty string take the empty-string branch.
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
		/// Same string handling as NameNumber, applied to the NAME_NUMBER_1 column.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
		[CanBeNull]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER_1)]
		public string NameNumber1
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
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
		/// Same string handling as NameNumber; an unset narrative reads as an empty string.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_NARRATIVE)]
		[CanBeNull]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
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
		/// Same nullable double handling as BottomElevation.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_NOMINAL_SIZE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NOMINAL_SIZE)]
		public double? NominalSize
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_NOMINAL_SIZE);
				return attribute.ValueNullableDouble;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_NOMINAL_SIZE);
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
		/// Same nullable double handling as BottomElevation, stored under the OUTPOUT_ELEVATION
		/// column name.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_OUTPOUT_ELEVATION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OUTPOUT_ELEVATION)]
		public double? OutpoutElevation
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
				return attribute.ValueNullableDouble;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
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
		/// Same string handling as NameNumber; an unset flag reads as an empty string.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_USER_FLAG)]
		[CanBeNull]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
		public string UserFlag
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
	        {
				var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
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
		/// Caches for the child collections, all marked with ClearFeatureCacheField. Null means not
		/// yet loaded. Each matching getter fills its field once and returns that same instance on
		/// later reads, so database changes are not seen until the field is null again.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<Cover> collectionCovers1;

		[ClearFeatureCacheField]
		private FeatureItemCollection<Cover> collectionCovers2;

		[ClearFeatureCacheField]
		private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

		[ClearFeatureCacheField]
		private FeatureItemCollection<Maintenance> collectionMaintenances;

		[ClearFeatureCacheField]
		private FeatureItemCollection<Marker> collectionMarkers;

		[ClearFeatureCacheField]
		private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;
		
		/// <summary>
		/// Filled on first access and cached after that. In memory mode the collection starts empty
		/// and is bound to Connection. Otherwise it holds the WW_COVER rows whose FID_FEATURE_1
		/// equals this feature's FID. IsMemoryMode is consulted only on that first access.
		/// </summary>
		[NotNull]
		[ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<Cover> Covers1
		{
			get
			{
				if (collectionCovers1 == null)
				{
					if (IsMemoryMode)
					{
						collectionCovers1 = new FeatureItemCollection<Cover>(Connection);
					}
					else
					{
						collectionCovers1 = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_1", FID);
					}
				}
				return collectionCovers1;
			}
		}
		
		/// <summary>
		/// Also reads WW_COVER, but matches on FID_FEATURE_2, so it is a separate query from
		/// Covers1. A cover that references this trap only in FID_FEATURE_2 appears here and not in
		/// Covers1. One that references it in both columns appears in both collections.
		/// </summary>
		[NotNull]
		[ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<Cover> Covers2
		{
			get
			{
				if (collectionCovers2 == null)
				{
					if (IsMemoryMode)
					{
						collectionCovers2 = new FeatureItemCollection<Cover>(Connection);
					}
					else
					{
						collectionCovers2 = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_2", FID);
					}
				}
				return collectionCovers2;
			}
		}
		
		/// <summary>
		/// Parent lookups are not cached. Each read checks the FID property and, when it is set,
		/// calls FeatureItem.Get for that record again. An unset FID returns null without any
		/// query. Four contact properties read the same WW_CONTACT table, each through its own FID
		/// column.
		/// </summary>
		[CanBeNull]
		[ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
		public Contact ConcessionaireContact
		{
			get
			{
				if (ConcessionaireFID.HasValue == false)
				{
					return null;
				}
				return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value);
			}
		}
		
		/// <summary>
		/// Follows EnvParametersFID into WW_ENV_PARAMETERS and returns null when that FID is unset.
		/// </summary>
		[CanBeNull]
		[ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
		public EnvParameters EnvParameters
		{
			get
			{
				if (EnvParametersFID.HasValue == false)
				{
					return null;
				}
				return FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value);
			}
		}
			
		[CanBeNull]
		[ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
		public Contact InstallerContact
		{
			get
			{
				if (InstallerFID.HasValue == false)
				{
					return null;
				}
				return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value);
			}
		}
			
		/// <summary>
		/// Follows LocationFID into WW_LOCATION and returns null when that FID is unset.
		/// </summary>
		[CanBeNull]
		[ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
		public Location Location
		{
			get
			{
				if (LocationFID.HasValue == false)
				{
					return null;
				}
				return FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value);
			}
		}
			
		[CanBeNull]
		[ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
		public Contact MaintenanceContact
		{
			get
			{
				if (MaintenanceFID.HasValue == false)
				{
					return null;
				}
				return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value);
			}
		}
			
		[CanBeNull]
		[ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
		public Contact OperatorContact
		{
			get
			{
				if (OperatorFID.HasValue == false)
				{
					return null;
				}
				return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value);
			}
		}
			
		[CanBeNull]
		[ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
		public Contact OwnerContact
		{
			get
			{
				if (OwnerFID.HasValue == false)
				{
					return null;
				}
				return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value);
			}
		}
			
		/// <summary>
		/// Overrides the base Site with the WW_SITE record named by SiteFID. Returns null when
		/// SiteFID is unset, and is fetched again on every read.
		/// </summary>
		[CanBeNull]
		[ParentRelation("WW_SITE", "FID", "FID_SITE")]
		public override WWSite Site
		{
			get
			{
				if (SiteFID.HasValue == false)
				{
					return null;
				}
				return FeatureItem.Get<WWSite>(Connection, "WW_SITE", SiteFID.Value);
			}
		}
		
		/// <summary>
		/// Same lazy, cached pattern as Covers1. Outside memory mode it loads the
		/// WW_IMPORTED_FEATURE rows whose FID_FEATURE equals this FID.
		/// </summary>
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
						collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
					}
					else
					{
						collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
					}
				}
				return collectionImportedFeatures;
			}
		}
		
		/// <summary>
		/// Lazy and cached, loading the WW_MAINTENANCE rows by FID_FEATURE. It is unrelated to
		/// MaintenanceContact, which follows MaintenanceFID into WW_CONTACT instead.
		/// </summary>
		[NotNull]
		[ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<Maintenance> Maintenances
		{
			get
			{
				if (collectionMaintenances == null)
				{
					if (IsMemoryMode)
					{
						collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
					}
					else
					{
						collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
					}
				}
				return collectionMaintenances;
			}
		}
		
		/// <summary>
		/// Lazy and cached, loading the WW_MARKER rows whose FID_FEATURE equals this FID.
		/// </summary>
		[NotNull]
		[ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<Marker> Markers
		{
			get
			{
				if (collectionMarkers == null)
				{
					if (IsMemoryMode)
					{
						collectionMarkers = new FeatureItemCollection<Marker>(Connection);
					}
					else
					{
						collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
					}
				}
				return collectionMarkers;
			}
		}
		
		/// <summary>
		/// Lazy and cached. Unlike the other child collections, it matches this FID against
		/// FID_END_POINT_ATTR in WW_SUB_DRAIN_AREA.
		/// </summary>
		[NotNull]
		[ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<SubDrainArea> SubDrainAreas
		{
			get
			{
				if (collectionSubDrainAreas == null)
				{
					if (IsMemoryMode)
					{
						collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
					}
					else
					{
						collectionSubDrainAreas = FeatureItem.Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", FID);
					}
				}
				return collectionSubDrainAreas;
			}
		}

		/// <summary>
		/// Override of the NodeFeature hook. It reads featureClass.Name directly, so the argument
		/// must not be null. The comparison is ordinal, so case matters and culture plays no part.
		/// </summary>
		protected override bool IsValidFeatureClass(FeatureClass featureClass)
		{
			return string.Equals(
				FEATURE_CLASS_NAME,
                featureClass.Name,
                StringComparison.Ordinal);
		}

		/// <summary>
		/// Static check usable on a raw Feature before any GreaseTrap is built around it. A null
		/// feature is logged and yields false. Otherwise it logs the FID and class, then compares
		/// the class name ordinally. feature.FeatureClass is read without a null check, so it must
		/// be set.
		/// </summary>
		public static bool IsValidFeature(Feature feature)
		{
			if (feature == null)
			{
                logger.Debug("argument is null");
				return false;
			}
			// The arguments feature.FID and feature.FeatureClass are evaluated before the call
			// even when debug logging is off, so both are read on every non-null call.
			logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
			return string.Equals(
				FEATURE_CLASS_NAME,
				feature.FeatureClass.Name,
				StringComparison.Ordinal);
		}
	}
}
