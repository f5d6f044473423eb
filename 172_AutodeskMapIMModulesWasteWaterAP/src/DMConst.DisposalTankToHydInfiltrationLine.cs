/*
 * Groups string constants under DMConst so callers can write a member such as
 * DMConst.WW_FITTING.NAME_NUMBER instead of repeating a literal. Each nested static class has a
 * _Name equal to its own class name. Every class whose name does not end in _TBD also has a _Pk of
 * "FID", and WW_DRAIN_AREA and WW_FILTRATION_BED add _Geometry "GEOM" and _Area "AREA". Every
 * other constant's value is spelled exactly like its identifier. Nothing here runs or holds
 * mutable state, so there is no call order; because the values are const, the compiler copies them
 * into each caller at build time.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    public static partial class DMConst
    {
        /// <summary>
        /// Members are reached as DMConst.WW_DISPOSAL_TANK.X. Each nested class is its own scope,
        /// so its NAME_NUMBER, NARRATIVE and similar constants are separate from same-named
        /// constants in sibling classes even where the strings match, and editing one leaves the
        /// others untouched. After the underscore-prefixed members, the constants here are in
        /// alphabetical order.
        /// </summary>
        public static class WW_DISPOSAL_TANK
        {
            /// <summary>
            /// _Name equals the class name, the same string nameof(DMConst.WW_DISPOSAL_TANK) would
            /// give. Nothing ties the two together at compile time, so renaming the class without
            /// updating this string makes them differ silently.
            /// </summary>
            public const string _Name = "WW_DISPOSAL_TANK";
            /// <summary>
            /// Because this is const, "FID" is embedded into any calling assembly when that
            /// assembly compiles. Changing it here has no effect on an already-built caller until
            /// the caller is rebuilt. Every class that declares _Pk gives it this same "FID"
            /// string.
            /// </summary>
            public const string _Pk = "FID";
            public const string ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";
            /// <summary>
            /// Here the string "AREA" is exposed as AREA, while WW_DRAIN_AREA and WW_FILTRATION_BED
            /// expose the same string as _Area. Code written against an _Area member therefore does
            /// not compile against this class, even though the value is present.
            /// </summary>
            public const string AREA = "AREA";
            public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
            public const string CAPACITY = "CAPACITY";
            public const string CONNECTED_AREA = "CONNECTED_AREA";
            public const string DATE_CREATION = "DATE_CREATION";
            public const string DEPTH = "DEPTH";
            public const string DETENTION_CAPACITY = "DETENTION_CAPACITY";
            /// <summary>
            /// DIAMETER sits beside DIMENSION_1 and DIMENSION_2. WW_GREASE_TRAP and WW_GRIT_CHAMBER
            /// carry only the two DIMENSION constants, so a member access written against this
            /// class compiles against those only where both declare the member.
            /// </summary>
            public const string DIAMETER = "DIAMETER";
            public const string DIMENSION_1 = "DIMENSION_1";
            public const string DIMENSION_2 = "DIMENSION_2";
            public const string ELEVATION = "ELEVATION";
            /// <summary>
            /// The five FID_ constants CONCESSIONAIRE, INSTALLER, MAINTENANCE, OPERATOR and OWNER
            /// recur with identical strings in WW_FILTRATION_BED, WW_FITTING, WW_GREASE_TRAP,
            /// WW_GRIT_CHAMBER and WW_HOUSE_CONNECTOR, though each class holds its own copy.
            /// </summary>
            public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
            /// <summary>
            /// The stem matches the WW_ENV_PARAMETERS class below; only the shared name links them,
            /// and nothing in these constants enforces that link. The same constant appears in
            /// WW_EMULSION_SPLIT, WW_FITTING, WW_FRENCH_DRAINS, WW_GREASE_TRAP and WW_GRIT_CHAMBER.
            /// </summary>
            public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
            public const string FID_INSTALLER = "FID_INSTALLER";
            public const string FID_LOCATION = "FID_LOCATION";
            public const string FID_MAINTENANCE = "FID_MAINTENANCE";
            public const string FID_OPERATOR = "FID_OPERATOR";
            public const string FID_OWNER = "FID_OWNER";
            public const string ID_DISPOSAL_FUNCTION = "ID_DISPOSAL_FUNCTION";
            /// <summary>
            /// Strip WW_ and _TBD from WW_DISPOSITION_STATE_TBD and the remaining stem matches this
            /// constant's suffix. ID_FILTER_TYPE pairs the same way with WW_FILTER_TYPE_TBD, and
            /// ID_HYDRAULIC_FUNCTION with WW_HYDRAULIC_FUNCTION_TBD.
            /// </summary>
            public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            public const string ID_FILTER_TYPE = "ID_FILTER_TYPE";
            public const string ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
            public const string ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
            public const string ID_MATERIAL = "ID_MATERIAL";
            public const string ID_SURFACE_CONNECTION = "ID_SURFACE_CONNECTION";
            public const string ID_TYPE = "ID_TYPE";
            public const string ID_USAGE = "ID_USAGE";
            public const string IS_HANDOVER = "IS_HANDOVER";
            public const string LISA_GUID = "LISA_GUID";
            public const string MANUFACTURER_TYPE = "MANUFACTURER_TYPE";
            public const string NAME_NUMBER = "NAME_NUMBER";
            /// <summary>
            /// NAME_NUMBER_1 is a different string from NAME_NUMBER because the trailing digit is
            /// part of the value, so the two are never interchangeable. The pair recurs in
            /// WW_EMULSION_SPLIT, WW_FITTING, WW_FRENCH_DRAINS, WW_GREASE_TRAP and WW_GRIT_CHAMBER.
            /// </summary>
            public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
            public const string NARRATIVE = "NARRATIVE";
            public const string NORMAL_HEAD_DIMENSION = "NORMAL_HEAD_DIMENSION";
            public const string NORMAL_PRESSURE = "NORMAL_PRESSURE";
            public const string OVERFLOW_ELEVATION = "OVERFLOW_ELEVATION";
            public const string RESTRICTOR_DISCHARGE = "RESTRICTOR_DISCHARGE";
            public const string SEQUENCEID = "SEQUENCEID";
            public const string UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";
            public const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// Like every _TBD class here, it holds only _Name, with no _Pk or other constant, so a
        /// caller has nothing else to reference from it.
        /// </summary>
        public static class WW_DISPOSAL_TANK_TYPE_TBD
        {
            public const string _Name = "WW_DISPOSAL_TANK_TYPE_TBD";
        }

        public static class WW_DISPOSAL_TANK_USAGE_TBD
        {
            public const string _Name = "WW_DISPOSAL_TANK_USAGE_TBD";
        }

        /// <summary>
        /// Its stem, without WW_ and _TBD, matches ID_DISPOSITION_STATE. That constant is declared
        /// in six classes here: WW_DISPOSAL_TANK, WW_FITTING, WW_FRENCH_DRAINS, WW_GREASE_TRAP,
        /// WW_GRIT_CHAMBER and WW_HOUSE_CONNECTOR.
        /// </summary>
        public static class WW_DISPOSITION_STATE_TBD
        {
            public const string _Name = "WW_DISPOSITION_STATE_TBD";
        }

        /// <summary>
        /// Its stem matches ID_DITCH_RESTR_MANHOLE in WW_FRENCH_DRAINS, not the longer
        /// DITCH_RESTRICTOR_MANHOLE constant declared there.
        /// </summary>
        public static class WW_DITCH_RESTR_MANHOLE_TBD
        {
            public const string _Name = "WW_DITCH_RESTR_MANHOLE_TBD";
        }

        public static class WW_DOC_DIRECTION_TBD
        {
            public const string _Name = "WW_DOC_DIRECTION_TBD";
        }

        /// <summary>
        /// With WW_FILTRATION_BED, one of only two classes that declare _Geometry and _Area
        /// alongside _Pk. Unlike many sibling classes, it has no FID_ENV_PARAMETERS or FID_LOCATION
        /// constant.
        /// </summary>
        public static class WW_DRAIN_AREA
        {
            public const string _Name = "WW_DRAIN_AREA";
            public const string _Pk = "FID";
            /// <summary>
            /// Both classes that declare _Geometry give it the same "GEOM" string, so a change here
            /// must be repeated in WW_FILTRATION_BED to keep the two equal.
            /// </summary>
            public const string _Geometry = "GEOM";
            /// <summary>
            /// _Area carries "AREA", the string WW_DISPOSAL_TANK exposes as AREA. Using the same
            /// member name and value in both area classes lets one member access compile against
            /// either.
            /// </summary>
            public const string _Area = "AREA";
            /// <summary>
            /// Its stem matches the WW_DRY_WEATHER class that follows; that name match is the only
            /// link these constants show.
            /// </summary>
            public const string FID_DRY_WEATHER = "FID_DRY_WEATHER";
            public const string IDENTIFIER = "IDENTIFIER";
            public const string INHABITANT = "INHABITANT";
            public const string INHABITANT_DENSITY = "INHABITANT_DENSITY";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string USER_FLAG = "USER_FLAG";
        }

        public static class WW_DRAIN_PATTERN_TBD
        {
            public const string _Name = "WW_DRAIN_PATTERN_TBD";
        }

        public static class WW_DRY_WEATHER
        {
            public const string _Name = "WW_DRY_WEATHER";
            public const string _Pk = "FID";
            public const string DAILY_PEAK = "DAILY_PEAK";
            public const string FID_LOAD = "FID_LOAD";
            public const string GROUND_INFILTRATION = "GROUND_INFILTRATION";
            /// <summary>
            /// GROUND_INFILTRATION and GROUND_INFILTRATION_PERCENT are distinct strings, and the
            /// shorter is a prefix of the longer. Any matching on these values by prefix rather
            /// than whole string would hit both.
            /// </summary>
            public const string GROUND_INFILTRATION_PERCENT = "GROUND_INFILTRATION_PERCENT";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string QRT24 = "QRT24";
            public const string WATER_CONSUMPTION = "WATER_CONSUMPTION";
        }

        public static class WW_ELIM_REQUIREMENTS_TBD
        {
            public const string _Name = "WW_ELIM_REQUIREMENTS_TBD";
        }

        /// <summary>
        /// Shares FID_SITE, INPUT_ELEVATION and OUTPOUT_ELEVATION with WW_GREASE_TRAP and
        /// WW_GRIT_CHAMBER, each with an identical string. It has no FID_ constants for owner or
        /// operator, unlike those two.
        /// </summary>
        public static class WW_EMULSION_SPLIT
        {
            public const string _Name = "WW_EMULSION_SPLIT";
            public const string _Pk = "FID";
            public const string DEPTH = "DEPTH";
            public const string DIMENSION_1 = "DIMENSION_1";
            public const string DIMENSION_2 = "DIMENSION_2";
            public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
            public const string FID_LOCATION = "FID_LOCATION";
            public const string FID_SITE = "FID_SITE";
            public const string FLOCCULANT = "FLOCCULANT";
            public const string ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
            public const string ID_MATERIAL = "ID_MATERIAL";
            public const string INPUT_ELEVATION = "INPUT_ELEVATION";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
            public const string OUTFLOW = "OUTFLOW";
            /// <summary>
            /// The value repeats the identifier's exact spelling, "OUTPOUT_ELEVATION". Changing
            /// only the identifier alters what callers write, and changing only the value alters
            /// the string they receive. The same spelling recurs in WW_GREASE_TRAP and
            /// WW_GRIT_CHAMBER.
            /// </summary>
            public const string OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";
            public const string POPULATIONEQUIVALENTS = "POPULATIONEQUIVALENTS";
        }

        /// <summary>
        /// Declares only _Pk and five ID_ constants. Six classes here declare FID_ENV_PARAMETERS,
        /// whose stem matches this class's name.
        /// </summary>
        public static class WW_ENV_PARAMETERS
        {
            public const string _Name = "WW_ENV_PARAMETERS";
            public const string _Pk = "FID";
            /// <summary>
            /// The stem matches WW_GROUND_WATER_DIST_TBD, not WW_GROUNDWATER_TBD. Those two class
            /// names differ only by the underscore between GROUND and WATER, so picking one by eye
            /// is easy to get wrong.
            /// </summary>
            public const string ID_GROUND_WATER_DIST = "ID_GROUND_WATER_DIST";
            public const string ID_SOIL_TYPE = "ID_SOIL_TYPE";
            public const string ID_WASTEWATER_SOL_TYPE = "ID_WASTEWATER_SOL_TYPE";
            public const string ID_WASTEWATER_TYPE = "ID_WASTEWATER_TYPE";
            public const string ID_WATER_PROT_AREA = "ID_WATER_PROT_AREA";
        }

        public static class WW_EVAL_PROCEDURE_TBD
        {
            public const string _Name = "WW_EVAL_PROCEDURE_TBD";
        }

        /// <summary>
        /// Unlike most classes here, it has a plain NAME constant and no NAME_NUMBER. Code written
        /// against the NAME_NUMBER member of other classes does not compile against this one.
        /// </summary>
        public static class WW_EXPORT
        {
            public const string _Name = "WW_EXPORT";
            public const string _Pk = "FID";
            public const string AREAOFRESPONSIBILITY = "AREAOFRESPONSIBILITY";
            public const string BUILDINGIMPLEMENTATIONOFFICE = "BUILDINGIMPLEMENTATIONOFFICE";
            public const string COMMENTS = "COMMENTS";
            public const string DATE_CREATION = "DATE_CREATION";
            public const string FILENAME = "FILENAME";
            public const string FILEREFERENCENO = "FILEREFERENCENO";
            public const string ID_RESPONSIBILITY_TYPE = "ID_RESPONSIBILITY_TYPE";
            public const string NAME = "NAME";
            public const string NUMBEROFBUILDINGIMPLEMENTATION = "NUMBEROFBUILDINGIMPLEMENTATION";
            public const string PROPERTY_NAME = "PROPERTY_NAME";
            public const string PROPERTY_NUMBER = "PROPERTY_NUMBER";
            public const string PROPERTYMANAGEMENTOFFICE = "PROPERTYMANAGEMENTOFFICE";
            public const string SITESUPERVISIONOFFICE = "SITESUPERVISIONOFFICE";
            public const string VERSION = "VERSION";
        }

        public static class WW_FILLING_MATERIAL_TBD
        {
            public const string _Name = "WW_FILLING_MATERIAL_TBD";
        }

        /// <summary>
        /// The three classes that follow each declare FID_FILM, whose stem matches this class.
        /// FILMPATH and FILMPATHACTUALABSOLUTE are separate strings, and the first is a prefix of
        /// the second.
        /// </summary>
        public static class WW_FILM
        {
            public const string _Name = "WW_FILM";
            public const string _Pk = "FID";
            public const string FID_INSPECTION_COLLECTION = "FID_INSPECTION_COLLECTION";
            public const string FILMPATH = "FILMPATH";
            public const string FILMPATHACTUALABSOLUTE = "FILMPATHACTUALABSOLUTE";
            /// <summary>
            /// IDCONTRACT has no underscore after ID, unlike the ID_ constants elsewhere, so a
            /// search for the "ID_" prefix misses it.
            /// </summary>
            public const string IDCONTRACT = "IDCONTRACT";
            public const string VIDEOARCHIVEREFERENCE = "VIDEOARCHIVEREFERENCE";
        }

        public static class WW_FILM_FEATURE
        {
            public const string _Name = "WW_FILM_FEATURE";
            public const string _Pk = "FID";
            public const string FID_FEATURE = "FID_FEATURE";
            public const string FID_FILM = "FID_FILM";
            public const string ID_INSPECTION_DIRECTION = "ID_INSPECTION_DIRECTION";
            public const string NAME_NUMBER = "NAME_NUMBER";
        }

        /// <summary>
        /// END_FRAME and START_FRAME sit apart because members follow alphabetical order rather
        /// than being grouped, with FID_FILM and FPS falling between them.
        /// </summary>
        public static class WW_FILM_FRAME
        {
            public const string _Name = "WW_FILM_FRAME";
            public const string _Pk = "FID";
            public const string END_FRAME = "END_FRAME";
            public const string FID_FILM = "FID_FILM";
            public const string FPS = "FPS";
            public const string START_FRAME = "START_FRAME";
        }

        /// <summary>
        /// Like WW_FILM_FEATURE and WW_FILM_FRAME, it declares FID_FILM with the same string, so
        /// all three members share one value while remaining separate constants.
        /// </summary>
        public static class WW_FILM_OFFSET
        {
            public const string _Name = "WW_FILM_OFFSET";
            public const string _Pk = "FID";
            public const string FID_FILM = "FID_FILM";
            public const string MPEGFRAMENO = "MPEGFRAMENO";
            public const string TCFRAMENO = "TCFRAMENO";
        }

        public static class WW_FILTER_MATERIAL_TBD
        {
            public const string _Name = "WW_FILTER_MATERIAL_TBD";
        }

        public static class WW_FILTER_TYPE_TBD
        {
            public const string _Name = "WW_FILTER_TYPE_TBD";
        }

        /// <summary>
        /// The second class with _Geometry and _Area. Its FID_ set matches the five in
        /// WW_DISPOSAL_TANK, but it has no FID_LOCATION, FID_ENV_PARAMETERS or ID_ constants.
        /// </summary>
        public static class WW_FILTRATION_BED
        {
            public const string _Name = "WW_FILTRATION_BED";
            public const string _Pk = "FID";
            public const string _Geometry = "GEOM";
            public const string _Area = "AREA";
            public const string DATE_CREATION = "DATE_CREATION";
            public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
            public const string FID_INSTALLER = "FID_INSTALLER";
            public const string FID_MAINTENANCE = "FID_MAINTENANCE";
            public const string FID_OPERATOR = "FID_OPERATOR";
            public const string FID_OWNER = "FID_OWNER";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// ID_ACCURACY and ID_HEIGHT_ACCURACY are separate constants here. Of the two, only the
        /// second shares its stem with a _Tbd class name in this list, WW_HEIGHT_ACCURACY_TBD.
        /// </summary>
        public static class WW_FITTING
        {
            public const string _Name = "WW_FITTING";
            public const string _Pk = "FID";
            public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
            public const string DATE_CREATION = "DATE_CREATION";
            public const string DIMENSION_1 = "DIMENSION_1";
            public const string DIMENSION_2 = "DIMENSION_2";
            public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
            public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
            public const string FID_INSTALLER = "FID_INSTALLER";
            public const string FID_LOCATION = "FID_LOCATION";
            public const string FID_MAINTENANCE = "FID_MAINTENANCE";
            public const string FID_OPERATOR = "FID_OPERATOR";
            public const string FID_OWNER = "FID_OWNER";
            public const string ID_ACCURACY = "ID_ACCURACY";
            public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            /// <summary>
            /// Both WW_FITTING_FUNCTION_TBD and WW_FUNCTION_TBD share the FUNCTION stem with this
            /// constant; nothing in these constants says which one it pairs with.
            /// </summary>
            public const string ID_FUNCTION = "ID_FUNCTION";
            public const string ID_HEIGHT_ACCURACY = "ID_HEIGHT_ACCURACY";
            public const string ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
            public const string ID_MATERIAL = "ID_MATERIAL";
            public const string LISA_GUID = "LISA_GUID";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
            public const string NARRATIVE = "NARRATIVE";
            public const string RELATIVE_SYMBOL_ORIENTATION = "RELATIVE_SYMBOL_ORIENTATION";
            public const string SEQUENCEID = "SEQUENCEID";
            public const string USER_FLAG = "USER_FLAG";
        }

        public static class WW_FITTING_FUNCTION_TBD
        {
            public const string _Name = "WW_FITTING_FUNCTION_TBD";
        }

        public static class WW_FLOODPLAIN_TBD
        {
            public const string _Name = "WW_FLOODPLAIN_TBD";
        }

        public static class WW_FOUNDATION_TBD
        {
            public const string _Name = "WW_FOUNDATION_TBD";
        }

        /// <summary>
        /// The largest class here. Its constants fall into BASIN_, DITCH_, MHOLE_ and SURF_ groups,
        /// but alphabetical order scatters the related IS_ and ID_ constants; IS_BASIN_SPILLOVER,
        /// for example, sits far from BASIN_SPILLOVER.
        /// </summary>
        public static class WW_FRENCH_DRAINS
        {
            public const string _Name = "WW_FRENCH_DRAINS";
            public const string _Pk = "FID";
            public const string ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";
            public const string BASIN_AREA = "BASIN_AREA";
            public const string BASIN_AREA_PERMANENT = "BASIN_AREA_PERMANENT";
            public const string BASIN_CAPACITY = "BASIN_CAPACITY";
            public const string BASIN_DEPTH = "BASIN_DEPTH";
            /// <summary>
            /// BASIN_ and SURF_ each have DIMENSION_1 and DIMENSION_2, DITCH_ has only DIMENSION_1,
            /// and MHOLE_ has only DIMENSION_2. Building a name by joining a prefix with a
            /// dimension suffix can produce a string no constant here declares.
            /// </summary>
            public const string BASIN_DIMENSION_1 = "BASIN_DIMENSION_1";
            public const string BASIN_DIMENSION_2 = "BASIN_DIMENSION_2";
            public const string BASIN_HEIGHT_PERMANENT = "BASIN_HEIGHT_PERMANENT";
            public const string BASIN_MAX_HEIGHT = "BASIN_MAX_HEIGHT";
            public const string BASIN_SLOPE = "BASIN_SLOPE";
            /// <summary>
            /// BASIN_SPILLOVER and IS_BASIN_SPILLOVER are distinct strings. The same pairing
            /// repeats as DITCH_SPILLOVER and IS_DITCH_SPILLOVER, MHOLE_SPILLOVER and
            /// IS_MHOLE_SPILLOVER, and SURF_SPILLOVER and IS_SURF_SPILLOVER.
            /// </summary>
            public const string BASIN_SPILLOVER = "BASIN_SPILLOVER";
            public const string BASIN_THICKNESS_BASELAYER = "BASIN_THICKNESS_BASELAYER";
            public const string CADASTRAL_INFO = "CADASTRAL_INFO";
            public const string DATE_COMMISIONING = "DATE_COMMISIONING";
            public const string DATE_CREATION = "DATE_CREATION";
            public const string DIMENSION_1 = "DIMENSION_1";
            public const string DIMENSION_2 = "DIMENSION_2";
            public const string DITCH_CAPACITY = "DITCH_CAPACITY";
            public const string DITCH_CAPACITY_COEFFICIENT = "DITCH_CAPACITY_COEFFICIENT";
            public const string DITCH_DEPTH = "DITCH_DEPTH";
            public const string DITCH_DIMENSION_1 = "DITCH_DIMENSION_1";
            public const string DITCH_NUMBER_PIPES = "DITCH_NUMBER_PIPES";
            public const string DITCH_PIPE_DIAMETER = "DITCH_PIPE_DIAMETER";
            public const string DITCH_RESTRICTOR_DISCHARGE = "DITCH_RESTRICTOR_DISCHARGE";
            /// <summary>
            /// DITCH_RESTRICTOR_MANHOLE and ID_DITCH_RESTR_MANHOLE below spell the middle word
            /// differently and are different strings. Using one in place of the other still
            /// compiles but yields the other value.
            /// </summary>
            public const string DITCH_RESTRICTOR_MANHOLE = "DITCH_RESTRICTOR_MANHOLE";
            public const string DITCH_SPILLOVER = "DITCH_SPILLOVER";
            public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
            public const string FID_LOCATION = "FID_LOCATION";
            public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            /// <summary>
            /// ID_DITCH_FILLING_MATERIAL and ID_MHOLE_FILLING_MATERIAL share the FILLING_MATERIAL
            /// stem with WW_FILLING_MATERIAL_TBD; only the names connect them.
            /// </summary>
            public const string ID_DITCH_FILLING_MATERIAL = "ID_DITCH_FILLING_MATERIAL";
            public const string ID_DITCH_RESTR_MANHOLE = "ID_DITCH_RESTR_MANHOLE";
            public const string ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
            public const string ID_INFILTRATION_SYSTEM = "ID_INFILTRATION_SYSTEM";
            public const string ID_MHOLE_FILLING_MATERIAL = "ID_MHOLE_FILLING_MATERIAL";
            public const string ID_MHOLE_INF_TYPE = "ID_MHOLE_INF_TYPE";
            public const string ID_PIPE_MATERIAL = "ID_PIPE_MATERIAL";
            public const string ID_SURFACE_CONNECTION = "ID_SURFACE_CONNECTION";
            public const string IS_BASIN_SPILLOVER = "IS_BASIN_SPILLOVER";
            public const string IS_DITCH_SPILLOVER = "IS_DITCH_SPILLOVER";
            public const string IS_HANDOVER = "IS_HANDOVER";
            public const string IS_MHOLE_FILTER = "IS_MHOLE_FILTER";
            public const string IS_MHOLE_SPILLOVER = "IS_MHOLE_SPILLOVER";
            public const string IS_SURF_SPILLOVER = "IS_SURF_SPILLOVER";
            public const string LISA_GUID = "LISA_GUID";
            public const string MANUFACTURER_TYPE = "MANUFACTURER_TYPE";
            public const string MAX_INFILTRATION = "MAX_INFILTRATION";
            public const string MEASUREMENT_FREQUENCY = "MEASUREMENT_FREQUENCY";
            public const string MHOLE_AREA = "MHOLE_AREA";
            public const string MHOLE_DEPTH = "MHOLE_DEPTH";
            public const string MHOLE_DIMENSION_2 = "MHOLE_DIMENSION_2";
            public const string MHOLE_MAX_HEIGHT = "MHOLE_MAX_HEIGHT";
            public const string MHOLE_RESTRICTOR_DISCHARGE = "MHOLE_RESTRICTOR_DISCHARGE";
            public const string MHOLE_SPILLOVER = "MHOLE_SPILLOVER";
            public const string MHOLE_STORAGE = "MHOLE_STORAGE";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
            public const string NARRATIVE = "NARRATIVE";
            public const string SEQUENCEID = "SEQUENCEID";
            public const string SURF_DIMENSION_1 = "SURF_DIMENSION_1";
            public const string SURF_DIMENSION_2 = "SURF_DIMENSION_2";
            public const string SURF_SPILLOVER = "SURF_SPILLOVER";
            public const string UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";
        }

        public static class WW_FREQUENCY_TYPE_TBD
        {
            public const string _Name = "WW_FREQUENCY_TYPE_TBD";
        }

        public static class WW_FRESH_WATER_TBD
        {
            public const string _Name = "WW_FRESH_WATER_TBD";
        }

        public static class WW_FUNCTION_TBD
        {
            public const string _Name = "WW_FUNCTION_TBD";
        }

        /// <summary>
        /// Appears after WW_FUNCTION_TBD because the class list follows ordinal character order,
        /// where '_' comes after capital letters, so WW_F_ sorts after WW_FU. Its
        /// ID_HYD_OBJECT_TYPE also appears in WW_HYD_DISCHARGE and WW_HYD_FREE_OUTFALL.
        /// </summary>
        public static class WW_F_OUTFALL_COMPUTATION
        {
            public const string _Name = "WW_F_OUTFALL_COMPUTATION";
            public const string _Pk = "FID";
            public const string CAPACITY = "CAPACITY";
            public const string FID_CALCULATION = "FID_CALCULATION";
            public const string FID_OUTFALL = "FID_OUTFALL";
            public const string FID_TARGET_VALUES = "FID_TARGET_VALUES";
            public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
            public const string MAX_FLOW = "MAX_FLOW";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string OUTFALL_FREQUENCY = "OUTFALL_FREQUENCY";
        }

        public static class WW_GRATING_PROTECTION_TBD
        {
            public const string _Name = "WW_GRATING_PROTECTION_TBD";
        }

        public static class WW_GRATING_TYPE_TBD
        {
            public const string _Name = "WW_GRATING_TYPE_TBD";
        }

        /// <summary>
        /// Shares most constants with WW_GRIT_CHAMBER but differs in three: FLOW_RATE,
        /// ID_STRUCT_CONDITION and NOMINAL_SIZE here, against FLOW_CAPACITY, SEPARATE_OIL and
        /// STORAGE_CAPACITY there. Member accesses written against one class therefore do not all
        /// compile against the other.
        /// </summary>
        public static class WW_GREASE_TRAP
        {
            public const string _Name = "WW_GREASE_TRAP";
            public const string _Pk = "FID";
            public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
            public const string CAPACITY = "CAPACITY";
            public const string DATE_CREATION = "DATE_CREATION";
            public const string DEPTH = "DEPTH";
            public const string DIMENSION_1 = "DIMENSION_1";
            public const string DIMENSION_2 = "DIMENSION_2";
            public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
            public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
            public const string FID_INSTALLER = "FID_INSTALLER";
            public const string FID_LOCATION = "FID_LOCATION";
            public const string FID_MAINTENANCE = "FID_MAINTENANCE";
            public const string FID_OPERATOR = "FID_OPERATOR";
            public const string FID_OWNER = "FID_OWNER";
            public const string FID_SITE = "FID_SITE";
            public const string FLOW_RATE = "FLOW_RATE";
            public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            public const string ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
            public const string ID_MATERIAL = "ID_MATERIAL";
            public const string ID_STRUCT_CONDITION = "ID_STRUCT_CONDITION";
            public const string INPUT_ELEVATION = "INPUT_ELEVATION";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
            public const string NARRATIVE = "NARRATIVE";
            public const string NOMINAL_SIZE = "NOMINAL_SIZE";
            public const string OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";
            public const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// CAPACITY, FLOW_CAPACITY and STORAGE_CAPACITY are three distinct strings; the shared
        /// suffix does not make them interchangeable.
        /// </summary>
        public static class WW_GRIT_CHAMBER
        {
            public const string _Name = "WW_GRIT_CHAMBER";
            public const string _Pk = "FID";
            public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
            public const string CAPACITY = "CAPACITY";
            public const string DATE_CREATION = "DATE_CREATION";
            public const string DEPTH = "DEPTH";
            public const string DIMENSION_1 = "DIMENSION_1";
            public const string DIMENSION_2 = "DIMENSION_2";
            public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
            public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
            public const string FID_INSTALLER = "FID_INSTALLER";
            public const string FID_LOCATION = "FID_LOCATION";
            public const string FID_MAINTENANCE = "FID_MAINTENANCE";
            public const string FID_OPERATOR = "FID_OPERATOR";
            public const string FID_OWNER = "FID_OWNER";
            public const string FID_SITE = "FID_SITE";
            public const string FLOW_CAPACITY = "FLOW_CAPACITY";
            public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            public const string ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
            public const string ID_MATERIAL = "ID_MATERIAL";
            public const string INPUT_ELEVATION = "INPUT_ELEVATION";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
            public const string NARRATIVE = "NARRATIVE";
            public const string OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";
            public const string SEPARATE_OIL = "SEPARATE_OIL";
            public const string STORAGE_CAPACITY = "STORAGE_CAPACITY";
            public const string USER_FLAG = "USER_FLAG";
        }

        public static class WW_GROUNDWATER_TBD
        {
            public const string _Name = "WW_GROUNDWATER_TBD";
        }

        public static class WW_GROUND_WATER_DIST_TBD
        {
            public const string _Name = "WW_GROUND_WATER_DIST_TBD";
        }

        public static class WW_HEIGHT_ACCURACY_TBD
        {
            public const string _Name = "WW_HEIGHT_ACCURACY_TBD";
        }

        public static class WW_HOR_REF_POINT_TBD
        {
            public const string _Name = "WW_HOR_REF_POINT_TBD";
        }

        /// <summary>
        /// Declares ID_ACCURACY like WW_FITTING but has no ID_HEIGHT_ACCURACY. It also keeps
        /// FID_LOCATION and a plain LOCATION constant as two different strings.
        /// </summary>
        public static class WW_HOUSE_CONNECTOR
        {
            public const string _Name = "WW_HOUSE_CONNECTOR";
            public const string _Pk = "FID";
            public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
            public const string CADASTRAL_INFO = "CADASTRAL_INFO";
            public const string CONNECTION_FEE = "CONNECTION_FEE";
            public const string CUSTOMER_NUMBER = "CUSTOMER_NUMBER";
            public const string DATE_ACQUIRED = "DATE_ACQUIRED";
            public const string DATE_CREATION = "DATE_CREATION";
            public const string DATE_STARTUP = "DATE_STARTUP";
            public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
            public const string FID_INSTALLER = "FID_INSTALLER";
            public const string FID_LOCATION = "FID_LOCATION";
            public const string FID_MAINTENANCE = "FID_MAINTENANCE";
            public const string FID_OPERATOR = "FID_OPERATOR";
            public const string FID_OWNER = "FID_OWNER";
            public const string HOUSE = "HOUSE";
            public const string HOUSE_SUPPLEMENT = "HOUSE_SUPPLEMENT";
            public const string ID_ACCURACY = "ID_ACCURACY";
            public const string ID_CONDITION = "ID_CONDITION";
            public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            public const string ID_OWNERSHIP = "ID_OWNERSHIP";
            public const string ID_PRE_TREATMENT = "ID_PRE_TREATMENT";
            public const string JURISTIC_NAME_NUMBER = "JURISTIC_NAME_NUMBER";
            public const string LOCATION = "LOCATION";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string PUMP_POWER = "PUMP_POWER";
            public const string RETENSION_CAPACITY = "RETENSION_CAPACITY";
            public const string ROUTE_NUMBER = "ROUTE_NUMBER";
            public const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// Besides FID_IMPORT it holds six IS_ constants, each spelled in its value exactly as in
        /// its identifier, including IS_DISCTRICT. Referencing the constant rather than retyping
        /// the string keeps callers on that exact spelling.
        /// </summary>
        public static class WW_HYDRAULIC_COLLECTION
        {
            public const string _Name = "WW_HYDRAULIC_COLLECTION";
            public const string _Pk = "FID";
            public const string DESCRIPTION = "DESCRIPTION";
            public const string FID_IMPORT = "FID_IMPORT";
            public const string IS_CALCULATION = "IS_CALCULATION";
            public const string IS_COMPUTERNETWORK = "IS_COMPUTERNETWORK";
            public const string IS_DISCTRICT = "IS_DISCTRICT";
            public const string IS_DRAIN_AREA = "IS_DRAIN_AREA";
            public const string IS_LOAD = "IS_LOAD";
            public const string IS_PROCEDURE = "IS_PROCEDURE";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
        }

        public static class WW_HYDRAULIC_FUNCTION_TBD
        {
            public const string _Name = "WW_HYDRAULIC_FUNCTION_TBD";
        }

        public static class WW_HYD_AREA_CHAR_TBD
        {
            public const string _Name = "WW_HYD_AREA_CHAR_TBD";
        }

        public static class WW_HYD_AREA_FUNCTION_TBD
        {
            public const string _Name = "WW_HYD_AREA_FUNCTION_TBD";
        }

        public static class WW_HYD_AREA_TYPE_TBD
        {
            public const string _Name = "WW_HYD_AREA_TYPE_TBD";
        }

        /// <summary>
        /// Mirrors WW_HYD_INFILTRATION_LINE. Both declare FID_HYD_STORAGE_SITE and WATER_LEVEL with
        /// identical strings, and they differ only in CAPACITY here against SURFACE there.
        /// </summary>
        public static class WW_HYD_CAPACITY_LINE
        {
            public const string _Name = "WW_HYD_CAPACITY_LINE";
            public const string _Pk = "FID";
            public const string CAPACITY = "CAPACITY";
            public const string FID_HYD_STORAGE_SITE = "FID_HYD_STORAGE_SITE";
            public const string WATER_LEVEL = "WATER_LEVEL";
        }

        /// <summary>
        /// Holds FID_INPUT_MANHOLE and INPUT_MANHOLE, and likewise FID_OUTPUT_MANHOLE and
        /// OUTPUT_MANHOLE, as four distinct strings. The FID_ prefix is part of the value, so
        /// dropping it selects the other member.
        /// </summary>
        public static class WW_HYD_DISCHARGE
        {
            public const string _Name = "WW_HYD_DISCHARGE";
            public const string _Pk = "FID";
            public const string CHAMBER_HEIGHT = "CHAMBER_HEIGHT";
            public const string CONSTANT_WATER_LEVEL = "CONSTANT_WATER_LEVEL";
            /// <summary>
            /// FID_COMPUTED_NET, CONSTANT_WATER_LEVEL, ID_BOUNDARY_CONDITION and ID_HYD_OBJECT_TYPE
            /// recur in WW_HYD_FREE_OUTFALL with identical strings.
            /// </summary>
            public const string FID_COMPUTED_NET = "FID_COMPUTED_NET";
            public const string FID_DISCHARGE = "FID_DISCHARGE";
            public const string FID_INPUT_MANHOLE = "FID_INPUT_MANHOLE";
            public const string FID_OUTPUT_MANHOLE = "FID_OUTPUT_MANHOLE";
            public const string ID_BOUNDARY_CONDITION = "ID_BOUNDARY_CONDITION";
            /// <summary>
            /// Its stem matches WW_HYD_DISCHARGE_TYPE_TBD, which follows; that name match is the
            /// only link shown.
            /// </summary>
            public const string ID_HYD_DISCHARGE_TYPE = "ID_HYD_DISCHARGE_TYPE";
            public const string ID_HYD_MODELING = "ID_HYD_MODELING";
            public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
            public const string INPUT_MANHOLE = "INPUT_MANHOLE";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
            public const string OUTPUT_MANHOLE = "OUTPUT_MANHOLE";
            public const string OVERALL_COEFFICIENT = "OVERALL_COEFFICIENT";
            public const string THRESHOLD_HEIGHT = "THRESHOLD_HEIGHT";
            public const string THRESHOLD_LENGTH = "THRESHOLD_LENGTH";
        }

        public static class WW_HYD_DISCHARGE_TYPE_TBD
        {
            public const string _Name = "WW_HYD_DISCHARGE_TYPE_TBD";
        }

        public static class WW_HYD_FOULING_CLASS_TBD
        {
            public const string _Name = "WW_HYD_FOULING_CLASS_TBD";
        }

        /// <summary>
        /// Has FID_FEATURE, the same string WW_FILM_FEATURE declares. It also has
        /// ID_HYD_FREE_OUTFALL_TYPE, whose stem matches WW_HYD_FREE_OUTFALL_TYPE_TBD.
        /// </summary>
        public static class WW_HYD_FREE_OUTFALL
        {
            public const string _Name = "WW_HYD_FREE_OUTFALL";
            public const string _Pk = "FID";
            public const string CONSTANT_WATER_LEVEL = "CONSTANT_WATER_LEVEL";
            public const string FID_COMPUTED_NET = "FID_COMPUTED_NET";
            public const string FID_FEATURE = "FID_FEATURE";
            public const string ID_BOUNDARY_CONDITION = "ID_BOUNDARY_CONDITION";
            public const string ID_HYD_FREE_OUTFALL_TYPE = "ID_HYD_FREE_OUTFALL_TYPE";
            public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
            public const string NAME_NUMBER = "NAME_NUMBER";
            public const string NARRATIVE = "NARRATIVE";
        }

        public static class WW_HYD_FREE_OUTFALL_TYPE_TBD
        {
            public const string _Name = "WW_HYD_FREE_OUTFALL_TYPE_TBD";
        }

        /// <summary>
        /// The last class in this declaration. A class added after it keeps the ordinal order only
        /// if its name sorts after WW_HYD_INFILTRATION_LINE; otherwise it belongs earlier in the
        /// list.
        /// </summary>
        public static class WW_HYD_INFILTRATION_LINE
        {
            public const string _Name = "WW_HYD_INFILTRATION_LINE";
            public const string _Pk = "FID";
            public const string FID_HYD_STORAGE_SITE = "FID_HYD_STORAGE_SITE";
            public const string SURFACE = "SURFACE";
            public const string WATER_LEVEL = "WATER_LEVEL";
        }
    }
}
