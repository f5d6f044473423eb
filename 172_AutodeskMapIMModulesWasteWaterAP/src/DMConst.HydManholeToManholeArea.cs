/*
 * Supplies named string constants, grouped into static nested classes of DMConst running from
 * WW_HYD_MANHOLE to WW_MANHOLE_AREA_TBD, so callers can write DMConst.WW_MANHOLE.DEPTH instead of
 * typing the literal. Nothing here runs: there are no methods, no shared state and no call order,
 * and every member is a compile-time const string. Every member without a leading underscore holds
 * exactly its own identifier as its text, and each _Name holds its class's identifier. The other
 * underscore members (_Pk, _Geometry, _Length and the obsolete aliases) carry different text. C#
 * inlines const values into each compiled caller, so a changed value reaches callers only after
 * they are recompiled.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    public static partial class DMConst
    {
        /// <summary>
        /// Besides _Name and _Pk it declares six names. Unlike WW_HYD_OUTFALL, WW_HYD_PUMP and
        /// WW_HYD_VALVE, it has no INPUT_MANHOLE/OUTPUT_MANHOLE pair, only the single FID_MANHOLE.
        /// </summary>
        public static class WW_HYD_MANHOLE
        {
            /// <summary>
            /// _Name repeats the enclosing class identifier as a string. Renaming the class leaves
            /// this text unchanged, so the two must be edited together to stay matched.
            /// </summary>
            public const string _Name = "WW_HYD_MANHOLE";
            /// <summary>
            /// _Pk holds "FID", not its own identifier. Every class in this file that declares _Pk
            /// gives it this same text, so code reading _Pk gets "FID" whichever class it uses.
            /// </summary>
            public const string _Pk = "FID";
            /// <summary>
            /// FID_COMPUTED_NET, ID_HYD_OBJECT_TYPE, NAME_NUMBER and NARRATIVE recur with identical
            /// text in several WW_HYD_ classes. Because the strings themselves are equal, only the
            /// enclosing class tells a reader which set a reference belongs to.
            /// </summary>
            public const string FID_COMPUTED_NET = "FID_COMPUTED_NET";
            public const string FID_MANHOLE = "FID_MANHOLE";
            public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
            public const string IS_COVER_PRESSURE_TIGHT = "IS_COVER_PRESSURE_TIGHT";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
        }

        /// <summary>
        /// Each class whose identifier ends in _TBD declares _Name and no other member.
        /// </summary>
        public static class WW_HYD_MODELING_TBD
        {
            public const string _Name = "WW_HYD_MODELING_TBD";
        }

        public static class WW_HYD_OBJECT_TYPE_TBD
        {
            public const string _Name = "WW_HYD_OBJECT_TYPE_TBD";
        }

        /// <summary>
        /// This class declares both INPUT_MANHOLE and FID_INPUT_MANHOLE, and likewise
        /// OUTPUT_MANHOLE and FID_OUTPUT_MANHOLE, and each of these is a distinct string. Picking
        /// the wrong member of a pair yields a different name with no compile error, since both are
        /// plain strings.
        /// </summary>
        public static class WW_HYD_OUTFALL
        {
            public const string _Name = "WW_HYD_OUTFALL";
            public const string _Pk = "FID";
            public const string CROSS_SECTION_SURFACE = "CROSS_SECTION_SURFACE";
            public const string DEPTH = "DEPTH";
            public const string DISCHARGE_COEFFICIENT = "DISCHARGE_COEFFICIENT";
            public const string FID_COMPUTED_NET = "FID_COMPUTED_NET";
            public const string FID_INPUT_MANHOLE = "FID_INPUT_MANHOLE";
            public const string FID_OUTFALL = "FID_OUTFALL";
            public const string FID_OUTPUT_MANHOLE = "FID_OUTPUT_MANHOLE";
            /// <summary>
            /// This name is ID_HYD_MODELING here and in WW_HYD_VALVE, while WW_HYD_PUMP declares
            /// ID_MODELING instead. The two texts differ, so one cannot be used in place of the
            /// other.
            /// </summary>
            public const string ID_HYD_MODELING = "ID_HYD_MODELING";
            public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
            public const string ID_HYD_OUTFALL_TYPE = "ID_HYD_OUTFALL_TYPE";
            public const string INPUT_MANHOLE = "INPUT_MANHOLE";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string OUTPUT_MANHOLE = "OUTPUT_MANHOLE";
        }

        /// <summary>
        /// The _Name text minus its WW_ prefix and _TBD suffix, with "ID_" in front, gives
        /// "ID_HYD_OUTFALL_TYPE", which is the text of the WW_HYD_OUTFALL member of that name.
        /// </summary>
        public static class WW_HYD_OUTFALL_TYPE_TBD
        {
            public const string _Name = "WW_HYD_OUTFALL_TYPE_TBD";
        }

        /// <summary>
        /// At 32 members this is the largest WW_HYD_ class in the file. Five LEVEL_ constants and
        /// eight SWITCHPOINT constants make up much of its length.
        /// </summary>
        public static class WW_HYD_PUMP
        {
            public const string _Name = "WW_HYD_PUMP";
            public const string _Pk = "FID";
            public const string CAPACITY = "CAPACITY";
            public const string CONTROL_MANHOLE_DESC = "CONTROL_MANHOLE_DESC";
            public const string FID_COMPUTED_NET = "FID_COMPUTED_NET";
            public const string FID_INPUT_MANHOLE = "FID_INPUT_MANHOLE";
            public const string FID_OUTPUT_MANHOLE = "FID_OUTPUT_MANHOLE";
            public const string FID_PUMP = "FID_PUMP";
            public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
            public const string ID_HYD_PUMP_TYPE = "ID_HYD_PUMP_TYPE";
            /// <summary>
            /// ID_MODELING lacks the HYD_ segment used by the same-purpose-looking names in
            /// WW_HYD_OUTFALL and WW_HYD_VALVE. Its text is therefore "ID_MODELING", not
            /// "ID_HYD_MODELING".
            /// </summary>
            public const string ID_MODELING = "ID_MODELING";
            public const string INITIAL_CAPACITY = "INITIAL_CAPACITY";
            public const string INPUT_MANHOLE = "INPUT_MANHOLE";
            /// <summary>
            /// LEVEL_1 to LEVEL_5 are five separate constants, and no array or collection groups
            /// them. A caller needing all five must name each one or form the text itself; for
            /// example, n = 3 gives "LEVEL_3".
            /// </summary>
            public const string LEVEL_1 = "LEVEL_1";
            public const string LEVEL_2 = "LEVEL_2";
            public const string LEVEL_3 = "LEVEL_3";
            public const string LEVEL_4 = "LEVEL_4";
            public const string LEVEL_5 = "LEVEL_5";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string OUTPUT_MANHOLE = "OUTPUT_MANHOLE";
            public const string POWER_LEVEL = "POWER_LEVEL";
            public const string REGULATING_STEP = "REGULATING_STEP";
            public const string SOIL_Z = "SOIL_Z";
            /// <summary>
            /// A SWITCHPOINTa_b constant exists for each pair of adjacent numbers in both
            /// directions. The four steps 1-2, 2-3, 3-4 and 4-5, each taken both ways, give these
            /// eight constants. No constant exists for non-adjacent pairs such as SWITCHPOINT1_3,
            /// or for SWITCHPOINT5_1.
            /// </summary>
            public const string SWITCHPOINT1_2 = "SWITCHPOINT1_2";
            public const string SWITCHPOINT2_1 = "SWITCHPOINT2_1";
            public const string SWITCHPOINT2_3 = "SWITCHPOINT2_3";
            public const string SWITCHPOINT3_2 = "SWITCHPOINT3_2";
            public const string SWITCHPOINT3_4 = "SWITCHPOINT3_4";
            public const string SWITCHPOINT4_3 = "SWITCHPOINT4_3";
            public const string SWITCHPOINT4_5 = "SWITCHPOINT4_5";
            public const string SWITCHPOINT5_4 = "SWITCHPOINT5_4";
        }

        /// <summary>
        /// POWER_LEVEL and REGULATING_STEP here are the same strings as in WW_HYD_PUMP.
        /// FID_HYD_PUMP is "FID_" followed by WW_HYD_PUMP's _Name without its WW_ prefix.
        /// </summary>
        public static class WW_HYD_PUMP_LINE
        {
            public const string _Name = "WW_HYD_PUMP_LINE";
            public const string _Pk = "FID";
            public const string FID_HYD_PUMP = "FID_HYD_PUMP";
            public const string POWER_LEVEL = "POWER_LEVEL";
            public const string REGULATING_STEP = "REGULATING_STEP";
        }

        public static class WW_HYD_PUMP_TYPE_TBD
        {
            public const string _Name = "WW_HYD_PUMP_TYPE_TBD";
        }

        /// <summary>
        /// This class and WW_HYD_RESTR_DISCHARGE both declare FID_HYD_STORAGE_SITE with identical
        /// text. WATER_LEVEL here also matches the WATER_LEVEL text in WW_HYD_STORAGE_SITE and
        /// WW_INSPECTION.
        /// </summary>
        public static class WW_HYD_RESTR_CHAR_LINE
        {
            public const string _Name = "WW_HYD_RESTR_CHAR_LINE";
            public const string _Pk = "FID";
            public const string FID_HYD_STORAGE_SITE = "FID_HYD_STORAGE_SITE";
            public const string RESTRICTOR_DISCHARGE = "RESTRICTOR_DISCHARGE";
            public const string WATER_LEVEL = "WATER_LEVEL";
        }

        /// <summary>
        /// CONSTANT_OUTFLOW, HEIGHT_PIPE_BED and the two RESTRICTOR_ names appear only in this
        /// class within the file.
        /// </summary>
        public static class WW_HYD_RESTR_DISCHARGE
        {
            public const string _Name = "WW_HYD_RESTR_DISCHARGE";
            public const string _Pk = "FID";
            public const string CONSTANT_OUTFLOW = "CONSTANT_OUTFLOW";
            public const string FID_HYD_STORAGE_SITE = "FID_HYD_STORAGE_SITE";
            public const string HEIGHT_PIPE_BED = "HEIGHT_PIPE_BED";
            public const string RESTRICTOR_COEFFICIENT = "RESTRICTOR_COEFFICIENT";
            public const string RESTRICTOR_DIAMETER = "RESTRICTOR_DIAMETER";
        }

        /// <summary>
        /// ROUGHNESS_1 and ROUGHNESS_2 are separate names with nothing grouping them.
        /// IS_A110_METHOD and ID_LEAKAGE_A110 both contain A110, which also appears in the
        /// WW_LEAKAGE_A110_TBD class name further down.
        /// </summary>
        public static class WW_HYD_SECTION
        {
            public const string _Name = "WW_HYD_SECTION";
            public const string _Pk = "FID";
            public const string CALCULATION_LENGTH = "CALCULATION_LENGTH";
            public const string FID_COMPUTED_NET = "FID_COMPUTED_NET";
            public const string FID_SECTION = "FID_SECTION";
            public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
            public const string ID_LEAKAGE_A110 = "ID_LEAKAGE_A110";
            public const string ID_ROUGHNESS_METHOD = "ID_ROUGHNESS_METHOD";
            public const string IS_A110_METHOD = "IS_A110_METHOD";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string ROUGHNESS_1 = "ROUGHNESS_1";
            public const string ROUGHNESS_2 = "ROUGHNESS_2";
        }

        /// <summary>
        /// This class uses FID_FEATURE rather than the FID_&lt;object&gt; form of WW_HYD_PUMP
        /// (FID_PUMP) or WW_HYD_VALVE (FID_VALVE). Its ID_HYD_STORAGE_SITE is the class's _Name
        /// without the WW_ prefix.
        /// </summary>
        public static class WW_HYD_STORAGE_SITE
        {
            public const string _Name = "WW_HYD_STORAGE_SITE";
            public const string _Pk = "FID";
            public const string BED_KF_VALUE = "BED_KF_VALUE";
            public const string CAPACITY = "CAPACITY";
            public const string FID_COMPUTED_NET = "FID_COMPUTED_NET";
            public const string FID_FEATURE = "FID_FEATURE";
            public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
            public const string ID_HYD_STORAGE_SITE = "ID_HYD_STORAGE_SITE";
            public const string INF_SURFACE = "INF_SURFACE";
            public const string INF_WATER_LEVEL = "INF_WATER_LEVEL";
            public const string INITIAL_CAPACITY = "INITIAL_CAPACITY";
            public const string IS_RESTRICTOR_DISCHARGE = "IS_RESTRICTOR_DISCHARGE";
            /// <summary>
            /// IS_RESTRICTOR_LINE and IS_RESTRICTOR_DISCHARGE sit beside the two WW_HYD_RESTR_
            /// classes above. Note that their texts spell out RESTRICTOR in full, while those class
            /// names use RESTR.
            /// </summary>
            public const string IS_RESTRICTOR_LINE = "IS_RESTRICTOR_LINE";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string SLOPE_KF_VALUE = "SLOPE_KF_VALUE";
            public const string WATER_LEVEL = "WATER_LEVEL";
        }

        public static class WW_HYD_STORAGE_SITE_TBD
        {
            public const string _Name = "WW_HYD_STORAGE_SITE_TBD";
        }

        /// <summary>
        /// This class has the same INPUT_MANHOLE/FID_INPUT_MANHOLE and
        /// OUTPUT_MANHOLE/FID_OUTPUT_MANHOLE pairs as WW_HYD_OUTFALL and WW_HYD_PUMP, so each of
        /// the three exposes four manhole names. DIMENSION_1 here has the same text as in WW_LAGOON
        /// and WW_MANHOLE.
        /// </summary>
        public static class WW_HYD_VALVE
        {
            public const string _Name = "WW_HYD_VALVE";
            public const string _Pk = "FID";
            public const string DIMENSION_1 = "DIMENSION_1";
            public const string FID_COMPUTED_NET = "FID_COMPUTED_NET";
            public const string FID_INPUT_MANHOLE = "FID_INPUT_MANHOLE";
            public const string FID_OUTPUT_MANHOLE = "FID_OUTPUT_MANHOLE";
            public const string FID_VALVE = "FID_VALVE";
            public const string ID_HYD_MODELING = "ID_HYD_MODELING";
            public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
            public const string ID_HYD_VALVE_TYPE = "ID_HYD_VALVE_TYPE";
            public const string INPUT_MANHOLE = "INPUT_MANHOLE";
            public const string LEAKAGE_COEFFICIENT = "LEAKAGE_COEFFICIENT";
            public const string MAX_STROKE_HEIGHT = "MAX_STROKE_HEIGHT";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string OUTPUT_MANHOLE = "OUTPUT_MANHOLE";
            public const string START_VALVE = "START_VALVE";
            public const string START_VALVE_SPEED = "START_VALVE_SPEED";
            public const string ZERO_POSITION = "ZERO_POSITION";
        }

        /// <summary>
        /// Apart from _Name and _Pk, its 21 names are flat strings, several written with no
        /// underscore between words, such as ADMINISTRATIVEOFFICE or FILEREFERENCENO. Text must
        /// match exactly as written, since "ADMINISTRATIVE_OFFICE" would be a different string.
        /// </summary>
        public static class WW_IMPORT
        {
            public const string _Name = "WW_IMPORT";
            public const string _Pk = "FID";
            public const string ADMINISTRATIVEOFFICE = "ADMINISTRATIVEOFFICE";
            public const string AREAOFRESPONSIBILITY = "AREAOFRESPONSIBILITY";
            public const string BUILDINGIMPLEMENTATIONOFFICE = "BUILDINGIMPLEMENTATIONOFFICE";
            public const string COMMENTS = "COMMENTS";
            public const string DATE_CREATION = "DATE_CREATION";
            public const string FID_LOCATION = "FID_LOCATION";
            public const string FILENAME = "FILENAME";
            public const string FILEREFERENCENO = "FILEREFERENCENO";
            public const string ID_DATA_STATUS = "ID_DATA_STATUS";
            public const string ID_RESPONSIBILITY_TYPE = "ID_RESPONSIBILITY_TYPE";
            public const string ID_WW_ELIM_REQUIREMENTS = "ID_WW_ELIM_REQUIREMENTS";
            public const string NAME = "NAME";
            public const string NUMBEROFBUILDINGIMPLEMENTATION = "NUMBEROFBUILDINGIMPLEMENTATION";
            public const string OUTLET_DISCHARGEPERMIT = "OUTLET_DISCHARGEPERMIT";
            public const string PROPERTY_NAME = "PROPERTY_NAME";
            public const string PROPERTY_NUMBER = "PROPERTY_NUMBER";
            public const string PROPERTYMANAGEMENTOFFICE = "PROPERTYMANAGEMENTOFFICE";
            public const string SITESUPERVISIONOFFICE = "SITESUPERVISIONOFFICE";
            public const string STEPS_COMPLETED = "STEPS_COMPLETED";
            public const string VERSION = "VERSION";
            public const string WATERAUTHORITIES = "WATERAUTHORITIES";
        }

        /// <summary>
        /// Several names here come with a _PARENT or _MATCHED variant: F_CLASS_ID and
        /// F_CLASS_ID_PARENT, FID_MATCHED and FID_MATCHED_PARENT, FID_FEATURE and FID_PARENT. Each
        /// is its own string, and none is derived from another at runtime.
        /// </summary>
        public static class WW_IMPORTED_FEATURE
        {
            public const string _Name = "WW_IMPORTED_FEATURE";
            public const string _Pk = "FID";
            public const string DATA_MATCHING_STATE = "DATA_MATCHING_STATE";
            public const string F_CLASS_ID = "F_CLASS_ID";
            public const string F_CLASS_ID_PARENT = "F_CLASS_ID_PARENT";
            public const string FID_FEATURE = "FID_FEATURE";
            public const string FID_HYDRAULIC_COLLECTION = "FID_HYDRAULIC_COLLECTION";
            public const string FID_IMPORT = "FID_IMPORT";
            public const string FID_INSPECTION = "FID_INSPECTION";
            public const string FID_MASTERDATA_COLLECTION = "FID_MASTERDATA_COLLECTION";
            public const string FID_MATCHED = "FID_MATCHED";
            public const string FID_MATCHED_PARENT = "FID_MATCHED_PARENT";
            public const string FID_OPERATING_COLLECTION = "FID_OPERATING_COLLECTION";
            public const string FID_PARENT = "FID_PARENT";
            /// <summary>
            /// FROM_MANHOLE and TO_MANHOLE use a FROM_/TO_ form, whereas the WW_HYD_ classes use
            /// INPUT_MANHOLE and OUTPUT_MANHOLE. The texts differ and are not interchangeable.
            /// </summary>
            public const string FROM_MANHOLE = "FROM_MANHOLE";
            public const string MATCHING_ATTRIBUTE = "MATCHING_ATTRIBUTE";
            public const string RESOLVED_CONFLICTS = "RESOLVED_CONFLICTS";
            public const string TO_MANHOLE = "TO_MANHOLE";
        }

        /// <summary>
        /// FILE_NAME here has an underscore, while WW_IMPORT declares FILENAME, so the two strings
        /// differ. ORIGINAL_PATH and SERVER_PATH are two further distinct names.
        /// </summary>
        public static class WW_IMPORT_MEDIA
        {
            public const string _Name = "WW_IMPORT_MEDIA";
            public const string _Pk = "FID";
            public const string FID_IMPORT = "FID_IMPORT";
            public const string FILE_NAME = "FILE_NAME";
            public const string ORIGINAL_PATH = "ORIGINAL_PATH";
            public const string SERVER_PATH = "SERVER_PATH";
        }

        /// <summary>
        /// F_CLASS_ID_PARENT, FID_IMPORT and FID_PARENT each also appear in WW_IMPORTED_FEATURE
        /// with the same text.
        /// </summary>
        public static class WW_IMP_FEAT_PARENT
        {
            public const string _Name = "WW_IMP_FEAT_PARENT";
            public const string _Pk = "FID";
            public const string F_CLASS_ID_PARENT = "F_CLASS_ID_PARENT";
            public const string FID_IMPORT = "FID_IMPORT";
            public const string FID_PARENT = "FID_PARENT";
        }

        /// <summary>
        /// FID_IMP_FEAT_PARENT is "FID_" followed by WW_IMP_FEAT_PARENT's _Name without its WW_
        /// prefix.
        /// </summary>
        public static class WW_IMP_FEAT_PARENT_MATCH
        {
            public const string _Name = "WW_IMP_FEAT_PARENT_MATCH";
            public const string _Pk = "FID";
            public const string FID_IMP_FEAT_PARENT = "FID_IMP_FEAT_PARENT";
            public const string FID_PARENT_MATCHING = "FID_PARENT_MATCHING";
        }

        public static class WW_INCLINATION_TBD
        {
            public const string _Name = "WW_INCLINATION_TBD";
        }

        public static class WW_INFILTRATION_SYSTEM_TBD
        {
            public const string _Name = "WW_INFILTRATION_SYSTEM_TBD";
        }

        /// <summary>
        /// With 31 members this is the third largest class in the file, after WW_MANHOLE (71) and
        /// WW_HYD_PUMP (32). It holds mostly ID_ names in the same flat string form as the rest.
        /// </summary>
        public static class WW_INSPECTION
        {
            public const string _Name = "WW_INSPECTION";
            public const string _Pk = "FID";
            public const string DATE_INSPECTION = "DATE_INSPECTION";
            public const string FID_INSPECTION_COLLECTION = "FID_INSPECTION_COLLECTION";
            public const string FID_LOCATION = "FID_LOCATION";
            public const string ID_AMBIENT_AIR = "ID_AMBIENT_AIR";
            public const string ID_HOR_REF_POINT = "ID_HOR_REF_POINT";
            public const string ID_INSPECTION_DIRECTION = "ID_INSPECTION_DIRECTION";
            public const string ID_INSPECTION_PROCEDURE = "ID_INSPECTION_PROCEDURE";
            public const string ID_INSPECTION_TYPE = "ID_INSPECTION_TYPE";
            public const string ID_PHOTOSTORAGEMEDIUM = "ID_PHOTOSTORAGEMEDIUM";
            public const string ID_PIPING_TYPE = "ID_PIPING_TYPE";
            public const string ID_REF_POINT_POSITION = "ID_REF_POINT_POSITION";
            public const string ID_VER_REF_POINT = "ID_VER_REF_POINT";
            public const string ID_VIDEO_REFERENCE = "ID_VIDEO_REFERENCE";
            public const string ID_VIDEOSTORAGEMEDIUM = "ID_VIDEOSTORAGEMEDIUM";
            public const string ID_WATERDRAINAGE = "ID_WATERDRAINAGE";
            public const string ID_WEATHER_TYPE = "ID_WEATHER_TYPE";
            /// <summary>
            /// IDCONTRACT has no underscore after ID, unlike the ID_ names around it.
            /// WW_LEAKAGE_TEST declares the same IDCONTRACT text.
            /// </summary>
            public const string IDCONTRACT = "IDCONTRACT";
            public const string INSPECTION_GROUP = "INSPECTION_GROUP";
            public const string INSPECTORNAME = "INSPECTORNAME";
            public const string IS_CLEANED = "IS_CLEANED";
            public const string IS_RUN_OFF_CAP_ON = "IS_RUN_OFF_CAP_ON";
            public const string LENGTHOFINSPECTION = "LENGTHOFINSPECTION";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string REMARKS = "REMARKS";
            public const string TEMPERATURE = "TEMPERATURE";
            public const string TIME = "TIME";
            public const string VIDEOARCHIVEREFERENCE = "VIDEOARCHIVEREFERENCE";
            public const string WATER_LEVEL = "WATER_LEVEL";
        }

        /// <summary>
        /// FID_IMPORT here is identical text to the FID_IMPORT in WW_IMPORTED_FEATURE,
        /// WW_IMPORT_MEDIA and WW_IMP_FEAT_PARENT. The three IS_ names are independent strings.
        /// </summary>
        public static class WW_INSPECTION_COLLECTION
        {
            public const string _Name = "WW_INSPECTION_COLLECTION";
            public const string _Pk = "FID";
            public const string DESCRIPTION = "DESCRIPTION";
            public const string FID_IMPORT = "FID_IMPORT";
            public const string ID_REGULATIONS = "ID_REGULATIONS";
            public const string IS_FILM = "IS_FILM";
            public const string IS_INSPECTION = "IS_INSPECTION";
            public const string IS_LEAK_TIGHTNESS = "IS_LEAK_TIGHTNESS";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
        }

        /// <summary>
        /// From here through WW_INSULATION_TYPE_TBD, every class declares only _Name.
        /// </summary>
        public static class WW_INSPECTION_DIRECTION_TBD
        {
            public const string _Name = "WW_INSPECTION_DIRECTION_TBD";
        }

        public static class WW_INSPECTION_PROCEDURE_TBD
        {
            public const string _Name = "WW_INSPECTION_PROCEDURE_TBD";
        }

        public static class WW_INSPECTION_PURPOSE_TBD
        {
            public const string _Name = "WW_INSPECTION_PURPOSE_TBD";
        }

        public static class WW_INSPECTION_TYPE_TBD
        {
            public const string _Name = "WW_INSPECTION_TYPE_TBD";
        }

        public static class WW_INSTALLATION_TBD
        {
            public const string _Name = "WW_INSTALLATION_TBD";
        }

        public static class WW_INSTALLATION_TYPE_TBD
        {
            public const string _Name = "WW_INSTALLATION_TYPE_TBD";
        }

        public static class WW_INSULATION_TYPE_TBD
        {
            public const string _Name = "WW_INSULATION_TYPE_TBD";
        }

        /// <summary>
        /// BOTTOM_ELEVATION, DATE_CREATION, NAME_NUMBER, NARRATIVE and USER_FLAG here all occur in
        /// WW_MANHOLE with the same text.
        /// </summary>
        public static class WW_INTERMEDIATE_POINT
        {
            public const string _Name = "WW_INTERMEDIATE_POINT";
            public const string _Pk = "FID";
            public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
            public const string DATE_CREATION = "DATE_CREATION";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// FID_CONCESSIONAIRE, FID_INSTALLER, FID_MAINTENANCE, FID_OPERATOR and FID_OWNER appear in
        /// both this class and WW_MANHOLE with identical text. DIMENSION_1 and DIMENSION_2 are
        /// shared in the same way.
        /// </summary>
        public static class WW_LAGOON
        {
            public const string _Name = "WW_LAGOON";
            public const string _Pk = "FID";
            public const string AERATOR = "AERATOR";
            public const string AERATOR_POWER = "AERATOR_POWER";
            public const string AREA = "AREA";
            public const string AVG_DEPTH = "AVG_DEPTH";
            public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
            public const string DATE_ANALYSIS = "DATE_ANALYSIS";
            public const string DATE_CONSTRUCTION = "DATE_CONSTRUCTION";
            public const string DATE_CREATION = "DATE_CREATION";
            public const string DIMENSION_1 = "DIMENSION_1";
            public const string DIMENSION_2 = "DIMENSION_2";
            public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
            public const string FID_INSTALLER = "FID_INSTALLER";
            public const string FID_MAINTENANCE = "FID_MAINTENANCE";
            public const string FID_OPERATOR = "FID_OPERATOR";
            public const string FID_OWNER = "FID_OWNER";
            public const string ID_LAGOON_TYPE = "ID_LAGOON_TYPE";
            public const string ID_SEWAGE_TEST = "ID_SEWAGE_TEST";
            public const string ID_SOIL_CONDITION = "ID_SOIL_CONDITION";
            public const string ID_SOIL_EROSION_COEFFICIENT = "ID_SOIL_EROSION_COEFFICIENT";
            public const string ID_SOIL_FAMILY = "ID_SOIL_FAMILY";
            public const string ID_SOIL_TEXTURE = "ID_SOIL_TEXTURE";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string NR_PUMPS = "NR_PUMPS";
            public const string USER_FLAG = "USER_FLAG";
        }

        public static class WW_LAGOON_TYPE_TBD
        {
            public const string _Name = "WW_LAGOON_TYPE_TBD";
        }

        public static class WW_LAYING_TYPE_TBD
        {
            public const string _Name = "WW_LAYING_TYPE_TBD";
        }

        public static class WW_LEAKAGE_A110_TBD
        {
            public const string _Name = "WW_LEAKAGE_A110_TBD";
        }

        /// <summary>
        /// IDCONTRACT matches the text in WW_INSPECTION, and FID_INSPECTION matches the one in
        /// WW_IMPORTED_FEATURE. The four ID_TEST_ names are separate strings.
        /// </summary>
        public static class WW_LEAKAGE_TEST
        {
            public const string _Name = "WW_LEAKAGE_TEST";
            public const string _Pk = "FID";
            public const string DATE_TEST = "DATE_TEST";
            public const string DEVICEOPERATOR = "DEVICEOPERATOR";
            public const string FID_INSPECTION = "FID_INSPECTION";
            public const string ID_TEST_PROCEDURE = "ID_TEST_PROCEDURE";
            public const string ID_TEST_REASON = "ID_TEST_REASON";
            public const string ID_TEST_REGULATION = "ID_TEST_REGULATION";
            public const string ID_TEST_SCOPE = "ID_TEST_SCOPE";
            public const string IDCONTRACT = "IDCONTRACT";
            /// <summary>
            /// Callers should reference this constant rather than retype its text, because any use
            /// of it must match the declared value character for character.
            /// </summary>
            public const string IS_SUCCESFUL = "IS_SUCCESFUL";
        }

        /// <summary>
        /// Unlike the other classes here, it declares _Geometry and _Length. It also has three
        /// aliases marked obsolete with the error flag, so they cannot be referenced.
        /// </summary>
        public static class WW_LINE
        {
            public const string _Name = "WW_LINE";
            public const string _Pk = "FID";
            /// <summary>
            /// The value "GEOM" differs from the identifier, so code must use this constant rather
            /// than derive text from the member name.
            /// </summary>
            public const string _Geometry = "GEOM";
            /// <summary>
            /// _Length holds "LENGTH". Together with _Geometry, these are the only underscore
            /// members besides _Name and _Pk, and they are the only underscore members whose text
            /// is neither "FID" nor a class name or alias target.
            /// </summary>
            public const string _Length = "LENGTH";
            public const string F_CLASS_ID_ATTR = "F_CLASS_ID_ATTR";
            public const string FID_ATTR = "FID_ATTR";
            public const string UTILITY_INFO = "UTILITY_INFO";

            /// <summary>
            /// Passing true to ObsoleteAttribute makes any reference to _UtilityFidAttr a compile
            /// error whose message names FID_ATTR. The value is the same "FID_ATTR" text, so
            /// switching a caller to FID_ATTR changes no string it sees.
            /// </summary>
            [System.Obsolete("Use the constant FID_ATTR instead.", true)]
            public const string _UtilityFidAttr = FID_ATTR;

            /// <summary>
            /// This works the same way as the alias above: any reference fails to compile, and the
            /// value equals F_CLASS_ID_ATTR, so moving to that constant keeps the same text.
            /// </summary>
            [System.Obsolete("Use the constant F_CLASS_ID_ATTR instead.", true)]
            public const string _UtilityFClassIdAttr = F_CLASS_ID_ATTR;

            /// <summary>
            /// This works the same way again: any reference fails to compile, and the value equals
            /// UTILITY_INFO, so callers moving to UTILITY_INFO get an unchanged string.
            /// </summary>
            [System.Obsolete("Use the constant UTILITY_INFO instead.", true)]
            public const string _UtilityInfo = UTILITY_INFO;
        }

        public static class WW_LINING_TBD
        {
            public const string _Name = "WW_LINING_TBD";
        }

        /// <summary>
        /// Besides _Name and _Pk, it declares only FID_HYDRAULIC_COLLECTION, the same text used in
        /// WW_IMPORTED_FEATURE.
        /// </summary>
        public static class WW_LOAD
        {
            public const string _Name = "WW_LOAD";
            public const string _Pk = "FID";
            public const string FID_HYDRAULIC_COLLECTION = "FID_HYDRAULIC_COLLECTION";
        }

        public static class WW_LOAD_TBD
        {
            public const string _Name = "WW_LOAD_TBD";
        }

        public static class WW_LOAD_TYPE_TBD
        {
            public const string _Name = "WW_LOAD_TYPE_TBD";
        }

        /// <summary>
        /// STREET, STREETCODE and STREETNAME are three distinct strings, and NAME and NAME_NUMBER
        /// are two more. Using NAME where NAME_NUMBER is meant yields a different string with no
        /// compiler warning.
        /// </summary>
        public static class WW_LOCATION
        {
            public const string _Name = "WW_LOCATION";
            public const string _Pk = "FID";
            public const string CITY = "CITY";
            public const string DESIGNATION = "DESIGNATION";
            public const string DISTRICTCODE = "DISTRICTCODE";
            public const string DISTRICTNAME = "DISTRICTNAME";
            public const string ID_POSITION_TYPE = "ID_POSITION_TYPE";
            public const string IS_FLOOD_AREA = "IS_FLOOD_AREA";
            public const string NAME = "NAME";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string POSTALCODE = "POSTALCODE";
            public const string PROPERTY_NUMBER = "PROPERTY_NUMBER";
            public const string STREET = "STREET";
            public const string STREETCODE = "STREETCODE";
            public const string STREETNAME = "STREETNAME";
            public const string USER_FLAG = "USER_FLAG";
            public const string UTILIZATION = "UTILIZATION";
        }

        /// <summary>
        /// MAINTENANCE_DATE, MAINTENANCE_NEXT_DATE and MAINTENANCE_PERIOD are independent strings,
        /// with no computation linking them in this class. FID_FEATURE matches the text in
        /// WW_HYD_STORAGE_SITE and WW_IMPORTED_FEATURE.
        /// </summary>
        public static class WW_MAINTENANCE
        {
            public const string _Name = "WW_MAINTENANCE";
            public const string _Pk = "FID";
            public const string FID_FEATURE = "FID_FEATURE";
            public const string ID_MAINTENANCE_TYPE = "ID_MAINTENANCE_TYPE";
            public const string MAINTENANCE_DATE = "MAINTENANCE_DATE";
            public const string MAINTENANCE_NEXT_DATE = "MAINTENANCE_NEXT_DATE";
            public const string MAINTENANCE_PERIOD = "MAINTENANCE_PERIOD";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string USER_FLAG = "USER_FLAG";
        }

        public static class WW_MAINTENANCE_TYPE_TBD
        {
            public const string _Name = "WW_MAINTENANCE_TYPE_TBD";
        }

        /// <summary>
        /// At 71 members this is the largest class in the file. Several ID_ names differ only
        /// slightly yet are distinct strings, such as ID_LOWER_MATERIAL and ID_MATERIAL_LOWER_PART,
        /// or ID_MHOLE_LOWER_SHAPE and ID_MHOLE_LOWER_PART_SHAPE, so always pick by exact
        /// identifier.
        /// </summary>
        public static class WW_MANHOLE
        {
            public const string _Name = "WW_MANHOLE";
            public const string _Pk = "FID";
            public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
            public const string DATE_CREATION = "DATE_CREATION";
            public const string DEPTH = "DEPTH";
            public const string DIMENSION_1 = "DIMENSION_1";
            public const string DIMENSION_2 = "DIMENSION_2";
            public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
            public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
            public const string FID_INSTALLER = "FID_INSTALLER";
            public const string FID_LOCATION = "FID_LOCATION";
            public const string FID_MAINTENANCE = "FID_MAINTENANCE";
            public const string FID_MANUFACTURER = "FID_MANUFACTURER";
            public const string FID_OPERATOR = "FID_OPERATOR";
            public const string FID_OWNER = "FID_OWNER";
            public const string FID_TREATMENT_PLANT = "FID_TREATMENT_PLANT";
            public const string ID_ACCESS_AID = "ID_ACCESS_AID";
            public const string ID_ACCESSIBILITY = "ID_ACCESSIBILITY";
            public const string ID_ACCURACY = "ID_ACCURACY";
            public const string ID_BACKWATER_FREQUENCY = "ID_BACKWATER_FREQUENCY";
            public const string ID_BOTTOM_ACCURACY = "ID_BOTTOM_ACCURACY";
            public const string ID_CHANNEL_SHAPE = "ID_CHANNEL_SHAPE";
            public const string ID_COATING_INSIDE = "ID_COATING_INSIDE";
            public const string ID_COATING_MATERIAL = "ID_COATING_MATERIAL";
            public const string ID_COATING_OUTSIDE = "ID_COATING_OUTSIDE";
            public const string ID_DATA_ORIGIN = "ID_DATA_ORIGIN";
            public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            public const string ID_FLOODPLAIN = "ID_FLOODPLAIN";
            public const string ID_FUNCTION = "ID_FUNCTION";
            public const string ID_GROUNDWATER = "ID_GROUNDWATER";
            public const string ID_HEIGHT_ACCURACY = "ID_HEIGHT_ACCURACY";
            public const string ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
            public const string ID_LAYING_TYPE = "ID_LAYING_TYPE";
            public const string ID_LINING = "ID_LINING";
            public const string ID_LOWER_MATERIAL = "ID_LOWER_MATERIAL";
            public const string ID_MANHOLE_SHAPE = "ID_MANHOLE_SHAPE";
            public const string ID_MANHOLE_TYPE = "ID_MANHOLE_TYPE";
            public const string ID_MATERIAL = "ID_MATERIAL";
            public const string ID_MATERIAL_CHANNEL = "ID_MATERIAL_CHANNEL";
            public const string ID_MATERIAL_ENTRYAID = "ID_MATERIAL_ENTRYAID";
            public const string ID_MATERIAL_LOWER_PART = "ID_MATERIAL_LOWER_PART";
            public const string ID_MHOLE_LOWER_PART_SHAPE = "ID_MHOLE_LOWER_PART_SHAPE";
            public const string ID_MHOLE_LOWER_SHAPE = "ID_MHOLE_LOWER_SHAPE";
            public const string ID_OWNERSHIP = "ID_OWNERSHIP";
            public const string ID_SOIL_GROUP = "ID_SOIL_GROUP";
            public const string ID_TRAFFIC_STATE = "ID_TRAFFIC_STATE";
            public const string ID_UTILISATION = "ID_UTILISATION";
            public const string ID_WATER_PROTECTION = "ID_WATER_PROTECTION";
            /// <summary>
            /// IS_CONE and IS_LOWER_PART_CONE are separate strings, and so are ID_MHOLE_LOWER_SHAPE
            /// and ID_MHOLE_LOWER_PART_SHAPE.
            /// </summary>
            public const string IS_CONE = "IS_CONE";
            public const string IS_COVERPLATE = "IS_COVERPLATE";
            public const string IS_ENTRYAID = "IS_ENTRYAID";
            public const string IS_LOWER_PART_CONE = "IS_LOWER_PART_CONE";
            public const string IS_MEASUREMENT = "IS_MEASUREMENT";
            public const string IS_PEDESTAL = "IS_PEDESTAL";
            public const string IS_TRANSFER_MANHOLE = "IS_TRANSFER_MANHOLE";
            public const string IS_TRANSITION_PLATE = "IS_TRANSITION_PLATE";
            public const string LISA_GUID = "LISA_GUID";
            /// <summary>
            /// LOWERHEIGHT, LOWERLENGTH and LOWERWIDTH form one triple, and LOWERPARTHEIGHT,
            /// LOWERPARTLENGTH and LOWERPARTWIDTH form a second triple of different strings. All
            /// six are written without underscores, unlike most names in this class.
            /// </summary>
            public const string LOWERHEIGHT = "LOWERHEIGHT";
            public const string LOWERLENGTH = "LOWERLENGTH";
            public const string LOWERPARTHEIGHT = "LOWERPARTHEIGHT";
            public const string LOWERPARTLENGTH = "LOWERPARTLENGTH";
            public const string LOWERPARTWIDTH = "LOWERPARTWIDTH";
            public const string LOWERWIDTH = "LOWERWIDTH";
            public const string NAME_NUMBER = "NAME_NUMBER";
            /// <summary>
            /// NAME_NUMBER_1 is a separate string beside NAME_NUMBER. Within this file, only
            /// WW_MANHOLE declares the _1 form.
            /// </summary>
            public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
            public const string NARRATIVE = "NARRATIVE";
            public const string NR_INPUT_SECTION = "NR_INPUT_SECTION";
            public const string NR_OUTPUT_SECTION = "NR_OUTPUT_SECTION";
            public const string NR_STEP_IRONS = "NR_STEP_IRONS";
            public const string SEQUENCEID = "SEQUENCEID";
            public const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// This is the last class in the file; as with the other _TBD classes, it declares only
        /// _Name.
        /// </summary>
        public static class WW_MANHOLE_AREA_TBD
        {
            public const string _Name = "WW_MANHOLE_AREA_TBD";
        }

    }

}
