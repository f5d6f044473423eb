/*
 * Groups string constants by class definition. Each nested static class under DMConst holds a
 * _Name constant whose text equals the class's own identifier, and most classes add further name
 * constants beside it. Callers use qualified references such as DMConst.WW_SITE.FID_SITE, which
 * the compiler replaces with the literal "FID_SITE". A mistyped member therefore fails at build
 * time, not when the string is used. Nothing here holds state or runs code, so no call order
 * applies. The String type in every declaration resolves through the System using directive, and
 * each value is inlined into the code that references it, so callers must be rebuilt to see a
 * changed value.
 */
using System;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
	/// <summary>
	/// Module dependant Data Manager Constants for Class Definition WasteWater
	/// </summary>
	public static partial class DMConst
	{
		#region Class Definition WW_SECTION_OBSERVE
		/// <summary>
		/// Declares all six underscore-prefixed geometry-style members (_Geometry, _Orientation,
		/// _Quality, _Z, _Length and _Area), while lighter classes further down keep only some of
		/// them. These are const fields, so code that asks a class for a member it lacks, such as
		/// WW_SITE_POINT._Length, gets a compile error rather than an empty or wrong string.
		/// </summary>
		public static class WW_SECTION_OBSERVE
		{
			public const String _Name = "WW_SECTION_OBSERVE";
			/// <summary>
			/// _Pk is one of two underscore members whose text is not simply the member name
			/// without its underscore: it evaluates to "FID", not "PK". Every class here that
			/// declares _Pk uses that same text.
			/// </summary>
			public const String _Pk = "FID";
			/// <summary>
			/// _Geometry is the other exception and gives "GEOM" rather than "GEOMETRY". The
			/// remaining underscore members drop only the underscore, so _Orientation yields
			/// "ORIENTATION" and _Z yields "Z".
			/// </summary>
			public const String _Geometry = "GEOM";
			public const String _Orientation = "ORIENTATION";
			public const String _Quality = "QUALITY";
			public const String _Z = "Z";
			public const String _Length = "LENGTH";
			public const String _Area = "AREA";
			/// <summary>
			/// Members without a leading underscore are spelt exactly like their values, so
			/// CHARACTERIZATION1 yields "CHARACTERIZATION1". Keeping the two equal lets a reader
			/// find any value by searching for its member name.
			/// </summary>
			public const String CHARACTERIZATION1 = "CHARACTERIZATION1";
			public const String CHARACTERIZATION2 = "CHARACTERIZATION2";
			/// <summary>
			/// CLASS_VALUES_WRITE_PROTECTED, IGNORED_ERRORS, ID_PHOTO_MEDIUM and IS_LATEST also
			/// appear in WW_SITE_OBSERVE with the same text. Code shared by both observation
			/// classes gets identical strings from either one.
			/// </summary>
			public const String CLASS_VALUES_WRITE_PROTECTED = "CLASS_VALUES_WRITE_PROTECTED";
			public const String DAMAGE_NUMBER = "DAMAGE_NUMBER";
			public const String DATE_PREEVALUATION = "DATE_PREEVALUATION";
			public const String FID_END_OBSERVE = "FID_END_OBSERVE";
			public const String FID_FITTING = "FID_FITTING";
			public const String FID_INSPECTION = "FID_INSPECTION";
			/// <summary>
			/// The same literal "FID_SECTION" is declared in WW_SECTION_REHABILITATION and
			/// WW_SUB_DRAIN_AREA as well. Only the enclosing class in the reference tells a reader
			/// which definition is meant.
			/// </summary>
			public const String FID_SECTION = "FID_SECTION";
			public const String FID_SECTION_REHABILITATION = "FID_SECTION_REHABILITATION";
			public const String FRAME = "FRAME";
			public const String ID_BAK_CLEAN_UP = "ID_BAK_CLEAN_UP";
			public const String ID_BAL_CLEAN_UP = "ID_BAL_CLEAN_UP";
			public const String ID_CANCELLATION_REASON = "ID_CANCELLATION_REASON";
			public const String ID_PHOTO_MEDIUM = "ID_PHOTO_MEDIUM";
			public const String ID_PREEVALUATION = "ID_PREEVALUATION";
			public const String ID_PROC_RESTRUCTURING = "ID_PROC_RESTRUCTURING";
			public const String ID_SECTION_DAMAGE = "ID_SECTION_DAMAGE";
			public const String IGNORED_ERRORS = "IGNORED_ERRORS";
			public const String IS_COATING = "IS_COATING";
			public const String IS_CONNECTION = "IS_CONNECTION";
			public const String IS_LATEST = "IS_LATEST";
			public const String LONG_TEXT = "LONG_TEXT";
			public const String MAXSKEAUTO = "MAXSKEAUTO";
			public const String MAXSZEAUTO = "MAXSZEAUTO";
			public const String NARRATIVE = "NARRATIVE";
			public const String OBSERVATION_CODE = "OBSERVATION_CODE";
			/// <summary>
			/// PICTURE_1 to PICTURE_5 are five separate constants, not an indexed series. Code that
			/// builds "PICTURE_" plus a number at run time gets no compile-time check against them.
			/// The same five members appear in WW_SITE_OBSERVE.
			/// </summary>
			public const String PICTURE_1 = "PICTURE_1";
			public const String PICTURE_2 = "PICTURE_2";
			public const String PICTURE_3 = "PICTURE_3";
			public const String PICTURE_4 = "PICTURE_4";
			public const String PICTURE_5 = "PICTURE_5";
			public const String PICTURE_NAME = "PICTURE_NAME";
			public const String POSITION = "POSITION";
			public const String POSITIONFROM = "POSITIONFROM";
			public const String POSITIONTO = "POSITIONTO";
			public const String PREEVALUATOR = "PREEVALUATOR";
			/// <summary>
			/// Slots 1 and 2 each have both a _NUMERIC and a _TEXT constant, but slot 3 has only
			/// QUANTIFICATION_3_TEXT. A reference to a numeric third slot therefore does not
			/// compile.
			/// </summary>
			public const String QUANTIFICATION_1_NUMERIC = "QUANTIFICATION_1_NUMERIC";
			public const String QUANTIFICATION_1_TEXT = "QUANTIFICATION_1_TEXT";
			public const String QUANTIFICATION_2_NUMERIC = "QUANTIFICATION_2_NUMERIC";
			public const String QUANTIFICATION_2_TEXT = "QUANTIFICATION_2_TEXT";
			public const String QUANTIFICATION_3_TEXT = "QUANTIFICATION_3_TEXT";
			public const String REHABILITATION_DESIGNATION = "REHABILITATION_DESIGNATION";
			public const String RELATIVE_SYMBOL_ORIENTATION = "RELATIVE_SYMBOL_ORIENTATION";
			public const String SKBEAUTO = "SKBEAUTO";
			public const String SKBVAUTO = "SKBVAUTO";
			public const String SKBVMANU = "SKBVMANU";
			public const String SKDEAUTO = "SKDEAUTO";
			public const String SKDVAUTO = "SKDVAUTO";
			public const String SKDVMANU = "SKDVMANU";
			public const String SKSEAUTO = "SKSEAUTO";
			public const String SKSVAUTO = "SKSVAUTO";
			public const String SKSVMANU = "SKSVMANU";
			public const String STANDARD_ANNOTATION_DWA = "STANDARD_ANNOTATION_DWA";
			public const String STATUS_RESTRUCTURING = "STATUS_RESTRUCTURING";
			public const String SZBEAUTO = "SZBEAUTO";
			public const String SZBVAUTO = "SZBVAUTO";
			public const String SZDEAUTO = "SZDEAUTO";
			public const String SZDVAUTO = "SZDVAUTO";
			public const String SZSEAUTO = "SZSEAUTO";
			public const String SZSVAUTO = "SZSVAUTO";
			public const String TIMECODE = "TIMECODE";
			public const String VIDEO_COUNTER = "VIDEO_COUNTER";
		}
		#endregion
		
		#region Class Definition WW_SECTION_REHABILITATION
		/// <summary>
		/// Matches WW_SITE_REHABILITATION member for member, except that this class has FID_SECTION
		/// where that class has FID_SITE. Code handling both can take every other name, including
		/// ID_SITE_PART, from either class and get the same string.
		/// </summary>
		public static class WW_SECTION_REHABILITATION
		{
			public const String _Name = "WW_SECTION_REHABILITATION";
			public const String _Pk = "FID";
			public const String CHEMICALRESISTANCE = "CHEMICALRESISTANCE";
			public const String CLEAR_WIDTH_1 = "CLEAR_WIDTH_1";
			public const String CLEAR_WIDTH_2 = "CLEAR_WIDTH_2";
			public const String DATE_ACCEPTANCE = "DATE_ACCEPTANCE";
			public const String DATE_COMPLETION = "DATE_COMPLETION";
			public const String DATE_STARTUP = "DATE_STARTUP";
			public const String END_STATIONNING = "END_STATIONNING";
			public const String FID_CONTRACT = "FID_CONTRACT";
			public const String FID_SECTION = "FID_SECTION";
			public const String FLEXIBLEE_MODULE = "FLEXIBLEE_MODULE";
			public const String FLEXURAL_STRENGTH = "FLEXURAL_STRENGTH";
			public const String ID_DOC_DIRECTION = "ID_DOC_DIRECTION";
			public const String ID_LOAD = "ID_LOAD";
			public const String ID_MATERIAL = "ID_MATERIAL";
			public const String ID_MATERIAL_BOND_1 = "ID_MATERIAL_BOND_1";
			public const String ID_MATERIAL_BOND_2 = "ID_MATERIAL_BOND_2";
			public const String ID_PROFILE = "ID_PROFILE";
			public const String ID_REHABILITATION_SCOPE = "ID_REHABILITATION_SCOPE";
			public const String ID_REHABILITATION_TYPE = "ID_REHABILITATION_TYPE";
			public const String ID_SITE_PART = "ID_SITE_PART";
			public const String ID_WATER_PERMEABILITY = "ID_WATER_PERMEABILITY";
			public const String IS_LEAKAGE_TEST = "IS_LEAKAGE_TEST";
			public const String MATERIAL_STRENGTH = "MATERIAL_STRENGTH";
			public const String NAME_NUMBER = "NAME_NUMBER";
			public const String NARRATIVE = "NARRATIVE";
			public const String NARRATIVE_POSITION = "NARRATIVE_POSITION";
			public const String POSITIONFROM = "POSITIONFROM";
			public const String POSITIONTO = "POSITIONTO";
			public const String REHABILITATION_PERIOD = "REHABILITATION_PERIOD";
			public const String RING_RIGIDITY = "RING_RIGIDITY";
			public const String START_STATIONING = "START_STATIONING";
			public const String WALL_THICKNESS = "WALL_THICKNESS";
			public const String WARRANTY_END = "WARRANTY_END";
		}
		#endregion
		
		#region Class Definition WW_SEPARATOR_MAT_TBD
		/// <summary>
		/// Classes whose names end in _TBD, like this one, declare nothing but _Name. That constant
		/// is the only member that can be referenced on them, and it evaluates to the class
		/// identifier itself.
		/// </summary>
		public static class WW_SEPARATOR_MAT_TBD
		{
			public const String _Name = "WW_SEPARATOR_MAT_TBD";
		}
		#endregion
		
		#region Class Definition WW_SEPARATOR_TYPE_TBD
		public static class WW_SEPARATOR_TYPE_TBD
		{
			public const String _Name = "WW_SEPARATOR_TYPE_TBD";
		}
		#endregion
		
		#region Class Definition WW_SEPTIC_TANK
		/// <summary>
		/// Declares _Pk but no _Geometry or _Area member. Instead it has a plain AREA member whose
		/// text "AREA" equals the text of _Area in WW_SLUDGE_BED and WW_SUB_DRAIN_AREA, so only the
		/// member name differs.
		/// </summary>
		public static class WW_SEPTIC_TANK
		{
			public const String _Name = "WW_SEPTIC_TANK";
			public const String _Pk = "FID";
			public const String AREA = "AREA";
			public const String BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
			public const String CAPACITY = "CAPACITY";
			public const String DATE_CREATION = "DATE_CREATION";
			public const String DIMENSION_1 = "DIMENSION_1";
			public const String DIMENSION_2 = "DIMENSION_2";
			public const String FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
			public const String FID_INSTALLER = "FID_INSTALLER";
			public const String FID_MAINTENANCE = "FID_MAINTENANCE";
			public const String FID_OPERATOR = "FID_OPERATOR";
			public const String FID_OWNER = "FID_OWNER";
			public const String FLOW_RATE = "FLOW_RATE";
			public const String ID_MATERIAL = "ID_MATERIAL";
			public const String ID_STRUCT_CONDITION = "ID_STRUCT_CONDITION";
			public const String NAME_NUMBER = "NAME_NUMBER";
			public const String NARRATIVE = "NARRATIVE";
			public const String SOIL_PERCOLATION_RATE = "SOIL_PERCOLATION_RATE";
			public const String USER_FLAG = "USER_FLAG";
		}
		#endregion
		
		#region Class Definition WW_SERVICE_TYPE_TBD
		public static class WW_SERVICE_TYPE_TBD
		{
			public const String _Name = "WW_SERVICE_TYPE_TBD";
		}
		#endregion
		
		#region Class Definition WW_SEWAGE_TEST_TBD
		public static class WW_SEWAGE_TEST_TBD
		{
			public const String _Name = "WW_SEWAGE_TEST_TBD";
		}
		#endregion
		
		#region Class Definition WW_SINGLE_DISCHARGER
		/// <summary>
		/// Pairs an INFLOW constant with an INHABITANT constant for the commercial, dry weather,
		/// foul water, house and industrial cases. INFILTRATION_INFLOW, QRT24_INFILTRATION_INFLOW
		/// and RAINWATER_INFLOW have no INHABITANT partner.
		/// </summary>
		public static class WW_SINGLE_DISCHARGER
		{
			public const String _Name = "WW_SINGLE_DISCHARGER";
			public const String _Pk = "FID";
			public const String COMMERCIAL_INFLOW = "COMMERCIAL_INFLOW";
			public const String COMMERCIAL_INHABITANT = "COMMERCIAL_INHABITANT";
			/// <summary>
			/// The text here is written without an underscore between its words, as
			/// DRYWEATHER_INFLOW and FOULWATER_INFLOW. WW_SUB_DRAIN_AREA uses DRY_WEATHER_INFLOW,
			/// FOUL_WATER_INFLOW and RAIN_INFLOW instead. The strings differ, so a member of one
			/// class cannot stand in for the other's.
			/// </summary>
			public const String DRYWEATHER_INFLOW = "DRYWEATHER_INFLOW";
			public const String DRYWEATHER_INHABITANT = "DRYWEATHER_INHABITANT";
			public const String FID_DISCHARGER_COLLECTIVE = "FID_DISCHARGER_COLLECTIVE";
			public const String FID_HYD_FEATURE = "FID_HYD_FEATURE";
			public const String FOULWATER_INFLOW = "FOULWATER_INFLOW";
			public const String FOULWATER_INHABITANT = "FOULWATER_INHABITANT";
			public const String HOUSE_INFLOW = "HOUSE_INFLOW";
			public const String HOUSE_INHABITANT = "HOUSE_INHABITANT";
			public const String INDUSTRIAL_INFLOW = "INDUSTRIAL_INFLOW";
			public const String INDUSTRIAL_INHABITANT = "INDUSTRIAL_INHABITANT";
			public const String INFILTRATION_INFLOW = "INFILTRATION_INFLOW";
			public const String NARRATIVE = "NARRATIVE";
			public const String QRT24_INFILTRATION_INFLOW = "QRT24_INFILTRATION_INFLOW";
			public const String RAINWATER_INFLOW = "RAINWATER_INFLOW";
		}
		#endregion
		
		#region Class Definition WW_SITE
		/// <summary>
		/// Declares no _Geometry member. By contrast, WW_SITE_LINE, WW_SITE_POINT and
		/// WW_SITE_POLYGON each pair a _Geometry member with a FID_SITE constant.
		/// </summary>
		public static class WW_SITE
		{
			public const String _Name = "WW_SITE";
			public const String _Pk = "FID";
			public const String ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";
			public const String DATA_TRANSMISSION = "DATA_TRANSMISSION";
			public const String DATE_ACQUIRED = "DATE_ACQUIRED";
			public const String DATE_CREATION = "DATE_CREATION";
			public const String DATE_STARTUP = "DATE_STARTUP";
			public const String FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
			public const String FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
			public const String FID_INSTALLER = "FID_INSTALLER";
			public const String FID_LOCATION = "FID_LOCATION";
			public const String FID_MAINTENANCE = "FID_MAINTENANCE";
			public const String FID_OPERATOR = "FID_OPERATOR";
			public const String FID_OWNER = "FID_OWNER";
			/// <summary>
			/// WW_SITE declares FID_SITE as well as _Pk, and the two are distinct strings:
			/// DMConst.WW_SITE.FID_SITE gives "FID_SITE", while DMConst.WW_SITE._Pk gives "FID".
			/// </summary>
			public const String FID_SITE = "FID_SITE";
			public const String FID_TREATMENT_PLANT = "FID_TREATMENT_PLANT";
			public const String FOOTPRINT = "FOOTPRINT";
			public const String GROUND_ELEVATION = "GROUND_ELEVATION";
			public const String HOUSE = "HOUSE";
			public const String HOUSE_SUPPLEMENT = "HOUSE_SUPPLEMENT";
			public const String ID_ACCURACY = "ID_ACCURACY";
			public const String ID_CONDITION = "ID_CONDITION";
			public const String ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
			public const String ID_FOUNDATION = "ID_FOUNDATION";
			public const String ID_FUNCTION = "ID_FUNCTION";
			public const String ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
			public const String ID_LAYING_TYPE = "ID_LAYING_TYPE";
			/// <summary>
			/// ID_LOCATION, LOCATION and the FID_LOCATION above are three separate strings. Because
			/// all three are String constants, choosing the wrong one still compiles and only shows
			/// up when the string is used.
			/// </summary>
			public const String ID_LOCATION = "ID_LOCATION";
			public const String ID_MARKER_TYPE = "ID_MARKER_TYPE";
			public const String ID_MATERIAL = "ID_MATERIAL";
			public const String ID_OWNERSHIP = "ID_OWNERSHIP";
			public const String ID_PLANT_COMBINATION = "ID_PLANT_COMBINATION";
			public const String ID_TYPE = "ID_TYPE";
			public const String IS_BYPASS = "IS_BYPASS";
			public const String IS_COMBINATION_PLANT = "IS_COMBINATION_PLANT";
			public const String IS_HANDOVER = "IS_HANDOVER";
			public const String LISA_GUID = "LISA_GUID";
			public const String LOCATION = "LOCATION";
			public const String MANUFACTURER_TYPE = "MANUFACTURER_TYPE";
			/// <summary>
			/// NAME_NUMBER and NAME_NUMBER_1 are separate members with separate texts. The same
			/// pair appears in WW_STARCH and WW_STRAINER.
			/// </summary>
			public const String NAME_NUMBER = "NAME_NUMBER";
			public const String NAME_NUMBER_1 = "NAME_NUMBER_1";
			public const String NARRATIVE = "NARRATIVE";
			public const String SEQUENCEID = "SEQUENCEID";
			public const String SERIAL_NUMBER = "SERIAL_NUMBER";
			public const String SERVICE = "SERVICE";
			public const String SITE_DEPTH = "SITE_DEPTH";
			public const String SITE_LENGTH = "SITE_LENGTH";
			public const String SITE_WIDTH = "SITE_WIDTH";
			public const String SPACE_ABOVE_GROUND = "SPACE_ABOVE_GROUND";
			public const String SPACE_BELOW_GROUND = "SPACE_BELOW_GROUND";
			public const String UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";
			public const String USER_FLAG = "USER_FLAG";
		}
		#endregion
		
		#region Class Definition WW_SITE_FUNCTION_TBD
		public static class WW_SITE_FUNCTION_TBD
		{
			public const String _Name = "WW_SITE_FUNCTION_TBD";
		}
		#endregion
		
		#region Class Definition WW_SITE_LINE
		/// <summary>
		/// Line-style set: _Geometry with _Length, but no _Area, _Orientation, _Quality or _Z.
		/// Referencing any of those on this class does not compile.
		/// </summary>
		public static class WW_SITE_LINE
		{
			public const String _Name = "WW_SITE_LINE";
			public const String _Pk = "FID";
			public const String _Geometry = "GEOM";
			public const String _Length = "LENGTH";
			public const String FID_SITE = "FID_SITE";
		}
		#endregion
		
		#region Class Definition WW_SITE_OBSERVE
		/// <summary>
		/// Has the same six underscore members as WW_SECTION_OBSERVE and a subset of its plain
		/// names. Where that class has FID_SECTION and FID_SECTION_REHABILITATION, this one has
		/// FID_FEATURE and FID_SITE_REHABILITATION.
		/// </summary>
		public static class WW_SITE_OBSERVE
		{
			public const String _Name = "WW_SITE_OBSERVE";
			public const String _Pk = "FID";
			public const String _Geometry = "GEOM";
			public const String _Orientation = "ORIENTATION";
			public const String _Quality = "QUALITY";
			public const String _Z = "Z";
			public const String _Length = "LENGTH";
			public const String _Area = "AREA";
			public const String CLASS_VALUES_WRITE_PROTECTED = "CLASS_VALUES_WRITE_PROTECTED";
			public const String FID_FEATURE = "FID_FEATURE";
			public const String FID_INSPECTION = "FID_INSPECTION";
			public const String FID_SITE_REHABILITATION = "FID_SITE_REHABILITATION";
			public const String ID_PHOTO_MEDIUM = "ID_PHOTO_MEDIUM";
			public const String IGNORED_ERRORS = "IGNORED_ERRORS";
			public const String IS_LATEST = "IS_LATEST";
			public const String NARRATIVE = "NARRATIVE";
			public const String PICTURE_1 = "PICTURE_1";
			public const String PICTURE_2 = "PICTURE_2";
			public const String PICTURE_3 = "PICTURE_3";
			public const String PICTURE_4 = "PICTURE_4";
			public const String PICTURE_5 = "PICTURE_5";
			public const String REHABILITATION_DESIGNATION = "REHABILITATION_DESIGNATION";
		}
		#endregion
		
		#region Class Definition WW_SITE_PART_TBD
		public static class WW_SITE_PART_TBD
		{
			public const String _Name = "WW_SITE_PART_TBD";
		}
		#endregion
		
		#region Class Definition WW_SITE_POINT
		/// <summary>
		/// Point-style set: _Geometry, _Orientation, _Quality and _Z, with no _Length or _Area.
		/// WW_SOIL_CHARACTERISTIC carries the same four.
		/// </summary>
		public static class WW_SITE_POINT
		{
			public const String _Name = "WW_SITE_POINT";
			public const String _Pk = "FID";
			public const String _Geometry = "GEOM";
			public const String _Orientation = "ORIENTATION";
			public const String _Quality = "QUALITY";
			public const String _Z = "Z";
			public const String FID_SITE = "FID_SITE";
		}
		#endregion
		
		#region Class Definition WW_SITE_POLYGON
		/// <summary>
		/// Area-style set: _Geometry with _Area only. WW_SLUDGE_BED and WW_SUB_DRAIN_AREA declare
		/// the same pair.
		/// </summary>
		public static class WW_SITE_POLYGON
		{
			public const String _Name = "WW_SITE_POLYGON";
			public const String _Pk = "FID";
			public const String _Geometry = "GEOM";
			public const String _Area = "AREA";
			public const String FID_SITE = "FID_SITE";
		}
		#endregion
		
		#region Class Definition WW_SITE_REHABILITATION
		/// <summary>
		/// Its FID_SITE constant has the same text as WW_SITE.FID_SITE and as the FID_SITE members
		/// of the site line, point and polygon classes. All of them evaluate to "FID_SITE".
		/// </summary>
		public static class WW_SITE_REHABILITATION
		{
			public const String _Name = "WW_SITE_REHABILITATION";
			public const String _Pk = "FID";
			public const String CHEMICALRESISTANCE = "CHEMICALRESISTANCE";
			public const String CLEAR_WIDTH_1 = "CLEAR_WIDTH_1";
			public const String CLEAR_WIDTH_2 = "CLEAR_WIDTH_2";
			public const String DATE_ACCEPTANCE = "DATE_ACCEPTANCE";
			public const String DATE_COMPLETION = "DATE_COMPLETION";
			public const String DATE_STARTUP = "DATE_STARTUP";
			public const String END_STATIONNING = "END_STATIONNING";
			public const String FID_CONTRACT = "FID_CONTRACT";
			public const String FID_SITE = "FID_SITE";
			public const String FLEXIBLEE_MODULE = "FLEXIBLEE_MODULE";
			public const String FLEXURAL_STRENGTH = "FLEXURAL_STRENGTH";
			public const String ID_DOC_DIRECTION = "ID_DOC_DIRECTION";
			public const String ID_LOAD = "ID_LOAD";
			public const String ID_MATERIAL = "ID_MATERIAL";
			public const String ID_MATERIAL_BOND_1 = "ID_MATERIAL_BOND_1";
			public const String ID_MATERIAL_BOND_2 = "ID_MATERIAL_BOND_2";
			public const String ID_PROFILE = "ID_PROFILE";
			public const String ID_REHABILITATION_SCOPE = "ID_REHABILITATION_SCOPE";
			public const String ID_REHABILITATION_TYPE = "ID_REHABILITATION_TYPE";
			public const String ID_SITE_PART = "ID_SITE_PART";
			public const String ID_WATER_PERMEABILITY = "ID_WATER_PERMEABILITY";
			public const String IS_LEAKAGE_TEST = "IS_LEAKAGE_TEST";
			public const String MATERIAL_STRENGTH = "MATERIAL_STRENGTH";
			public const String NAME_NUMBER = "NAME_NUMBER";
			public const String NARRATIVE = "NARRATIVE";
			public const String NARRATIVE_POSITION = "NARRATIVE_POSITION";
			public const String POSITIONFROM = "POSITIONFROM";
			public const String POSITIONTO = "POSITIONTO";
			public const String REHABILITATION_PERIOD = "REHABILITATION_PERIOD";
			public const String RING_RIGIDITY = "RING_RIGIDITY";
			public const String START_STATIONING = "START_STATIONING";
			public const String WALL_THICKNESS = "WALL_THICKNESS";
			public const String WARRANTY_END = "WARRANTY_END";
		}
		#endregion
		
		#region Class Definition WW_SITE_TYPE_TBD
		public static class WW_SITE_TYPE_TBD
		{
			public const String _Name = "WW_SITE_TYPE_TBD";
		}
		#endregion
		
		#region Class Definition WW_SLUDGE_BED
		/// <summary>
		/// Example of equal text under different member names: DMConst.WW_SLUDGE_BED._Area and
		/// DMConst.WW_SEPTIC_TANK.AREA both evaluate to "AREA".
		/// </summary>
		public static class WW_SLUDGE_BED
		{
			public const String _Name = "WW_SLUDGE_BED";
			public const String _Pk = "FID";
			public const String _Geometry = "GEOM";
			public const String _Area = "AREA";
			public const String CAPACITY = "CAPACITY";
			public const String DATE_ACQUIRED = "DATE_ACQUIRED";
			public const String DATE_CREATION = "DATE_CREATION";
			public const String DATE_STARTUP = "DATE_STARTUP";
			public const String DIMENSION_1 = "DIMENSION_1";
			public const String DIMENSION_2 = "DIMENSION_2";
			public const String FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
			public const String FID_INSTALLER = "FID_INSTALLER";
			public const String FID_MAINTENANCE = "FID_MAINTENANCE";
			public const String FID_OPERATOR = "FID_OPERATOR";
			public const String FID_OWNER = "FID_OWNER";
			public const String ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
			public const String NAME_NUMBER = "NAME_NUMBER";
			public const String NARRATIVE = "NARRATIVE";
			public const String USER_FLAG = "USER_FLAG";
		}
		#endregion
		
		#region Class Definition WW_SOIL_CHARACTERISTIC
		/// <summary>
		/// Besides the point-style underscore members, it shares KFVALUE, NARRATIVE and SOIL_TYPE
		/// text with WW_SOIL_LAYER.
		/// </summary>
		public static class WW_SOIL_CHARACTERISTIC
		{
			public const String _Name = "WW_SOIL_CHARACTERISTIC";
			public const String _Pk = "FID";
			public const String _Geometry = "GEOM";
			public const String _Orientation = "ORIENTATION";
			public const String _Quality = "QUALITY";
			public const String _Z = "Z";
			public const String FID_OPERATING_COLLECTION = "FID_OPERATING_COLLECTION";
			public const String GW_DISTANCE = "GW_DISTANCE";
			public const String ID_ACCURACY = "ID_ACCURACY";
			public const String ID_ANALYSIS_TYPE = "ID_ANALYSIS_TYPE";
			public const String KFVALUE = "KFVALUE";
			public const String NAME_NUMBER = "NAME_NUMBER";
			public const String NARRATIVE = "NARRATIVE";
			public const String OUTERFIELD = "OUTERFIELD";
			public const String SOIL_TYPE = "SOIL_TYPE";
		}
		#endregion
		
		#region Class Definition WW_SOIL_CONDITION_TBD
		public static class WW_SOIL_CONDITION_TBD
		{
			public const String _Name = "WW_SOIL_CONDITION_TBD";
		}
		#endregion
		
		#region Class Definition WW_SOIL_EROSION_COEFF_TBD
		public static class WW_SOIL_EROSION_COEFF_TBD
		{
			public const String _Name = "WW_SOIL_EROSION_COEFF_TBD";
		}
		#endregion
		
		#region Class Definition WW_SOIL_FAMILY_TBD
		public static class WW_SOIL_FAMILY_TBD
		{
			public const String _Name = "WW_SOIL_FAMILY_TBD";
		}
		#endregion
		
		#region Class Definition WW_SOIL_GROUP_TBD
		public static class WW_SOIL_GROUP_TBD
		{
			public const String _Name = "WW_SOIL_GROUP_TBD";
		}
		#endregion
		
		#region Class Definition WW_SOIL_LAYER
		/// <summary>
		/// Declares only _Name and _Pk among underscore members. Its FID_SOIL_CHARACTERISTIC text
		/// has no WW_ prefix, so it cannot be produced by putting "FID_" in front of
		/// WW_SOIL_CHARACTERISTIC._Name, which would give "FID_WW_SOIL_CHARACTERISTIC".
		/// </summary>
		public static class WW_SOIL_LAYER
		{
			public const String _Name = "WW_SOIL_LAYER";
			public const String _Pk = "FID";
			public const String FID_SOIL_CHARACTERISTIC = "FID_SOIL_CHARACTERISTIC";
			public const String ID_METHOD_KF = "ID_METHOD_KF";
			public const String KFVALUE = "KFVALUE";
			public const String LOWER_LIMIT = "LOWER_LIMIT";
			public const String NARRATIVE = "NARRATIVE";
			public const String SOIL_TYPE = "SOIL_TYPE";
			public const String UPPER_LIMIT = "UPPER_LIMIT";
		}
		#endregion
		
		#region Class Definition WW_SOIL_PROTECTION_TBD
		public static class WW_SOIL_PROTECTION_TBD
		{
			public const String _Name = "WW_SOIL_PROTECTION_TBD";
		}
		#endregion
		
		#region Class Definition WW_SOIL_TEXTURE_TBD
		public static class WW_SOIL_TEXTURE_TBD
		{
			public const String _Name = "WW_SOIL_TEXTURE_TBD";
		}
		#endregion
		
		#region Class Definition WW_SOIL_TYPE_TBD
		public static class WW_SOIL_TYPE_TBD
		{
			public const String _Name = "WW_SOIL_TYPE_TBD";
		}
		#endregion
		
		#region Class Definition WW_STARCH
		/// <summary>
		/// Declares no underscore member other than _Name and _Pk, so no geometry-style name can be
		/// referenced on it.
		/// </summary>
		public static class WW_STARCH
		{
			public const String _Name = "WW_STARCH";
			public const String _Pk = "FID";
			public const String CAPACITY = "CAPACITY";
			public const String DEPTH = "DEPTH";
			public const String DIMENSION_1 = "DIMENSION_1";
			public const String DIMENSION_2 = "DIMENSION_2";
			public const String FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
			public const String FID_LOCATION = "FID_LOCATION";
			public const String FID_SITE = "FID_SITE";
			public const String ID_FRESH_WATER = "ID_FRESH_WATER";
			public const String ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
			public const String ID_MATERIAL = "ID_MATERIAL";
			public const String INPUT_ELEVATION = "INPUT_ELEVATION";
			public const String NAME_NUMBER = "NAME_NUMBER";
			public const String NAME_NUMBER_1 = "NAME_NUMBER_1";
			public const String NOMINAL_SIZE = "NOMINAL_SIZE";
			public const String OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";
		}
		#endregion
		
		#region Class Definition WW_STOR_SITE_COMPUTATION
		/// <summary>
		/// Like WW_SITE_OBSERVE, it uses the generic FID_FEATURE name rather than a class-specific
		/// FID_ name.
		/// </summary>
		public static class WW_STOR_SITE_COMPUTATION
		{
			public const String _Name = "WW_STOR_SITE_COMPUTATION";
			public const String _Pk = "FID";
			public const String CAPACITY_OVERFALL = "CAPACITY_OVERFALL";
			public const String DAYS_OVERFALL = "DAYS_OVERFALL";
			public const String DEGREE_HYD_EFFICIENCY = "DEGREE_HYD_EFFICIENCY";
			public const String DURATION_OVERFALL = "DURATION_OVERFALL";
			public const String DURATION_WATER_SPREAD = "DURATION_WATER_SPREAD";
			public const String FID_CALCULATION = "FID_CALCULATION";
			public const String FID_FEATURE = "FID_FEATURE";
			public const String FID_TARGET_VALUES = "FID_TARGET_VALUES";
			public const String FREQUENCY_OVERFALL = "FREQUENCY_OVERFALL";
			public const String HEIGHT_STACK = "HEIGHT_STACK";
			public const String ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
			public const String ID_HYD_STORAGE_SITE = "ID_HYD_STORAGE_SITE";
			public const String MAX_OVERFALL = "MAX_OVERFALL";
			public const String NAME_NUMBER = "NAME_NUMBER";
			public const String NARRATIVE = "NARRATIVE";
			public const String NUMBER_OVERFALL = "NUMBER_OVERFALL";
			public const String RATE_DISCHARGE = "RATE_DISCHARGE";
		}
		#endregion
		
		#region Class Definition WW_STRAINER
		/// <summary>
		/// Shares ADDRESSOFMANUFACTURER, IS_HANDOVER, LISA_GUID, MANUFACTURER_TYPE, SEQUENCEID and
		/// UFIS_CONSTRUCTIONNUMBER with WW_SITE, each with the same text.
		/// </summary>
		public static class WW_STRAINER
		{
			public const String _Name = "WW_STRAINER";
			public const String _Pk = "FID";
			public const String ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";
			public const String DATE_CREATION = "DATE_CREATION";
			public const String FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
			public const String FID_LOCATION = "FID_LOCATION";
			public const String ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
			public const String ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
			public const String ID_INSTALLATION = "ID_INSTALLATION";
			public const String ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
			public const String ID_MATERIAL = "ID_MATERIAL";
			/// <summary>
			/// The ID_STRAINER_ texts are not the _Name texts of the _TBD classes below. For
			/// instance, ID_STRAINER_BODY is "ID_STRAINER_BODY", while WW_STRAINER_BODY_TBD._Name
			/// is "WW_STRAINER_BODY_TBD", so neither can be used in place of the other.
			/// </summary>
			public const String ID_STRAINER_BODY = "ID_STRAINER_BODY";
			public const String ID_STRAINER_FACE = "ID_STRAINER_FACE";
			public const String ID_STRAINER_TYPE = "ID_STRAINER_TYPE";
			public const String IS_HANDOVER = "IS_HANDOVER";
			public const String LISA_GUID = "LISA_GUID";
			public const String MANUFACTURER_TYPE = "MANUFACTURER_TYPE";
			public const String NAME_NUMBER = "NAME_NUMBER";
			public const String NAME_NUMBER_1 = "NAME_NUMBER_1";
			public const String NARRATIVE = "NARRATIVE";
			public const String SEQUENCEID = "SEQUENCEID";
			public const String UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";
		}
		#endregion
		
		#region Class Definition WW_STRAINER_BODY_TBD
		public static class WW_STRAINER_BODY_TBD
		{
			public const String _Name = "WW_STRAINER_BODY_TBD";
		}
		#endregion
		
		#region Class Definition WW_STRAINER_FACE_TBD
		public static class WW_STRAINER_FACE_TBD
		{
			public const String _Name = "WW_STRAINER_FACE_TBD";
		}
		#endregion
		
		#region Class Definition WW_STRAINER_TYPE_TBD
		public static class WW_STRAINER_TYPE_TBD
		{
			public const String _Name = "WW_STRAINER_TYPE_TBD";
		}
		#endregion
		
		#region Class Definition WW_STRUCTURAL_PART_TBD
		public static class WW_STRUCTURAL_PART_TBD
		{
			public const String _Name = "WW_STRUCTURAL_PART_TBD";
		}
		#endregion
		
		#region Class Definition WW_STRUCT_CONDITION_TBD
		public static class WW_STRUCT_CONDITION_TBD
		{
			public const String _Name = "WW_STRUCT_CONDITION_TBD";
		}
		#endregion
		
		#region Class Definition WW_SUB_DRAIN_AREA
		/// <summary>
		/// Area-style set, with _Area giving "AREA". AREA_NUMBER and SURFACE_AREA are separate
		/// strings that merely contain that text.
		/// </summary>
		public static class WW_SUB_DRAIN_AREA
		{
			public const String _Name = "WW_SUB_DRAIN_AREA";
			public const String _Pk = "FID";
			public const String _Geometry = "GEOM";
			public const String _Area = "AREA";
			public const String AREA_NUMBER = "AREA_NUMBER";
			public const String COMMERCIAL_INFLOW = "COMMERCIAL_INFLOW";
			public const String COVERED_AREA = "COVERED_AREA";
			public const String DATE_CREATION = "DATE_CREATION";
			public const String DISCHARGE_COEFFICIENT = "DISCHARGE_COEFFICIENT";
			public const String DRY_WEATHER_INFLOW = "DRY_WEATHER_INFLOW";
			/// <summary>
			/// COVERED_AREA, NOT_COVERED_AREA, ROOF_AREA and FLAT_ROOF_AREA each have a FACTOR_
			/// counterpart. The factor names shorten COVERED to COV, so prefixing "FACTOR_" to
			/// "COVERED_AREA" gives "FACTOR_COVERED_AREA", not the declared "FACTOR_COV_AREA".
			/// </summary>
			public const String FACTOR_COV_AREA = "FACTOR_COV_AREA";
			public const String FACTOR_FLAT_ROOF_AREA = "FACTOR_FLAT_ROOF_AREA";
			public const String FACTOR_NOT_COV_AREA = "FACTOR_NOT_COV_AREA";
			public const String FACTOR_ROOF_AREA = "FACTOR_ROOF_AREA";
			public const String FID_DRAIN_AREA = "FID_DRAIN_AREA";
			public const String FID_DRY_WEATHER = "FID_DRY_WEATHER";
			public const String FID_END_POINT_ATTR = "FID_END_POINT_ATTR";
			public const String FID_HYD_FEATURE = "FID_HYD_FEATURE";
			public const String FID_HYDRAULIC_COLLECTION = "FID_HYDRAULIC_COLLECTION";
			/// <summary>
			/// FID_PARENT_SUB_DRAIN_AREA and FID_DRAIN_AREA are distinct strings.
			/// </summary>
			public const String FID_PARENT_SUB_DRAIN_AREA = "FID_PARENT_SUB_DRAIN_AREA";
			public const String FID_SECTION = "FID_SECTION";
			public const String FLAT_ROOF_AREA = "FLAT_ROOF_AREA";
			public const String FOUL_WATER_INFLOW = "FOUL_WATER_INFLOW";
			public const String HOUSE_INFLOW = "HOUSE_INFLOW";
			public const String ID_ADDED_MATERIAL = "ID_ADDED_MATERIAL";
			public const String ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
			public const String ID_HYD_AREA_CHAR = "ID_HYD_AREA_CHAR";
			public const String ID_HYD_AREA_FUNCTION = "ID_HYD_AREA_FUNCTION";
			public const String ID_HYD_AREA_TYPE = "ID_HYD_AREA_TYPE";
			public const String ID_HYD_FOULING_CLASS = "ID_HYD_FOULING_CLASS";
			public const String ID_INCLINATION_CLASS = "ID_INCLINATION_CLASS";
			/// <summary>
			/// ID_SOIL_TYPE here is a different string from the SOIL_TYPE members of
			/// WW_SOIL_CHARACTERISTIC and WW_SOIL_LAYER.
			/// </summary>
			public const String ID_SOIL_TYPE = "ID_SOIL_TYPE";
			public const String ID_SUB_DRAIN_UTILISATION = "ID_SUB_DRAIN_UTILISATION";
			public const String IDENTIFIER = "IDENTIFIER";
			public const String INDUSTRIAL_INFLOW = "INDUSTRIAL_INFLOW";
			public const String INFILTRATION_INFLOW = "INFILTRATION_INFLOW";
			public const String INFILTRATION_WATER_COEFFICIENT = "INFILTRATION_WATER_COEFFICIENT";
			public const String INHABITANT = "INHABITANT";
			public const String INHABITANT_DENSITY = "INHABITANT_DENSITY";
			public const String NAME_NUMBER = "NAME_NUMBER";
			public const String NARRATIVE = "NARRATIVE";
			public const String NOT_COVERED_AREA = "NOT_COVERED_AREA";
			public const String RAIN_INFLOW = "RAIN_INFLOW";
			public const String ROOF_AREA = "ROOF_AREA";
			/// <summary>
			/// SLOPE, SLOPE_CLASS and ID_INCLINATION_CLASS are three separate strings. Mixing them
			/// up still compiles, since all three are String constants.
			/// </summary>
			public const String SLOPE = "SLOPE";
			public const String SLOPE_CLASS = "SLOPE_CLASS";
			public const String SURFACE_AREA = "SURFACE_AREA";
			public const String USAGE_TIME_PER_DAY = "USAGE_TIME_PER_DAY";
			public const String USER_FLAG = "USER_FLAG";
			public const String WATER_USAGE = "WATER_USAGE";
		}
		#endregion
	}
}
