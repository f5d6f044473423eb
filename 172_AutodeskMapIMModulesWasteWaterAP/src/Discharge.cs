/*
 * Wraps one feature of the WW_DISCHARGE class and exposes its table columns as typed properties.
 * These properties read and write the underlying feature's attributes directly, so the object
 * holds no copy of the values. Text columns read back as an empty string instead of DB null, and
 * nullable number, date and flag columns map an unset value to null. Related rows are reached in
 * two ways: child tables through collections that are loaded once and cached in fields, and parent
 * rows through FID columns that are looked up again on every read. Two checks, one overriding the
 * base and one static, accept a feature only when its class name matches WW_DISCHARGE exactly.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

/// <summary>
/// Typed view over a discharge node. The UtilityPoint passed to the constructor goes to
/// NodeFeature, and every property below works through base.Feature and Connection from that base.
/// The class keeps no attribute values of its own, only cached child collections.
/// </summary>
[FeatureItem(FEATURE_CLASS_NAME)]
public class Discharge : NodeFeature
{
	/// <summary>
	/// Class name used by the FeatureItem attribute above. The properties and both validity checks
	/// repeat the literal "WW_DISCHARGE" instead of this constant, so a change here must also be
	/// made in those places.
	/// </summary>
	public const string FEATURE_CLASS_NAME="WW_DISCHARGE";

	/// <summary>
	/// Column name constants for the properties below. Each property passes its own string literal
	/// to Attributes.Get rather than one of these constants, so editing a constant does not change
	/// the column that a property reads.
	/// </summary>
	public const string ATTRIBUTE_ADDRESSOFMANUFACTURER="ADDRESSOFMANUFACTURER";

	public const string ATTRIBUTE_BOTTOM_ELEVATION="BOTTOM_ELEVATION";

	public const string ATTRIBUTE_DATE_CREATION="DATE_CREATION";

	public const string ATTRIBUTE_FID_CONCESSIONAIRE="FID_CONCESSIONAIRE";

	public const string ATTRIBUTE_FID_ENV_PARAMETERS="FID_ENV_PARAMETERS";

	public const string ATTRIBUTE_FID_INSTALLER="FID_INSTALLER";

	public const string ATTRIBUTE_FID_LOCATION="FID_LOCATION";

	public const string ATTRIBUTE_FID_MAINTENANCE="FID_MAINTENANCE";

	public const string ATTRIBUTE_FID_OPERATOR="FID_OPERATOR";

	public const string ATTRIBUTE_FID_OWNER="FID_OWNER";

	public const string ATTRIBUTE_ID_DISCHARGE_CREST="ID_DISCHARGE_CREST";

	public const string ATTRIBUTE_ID_DISCHARGE_FUNCTION="ID_DISCHARGE_FUNCTION";

	public const string ATTRIBUTE_ID_DISCHARGE_TYPE="ID_DISCHARGE_TYPE";

	public const string ATTRIBUTE_ID_DISPOSITION_STATE="ID_DISPOSITION_STATE";

	public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION="ID_HYDRAULIC_FUNCTION";

	public const string ATTRIBUTE_ID_OWNERSHIP="ID_OWNERSHIP";

	public const string ATTRIBUTE_IS_HANDOVER="IS_HANDOVER";

	public const string ATTRIBUTE_LENGTH_THRESHOLD="LENGTH_THRESHOLD";

	public const string ATTRIBUTE_LISA_GUID="LISA_GUID";

	public const string ATTRIBUTE_MANUFACTURER_TYPE="MANUFACTURER_TYPE";

	public const string ATTRIBUTE_MAX_THRESHOLD_ELEVATION="MAX_THRESHOLD_ELEVATION";

	public const string ATTRIBUTE_MIN_THRESHOLD_ELEVATION="MIN_THRESHOLD_ELEVATION";

	public const string ATTRIBUTE_MOVING_SPEED="MOVING_SPEED";

	public const string ATTRIBUTE_NAME_NUMBER="NAME_NUMBER";

	public const string ATTRIBUTE_NAME_NUMBER_1="NAME_NUMBER_1";

	public const string ATTRIBUTE_NARRATIVE="NARRATIVE";

	public const string ATTRIBUTE_SEQUENCEID="SEQUENCEID";

	public const string ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER="UFIS_CONSTRUCTIONNUMBER";

	public const string ATTRIBUTE_USER_FLAG="USER_FLAG";

	public const string ATTRIBUTE_WIDTH_OPENING="WIDTH_OPENING";

	/// <summary>
	/// Shared by all instances; only IsValidFeature writes to it, at debug level.
	/// </summary>
	private static readonly ILog logger=LogManager.GetLogger(typeof(Discharge));

	/// <summary>
	/// Cache for Covers1. Null means not yet loaded; the getter fills it on first read. Nothing in
	/// this class sets it back to null, so later reads return the same collection instance.
	/// </summary>
	[ClearFeatureCacheField]
	private FeatureItemCollection<Cover> collectionCovers1;

	/// <summary>
	/// Kept apart from the Covers1 cache even though both hold Cover rows from WW_COVER; the two
	/// differ only in the foreign key column that the getter queries.
	/// </summary>
	[ClearFeatureCacheField]
	private FeatureItemCollection<Cover> collectionCovers2;

	/// <summary>
	/// The remaining cache fields follow the same rule: each is filled once by its property's
	/// getter and reused after that.
	/// </summary>
	[ClearFeatureCacheField]
	private FeatureItemCollection<DischargeComputation> collectionDischargeComputations;

	[ClearFeatureCacheField]
	private FeatureItemCollection<HydDischarge> collectionHydDischarges;

	[ClearFeatureCacheField]
	private FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;

	[ClearFeatureCacheField]
	private FeatureItemCollection<HydStorageSite> collectionHydStorageSites;

	[ClearFeatureCacheField]
	private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

	[ClearFeatureCacheField]
	private FeatureItemCollection<Maintenance> collectionMaintenances;

	[ClearFeatureCacheField]
	private FeatureItemCollection<Marker> collectionMarkers;

	[ClearFeatureCacheField]
	private FeatureItemCollection<WWSiteObservation> collectionSiteObservations;

	[ClearFeatureCacheField]
	private FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations;

	[ClearFeatureCacheField]
	private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;

	/// <summary>
	/// Marked obsolete with error set to true, so any code that still names this property fails to
	/// compile. It only forwards to SequenceID, so both names read and write the same SEQUENCEID
	/// column.
	/// </summary>
	[Obsolete("Use SequenceID instead", true)]
	[CLSCompliant(false)]
	public long? Sequenceid
	{
		get
		{
			return SequenceID;
		}
		set
		{
			SequenceID = value;
		}
	}

	/// <summary>
	/// Every string property here follows this text pattern. The getter returns string.Empty when
	/// the column is DB null, and ValueString otherwise. The setter stores string.Empty for both
	/// null and "", so it never writes DB null. Assigning null and then reading back gives "", not
	/// null.
	/// </summary>
	[CanBeNull]
	[FeatureAttribute("ADDRESSOFMANUFACTURER")]
	[AttributeValidationRule("WW_DISCHARGE", "ADDRESSOFMANUFACTURER")]
	public string AddressOfManufacturer
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("ADDRESSOFMANUFACTURER");
			// Checked before ValueString is touched, so a DB null column always yields
			// string.Empty from this getter.
			if (attribute.IsDBNull)
			{
				return string.Empty;
			}
			return attribute.ValueString;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("ADDRESSOFMANUFACTURER");
			// Null and "" both take the else branch and store the same value, string.Empty, so the
			// two cannot be told apart afterwards.
			if (!string.IsNullOrEmpty(value))
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=string.Empty;
			}
		}
	}

	/// <summary>
	/// Every double?, long?, bool? and DateTime? property here follows this nullable pattern. The
	/// getter returns the framework's nullable accessor as is, with no conversion or range check.
	/// The setter writes the value when HasValue is true and an explicit null otherwise. For
	/// example, BottomElevation = 12.5 stores 12.5, and BottomElevation = null clears the column.
	/// </summary>
	[FeatureAttribute("BOTTOM_ELEVATION")]
	[AttributeValidationRule("WW_DISCHARGE", "BOTTOM_ELEVATION")]
	public double? BottomElevation
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("BOTTOM_ELEVATION");
			return attribute.ValueNullableDouble;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("BOTTOM_ELEVATION");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	/// <summary>
	/// Same nullable pattern applied to a DateTime; this class does no time zone or range
	/// conversion.
	/// </summary>
	[FeatureAttribute("DATE_CREATION")]
	[AttributeValidationRule("WW_DISCHARGE", "DATE_CREATION")]
	public DateTime? DateCreation
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("DATE_CREATION");
			return attribute.ValueNullableDateTime;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("DATE_CREATION");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	/// <summary>
	/// Holds the FID of a WW_CONTACT row, which ConcessionaireContact resolves. That lookup is not
	/// cached, so a new value set here is seen on the next read of ConcessionaireContact. Nothing
	/// here checks that the FID exists.
	/// </summary>
	[FeatureAttribute("FID_CONCESSIONAIRE")]
	[AttributeValidationRule("WW_DISCHARGE", "FID_CONCESSIONAIRE")]
	public long? ConcessionaireFID
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("FID_CONCESSIONAIRE");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("FID_CONCESSIONAIRE");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	/// <summary>
	/// FID of a WW_ENV_PARAMETERS row, resolved by the EnvParameters property on each read.
	/// </summary>
	[FeatureAttribute("FID_ENV_PARAMETERS")]
	[AttributeValidationRule("WW_DISCHARGE", "FID_ENV_PARAMETERS")]
	public long? EnvParametersFID
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("FID_ENV_PARAMETERS");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("FID_ENV_PARAMETERS");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[FeatureAttribute("FID_INSTALLER")]
	[AttributeValidationRule("WW_DISCHARGE", "FID_INSTALLER")]
	public long? InstallerFID
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("FID_INSTALLER");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("FID_INSTALLER");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[FeatureAttribute("FID_LOCATION")]
	[AttributeValidationRule("WW_DISCHARGE", "FID_LOCATION")]
	public long? LocationFID
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("FID_LOCATION");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("FID_LOCATION");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	/// <summary>
	/// Points to a WW_CONTACT row (see MaintenanceContact), not to WW_MAINTENANCE. The Maintenances
	/// collection is a separate child relation keyed on FID_FEATURE.
	/// </summary>
	[FeatureAttribute("FID_MAINTENANCE")]
	[AttributeValidationRule("WW_DISCHARGE", "FID_MAINTENANCE")]
	public long? MaintenanceFID
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("FID_MAINTENANCE");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("FID_MAINTENANCE");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[FeatureAttribute("FID_OPERATOR")]
	[AttributeValidationRule("WW_DISCHARGE", "FID_OPERATOR")]
	public long? OperatorFID
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("FID_OPERATOR");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("FID_OPERATOR");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[FeatureAttribute("FID_OWNER")]
	[AttributeValidationRule("WW_DISCHARGE", "FID_OWNER")]
	public long? OwnerFID
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("FID_OWNER");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("FID_OWNER");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	/// <summary>
	/// The ID_ columns are stored and returned as raw long values; this class does no lookup or
	/// range check on them.
	/// </summary>
	[FeatureAttribute("ID_DISCHARGE_CREST")]
	[AttributeValidationRule("WW_DISCHARGE", "ID_DISCHARGE_CREST")]
	public long? DischargeCrestID
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("ID_DISCHARGE_CREST");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("ID_DISCHARGE_CREST");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[FeatureAttribute("ID_DISCHARGE_FUNCTION")]
	[AttributeValidationRule("WW_DISCHARGE", "ID_DISCHARGE_FUNCTION")]
	public long? DischargeFunctionID
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("ID_DISCHARGE_FUNCTION");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("ID_DISCHARGE_FUNCTION");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[FeatureAttribute("ID_DISCHARGE_TYPE")]
	[AttributeValidationRule("WW_DISCHARGE", "ID_DISCHARGE_TYPE")]
	public long? DischargeTypeID
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("ID_DISCHARGE_TYPE");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("ID_DISCHARGE_TYPE");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[FeatureAttribute("ID_DISPOSITION_STATE")]
	[AttributeValidationRule("WW_DISCHARGE", "ID_DISPOSITION_STATE")]
	public long? DispositionStateID
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("ID_DISPOSITION_STATE");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("ID_DISPOSITION_STATE");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[FeatureAttribute("ID_HYDRAULIC_FUNCTION")]
	[AttributeValidationRule("WW_DISCHARGE", "ID_HYDRAULIC_FUNCTION")]
	public long? HydraulicFunctionID
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("ID_HYDRAULIC_FUNCTION");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("ID_HYDRAULIC_FUNCTION");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[FeatureAttribute("ID_OWNERSHIP")]
	[AttributeValidationRule("WW_DISCHARGE", "ID_OWNERSHIP")]
	public long? OwnershipID
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("ID_OWNERSHIP");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("ID_OWNERSHIP");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	/// <summary>
	/// Nullable flag with three states: true, false and null. The setter writes null as an explicit
	/// null.
	/// </summary>
	[FeatureAttribute("IS_HANDOVER")]
	[AttributeValidationRule("WW_DISCHARGE", "IS_HANDOVER")]
	public bool? IsHandover
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("IS_HANDOVER");
			return attribute.ValueNullableBool;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("IS_HANDOVER");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[FeatureAttribute("LENGTH_THRESHOLD")]
	[AttributeValidationRule("WW_DISCHARGE", "LENGTH_THRESHOLD")]
	public double? LengthThreshold
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("LENGTH_THRESHOLD");
			return attribute.ValueNullableDouble;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("LENGTH_THRESHOLD");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	/// <summary>
	/// Held as a plain string, not a Guid. Neither accessor parses it or checks its format, and the
	/// empty-string rule of the text pattern applies.
	/// </summary>
	[CanBeNull]
	[FeatureAttribute("LISA_GUID")]
	[AttributeValidationRule("WW_DISCHARGE", "LISA_GUID")]
	public string LisaGuid
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("LISA_GUID");
			if (attribute.IsDBNull)
			{
				return string.Empty;
			}
			return attribute.ValueString;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("LISA_GUID");
			if (!string.IsNullOrEmpty(value))
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=string.Empty;
			}
		}
	}

	[CanBeNull]
	[FeatureAttribute("MANUFACTURER_TYPE")]
	[AttributeValidationRule("WW_DISCHARGE", "MANUFACTURER_TYPE")]
	public string ManufacturerType
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("MANUFACTURER_TYPE");
			if (attribute.IsDBNull)
			{
				return string.Empty;
			}
			return attribute.ValueString;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("MANUFACTURER_TYPE");
			if (!string.IsNullOrEmpty(value))
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=string.Empty;
			}
		}
	}

	/// <summary>
	/// The max and min threshold elevations are set independently. Neither setter compares them, so
	/// a min greater than the max is not rejected here.
	/// </summary>
	[FeatureAttribute("MAX_THRESHOLD_ELEVATION")]
	[AttributeValidationRule("WW_DISCHARGE", "MAX_THRESHOLD_ELEVATION")]
	public double? MaxThresholdElevation
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("MAX_THRESHOLD_ELEVATION");
			return attribute.ValueNullableDouble;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("MAX_THRESHOLD_ELEVATION");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[FeatureAttribute("MIN_THRESHOLD_ELEVATION")]
	[AttributeValidationRule("WW_DISCHARGE", "MIN_THRESHOLD_ELEVATION")]
	public double? MinThresholdElevation
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("MIN_THRESHOLD_ELEVATION");
			return attribute.ValueNullableDouble;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("MIN_THRESHOLD_ELEVATION");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[FeatureAttribute("MOVING_SPEED")]
	[AttributeValidationRule("WW_DISCHARGE", "MOVING_SPEED")]
	public double? MovingSpeed
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("MOVING_SPEED");
			return attribute.ValueNullableDouble;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("MOVING_SPEED");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[CanBeNull]
	[FeatureAttribute("NAME_NUMBER")]
	[AttributeValidationRule("WW_DISCHARGE", "NAME_NUMBER")]
	public string NameNumber
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("NAME_NUMBER");
			if (attribute.IsDBNull)
			{
				return string.Empty;
			}
			return attribute.ValueString;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("NAME_NUMBER");
			if (!string.IsNullOrEmpty(value))
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=string.Empty;
			}
		}
	}

	[CanBeNull]
	[FeatureAttribute("NAME_NUMBER_1")]
	[AttributeValidationRule("WW_DISCHARGE", "NAME_NUMBER_1")]
	public string NameNumber1
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("NAME_NUMBER_1");
			if (attribute.IsDBNull)
			{
				return string.Empty;
			}
			return attribute.ValueString;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("NAME_NUMBER_1");
			if (!string.IsNullOrEmpty(value))
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=string.Empty;
			}
		}
	}

	[CanBeNull]
	[FeatureAttribute("NARRATIVE")]
	[AttributeValidationRule("WW_DISCHARGE", "NARRATIVE")]
	public string Narrative
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("NARRATIVE");
			if (attribute.IsDBNull)
			{
				return string.Empty;
			}
			return attribute.ValueString;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("NARRATIVE");
			if (!string.IsNullOrEmpty(value))
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=string.Empty;
			}
		}
	}

	/// <summary>
	/// Also read and written through the obsolete Sequenceid property, which forwards here.
	/// </summary>
	[FeatureAttribute("SEQUENCEID")]
	[AttributeValidationRule("WW_DISCHARGE", "SEQUENCEID")]
	public long? SequenceID
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("SEQUENCEID");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("SEQUENCEID");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[FeatureAttribute("UFIS_CONSTRUCTIONNUMBER")]
	[AttributeValidationRule("WW_DISCHARGE", "UFIS_CONSTRUCTIONNUMBER")]
	public long? UfisConstructionNumber
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("UFIS_CONSTRUCTIONNUMBER");
			return attribute.ValueNullableLong;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("UFIS_CONSTRUCTIONNUMBER");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	[CanBeNull]
	[FeatureAttribute("USER_FLAG")]
	[AttributeValidationRule("WW_DISCHARGE", "USER_FLAG")]
	public string UserFlag
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("USER_FLAG");
			if (attribute.IsDBNull)
			{
				return string.Empty;
			}
			return attribute.ValueString;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("USER_FLAG");
			if (!string.IsNullOrEmpty(value))
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=string.Empty;
			}
		}
	}

	[FeatureAttribute("WIDTH_OPENING")]
	[AttributeValidationRule("WW_DISCHARGE", "WIDTH_OPENING")]
	public double? WidthOpening
	{
		get
		{
			Attribute attribute=base.Feature.Attributes.Get("WIDTH_OPENING");
			return attribute.ValueNullableDouble;
		}
		set
		{
			Attribute attribute=base.Feature.Attributes.Get("WIDTH_OPENING");
			if (value.HasValue)
			{
				attribute.Value=value;
			}
			else
			{
				attribute.Value=null;
			}
		}
	}

	/// <summary>
	/// Every collection property follows this lazy child pattern. On first read in memory mode, the
	/// getter creates a new, empty collection bound to Connection and loads nothing. Otherwise
	/// FeatureItem.Get loads the WW_COVER rows whose FID_FEATURE_1 equals this feature's FID. The
	/// result is cached, so later reads return that same instance even if IsMemoryMode or the table
	/// rows change afterwards.
	/// </summary>
	[NotNull]
	[ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
	public FeatureItemCollection<Cover> Covers1
	{
		get
		{
			if (collectionCovers1==null)
			{
				if (IsMemoryMode)
				{
					// In memory mode nothing is read from the database, so the collection starts
					// empty.
					collectionCovers1=new FeatureItemCollection<Cover>(Connection);
				}
				else
				{
					// The query key is FID_FEATURE_1; Covers2 uses FID_FEATURE_2.
					collectionCovers1=FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_1", FID);
				}
			}
			return collectionCovers1;
		}
	}

	/// <summary>
	/// Same as Covers1 but keyed on FID_FEATURE_2. A cover whose two columns both hold this FID
	/// appears in both collections, each from its own load.
	/// </summary>
	[NotNull]
	[ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
	public FeatureItemCollection<Cover> Covers2
	{
		get
		{
			if (collectionCovers2==null)
			{
				if (IsMemoryMode)
				{
					collectionCovers2=new FeatureItemCollection<Cover>(Connection);
				}
				else
				{
					collectionCovers2=FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_2", FID);
				}
			}
			return collectionCovers2;
		}
	}

	/// <summary>
	/// Every single-parent property follows this lookup pattern, and nothing is cached. Each read
	/// returns null when the FID is unset; otherwise it calls FeatureItem.Get with the current
	/// value. For example, with ConcessionaireFID at 42, each read calls
	/// FeatureItem.Get&lt;Contact&gt;(Connection, "WW_CONTACT", 42), so two reads make two calls.
	/// </summary>
	[CanBeNull]
	[ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
	public Contact ConcessionaireContact
	{
		get
		{
			// ConcessionaireFID is a property, so this check and the .Value below each read the
			// attribute again.
			if (!ConcessionaireFID.HasValue)
			{
				return null;
			}
			return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value);
		}
	}

	[CanBeNull]
	[ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
	public EnvParameters EnvParameters
	{
		get
		{
			if (!EnvParametersFID.HasValue)
			{
				return null;
			}
			return FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value);
		}
	}

	/// <summary>
	/// The installer, maintenance, operator, owner and concessionaire contacts all come from
	/// WW_CONTACT. They differ only in which FID column supplies the key.
	/// </summary>
	[CanBeNull]
	[ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
	public Contact InstallerContact
	{
		get
		{
			if (!InstallerFID.HasValue)
			{
				return null;
			}
			return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value);
		}
	}

	[CanBeNull]
	[ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
	public Location Location
	{
		get
		{
			if (!LocationFID.HasValue)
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
			if (!MaintenanceFID.HasValue)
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
			if (!OperatorFID.HasValue)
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
			if (!OwnerFID.HasValue)
			{
				return null;
			}
			return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value);
		}
	}

	/// <summary>
	/// Keyed on FID_DISCHARGE, as HydDischarges is, while most other child collections here use
	/// FID_FEATURE.
	/// </summary>
	[NotNull]
	[ChildRelation("WW_DISCHARGE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
	public FeatureItemCollection<DischargeComputation> DischargeComputations
	{
		get
		{
			if (collectionDischargeComputations==null)
			{
				if (IsMemoryMode)
				{
					collectionDischargeComputations=new FeatureItemCollection<DischargeComputation>(Connection);
				}
				else
				{
					collectionDischargeComputations=FeatureItem.Get<DischargeComputation, FeatureItemCollection<DischargeComputation>>(Connection, "WW_DISCHARGE_COMPUTATION", "FID_DISCHARGE", FID);
				}
			}
			return collectionDischargeComputations;
		}
	}

	[NotNull]
	[ChildRelation("WW_HYD_DISCHARGE", "FID", "FID", RelationType.OneToMany)]
	public FeatureItemCollection<HydDischarge> HydDischarges
	{
		get
		{
			if (collectionHydDischarges==null)
			{
				if (IsMemoryMode)
				{
					collectionHydDischarges=new FeatureItemCollection<HydDischarge>(Connection);
				}
				else
				{
					// Same FID_DISCHARGE key as DischargeComputations, but read from the
					// WW_HYD_DISCHARGE table.
					collectionHydDischarges=FeatureItem.Get<HydDischarge, FeatureItemCollection<HydDischarge>>(Connection, "WW_HYD_DISCHARGE", "FID_DISCHARGE", FID);
				}
			}
			return collectionHydDischarges;
		}
	}

	[NotNull]
	[ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
	public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
	{
		get
		{
			if (collectionHydFreeOutfalls==null)
			{
				if (IsMemoryMode)
				{
					collectionHydFreeOutfalls=new FeatureItemCollection<HydFreeOutfall>(Connection);
				}
				else
				{
					collectionHydFreeOutfalls=FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", FID);
				}
			}
			return collectionHydFreeOutfalls;
		}
	}

	[NotNull]
	[ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
	public FeatureItemCollection<HydStorageSite> HydStorageSites
	{
		get
		{
			if (collectionHydStorageSites==null)
			{
				if (IsMemoryMode)
				{
					collectionHydStorageSites=new FeatureItemCollection<HydStorageSite>(Connection);
				}
				else
				{
					collectionHydStorageSites=FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", FID);
				}
			}
			return collectionHydStorageSites;
		}
	}

	[NotNull]
	[ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
	public FeatureItemCollection<ImportedFeature> ImportedFeatures
	{
		get
		{
			if (collectionImportedFeatures==null)
			{
				if (IsMemoryMode)
				{
					collectionImportedFeatures=new FeatureItemCollection<ImportedFeature>(Connection);
				}
				else
				{
					collectionImportedFeatures=FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
				}
			}
			return collectionImportedFeatures;
		}
	}

	[NotNull]
	[ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
	public FeatureItemCollection<Maintenance> Maintenances
	{
		get
		{
			if (collectionMaintenances==null)
			{
				if (IsMemoryMode)
				{
					collectionMaintenances=new FeatureItemCollection<Maintenance>(Connection);
				}
				else
				{
					collectionMaintenances=FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
				}
			}
			return collectionMaintenances;
		}
	}

	[NotNull]
	[ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
	public FeatureItemCollection<Marker> Markers
	{
		get
		{
			if (collectionMarkers==null)
			{
				if (IsMemoryMode)
				{
					collectionMarkers=new FeatureItemCollection<Marker>(Connection);
				}
				else
				{
					collectionMarkers=FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
				}
			}
			return collectionMarkers;
		}
	}

	/// <summary>
	/// The table is WW_SITE_OBSERVE while the item type is WWSiteObservation. The table name passed
	/// to FeatureItem.Get selects the rows.
	/// </summary>
	[NotNull]
	[ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
	public FeatureItemCollection<WWSiteObservation> SiteObservations
	{
		get
		{
			if (collectionSiteObservations==null)
			{
				if (IsMemoryMode)
				{
					collectionSiteObservations=new FeatureItemCollection<WWSiteObservation>(Connection);
				}
				else
				{
					collectionSiteObservations=FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(Connection, "WW_SITE_OBSERVE", "FID_FEATURE", FID);
				}
			}
			return collectionSiteObservations;
		}
	}

	[NotNull]
	[ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
	public FeatureItemCollection<StorSiteComputation> StorSiteComputations
	{
		get
		{
			if (collectionStorSiteComputations==null)
			{
				if (IsMemoryMode)
				{
					collectionStorSiteComputations=new FeatureItemCollection<StorSiteComputation>(Connection);
				}
				else
				{
					collectionStorSiteComputations=FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(Connection, "WW_STOR_SITE_COMPUTATION", "FID_FEATURE", FID);
				}
			}
			return collectionStorSiteComputations;
		}
	}

	/// <summary>
	/// Keyed on FID_END_POINT_ATTR. Every other collection here uses a key starting with
	/// FID_FEATURE or FID_DISCHARGE.
	/// </summary>
	[NotNull]
	[ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
	public FeatureItemCollection<SubDrainArea> SubDrainAreas
	{
		get
		{
			if (collectionSubDrainAreas==null)
			{
				if (IsMemoryMode)
				{
					collectionSubDrainAreas=new FeatureItemCollection<SubDrainArea>(Connection);
				}
				else
				{
					collectionSubDrainAreas=FeatureItem.Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", FID);
				}
			}
			return collectionSubDrainAreas;
		}
	}

	/// <summary>
	/// Wraps an existing UtilityPoint and hands it straight to NodeFeature. The parameter is marked
	/// NotNull, and nothing here checks it before passing it on.
	/// </summary>
	public Discharge([NotNull] UtilityPoint utilityPoint)
		: base(utilityPoint)
	{
	}

	/// <summary>
	/// Override of the NodeFeature class check. The ordinal comparison is case sensitive:
	/// "WW_DISCHARGE" passes, while "ww_discharge" or "WW_DISCHARGE " with a trailing space fails.
	/// </summary>
	protected override bool IsValidFeatureClass(FeatureClass featureClass)
	{
		return string.Equals("WW_DISCHARGE", featureClass.Name, StringComparison.Ordinal);
	}

	/// <summary>
	/// Static form of the class check, for use on a raw Feature before it is wrapped. Unlike the
	/// override, it accepts a null argument.
	/// </summary>
	public static bool IsValidFeature(Feature feature)
	{
		if (feature==null)
		{
			// A null argument yields false with a debug message rather than an exception.
			logger.Debug("argument is null");
			return false;
		}
		// Logs the FID and the FeatureClass object, as formatted by DebugFormat, before the name
		// comparison.
		logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
		// Uses the same ordinal, case-sensitive test as IsValidFeatureClass, so the two checks
		// agree for any feature whose class name can be read.
		return string.Equals("WW_DISCHARGE", feature.FeatureClass.Name, StringComparison.Ordinal);
	}
}
