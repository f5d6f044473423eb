using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;

using JetBrains.Annotations;

using log4net;

using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
	/// <summary>
	/// Class containing the Schema of Feature: WW_FRENCH_DRAINS
	/// </summary>
	[FeatureItem("WW_FRENCH_DRAINS")]
	public class FrenchDrains : NodeFeature
	{
		/// <summary>
		/// Feature Class Name
		/// </summary>
		public const string FEATURE_CLASS_NAME = "WW_FRENCH_DRAINS";

		#region Attribute Names

		/// <summary>
		/// AddressOfManufacturer attribute.
		/// </summary>
		public const string ATTRIBUTE_ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";

		/// <summary>
		/// BasinArea attribute.
		/// </summary>
		public const string ATTRIBUTE_BASIN_AREA = "BASIN_AREA";

		/// <summary>
		/// BasinAreaPermanent attribute.
		/// </summary>
		public const string ATTRIBUTE_BASIN_AREA_PERMANENT = "BASIN_AREA_PERMANENT";

		/// <summary>
		/// BasinCapacity attribute.
		/// </summary>
		public const string ATTRIBUTE_BASIN_CAPACITY = "BASIN_CAPACITY";

		/// <summary>
		/// BasinDepth attribute.
		/// </summary>
		public const string ATTRIBUTE_BASIN_DEPTH = "BASIN_DEPTH";

		/// <summary>
		/// BasinDimension1 attribute.
		/// </summary>
		public const string ATTRIBUTE_BASIN_DIMENSION_1 = "BASIN_DIMENSION_1";

		/// <summary>
		/// BasinDimension2 attribute.
		/// </summary>
		public const string ATTRIBUTE_BASIN_DIMENSION_2 = "BASIN_DIMENSION_2";

		/// <summary>
		/// BasinHeightPermanent attribute.
		/// </summary>
		public const string ATTRIBUTE_BASIN_HEIGHT_PERMANENT = "BASIN_HEIGHT_PERMANENT";

		/// <summary>
		/// BasinMaxHeight attribute.
		/// </summary>
		public const string ATTRIBUTE_BASIN_MAX_HEIGHT = "BASIN_MAX_HEIGHT";

		/// <summary>
		/// BasinSlope attribute.
		/// </summary>
		public const string ATTRIBUTE_BASIN_SLOPE = "BASIN_SLOPE";

		/// <summary>
		/// BasinSpillover attribute.
		/// </summary>
		public const string ATTRIBUTE_BASIN_SPILLOVER = "BASIN_SPILLOVER";

		/// <summary>
		/// BasinThicknessBaselayer attribute.
		/// </summary>
		public const string ATTRIBUTE_BASIN_THICKNESS_BASELAYER = "BASIN_THICKNESS_BASELAYER";

		/// <summary>
		/// CadastralInfo attribute.
		/// </summary>
		public const string ATTRIBUTE_CADASTRAL_INFO = "CADASTRAL_INFO";

		/// <summary>
		/// DateCommisioning attribute.
		/// </summary>
		public const string ATTRIBUTE_DATE_COMMISIONING = "DATE_COMMISIONING";

		/// <summary>
		/// DateCreation attribute.
		/// </summary>
		public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

		/// <summary>
		/// Dimension1 attribute.
		/// </summary>
		public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";

		/// <summary>
		/// Dimension2 attribute.
		/// </summary>
		public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";

		/// <summary>
		/// DitchCapacity attribute.
		/// </summary>
		public const string ATTRIBUTE_DITCH_CAPACITY = "DITCH_CAPACITY";

		/// <summary>
		/// DitchCapacityCoefficient attribute.
		/// </summary>
		public const string ATTRIBUTE_DITCH_CAPACITY_COEFFICIENT = "DITCH_CAPACITY_COEFFICIENT";

		/// <summary>
		/// DitchDepth attribute.
		/// </summary>
		public const string ATTRIBUTE_DITCH_DEPTH = "DITCH_DEPTH";

		/// <summary>
		/// DitchDimension1 attribute.
		/// </summary>
		public const string ATTRIBUTE_DITCH_DIMENSION_1 = "DITCH_DIMENSION_1";

		/// <summary>
		/// DitchNumberPipes attribute.
		/// </summary>
		public const string ATTRIBUTE_DITCH_NUMBER_PIPES = "DITCH_NUMBER_PIPES";

		/// <summary>
		/// DitchPipeDiameter attribute.
		/// </summary>
		public const string ATTRIBUTE_DITCH_PIPE_DIAMETER = "DITCH_PIPE_DIAMETER";

		/// <summary>
		/// DitchRestrictorDischarge attribute.
		/// </summary>
		public const string ATTRIBUTE_DITCH_RESTRICTOR_DISCHARGE = "DITCH_RESTRICTOR_DISCHARGE";

		/// <summary>
		/// DitchRestrictorManhole attribute.
		/// </summary>
		public const string ATTRIBUTE_DITCH_RESTRICTOR_MANHOLE = "DITCH_RESTRICTOR_MANHOLE";

		/// <summary>
		/// DitchSpillover attribute.
		/// </summary>
		public const string ATTRIBUTE_DITCH_SPILLOVER = "DITCH_SPILLOVER";

		/// <summary>
		/// FID_ENV_PARAMETERS attribute.
		/// </summary>
		public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";

		/// <summary>
		/// FID_LOCATION attribute.
		/// </summary>
		public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";

		/// <summary>
		/// DispositionStateID attribute.
		/// </summary>
		public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

		/// <summary>
		/// DitchFillingMaterialID attribute.
		/// </summary>
		public const string ATTRIBUTE_ID_DITCH_FILLING_MATERIAL = "ID_DITCH_FILLING_MATERIAL";

		/// <summary>
		/// DitchRestrManholeID attribute.
		/// </summary>
		public const string ATTRIBUTE_ID_DITCH_RESTR_MANHOLE = "ID_DITCH_RESTR_MANHOLE";

		/// <summary>
		/// HydraulicFunctionID attribute.
		/// </summary>
		public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";

		/// <summary>
		/// IInfiltrationSystemID attribute.
		/// </summary>
		public const string ATTRIBUTE_ID_INFILTRATION_SYSTEM = "ID_INFILTRATION_SYSTEM";

		/// <summary>
		/// MholeFillingMaterialID attribute.
		/// </summary>
		public const string ATTRIBUTE_ID_MHOLE_FILLING_MATERIAL = "ID_MHOLE_FILLING_MATERIAL";

		/// <summary>
		/// MholeInfTypeID attribute.
		/// </summary>
		public const string ATTRIBUTE_ID_MHOLE_INF_TYPE = "ID_MHOLE_INF_TYPE";

		/// <summary>
		/// PipeMaterialID attribute.
		/// </summary>
		public const string ATTRIBUTE_ID_PIPE_MATERIAL = "ID_PIPE_MATERIAL";

		/// <summary>
		/// SurfaceConnectionID attribute.
		/// </summary>
		public const string ATTRIBUTE_ID_SURFACE_CONNECTION = "ID_SURFACE_CONNECTION";

		/// <summary>
		/// IsBasinSpillover attribute.
		/// </summary>
		public const string ATTRIBUTE_IS_BASIN_SPILLOVER = "IS_BASIN_SPILLOVER";

		/// <summary>
		/// IsDitchSpillover attribute.
		/// </summary>
		public const string ATTRIBUTE_IS_DITCH_SPILLOVER = "IS_DITCH_SPILLOVER";

		/// <summary>
		/// IsHandover attribute.
		/// </summary>
		public const string ATTRIBUTE_IS_HANDOVER = "IS_HANDOVER";

		/// <summary>
		/// IsMholeFilter attribute.
		/// </summary>
		public const string ATTRIBUTE_IS_MHOLE_FILTER = "IS_MHOLE_FILTER";

		/// <summary>
		/// IsMholeSpillover attribute.
		/// </summary>
		public const string ATTRIBUTE_IS_MHOLE_SPILLOVER = "IS_MHOLE_SPILLOVER";

		/// <summary>
		/// IsSurfSpillover attribute.
		/// </summary>
		public const string ATTRIBUTE_IS_SURF_SPILLOVER = "IS_SURF_SPILLOVER";

		/// <summary>
		/// LisaGuid attribute.
		/// </summary>
		public const string ATTRIBUTE_LISA_GUID = "LISA_GUID";

		/// <summary>
		/// ManufacturerType attribute.
		/// </summary>
		public const string ATTRIBUTE_MANUFACTURER_TYPE = "MANUFACTURER_TYPE";

		/// <summary>
		/// MaxInfiltration attribute.
		/// </summary>
		public const string ATTRIBUTE_MAX_INFILTRATION = "MAX_INFILTRATION";

		/// <summary>
		/// MeasurementFrequency attribute.
		/// </summary>
		public const string ATTRIBUTE_MEASUREMENT_FREQUENCY = "MEASUREMENT_FREQUENCY";

		/// <summary>
		/// MholeArea attribute.
		/// </summary>
		public const string ATTRIBUTE_MHOLE_AREA = "MHOLE_AREA";

		/// <summary>
		/// MholeDepth attribute.
		/// </summary>
		public const string ATTRIBUTE_MHOLE_DEPTH = "MHOLE_DEPTH";

		/// <summary>
		/// MholeDimension attribute.
		/// </summary>
		public const string ATTRIBUTE_MHOLE_DIMENSION_2 = "MHOLE_DIMENSION_2";

		/// <summary>
		/// MholeMaxHeight attribute.
		/// </summary>
		public const string ATTRIBUTE_MHOLE_MAX_HEIGHT = "MHOLE_MAX_HEIGHT";

		/// <summary>
		/// MholeRestrictorDischarge attribute.
		/// </summary>
		public const string ATTRIBUTE_MHOLE_RESTRICTOR_DISCHARGE = "MHOLE_RESTRICTOR_DISCHARGE";

		/// <summary>
		/// MholeSpillover attribute.
		/// </summary>
		public const string ATTRIBUTE_MHOLE_SPILLOVER = "MHOLE_SPILLOVER";

		/// <summary>
		/// MholeStorage attribute.
		/// </summary>
		public const string ATTRIBUTE_MHOLE_STORAGE = "MHOLE_STORAGE";

		/// <summary>
		/// NameNumber attribute.
		/// </summary>
		public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

		/// <summary>
		/// NameNumber1 attribute.
		/// </summary>
		public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";

		/// <summary>
		/// Narrative attribute.
		/// </summary>
		public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

		/// <summary>
		/// SequenceID attribute.
		/// </summary>
		public const string ATTRIBUTE_SEQUENCEID = "SEQUENCEID";

		/// <summary>
		/// SurfDimension1 attribute.
		/// </summary>
		public const string ATTRIBUTE_SURF_DIMENSION_1 = "SURF_DIMENSION_1";

		/// <summary>
		/// SurfDimension2 attribute.
		/// </summary>
		public const string ATTRIBUTE_SURF_DIMENSION_2 = "SURF_DIMENSION_2";

		/// <summary>
		/// SurfSpillover attribute.
		/// </summary>
		public const string ATTRIBUTE_SURF_SPILLOVER = "SURF_SPILLOVER";

		/// <summary>
		/// UfisConstructionNumber attribute.
		/// </summary>
		public const string ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";

		#endregion

		/// <summary>
		/// Defines a new instance of the <see cref="FrenchDrains"/> class.
		/// </summary>
		/// <param name="utilityPoint">The <see cref="UtilityPoint"/>-Object which gets wrapped.</param>
		/// <remarks>Use this constructor if you already have a <see cref="UtilityPoint"/> instance
		/// wich can be wrapped into this Feature instance. Otherwise you must use the other constructors to create
		/// a new instance of this class.
		/// </remarks>
		public FrenchDrains([NotNull] UtilityPoint utilityPoint) : base(utilityPoint) { }

		/// <summary>
		/// Override the base class behavior to make sure the feauture is a <see cref="FrenchDrains"/> feature
		/// </summary>
		/// <param name="featureClass">FeatureClass</param>
		/// <returns>whether the feature class is a FrenchDrains feature</returns>
		protected override bool IsValidFeatureClass(FeatureClass featureClass)
		{
			// Only a class named exactly WW_FRENCH_DRAINS passes. The comparison is ordinal, so
			// case and culture matter: a differently cased name is rejected.
			return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
		}

		/// <summary>
		/// Static method to determine whether a <see cref="Feature"/> is a French Drains feature
		/// </summary>
		/// <param name="feature"><see cref="Feature"/></param>
		/// <returns> whether the feature is a FrenchDrains feature</returns>
		public static bool IsValidFeature(Feature feature)
		{
			// A null feature is reported as invalid instead of throwing, so callers can pass the
			// result of a lookup straight in.
			if(feature == null)
			{
				// This is logged at debug level only; a null argument gives no warning in normal
				// logging.
				logger.Debug("argument is null");
				return false;
			}

			// The class name check below uses the same ordinal, case-sensitive rule as
			// IsValidFeatureClass, so both paths accept the same features.
			logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
			return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
		}

		#region Obsolete Properties

		/// <summary>
		/// Attribute SequenceID is obsolte. Use <see cref="SequenceID"/> instead!
		/// </summary>
		/// <seealso cref="SequenceID"/>
		[Obsolete("Use SequenceID instead", true)]
		[CLSCompliant(false)]
		public long? Sequenceid
		{
			get
			{
				// This property is marked obsolete with error set to true, so any code that names
				// it fails to compile. It only forwards to SequenceID and holds no state of its
				// own.
				return SequenceID;
			}
			set
			{
				// Writing here is exactly the same as writing SequenceID, including the rule that
				// null clears the stored value.
				SequenceID = value;
			}
		}

		/// <summary>
		/// Attribute DitchDimension is obsolte. Use <see cref="DitchDimension1"/> instead!
		/// </summary>
		/// <seealso cref="DitchDimension1"/>
		[Obsolete("Use DitchDimension1 instead", true)]
		[CLSCompliant(false)]
		public double? DitchDimension
		{
			get
			{
				// This forwards to DitchDimension1. The obsolete attribute with error set to true
				// makes any use of this name a compile error.
				return DitchDimension1;
			}
			set
			{
				// Null passes through to DitchDimension1 and clears the stored value.
				DitchDimension1 = value;
			}
		}

		/// <summary>
		/// Attribute MholeDimension is obsolte. Use <see cref="ManholeDimension2"/> instead!
		/// </summary>
		/// <seealso cref="ManholeDimension2"/>
		[Obsolete("Use ManholeDimension2 instead", true)]
		[CLSCompliant(false)]
		public double? MholeDimension
		{
			get
			{
				// The old name MholeDimension maps to ManholeDimension2, which reads the
				// MHOLE_DIMENSION_2 column. There is no dimension 1 counterpart for the manhole.
				return ManholeDimension2;
			}
			set
			{
				// Null passes through to ManholeDimension2 and clears the stored value.
				ManholeDimension2 = value;
			}
		}
		#endregion

		#region Attributes
		/// <summary>
		/// Gets or sets the value of the attribute <c>ADDRESSOFMANUFACTURER</c>
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_ADDRESSOFMANUFACTURER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "ADDRESSOFMANUFACTURER")]
		public string AddressOfManufacturer
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);
				// A database null is returned as an empty string, so callers never get null from
				// this getter despite the CanBeNull mark. A stored empty string and a missing
				// value read back the same.
				if (a.IsDBNull)
				{
					return string.Empty;
				}
				return a.ValueString;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);
				// Null and empty input are both written as an empty string, not as a database
				// null. Assigning null and reading it back therefore gives the empty string.
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					// This branch stores an empty string, so this setter cannot put a database
					// null into the column. Only a value already null in storage reads as null
					// there.
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>BASIN_AREA</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_BASIN_AREA)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "BASIN_AREA")]
		public double? BasinArea
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_AREA);
				// A database null comes back as a null double?, so unlike the string properties, a
				// missing value stays distinguishable from zero.
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_AREA);
				// Null clears the attribute by storing null. Any number, including zero, is stored
				// as given. No range check happens here; validation is left to the
				// AttributeValidationRule mark.
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>BASIN_AREA_PERMANENT</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_BASIN_AREA_PERMANENT)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "BASIN_AREA_PERMANENT")]
		public double? BasinAreaPermanent
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_AREA_PERMANENT);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_AREA_PERMANENT);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>BASIN_CAPACITY</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_BASIN_CAPACITY)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "BASIN_CAPACITY")]
		public double? BasinCapacity
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_CAPACITY);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_CAPACITY);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>BASIN_DEPTH</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_BASIN_DEPTH)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "BASIN_DEPTH")]
		public double? BasinDepth
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_DEPTH);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_DEPTH);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>BASIN_DIMENSION_1</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_BASIN_DIMENSION_1)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "BASIN_DIMENSION_1")]
		public double? BasinDimension1
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_DIMENSION_1);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_DIMENSION_1);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>BASIN_DIMENSION_2</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_BASIN_DIMENSION_2)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "BASIN_DIMENSION_2")]
		public double? BasinDimension2
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_DIMENSION_2);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_DIMENSION_2);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>BASIN_HEIGHT_PERMANENT</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_BASIN_HEIGHT_PERMANENT)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "BASIN_HEIGHT_PERMANENT")]
		public long? BasinHeightPermanent
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_HEIGHT_PERMANENT);
				// This height is read as a whole number through ValueNullableLong, while the basin
				// depth and dimensions are doubles. Assigning a fractional value is not possible
				// through this property.
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_HEIGHT_PERMANENT);
				// Null stores null. Any long, including zero or a negative number, is written
				// unchecked here.
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>BASIN_MAX_HEIGHT</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_BASIN_MAX_HEIGHT)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "BASIN_MAX_HEIGHT")]
		public long? BasinMaxHeight
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_MAX_HEIGHT);
				// The basin maximum height is a long? while BasinDepth is a double?. Code
				// comparing the two must convert one of them.
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_MAX_HEIGHT);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>BASIN_SLOPE</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_BASIN_SLOPE)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "BASIN_SLOPE")]
		public double? BasinSlope
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_SLOPE);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_SLOPE);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>BASIN_SPILLOVER</c>
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_BASIN_SPILLOVER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "BASIN_SPILLOVER")]
		public string BasinSpillover
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_SPILLOVER);
				// The database null maps to the empty string, as in the other string properties of
				// this class.
				if (a.IsDBNull)
				{
					return string.Empty;
				}
				return a.ValueString;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_SPILLOVER);
				// Null and empty both become an empty string, so clearing this property never
				// writes a database null.
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>BASIN_THICKNESS_BASELAYER</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_BASIN_THICKNESS_BASELAYER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "BASIN_THICKNESS_BASELAYER")]
		public long? BasinThicknessBaselayer
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_THICKNESS_BASELAYER);
				// The base layer thickness is held as a whole number; see ValueNullableLong.
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_BASIN_THICKNESS_BASELAYER);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>CADASTRAL_INFO</c>
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_CADASTRAL_INFO)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "CADASTRAL_INFO")]
		public string CadastralInfo
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
				if (a.IsDBNull)
				{
					return string.Empty;
				}
				return a.ValueString;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>DATE_COMMISIONING</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DATE_COMMISIONING)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "DATE_COMMISIONING")]
		public DateTime? DateCommisioning
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DATE_COMMISIONING);
				// A database null returns a null DateTime? rather than DateTime.MinValue, so an
				// unset commissioning date can be tested with HasValue.
				return a.ValueNullableDateTime;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DATE_COMMISIONING);
				// Null clears the date. A DateTime value is written as given; no time zone
				// conversion happens in this setter.
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>DATE_CREATION</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "DATE_CREATION")]
		public DateTime? DateCreation
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
				// The creation date is read the same way as the commissioning date: null when
				// nothing is stored.
				return a.ValueNullableDateTime;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>DIMENSION_1</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "DIMENSION_1")]
		public double? Dimension1
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>DIMENSION_2</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "DIMENSION_2")]
		public double? Dimension2
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>DITCH_CAPACITY</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DITCH_CAPACITY)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "DITCH_CAPACITY")]
		public double? DitchCapacity
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_CAPACITY);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_CAPACITY);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>DITCH_CAPACITY_COEFFICIENT</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DITCH_CAPACITY_COEFFICIENT)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "DITCH_CAPACITY_COEFFICIENT")]
		public double? DitchCapacityCoefficient
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_CAPACITY_COEFFICIENT);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_CAPACITY_COEFFICIENT);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>DITCH_DEPTH</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DITCH_DEPTH)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "DITCH_DEPTH")]
		public double? DitchDepth
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_DEPTH);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_DEPTH);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>DITCH_DIMENSION_1</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DITCH_DIMENSION_1)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "DITCH_DIMENSION_1")]
		public double? DitchDimension1
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_DIMENSION_1);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_DIMENSION_1);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>DITCH_NUMBER_PIPES</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DITCH_NUMBER_PIPES)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "DITCH_NUMBER_PIPES")]
		public long? DitchNumberPipes
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_NUMBER_PIPES);
				// The pipe count is a long?. Null means unknown, and zero is stored as a real
				// count.
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_NUMBER_PIPES);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>DITCH_PIPE_DIAMETER</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DITCH_PIPE_DIAMETER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "DITCH_PIPE_DIAMETER")]
		public long? DitchPipeDiameter
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_PIPE_DIAMETER);
				// The pipe diameter is held as a whole number, unlike the double dimensions of the
				// ditch.
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_PIPE_DIAMETER);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>DITCH_RESTRICTOR_DISCHARGE</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DITCH_RESTRICTOR_DISCHARGE)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "DITCH_RESTRICTOR_DISCHARGE")]
		public double? DitchRestrictorDischarge
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_RESTRICTOR_DISCHARGE);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_RESTRICTOR_DISCHARGE);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>DITCH_RESTRICTOR_MANHOLE</c>
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_DITCH_RESTRICTOR_MANHOLE)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "DITCH_RESTRICTOR_MANHOLE")]
		public string DitchRestrictorManhole
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_RESTRICTOR_MANHOLE);
				// This returns an empty string for a database null, just like the other text
				// attributes.
				if (a.IsDBNull)
				{
					return string.Empty;
				}
				return a.ValueString;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_RESTRICTOR_MANHOLE);
				// An empty or null manhole text is written as an empty string.
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>DITCH_SPILLOVER</c>
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_DITCH_SPILLOVER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "DITCH_SPILLOVER")]
		public string DitchSpillover
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_SPILLOVER);
				if (a.IsDBNull)
				{
					return string.Empty;
				}
				return a.ValueString;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_DITCH_SPILLOVER);
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>FID_ENV_PARAMETERS</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "FID_ENV_PARAMETERS")]
		public long? EnvParametersFID
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
				// This key is the link used by the EnvParameters property. Setting it to null
				// makes EnvParameters return null without a query.
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
				// Changing this value changes what EnvParameters loads on its next read. No
				// existence check against WW_ENV_PARAMETERS is made here.
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>FID_LOCATION</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "FID_LOCATION")]
		public long? LocationFID
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
				// This key is the link used by the Location property. Null here makes Location
				// return null.
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
				// Location reads this key on every access, so a new value takes effect
				// immediately. No check that the target record exists is done here.
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>ID_DISPOSITION_STATE</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "ID_DISPOSITION_STATE")]
		public long? DispositionStateID
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>ID_DITCH_FILLING_MATERIAL</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_DITCH_FILLING_MATERIAL)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "ID_DITCH_FILLING_MATERIAL")]
		public long? DitchFillingMaterialID
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_DITCH_FILLING_MATERIAL);
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_DITCH_FILLING_MATERIAL);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>ID_DITCH_RESTR_MANHOLE</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_DITCH_RESTR_MANHOLE)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "ID_DITCH_RESTR_MANHOLE")]
		public long? DitchRestrManholeID
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_DITCH_RESTR_MANHOLE);
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_DITCH_RESTR_MANHOLE);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>ID_HYDRAULIC_FUNCTION</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "ID_HYDRAULIC_FUNCTION")]
		public long? HydraulicFunctionID
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>ID_INFILTRATION_SYSTEM</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_INFILTRATION_SYSTEM)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "ID_INFILTRATION_SYSTEM")]
		public long? InfiltrationSystemID
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_INFILTRATION_SYSTEM);
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_INFILTRATION_SYSTEM);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>ID_MHOLE_FILLING_MATERIAL</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_MHOLE_FILLING_MATERIAL)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "ID_MHOLE_FILLING_MATERIAL")]
		public long? MholeFillingMaterialID
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_MHOLE_FILLING_MATERIAL);
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_MHOLE_FILLING_MATERIAL);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>ID_MHOLE_INF_TYPE</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_MHOLE_INF_TYPE)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "ID_MHOLE_INF_TYPE")]
		public long? MholeInfTypeID
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_MHOLE_INF_TYPE);
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_MHOLE_INF_TYPE);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>ID_PIPE_MATERIAL</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_PIPE_MATERIAL)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "ID_PIPE_MATERIAL")]
		public long? PipeMaterialID
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_PIPE_MATERIAL);
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_PIPE_MATERIAL);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>ID_SURFACE_CONNECTION</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_SURFACE_CONNECTION)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "ID_SURFACE_CONNECTION")]
		public long? SurfaceConnectionID
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_SURFACE_CONNECTION);
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_ID_SURFACE_CONNECTION);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>IS_BASIN_SPILLOVER</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_IS_BASIN_SPILLOVER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "IS_BASIN_SPILLOVER")]
		public bool? IsBasinSpillover
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_IS_BASIN_SPILLOVER);
				// Three states come back here: true, false, or null when nothing is stored. Treat
				// null separately from false.
				return a.ValueNullableBool;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_IS_BASIN_SPILLOVER);
				// Null stores null, so the flag can be reset to unknown rather than only false.
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>IS_DITCH_SPILLOVER</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_IS_DITCH_SPILLOVER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "IS_DITCH_SPILLOVER")]
		public bool? IsDitchSpillover
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_IS_DITCH_SPILLOVER);
				return a.ValueNullableBool;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_IS_DITCH_SPILLOVER);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>IS_HANDOVER</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_IS_HANDOVER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "IS_HANDOVER")]
		public bool? IsHandover
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
				return a.ValueNullableBool;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>IS_MHOLE_FILTER</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_IS_MHOLE_FILTER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "IS_MHOLE_FILTER")]
		public bool? IsMholeFilter
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_IS_MHOLE_FILTER);
				return a.ValueNullableBool;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_IS_MHOLE_FILTER);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>IS_MHOLE_SPILLOVER</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_IS_MHOLE_SPILLOVER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "IS_MHOLE_SPILLOVER")]
		public bool? IsMholeSpillover
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_IS_MHOLE_SPILLOVER);
				return a.ValueNullableBool;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_IS_MHOLE_SPILLOVER);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>IS_SURF_SPILLOVER</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_IS_SURF_SPILLOVER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "IS_SURF_SPILLOVER")]
		public bool? IsSurfSpillover
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_IS_SURF_SPILLOVER);
				return a.ValueNullableBool;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_IS_SURF_SPILLOVER);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>LISA_GUID</c>
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_LISA_GUID)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "LISA_GUID")]
		public string LisaGuid
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);
				// As with the other text attributes, a database null reads as an empty string.
				if (a.IsDBNull)
				{
					return string.Empty;
				}
				return a.ValueString;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);
				// Null or empty input is stored as an empty string.
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>MANUFACTURER_TYPE</c>
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_MANUFACTURER_TYPE)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "MANUFACTURER_TYPE")]
		public string ManufacturerType
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);
				if (a.IsDBNull)
				{
					return string.Empty;
				}
				return a.ValueString;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>MAX_INFILTRATION</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_MAX_INFILTRATION)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "MAX_INFILTRATION")]
		public double? MaxInfiltration
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MAX_INFILTRATION);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MAX_INFILTRATION);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>MEASUREMENT_FREQUENCY</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_MEASUREMENT_FREQUENCY)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "MEASUREMENT_FREQUENCY")]
		public double? MeasurementFrequency
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MEASUREMENT_FREQUENCY);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MEASUREMENT_FREQUENCY);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>MHOLE_AREA</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_MHOLE_AREA)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "MHOLE_AREA")]
		public double? MholeArea
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MHOLE_AREA);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MHOLE_AREA);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>MHOLE_DEPTH</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_MHOLE_DEPTH)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "MHOLE_DEPTH")]
		public double? MholeDepth
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MHOLE_DEPTH);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MHOLE_DEPTH);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>MHOLE_DIMENSION_2</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_MHOLE_DIMENSION_2)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "MHOLE_DIMENSION_2")]
		public double? ManholeDimension2
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MHOLE_DIMENSION_2);
				// This is the property that the obsolete MholeDimension forwards to. Both names
				// change the same column.
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MHOLE_DIMENSION_2);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>MHOLE_MAX_HEIGHT</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_MHOLE_MAX_HEIGHT)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "MHOLE_MAX_HEIGHT")]
		public long? MholeMaxHeight
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MHOLE_MAX_HEIGHT);
				// The manhole maximum height is a long? like BasinMaxHeight, while MholeDepth is a
				// double?.
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MHOLE_MAX_HEIGHT);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>MHOLE_RESTRICTOR_DISCHARGE</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_MHOLE_RESTRICTOR_DISCHARGE)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "MHOLE_RESTRICTOR_DISCHARGE")]
		public double? MholeRestrictorDischarge
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MHOLE_RESTRICTOR_DISCHARGE);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MHOLE_RESTRICTOR_DISCHARGE);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>MHOLE_SPILLOVER</c>
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_MHOLE_SPILLOVER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "MHOLE_SPILLOVER")]
		public string MholeSpillover
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MHOLE_SPILLOVER);
				if (a.IsDBNull)
				{
					return string.Empty;
				}
				return a.ValueString;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MHOLE_SPILLOVER);
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>MHOLE_STORAGE</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_MHOLE_STORAGE)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "MHOLE_STORAGE")]
		public double? MholeStorage
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MHOLE_STORAGE);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_MHOLE_STORAGE);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>NAME_NUMBER</c>
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "NAME_NUMBER")]
		public string NameNumber
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				if (a.IsDBNull)
				{
					return string.Empty;
				}
				return a.ValueString;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>NAME_NUMBER_1</c>
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "NAME_NUMBER_1")]
		public string NameNumber1
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
				if (a.IsDBNull)
				{
					return string.Empty;
				}
				return a.ValueString;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>NARRATIVE</c>
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_NARRATIVE)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "NARRATIVE")]
		public string Narrative
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
				if (a.IsDBNull)
				{
					return string.Empty;
				}
				return a.ValueString;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>SEQUENCEID</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_SEQUENCEID)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "SEQUENCEID")]
		public long? SequenceID
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
				// This is the value the obsolete Sequenceid forwards to.
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
				// Null clears the sequence id. No uniqueness or ordering is enforced here.
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>SURF_DIMENSION_1</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_SURF_DIMENSION_1)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "SURF_DIMENSION_1")]
		public double? SurfDimension1
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_SURF_DIMENSION_1);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_SURF_DIMENSION_1);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>SURF_DIMENSION_2</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_SURF_DIMENSION_2)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "SURF_DIMENSION_2")]
		public double? SurfDimension2
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_SURF_DIMENSION_2);
				return a.ValueNullableDouble;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_SURF_DIMENSION_2);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>SURF_SPILLOVER</c>
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_SURF_SPILLOVER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "SURF_SPILLOVER")]
		public string SurfSpillover
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_SURF_SPILLOVER);
				if (a.IsDBNull)
				{
					return string.Empty;
				}
				return a.ValueString;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_SURF_SPILLOVER);
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the attribute <c>UFIS_CONSTRUCTIONNUMBER</c>
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
		[Data.DataValidation.AttributeValidationRule("WW_FRENCH_DRAINS", "UFIS_CONSTRUCTIONNUMBER")]
		public long? UfisConstructionNumber
		{
			get
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
				// The construction number is read as a long, so it cannot hold leading zeros or
				// letters.
				return a.ValueNullableLong;
			}
			set
			{
				Attribute a = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
				if(value.HasValue)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}
		#endregion

		#region Relation Properties
		/// <summary>
		/// Gets the value of the related entity through relationship <see cref="EnvParametersFID"/>.
		/// The related entity is of type WW_ENV_PARAMETERS and
		/// has the cardinality: ManyToOne
		/// </summary>
		/// <value>
		/// The following table displays the properties of the <see cref="ParentRelation"/> represented
		/// by the <see cref="ParentRelationAttribute"/>.
		/// <list type="table">
		/// <listheader><term>Property</term><description>Value</description></listheader>
		/// <item><term>ChildKeyName</term><description>FID</description></item>
		/// <item><term>OnDeleteChild</term><description>Restrict</description></item>
		/// <item><term>OnDeleteParent</term><description>Restrict</description></item>
		/// <item><term>ParentClassName</term><description>WW_ENV_PARAMETERS</description></item>
		/// <item><term>AttributeName</term><description>FID_ENV_PARAMETERS</description></item>
		/// </list>
		/// </value>
		[CanBeNull]
		[ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
		public EnvParameters EnvParameters
		{
			get
			{
				// The parent is fetched again on every read; this property keeps no cache. With no
				// key it returns null and makes no query. A key without a matching record gives
				// whatever Get returns for that case.
				return EnvParametersFID.HasValue ? FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value) : null;
			}
		}

		/// <summary>
		/// Gets the value of the related entity through relationship <see cref="LocationFID"/>.
		/// The related entity is of type WW_LOCATION and
		/// has the cardinality: ManyToOne
		/// </summary>
		/// <value>
		/// The following table displays the properties of the <see cref="ParentRelation"/> represented
		/// by the <see cref="ParentRelationAttribute"/>.
		/// <list type="table">
		/// <listheader><term>Property</term><description>Value</description></listheader>
		/// <item><term>ChildKeyName</term><description>FID</description></item>
		/// <item><term>OnDeleteChild</term><description>Restrict</description></item>
		/// <item><term>OnDeleteParent</term><description>Restrict</description></item>
		/// <item><term>ParentClassName</term><description>WW_LOCATION</description></item>
		/// <item><term>AttributeName</term><description>FID_LOCATION</description></item>
		/// </list>
		/// </value>
		[CanBeNull]
		[ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
		public Location Location
		{
			get
			{
				// As with EnvParameters, the parent is looked up on each access and null is
				// returned when LocationFID has no value.
				return LocationFID.HasValue ? FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value) : null;
			}
		}

		/// <summary>
		/// Gets the value of the related FeatureClass through relationship <c>WW_HYD_FREE_OUTFALL</c>.
		/// The related entity is of type WW_HYD_FREE_OUTFALL and
		/// has the cardinality: OneToMore
		/// </summary>
		/// <value>
		/// The following table displays the properties of the <see cref="ChildRelation"/> represented
		/// by the <see cref="ChildRelationAttribute"/>.
		/// <list type="table">
		/// <listheader><term>Property</term><description>Value</description></listheader>
		/// <item><term>ChildKeyName</term><description>FID</description></item>
		/// <item><term>OnDeleteChild</term><description>Cascade</description></item>
		/// <item><term>OnDeleteParent</term><description>Restrict</description></item>
		/// <item><term>ParentClassName</term><description>WW_HYD_FREE_OUTFALL</description></item>
		/// <item><term>AttributeName</term><description>FID_FEATURE</description></item>
		/// </list>
		/// </value>
		[NotNull]
		[ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
		{
			get
			{
				// The collection is built once and then cached in the field below. Later changes
				// in storage are not seen until that field is reset.
				if (collectionHydFreeOutfalls == null)
				{
					// In memory mode the collection starts empty instead of being queried.
					// Children that exist in storage are therefore not listed in that mode.
					if (IsMemoryMode)
					{
						collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(Connection);
					}
					else
					{
						// Children are selected where their FID_FEATURE equals this drain's FID.
						// The ChildRelation attribute above names FID as the key, but this query
						// is what decides the match.
						collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", FID);
					}
				}
				// The same instance is returned on every read. Callers that add to it are changing
				// the cached collection.
				return collectionHydFreeOutfalls;
			}
		}
		/// <summary>
		/// The cache for HydFreeOutfalls lives in this field, which is marked with
		/// ClearFeatureCacheField. Setting it back to null makes the next read build the collection
		/// again.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;

		/// <summary>
		/// Gets the value of the related FeatureClass through relationship <c>WW_HYD_STORAGE_SITE</c>.
		/// The related entity is of type WW_HYD_STORAGE_SITE and
		/// has the cardinality: OneToMore
		/// </summary>
		/// <value>
		/// The following table displays the properties of the <see cref="ChildRelation"/> represented
		/// by the <see cref="ChildRelationAttribute"/>.
		/// <list type="table">
		/// <listheader><term>Property</term><description>Value</description></listheader>
		/// <item><term>ChildKeyName</term><description>FID</description></item>
		/// <item><term>OnDeleteChild</term><description>Cascade</description></item>
		/// <item><term>OnDeleteParent</term><description>Restrict</description></item>
		/// <item><term>ParentClassName</term><description>WW_HYD_STORAGE_SITE</description></item>
		/// <item><term>AttributeName</term><description>FID_FEATURE</description></item>
		/// </list>
		/// </value>
		[NotNull]
		[ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<HydStorageSite> HydStorageSites
		{
			get
			{
				// The collection is built once and cached in the field below, in the same way as
				// HydFreeOutfalls.
				if (collectionHydStorageSites == null)
				{
					// Memory mode yields an empty collection, not the stored storage sites.
					if (IsMemoryMode)
					{
						collectionHydStorageSites = new FeatureItemCollection<HydStorageSite>(Connection);
					}
					else
					{
						// Storage sites are matched by FID_FEATURE against this drain's FID.
						collectionHydStorageSites = FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", FID);
					}
				}
				return collectionHydStorageSites;
			}
		}
		/// <summary>
		/// The storage site cache is marked with ClearFeatureCacheField. A null value here forces a
		/// reload on the next read.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<HydStorageSite> collectionHydStorageSites;

		/// <summary>
		/// Gets the value of the related FeatureClass through relationship <c>WW_IMPORTED_FEATURE</c>.
		/// The related entity is of type WW_IMPORTED_FEATURE and
		/// has the cardinality: OneToMore
		/// </summary>
		/// <value>
		/// The following table displays the properties of the <see cref="ChildRelation"/> represented
		/// by the <see cref="ChildRelationAttribute"/>.
		/// <list type="table">
		/// <listheader><term>Property</term><description>Value</description></listheader>
		/// <item><term>ChildKeyName</term><description>FID</description></item>
		/// <item><term>OnDeleteChild</term><description>Cascade</description></item>
		/// <item><term>OnDeleteParent</term><description>Restrict</description></item>
		/// <item><term>ParentClassName</term><description>WW_IMPORTED_FEATURE</description></item>
		/// <item><term>AttributeName</term><description>FID_FEATURE</description></item>
		/// </list>
		/// </value>
		[NotNull]
		[ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<ImportedFeature> ImportedFeatures
		{
			get
			{
				// The collection is built once and cached, as with the other child relations.
				if (collectionImportedFeatures == null)
				{
					// Memory mode yields an empty collection, not the stored import records.
					if (IsMemoryMode)
					{
						collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
					}
					else
					{
						// Import records are matched on FID_FEATURE equal to this drain's FID.
						collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
					}
				}
				return collectionImportedFeatures;
			}
		}
		/// <summary>
		/// The import cache is marked with ClearFeatureCacheField. Null forces a rebuild on the
		/// next read.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

		/// <summary>
		/// Gets the value of the related FeatureClass through relationship <c>WW_SITE_OBSERVE</c>.
		/// The related entity is of type WW_SITE_OBSERVE and
		/// has the cardinality: OneToMore
		/// </summary>
		/// <value>
		/// The following table displays the properties of the <see cref="ChildRelation"/> represented
		/// by the <see cref="ChildRelationAttribute"/>.
		/// <list type="table">
		/// <listheader><term>Property</term><description>Value</description></listheader>
		/// <item><term>ChildKeyName</term><description>FID</description></item>
		/// <item><term>OnDeleteChild</term><description>Restrict</description></item>
		/// <item><term>OnDeleteParent</term><description>Restrict</description></item>
		/// <item><term>ParentClassName</term><description>WW_SITE_OBSERVE</description></item>
		/// <item><term>AttributeName</term><description>FID_FEATURE</description></item>
		/// </list>
		/// </value>
		[NotNull]
		[ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<WWSiteObservation> SiteObservations
		{
			get
			{
				// The collection is built once and cached in the field below.
				if (collectionSiteObservations == null)
				{
					// Memory mode yields an empty collection, not the stored observations.
					if (IsMemoryMode)
					{
						collectionSiteObservations = new FeatureItemCollection<WWSiteObservation>(Connection);
					}
					else
					{
						// Observations are matched by FID_FEATURE against this FID. The relation
						// table above lists Restrict rather than Cascade for deleting these
						// children.
						collectionSiteObservations = FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(Connection, "WW_SITE_OBSERVE", "FID_FEATURE", FID);
					}
				}
				return collectionSiteObservations;
			}
		}
		/// <summary>
		/// The observation cache is marked with ClearFeatureCacheField. A null value makes the next
		/// read rebuild it.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<WWSiteObservation> collectionSiteObservations;

		/// <summary>
		/// Gets the value of the related FeatureClass through relationship <c>WW_STOR_SITE_COMPUTATION</c>.
		/// The related entity is of type WW_STOR_SITE_COMPUTATION and
		/// has the cardinality: OneToMore
		/// </summary>
		/// <value>
		/// The following table displays the properties of the <see cref="ChildRelation"/> represented
		/// by the <see cref="ChildRelationAttribute"/>.
		/// <list type="table">
		/// <listheader><term>Property</term><description>Value</description></listheader>
		/// <item><term>ChildKeyName</term><description>FID</description></item>
		/// <item><term>OnDeleteChild</term><description>Cascade</description></item>
		/// <item><term>OnDeleteParent</term><description>Restrict</description></item>
		/// <item><term>ParentClassName</term><description>WW_STOR_SITE_COMPUTATION</description></item>
		/// <item><term>AttributeName</term><description>FID_FEATURE</description></item>
		/// </list>
		/// </value>
		[NotNull]
		[ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<StorSiteComputation> StorSiteComputations
		{
			get
			{
				// The collection is built once and cached in the field below.
				if (collectionStorSiteComputations == null)
				{
					// Memory mode yields an empty collection, not the stored computations.
					if (IsMemoryMode)
					{
						collectionStorSiteComputations = new FeatureItemCollection<StorSiteComputation>(Connection);
					}
					else
					{
						// Computations are matched by FID_FEATURE against this drain's FID.
						collectionStorSiteComputations = FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(Connection, "WW_STOR_SITE_COMPUTATION", "FID_FEATURE", FID);
					}
				}
				return collectionStorSiteComputations;
			}
		}
		/// <summary>
		/// The computation cache is marked with ClearFeatureCacheField. Null means the next read
		/// queries storage again.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations;

		#endregion

		/// <summary>
		/// The logger is static and shared by all instances, including the static IsValidFeature.
		/// Static field initialization runs before that method can first use it.
		/// </summary>
		private static readonly ILog logger = LogManager.GetLogger(typeof(FrenchDrains));
	}
}
