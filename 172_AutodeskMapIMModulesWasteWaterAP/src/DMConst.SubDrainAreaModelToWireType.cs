/*
 * Supplies compile-time string constants grouped into one nested static class per identifier. Each
 * class holds a _Name whose value repeats the class name, and most add members whose values repeat
 * their own names. The exceptions are _Pk, _Geometry and _Area, whose values differ from their
 * member names. Referring to a member instead of a literal turns a misspelled name into a compile
 * error, but a wrong value here is not checked. Because the members are const, their values are
 * copied into every assembly compiled against them, so changing one requires rebuilding those
 * assemblies. The classes hold no state and need no call order.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

public static partial class DMConst
{
    /// <summary>
    /// Apart from _Pk, every value in this class equals its member name, so WATER_USAGE holds
    /// "WATER_USAGE". A member can therefore be matched to its string by sight, and a value edited
    /// without its name (or the reverse) breaks that match unnoticed.
    /// </summary>
    public static class WW_SUB_DRAIN_AREA_MODEL
    {
        /// <summary>
        /// Every nested class reuses member names such as _Name, _Pk and NAME_NUMBER, so references
        /// need the class qualifier, as in DMConst.WW_VALVE._Name, to pick the right one.
        /// </summary>
        public const string _Name = "WW_SUB_DRAIN_AREA_MODEL";
        public const string DISCHARGE_COEFFICIENT = "DISCHARGE_COEFFICIENT";
        public const string FACTOR_COV_AREA = "FACTOR_COV_AREA";
        public const string FACTOR_FLAT_ROOF_AREA = "FACTOR_FLAT_ROOF_AREA";
        public const string FACTOR_NOT_COV_AREA = "FACTOR_NOT_COV_AREA";
        public const string FACTOR_ROOF_AREA = "FACTOR_ROOF_AREA";
        public const string FOUL_WATER_INFLOW = "FOUL_WATER_INFLOW";
        /// <summary>
        /// The attribute silences analyzer rule SA1310 for the _Pk field declared next and no other
        /// member, so each _Pk in this file carries its own copy. The value is "FID", not "_Pk",
        /// and it is the same in all seven classes that declare _Pk.
        /// </summary>
        [SuppressMessage("Spelling", "SA1310:Field names should not contain underscore", Justification = "Reviewed. Suppression is OK here.")]
        public const string _Pk = "FID";
        public const string INFILTRATION_INFLOW = "INFILTRATION_INFLOW";
        public const string INFILTRATION_WATER_COEFFICIENT = "INFILTRATION_WATER_COEFFICIENT";
        public const string INHABITANT_DENSITY = "INHABITANT_DENSITY";
        public const string MODEL_NAME = "MODEL_NAME";
        public const string SLOPE_CLASS = "SLOPE_CLASS";
        public const string USAGE_TIME_PER_DAY = "USAGE_TIME_PER_DAY";
        public const string WATER_USAGE = "WATER_USAGE";
    }

    /// <summary>
    /// Like the other classes that hold only _Name, this one offers a single identifier and no
    /// further members, so any other string needed for it has to be declared here first.
    /// </summary>
    public static class WW_SURFACE_CONNECTION_TBD
    {
        public const string _Name = "WW_SURFACE_CONNECTION_TBD";
    }

    public static class WW_TARGET_TYPE_TBD
    {
        public const string _Name = "WW_TARGET_TYPE_TBD";
    }
    
    public static class WW_TARGET_UNIT_TBD
    {
        public const string _Name = "WW_TARGET_UNIT_TBD";
    }
    
    /// <summary>
    /// ID_HYD_OBJECT_TYPE and NAME_NUMBER also appear in WW_VALVE_COMPUTATION with identical
    /// values. The class prefix separates them in code, while the strings themselves stay equal.
    /// </summary>
    public static class WW_TARGET_VALUES
    {
        public const string _Name = "WW_TARGET_VALUES";
        public const string FID_PROCEDURE = "FID_PROCEDURE";
        [SuppressMessage("Spelling", "SA1310:Field names should not contain underscore", Justification = "Reviewed. Suppression is OK here.")]
        public const string _Pk = "FID";
        public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
        public const string ID_TARGET_TYPE = "ID_TARGET_TYPE";
        public const string ID_TARGET_UNIT = "ID_TARGET_UNIT";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string VALUE = "VALUE";
    }
    
    public static class WW_TEST_PROCEDURE_TBD
    {
        public const string _Name = "WW_TEST_PROCEDURE_TBD";
    }

    public static class WW_TEST_REASON_TBD
    {
        public const string _Name = "WW_TEST_REASON_TBD";
    }
    
    public static class WW_TEST_REGULATION_TBD
    {
        public const string _Name = "WW_TEST_REGULATION_TBD";
    }
    
    public static class WW_TEST_SCOPE_TBD
    {
        public const string _Name = "WW_TEST_SCOPE_TBD";
    }

    public static class WW_TRAFFIC_SITUATION_TBD
    {
        public const string _Name = "WW_TRAFFIC_SITUATION_TBD";
    }

    /// <summary>
    /// Member order here is unsorted and carries no meaning, because consts are resolved by name.
    /// New members can go anywhere in the class without affecting existing callers.
    /// </summary>
    public static class WW_TREATMENT_PLANT
    {
        public const string _Name = "WW_TREATMENT_PLANT";
        public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
        [SuppressMessage("Spelling", "SA1310:Field names should not contain underscore", Justification = "Reviewed. Suppression is OK here.")]
        public const string _Pk = "FID";
        public const string ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";
        public const string AREA = "AREA";
        public const string NAME_NUMBER = "NAME_NUMBER";
        /// <summary>
        /// NAME_NUMBER_1 is a separate string from NAME_NUMBER, and the suffix is part of the
        /// value, not an index. WW_VALVE declares the same pair.
        /// </summary>
        public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
        public const string NARRATIVE = "NARRATIVE";
        public const string NR_PUMPS = "NR_PUMPS";
        public const string POPULATIONEQUIVALENTS = "POPULATIONEQUIVALENTS";
        public const string SEQUENCEID = "SEQUENCEID";
        public const string UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";
        public const string USER_FLAG = "USER_FLAG";
        public const string DIMENSION_1 = "DIMENSION_1";
        public const string DIMENSION_2 = "DIMENSION_2";
        public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        public const string FID_INSTALLER = "FID_INSTALLER";
        public const string FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string FID_OPERATOR = "FID_OPERATOR";
        public const string FID_OWNER = "FID_OWNER";
        public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
        public const string ID_TREATMENT_PLANT_TYPE = "ID_TREATMENT_PLANT_TYPE";
        public const string LISA_GUID = "LISA_GUID";
        public const string MANUFACTURER_TYPE = "MANUFACTURER_TYPE";
        public const string FID_LOCATION = "FID_LOCATION";
        public const string ID_STRUCT_CONDITION = "ID_STRUCT_CONDITION";
        public const string DATE_CREATION = "DATE_CREATION";
        public const string FLOW_ACTUAL = "FLOW_ACTUAL";
        public const string FLOW_RATED = "FLOW_RATED";
        public const string IS_HANDOVER = "IS_HANDOVER";
    }
    
    public static class WW_TREATMENT_PLANT_TYPE_TBD
    {
        public const string _Name = "WW_TREATMENT_PLANT_TYPE_TBD";
    }
    
    /// <summary>
    /// WW_UTILISATION_TBD and the following WW_UTILIZATION_TBD differ by one letter and hold
    /// different strings. Each identifies something distinct, and neither can stand in for the
    /// other.
    /// </summary>
    public static class WW_UTILISATION_TBD
    {
        public const string _Name = "WW_UTILISATION_TBD";
    }
    
    public static class WW_UTILIZATION_TBD
    {
        public const string _Name = "WW_UTILIZATION_TBD";
    }
    
    public static class WW_UTIL_PARAMETERS_TBD
    {
        public const string _Name = "WW_UTIL_PARAMETERS_TBD";
    }
    
    /// <summary>
    /// BOTTOM_ELEVATION, ADDRESSOFMANUFACTURER, LISA_GUID, DIMENSION_1 and the FID_/ID_ owner and
    /// state members share their strings with WW_TREATMENT_PLANT. Only the class qualifier tells
    /// them apart.
    /// </summary>
    public static class WW_VALVE
    {
        public const string _Name = "WW_VALVE";
        public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
        [SuppressMessage("Spelling", "SA1310:Field names should not contain underscore", Justification = "Reviewed. Suppression is OK here.")]
        public const string _Pk = "FID";
        public const string ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";
        public const string LISA_GUID = "LISA_GUID";
        public const string MANUFACTURER_TYPE = "MANUFACTURER_TYPE";
        public const string MAX_STROKE_ELEVATION = "MAX_STROKE_ELEVATION";
        public const string MOVING_SPEED = "MOVING_SPEED";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
        public const string NARRATIVE = "NARRATIVE";
        public const string SEQUENCEID = "SEQUENCEID";
        public const string UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";
        public const string USER_FLAG = "USER_FLAG";
        public const string ZERO_POSITION = "ZERO_POSITION";
        public const string DIMENSION_1 = "DIMENSION_1";
        public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        public const string FID_INSTALLER = "FID_INSTALLER";
        public const string FID_LOCATION = "FID_LOCATION";
        public const string FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string FID_OPERATOR = "FID_OPERATOR";
        public const string FID_OWNER = "FID_OWNER";
        public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
        public const string ID_SERVICE_TYPE = "ID_SERVICE_TYPE";
        public const string ID_VALVE_STATE = "ID_VALVE_STATE";
        public const string ID_VALVE_TYPE = "ID_VALVE_TYPE";
        public const string DATE_CREATION = "DATE_CREATION";
        public const string IS_HANDOVER = "IS_HANDOVER";
    }

    /// <summary>
    /// FID_VALVE, FID_TARGET_VALUES and FID_CALCULATION are plain strings. Nothing in these classes
    /// ties them to WW_VALVE, WW_TARGET_VALUES or any other class, so any link between them is kept
    /// only by the code that reads them.
    /// </summary>
    public static class WW_VALVE_COMPUTATION
    {
        public const string _Name = "WW_VALVE_COMPUTATION";
        public const string CAPACITY = "CAPACITY";
        public const string FID_CALCULATION = "FID_CALCULATION";

        [SuppressMessage("Spelling", "SA1310:Field names should not contain underscore", Justification = "Reviewed. Suppression is OK here.")]
        public const string _Pk = "FID";
        public const string FID_TARGET_VALUES = "FID_TARGET_VALUES";
        public const string FID_VALVE = "FID_VALVE";
        public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
        public const string MAX_FLOW = "MAX_FLOW";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
    }
    
    /// <summary>
    /// DIMENSION_1, FID_MANUFACTURER, ID_SERVICE_TYPE and ID_VALVE_TYPE repeat strings found in
    /// WW_VALVE. MODEL_NAME repeats the one in WW_SUB_DRAIN_AREA_MODEL.
    /// </summary>
    public static class WW_VALVE_MODEL
    {
        public const string _Name = "WW_VALVE_MODEL";
        [SuppressMessage("Spelling", "SA1310:Field names should not contain underscore", Justification = "Reviewed. Suppression is OK here.")]
        public const string _Pk = "FID";
        public const string DIMENSION_1 = "DIMENSION_1";
        public const string FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string ID_SERVICE_TYPE = "ID_SERVICE_TYPE";
        public const string ID_VALVE_TYPE = "ID_VALVE_TYPE";
        public const string MODEL_NAME = "MODEL_NAME";
    }
    
    public static class WW_VALVE_STATE_TBD
    {
        public const string _Name = "WW_VALVE_STATE_TBD";
    }
     
    public static class WW_VALVE_TYPE_TBD
    {
        public const string _Name = "WW_VALVE_TYPE_TBD";
    }
    
    public static class WW_VER_REF_POINT_TBD
    {
        public const string _Name = "WW_VER_REF_POINT_TBD";
    }
    
    public static class WW_VIDEOSTORAGEMEDIUM_TBD
    {
        public const string _Name = "WW_VIDEOSTORAGEMEDIUM_TBD";
    }
    
    public static class WW_VIDEO_REFERENCE_TBD
    {
        public const string _Name = "WW_VIDEO_REFERENCE_TBD";
    }

    /// <summary>
    /// This is the only class here with _Geometry and _Area, so code that reads these two members
    /// compiles only against this class.
    /// </summary>
    public static class WW_WASHING_AREA
    {
        public const string _Name = "WW_WASHING_AREA";
        /// <summary>
        /// The value differs from the member name: _Geometry resolves to "GEOM", so the string
        /// cannot be inferred from the name as it can for NAME_NUMBER or NARRATIVE.
        /// </summary>
        public const string _Geometry = "GEOM";
        [SuppressMessage("Spelling", "SA1310:Field names should not contain underscore", Justification = "Reviewed. Suppression is OK here.")]
        public const string _Pk = "FID";
        /// <summary>
        /// _Area holds "AREA", the same string as WW_TREATMENT_PLANT.AREA, even though its
        /// underscore prefix matches _Name and _Pk rather than the plain members.
        /// </summary>
        public const string _Area = "AREA";
        public const string DATE_CREATION = "DATE_CREATION";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
        public const string USER_FLAG = "USER_FLAG";
    }
    
    public static class WW_WASTEWATER_SOL_TYPE_TBD
    {
        public const string _Name = "WW_WASTEWATER_SOL_TYPE_TBD";
    }
    
    public static class WW_WASTEWATER_TYPE_TBD
    {
        public const string _Name = "WW_WASTEWATER_TYPE_TBD";
    }
    
    public static class WW_WATERDRAINAGE_TBD
    {
        public const string _Name = "WW_WATERDRAINAGE_TBD";
    }
    
    public static class WW_WATER_PERMEABILITY_TBD
    {
        public const string _Name = "WW_WATER_PERMEABILITY_TBD";
    }
    
    public static class WW_WATER_PROTECTION_TBD
    {
        public const string _Name = "WW_WATER_PROTECTION_TBD";
    }
    
    public static class WW_WATER_PROT_AREA_TBD
    {
        public const string _Name = "WW_WATER_PROT_AREA_TBD";
    }
    
    public static class WW_WEATHER_TYPE_TBD
    {
        public const string _Name = "WW_WEATHER_TYPE_TBD";
    }  
    
    /// <summary>
    /// This is the last class, and like the other single-member classes its _Name equals its class
    /// name.
    /// </summary>
    public static class WW_WIRE_TYPE_TBD
    {
        public const string _Name = "WW_WIRE_TYPE_TBD";
    }      
}
