/*
 * Gives the waste-water data model's table and column names as string constants, one nested static
 * class per table, so callers write DMConst.WW_SECTION.PIPE_LENGTH rather than a literal. Each
 * class has _Name, whose value is the class's own identifier. The classes with column constants
 * also have _Pk, which is "FID" in all of them, and the classes ending in _TBD carry _Name alone.
 * Constants whose identifier starts with an underscore map to a string that differs from that
 * identifier, such as _Geometry to "GEOM", while the rest map to their own identifier text. There
 * is no state, method or call order, and a column constant says nothing about its table, so
 * callers pair it with the matching _Name.
 */
#nullable enable
using System;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
#pragma warning disable IDE1006 // Do not change Naming Style for tables
    public static partial class DMConst
    {
        /// <summary>
        /// The naming-style suppression around these classes ends only after the last one, so a
        /// class or constant added in between can keep upper-case, underscore-joined names without
        /// raising IDE1006. Unlike WW_PUMP, WW_SECTION and WW_SECTION_MODEL, this class has no
        /// FID_MANUFACTURER constant, so code written against those classes for that column has no
        /// counterpart here.
        /// </summary>
        public static class WW_OUTFALL
        {
            /// <summary>
            /// The value is a literal, not nameof, so renaming this class leaves the table name
            /// unchanged and the two must be kept in step by hand. Because it is a const, its text
            /// is copied into each calling assembly at compile time, and a changed value reaches
            /// callers only once they are rebuilt.
            /// </summary>
            public const string _Name = "WW_OUTFALL";

            /// <summary>
            /// "FID" is the key column name in every class in this file that defines _Pk, so the
            /// key name alone can't tell tables apart. A key read under it belongs to whichever
            /// table _Name selected.
            /// </summary>
            public const string _Pk = "FID";

            public const string ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";

            public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";

            public const string DATE_CREATION = "DATE_CREATION";

            public const string DEPTH = "DEPTH";

            public const string DIMENSION_1 = "DIMENSION_1";

            public const string DIMENSION_2 = "DIMENSION_2";

            /// <summary>
            /// The FID_ constants are only column names. No constant here binds FID_CONCESSIONAIRE,
            /// FID_LOCATION or the others to another class's _Name or _Pk, so code that follows
            /// such a column to another table has to name that table's constants itself.
            /// </summary>
            public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";

            public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";

            public const string FID_INSTALLER = "FID_INSTALLER";

            public const string FID_LOCATION = "FID_LOCATION";

            public const string FID_MAINTENANCE = "FID_MAINTENANCE";

            public const string FID_OPERATOR = "FID_OPERATOR";

            public const string FID_OWNER = "FID_OWNER";

            public const string FLOW_ACTUAL = "FLOW_ACTUAL";

            public const string ID_BANK_PROTECTION = "ID_BANK_PROTECTION";

            public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

            public const string ID_GRATING_PROTECTION = "ID_GRATING_PROTECTION";

            public const string ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";

            public const string ID_MATERIAL = "ID_MATERIAL";

            public const string ID_OUTFALL_TYPE = "ID_OUTFALL_TYPE";

            public const string ID_OUTLET_TYPE = "ID_OUTLET_TYPE";

            public const string ID_SOIL_PROTECTION = "ID_SOIL_PROTECTION";

            public const string INCLINATION = "INCLINATION";

            public const string IS_HANDOVER = "IS_HANDOVER";

            public const string LISA_GUID = "LISA_GUID";

            public const string MANUFACTURER_TYPE = "MANUFACTURER_TYPE";

            /// <summary>
            /// NAME_NUMBER and NAME_NUMBER_1 are two separate columns with distinct strings. Since
            /// both are plain strings, using one in place of the other compiles without complaint
            /// and simply picks the other column. The same pair appears in WW_PUMP, WW_RESTRICTOR,
            /// WW_SCREEN and WW_SECTION.
            /// </summary>
            public const string NAME_NUMBER = "NAME_NUMBER";

            public const string NAME_NUMBER_1 = "NAME_NUMBER_1";

            public const string NARRATIVE = "NARRATIVE";

            public const string OUTFALL_COEFFICIENT = "OUTFALL_COEFFICIENT";

            public const string SEQUENCEID = "SEQUENCEID";

            public const string UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";

            public const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// The three computation classes in this file, for outfall, pump and section, share
        /// FID_CALCULATION, FID_TARGET_VALUES, ID_HYD_OBJECT_TYPE, NAME_NUMBER and NARRATIVE with
        /// identical strings. Where they differ is the column that names the computed object:
        /// FID_OUTFALL here, FID_PUMP and FID_SECTION in the others.
        /// </summary>
        public static class WW_OUTFALL_COMPUTATION
        {
            public const string _Name = "WW_OUTFALL_COMPUTATION";

            public const string _Pk = "FID";

            public const string CAPACITY = "CAPACITY";

            public const string FID_CALCULATION = "FID_CALCULATION";

            /// <summary>
            /// Nothing in code links FID_OUTFALL to WW_OUTFALL._Pk, and the two strings differ
            /// ("FID_OUTFALL" against "FID"). Relating rows of the two tables therefore takes both
            /// constants, one from each class.
            /// </summary>
            public const string FID_OUTFALL = "FID_OUTFALL";

            public const string FID_TARGET_VALUES = "FID_TARGET_VALUES";

            public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";

            /// <summary>
            /// MAX_FLOW is also a column constant in WW_PUMP_COMPUTATION and WW_SECTION.
            /// WW_SECTION_COMPUTATION has no MAX_FLOW constant and uses MAX_OUTFLOW instead, so the
            /// name can't be carried over to that class unchanged.
            /// </summary>
            public const string MAX_FLOW = "MAX_FLOW";

            public const string NAME_NUMBER = "NAME_NUMBER";

            public const string NARRATIVE = "NARRATIVE";
        }

        /// <summary>
        /// Like every class here whose name ends in _TBD, this one defines _Name alone. With no _Pk
        /// or column constants, a reference such as WW_OUTFALL_TYPE_TBD._Pk fails to compile, and
        /// any column names for such a table must come from elsewhere.
        /// </summary>
        public static class WW_OUTFALL_TYPE_TBD
        {
            public const string _Name = "WW_OUTFALL_TYPE_TBD";
        }

        public static class WW_OUTLET_TYPE_TBD
        {
            public const string _Name = "WW_OUTLET_TYPE_TBD";
        }

        public static class WW_OWNERSHIP_TBD
        {
            public const string _Name = "WW_OWNERSHIP_TBD";
        }

        public static class WW_PHOTOSTORAGEMEDIUM_TBD
        {
            public const string _Name = "WW_PHOTOSTORAGEMEDIUM_TBD";
        }

        public static class WW_PHOTO_MEDIUM_TBD
        {
            public const string _Name = "WW_PHOTO_MEDIUM_TBD";
        }

        public static class WW_PIPING_TYPE_TBD
        {
            public const string _Name = "WW_PIPING_TYPE_TBD";
        }

        public static class WW_PLANTING_TBD
        {
            public const string _Name = "WW_PLANTING_TBD";
        }

        public static class WW_PLANT_COMBINATION_TBD
        {
            public const string _Name = "WW_PLANT_COMBINATION_TBD";
        }

        /// <summary>
        /// WW_POINT mixes three kinds of constant: underscore members whose strings differ from
        /// their identifiers, plain column names, and two obsolete aliases. For example,
        /// DMConst.WW_POINT._Z yields "Z", not "_Z", and _Geometry yields "GEOM", so the column
        /// name can't be derived from the identifier text.
        /// </summary>
        public static class WW_POINT
        {
            public const string _Name = "WW_POINT";

            public const string _Pk = "FID";

            public const string _Geometry = "GEOM";

            public const string _Orientation = "ORIENTATION";

            public const string _Quality = "QUALITY";

            public const string _Z = "Z";

            /// <summary>
            /// F_CLASS_ID_ATTR and FID_ATTR are the current names for the two columns whose
            /// obsolete aliases follow below, and they hold the same strings as those aliases.
            /// </summary>
            public const string F_CLASS_ID_ATTR = "F_CLASS_ID_ATTR";

            public const string FID_ATTR = "FID_ATTR";

            public const string FID_SITE = "FID_SITE";

            /// <summary>
            /// Because error is set to true, any reference to this constant is a compile error
            /// rather than a warning, while its value stays "FID_ATTR", identical to FID_ATTR.
            /// Moving a caller over is a rename with no change in the string it uses. Assemblies
            /// built earlier keep working because the text was copied into them at compile time.
            /// </summary>
            [Obsolete("Use the constant FID_ATTR instead.", error: true)]
            public const string _UtilityFidAttr = "FID_ATTR";

            /// <summary>
            /// Same arrangement as the alias above: referencing it fails the build, and its value
            /// "F_CLASS_ID_ATTR" equals F_CLASS_ID_ATTR's, so switching changes nothing at run
            /// time.
            /// </summary>
            [Obsolete("Use the constant F_CLASS_ID_ATTR instead.", error: true)]
            public const string _UtilityFClassIdAttr = "F_CLASS_ID_ATTR";
        }

        public static class WW_POINT_ATTRIBUTE_TBD
        {
            public const string _Name = "WW_POINT_ATTRIBUTE_TBD";
        }

        /// <summary>
        /// The three WW_POINT_DETAIL_ classes each carry _Geometry as "GEOM" plus shape-specific
        /// extras. The line table adds _Length, the polygon table adds _Area, and the point table
        /// adds _Orientation, _Quality and _Z.
        /// </summary>
        public static class WW_POINT_DETAIL_LINE
        {
            public const string _Name = "WW_POINT_DETAIL_LINE";

            public const string _Pk = "FID";

            public const string _Geometry = "GEOM";

            public const string _Length = "LENGTH";

            /// <summary>
            /// FID_POINT is the same string in all three detail classes. As with the other FID_
            /// columns, nothing here ties it to WW_POINT._Pk.
            /// </summary>
            public const string FID_POINT = "FID_POINT";
        }

        /// <summary>
        /// This class repeats WW_POINT's underscore members with identical strings. It lacks
        /// F_CLASS_ID_ATTR, FID_ATTR, FID_SITE and the obsolete aliases, so those names are not
        /// available for this table through DMConst.
        /// </summary>
        public static class WW_POINT_DETAIL_POINT
        {
            public const string _Name = "WW_POINT_DETAIL_POINT";

            public const string _Pk = "FID";

            public const string _Geometry = "GEOM";

            public const string _Orientation = "ORIENTATION";

            public const string _Quality = "QUALITY";

            public const string _Z = "Z";

            public const string FID_POINT = "FID_POINT";
        }

        /// <summary>
        /// _Area is "AREA" here, the same string as in WW_PROTECTION_AREA.
        /// </summary>
        public static class WW_POINT_DETAIL_POLYGON
        {
            public const string _Name = "WW_POINT_DETAIL_POLYGON";

            public const string _Pk = "FID";

            public const string _Geometry = "GEOM";

            public const string _Area = "AREA";

            public const string FID_POINT = "FID_POINT";
        }

        public static class WW_POSITION_TYPE_TBD
        {
            public const string _Name = "WW_POSITION_TYPE_TBD";
        }

        /// <summary>
        /// The rain columns come in parallel groups, BLOCKRAIN_, MODELRAIN_, CONTINUUMRAIN_ and
        /// NATURALRAIN_. The block and model groups carry DURATION, FREQUENCY and TOTAL, while the
        /// continuum and natural groups carry TOTAL plus start and end dates and station columns.
        /// </summary>
        public static class WW_PRECIPITATION
        {
            public const string _Name = "WW_PRECIPITATION";

            public const string _Pk = "FID";

            public const string BLOCKRAIN_DURATION = "BLOCKRAIN_DURATION";

            public const string BLOCKRAIN_FREQUENCY = "BLOCKRAIN_FREQUENCY";

            public const string BLOCKRAIN_TOTAL = "BLOCKRAIN_TOTAL";

            public const string CONTINUUMRAIN_TOTAL = "CONTINUUMRAIN_TOTAL";

            public const string DATE_END_CONTINUUMRAIN = "DATE_END_CONTINUUMRAIN";

            public const string DATE_END_NATURALRAIN = "DATE_END_NATURALRAIN";

            public const string DATE_START_CONTINUUMRAIN = "DATE_START_CONTINUUMRAIN";

            public const string DATE_START_NATURALRAIN = "DATE_START_NATURALRAIN";

            public const string FID_LOAD = "FID_LOAD";

            public const string ID_CONTINUUM_TYPE = "ID_CONTINUUM_TYPE";

            public const string ID_LOAD_TYPE = "ID_LOAD_TYPE";

            public const string ID_MODELRAIN_TYPE = "ID_MODELRAIN_TYPE";

            public const string MODELRAIN_DURATION = "MODELRAIN_DURATION";

            public const string MODELRAIN_FREQUENCY = "MODELRAIN_FREQUENCY";

            public const string MODELRAIN_TOTAL = "MODELRAIN_TOTAL";

            public const string NAME_NUMBER = "NAME_NUMBER";

            public const string NARRATIVE = "NARRATIVE";

            public const string NATURALRAIN_TOTAL = "NATURALRAIN_TOTAL";

            /// <summary>
            /// Each station column exists twice, once with the _CONT suffix and once with _NAT. The
            /// suffix is part of the string, so taking the wrong constant selects the other group's
            /// column with no error.
            /// </summary>
            public const string STATION_DESIGNATION_CONT = "STATION_DESIGNATION_CONT";

            public const string STATION_DESIGNATION_NAT = "STATION_DESIGNATION_NAT";

            public const string STATION_NAME_NUMBER_CONT = "STATION_NAME_NUMBER_CONT";

            public const string STATION_NAME_NUMBER_NAT = "STATION_NAME_NUMBER_NAT";
        }

        public static class WW_PREEVALUATION_TBD
        {
            public const string _Name = "WW_PREEVALUATION_TBD";
        }

        public static class WW_PRESSURE_PROCEDURE_TBD
        {
            public const string _Name = "WW_PRESSURE_PROCEDURE_TBD";
        }

        public static class WW_PRE_TREATMENT_TBD
        {
            public const string _Name = "WW_PRE_TREATMENT_TBD";
        }

        public static class WW_PROCEDURE
        {
            public const string _Name = "WW_PROCEDURE";

            public const string _Pk = "FID";

            public const string FID_HYDRAULIC_COLLECTION = "FID_HYDRAULIC_COLLECTION";

            public const string ID_PROCEDURE_DESIGNATION = "ID_PROCEDURE_DESIGNATION";

            public const string NAME_NUMBER = "NAME_NUMBER";

            public const string NARRATIVE = "NARRATIVE";
        }

        public static class WW_PROCEDURE_DESIGNATION_TBD
        {
            public const string _Name = "WW_PROCEDURE_DESIGNATION_TBD";
        }

        /// <summary>
        /// WW_PROC_RESTRUCTURING_N_TBD and the WW_PROC_RESTRUCTURING_TBD class below differ only by
        /// the _N_ segment. They are two distinct table names, and confusing one for the other
        /// still compiles.
        /// </summary>
        public static class WW_PROC_RESTRUCTURING_N_TBD
        {
            public const string _Name = "WW_PROC_RESTRUCTURING_N_TBD";
        }

        public static class WW_PROC_RESTRUCTURING_TBD
        {
            public const string _Name = "WW_PROC_RESTRUCTURING_TBD";
        }

        public static class WW_PROFILE_ORIGIN_TBD
        {
            public const string _Name = "WW_PROFILE_ORIGIN_TBD";
        }

        public static class WW_PROFILE_TBD
        {
            public const string _Name = "WW_PROFILE_TBD";
        }

        /// <summary>
        /// This class and WW_PROTECTION_AREA_TBD further down have different _Name strings. This
        /// one has a key, a geometry and an area column; the other has _Name alone.
        /// </summary>
        public static class WW_PROTECTION_AREA
        {
            public const string _Name = "WW_PROTECTION_AREA";

            public const string _Pk = "FID";

            public const string _Geometry = "GEOM";

            public const string _Area = "AREA";

            public const string DATE_CREATION = "DATE_CREATION";

            public const string NAME_NUMBER = "NAME_NUMBER";

            public const string NARRATIVE = "NARRATIVE";

            public const string USER_FLAG = "USER_FLAG";
        }

        public static class WW_PROTECTION_AREA_TBD
        {
            public const string _Name = "WW_PROTECTION_AREA_TBD";
        }

        /// <summary>
        /// Besides the asset columns it shares with WW_OUTFALL, this class adds pump columns such
        /// as NR_PUMPS, POWER, RATED_OUTFLOW and MEASURED_OUTFLOW. These are separate columns, and
        /// nothing here derives one from another.
        /// </summary>
        public static class WW_PUMP
        {
            public const string _Name = "WW_PUMP";

            public const string _Pk = "FID";

            public const string ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";

            public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";

            public const string DATE_CREATION = "DATE_CREATION";

            public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";

            public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";

            public const string FID_INSTALLER = "FID_INSTALLER";

            public const string FID_LOCATION = "FID_LOCATION";

            public const string FID_MAINTENANCE = "FID_MAINTENANCE";

            public const string FID_MANUFACTURER = "FID_MANUFACTURER";

            public const string FID_OPERATOR = "FID_OPERATOR";

            public const string FID_OWNER = "FID_OWNER";

            public const string ID_COOLING_METHOD = "ID_COOLING_METHOD";

            public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

            public const string ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";

            public const string ID_PUMP_TYPE = "ID_PUMP_TYPE";

            public const string IS_HANDOVER = "IS_HANDOVER";

            public const string LISA_GUID = "LISA_GUID";

            public const string MANOMETRIC_ELEVATION = "MANOMETRIC_ELEVATION";

            public const string MANUFACTURER_TYPE = "MANUFACTURER_TYPE";

            public const string MEASURED_OUTFLOW = "MEASURED_OUTFLOW";

            public const string NAME_NUMBER = "NAME_NUMBER";

            public const string NAME_NUMBER_1 = "NAME_NUMBER_1";

            public const string NARRATIVE = "NARRATIVE";

            public const string NR_PUMPS = "NR_PUMPS";

            public const string POWER = "POWER";

            public const string PUMP_ELEVATION = "PUMP_ELEVATION";

            public const string RATED_OUTFLOW = "RATED_OUTFLOW";

            public const string SEQUENCEID = "SEQUENCEID";

            public const string UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";

            public const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// Compared with WW_OUTFALL_COMPUTATION, this class adds DRY_FLOW and WORK_DURATION and
        /// names its object by FID_PUMP. CAPACITY and MAX_FLOW have the same strings in both
        /// classes.
        /// </summary>
        public static class WW_PUMP_COMPUTATION
        {
            public const string _Name = "WW_PUMP_COMPUTATION";

            public const string _Pk = "FID";

            public const string CAPACITY = "CAPACITY";

            public const string DRY_FLOW = "DRY_FLOW";

            public const string FID_CALCULATION = "FID_CALCULATION";

            public const string FID_PUMP = "FID_PUMP";

            public const string FID_TARGET_VALUES = "FID_TARGET_VALUES";

            public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";

            public const string MAX_FLOW = "MAX_FLOW";

            public const string NAME_NUMBER = "NAME_NUMBER";

            public const string NARRATIVE = "NARRATIVE";

            public const string WORK_DURATION = "WORK_DURATION";
        }

        /// <summary>
        /// Each column constant here except MODEL_NAME has an identical string in WW_PUMP:
        /// FID_MANUFACTURER, ID_COOLING_METHOD, ID_PUMP_TYPE and POWER. Changing one of these
        /// values in only one class would make the two tables' names diverge.
        /// </summary>
        public static class WW_PUMP_MODEL
        {
            public const string _Name = "WW_PUMP_MODEL";

            public const string _Pk = "FID";

            public const string FID_MANUFACTURER = "FID_MANUFACTURER";

            public const string ID_COOLING_METHOD = "ID_COOLING_METHOD";

            public const string ID_PUMP_TYPE = "ID_PUMP_TYPE";

            public const string MODEL_NAME = "MODEL_NAME";

            public const string POWER = "POWER";
        }

        public static class WW_PUMP_TYPE_TBD
        {
            public const string _Name = "WW_PUMP_TYPE_TBD";
        }

        public static class WW_REF_POINT_POSITION_TBD
        {
            public const string _Name = "WW_REF_POINT_POSITION_TBD";
        }

        public static class WW_REGULATIONS_TBD
        {
            public const string _Name = "WW_REGULATIONS_TBD";
        }

        public static class WW_REHABILITATION_SCOPE_TBD
        {
            public const string _Name = "WW_REHABILITATION_SCOPE_TBD";
        }

        public static class WW_REHABILITATION_TYPE_TBD
        {
            public const string _Name = "WW_REHABILITATION_TYPE_TBD";
        }

        public static class WW_RENOVATION_TBD
        {
            public const string _Name = "WW_RENOVATION_TBD";
        }

        /// <summary>
        /// These constants name only the columns of this table. FEATURE_CLASS_NAME and
        /// ATTRIBUTE_NAME are themselves column names, and what strings are stored in them is not
        /// fixed here.
        /// </summary>
        public static class WW_REPORT_IMPORT_CONFLICT
        {
            public const string _Name = "WW_REPORT_IMPORT_CONFLICT";

            public const string _Pk = "FID";

            public const string ATTRIBUTE_NAME = "ATTRIBUTE_NAME";

            public const string EXISTING_VALUE = "EXISTING_VALUE";

            public const string FEATURE_CLASS_NAME = "FEATURE_CLASS_NAME";

            public const string FID_FEATURE = "FID_FEATURE";

            public const string FID_IMPORTED_FEATURE = "FID_IMPORTED_FEATURE";

            public const string IMPORT_VALUE = "IMPORT_VALUE";
        }

        public static class WW_RESPONSIBILITY_TYPE_TBD
        {
            public const string _Name = "WW_RESPONSIBILITY_TYPE_TBD";
        }

        /// <summary>
        /// WW_RESTRICTOR has FID_ENV_PARAMETERS and FID_LOCATION but no FID_OWNER, FID_OPERATOR,
        /// FID_INSTALLER, FID_MAINTENANCE, FID_CONCESSIONAIRE or USER_FLAG constant. Code that
        /// reads those columns through the WW_OUTFALL or WW_PUMP classes has no counterpart here.
        /// </summary>
        public static class WW_RESTRICTOR
        {
            public const string _Name = "WW_RESTRICTOR";

            public const string _Pk = "FID";

            public const string ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";

            public const string DATE_CREATION = "DATE_CREATION";

            public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";

            public const string FID_LOCATION = "FID_LOCATION";

            public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

            public const string ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";

            public const string ID_RESTRICTOR_OUTLET = "ID_RESTRICTOR_OUTLET";

            public const string IS_HANDOVER = "IS_HANDOVER";

            public const string LISA_GUID = "LISA_GUID";

            public const string MANUFACTURER_TYPE = "MANUFACTURER_TYPE";

            public const string NAME_NUMBER = "NAME_NUMBER";

            public const string NAME_NUMBER_1 = "NAME_NUMBER_1";

            public const string NARRATIVE = "NARRATIVE";

            public const string NOMINAL_OUTPUT = "NOMINAL_OUTPUT";

            public const string SEQUENCEID = "SEQUENCEID";

            public const string UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";
        }

        public static class WW_RESTRICTOR_OUTLET_TBD
        {
            public const string _Name = "WW_RESTRICTOR_OUTLET_TBD";
        }

        public static class WW_RESULTS_TYPE_TBD
        {
            public const string _Name = "WW_RESULTS_TYPE_TBD";
        }

        public static class WW_ROUGHNESS_METHOD_TBD
        {
            public const string _Name = "WW_ROUGHNESS_METHOD_TBD";
        }

        /// <summary>
        /// WW_SCREEN shares DEPTH, DIMENSION_1, DIMENSION_2 and ID_MATERIAL with WW_OUTFALL under
        /// the same strings. Like WW_RESTRICTOR, it has none of the owner, operator or installer
        /// columns.
        /// </summary>
        public static class WW_SCREEN
        {
            public const string _Name = "WW_SCREEN";

            public const string _Pk = "FID";

            public const string ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";

            public const string DATE_CREATION = "DATE_CREATION";

            public const string DEPTH = "DEPTH";

            public const string DIMENSION_1 = "DIMENSION_1";

            public const string DIMENSION_2 = "DIMENSION_2";

            public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";

            public const string FID_LOCATION = "FID_LOCATION";

            public const string ID_CLEANER_INTERVENTION = "ID_CLEANER_INTERVENTION";

            public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

            public const string ID_GRATING_TYPE = "ID_GRATING_TYPE";

            public const string ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";

            public const string ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";

            public const string ID_MATERIAL = "ID_MATERIAL";

            public const string ID_SCREEN_TYPE = "ID_SCREEN_TYPE";

            public const string IS_HANDOVER = "IS_HANDOVER";

            public const string LISA_GUID = "LISA_GUID";

            public const string MANUFACTURER_TYPE = "MANUFACTURER_TYPE";

            public const string NAME_NUMBER = "NAME_NUMBER";

            public const string NAME_NUMBER_1 = "NAME_NUMBER_1";

            public const string NARRATIVE = "NARRATIVE";

            public const string SEQUENCEID = "SEQUENCEID";

            public const string UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";
        }

        public static class WW_SCREEN_TYPE_TBD
        {
            public const string _Name = "WW_SCREEN_TYPE_TBD";
        }

        /// <summary>
        /// WW_SECTION is the widest class here. Apart from _Name and _Pk, its constants are plain
        /// column names, and unlike WW_POINT it has no _Geometry constant.
        /// </summary>
        public static class WW_SECTION
        {
            public const string _Name = "WW_SECTION";

            public const string _Pk = "FID";

            public const string AVG_DEPTH = "AVG_DEPTH";

            public const string CADASTRAL_INFO = "CADASTRAL_INFO";

            public const string CONNECTION_COMMENTS = "CONNECTION_COMMENTS";

            public const string CONNECTION_DESIGNATION = "CONNECTION_DESIGNATION";

            public const string CONNECTION_DISTANCE = "CONNECTION_DISTANCE";

            public const string CONNECTION_FIXING = "CONNECTION_FIXING";

            public const string CONTAIN_LINING = "CONTAIN_LINING";

            public const string DATE_ACQUIRED = "DATE_ACQUIRED";

            public const string DATE_CREATION = "DATE_CREATION";

            public const string DATE_STARTUP = "DATE_STARTUP";

            public const string DIAMETER_INSIDE = "DIAMETER_INSIDE";

            public const string DIAMETER_OUTSIDE = "DIAMETER_OUTSIDE";

            public const string DIMENSION_1 = "DIMENSION_1";

            public const string DIMENSION_2 = "DIMENSION_2";

            public const string DISTANCE = "DISTANCE";

            /// <summary>
            /// START_Z, END_Z, INPUT_Z and OUTPUT_Z are four separate columns, as are INPUT_DEPTH,
            /// OUTPUT_DEPTH and AVG_DEPTH. Nothing in these constants computes one from another, so
            /// any consistency between them rests with the code that writes them.
            /// </summary>
            public const string END_Z = "END_Z";

            public const string EXIST_SPECIAL_PROFILE = "EXIST_SPECIAL_PROFILE";

            public const string FALL_HEIGHT = "FALL_HEIGHT";

            public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";

            public const string FID_DRAIN_AREA = "FID_DRAIN_AREA";

            public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";

            public const string FID_INSTALLER = "FID_INSTALLER";

            public const string FID_LOCATION = "FID_LOCATION";

            public const string FID_MAINTENANCE = "FID_MAINTENANCE";

            public const string FID_MANUFACTURER = "FID_MANUFACTURER";

            public const string FID_OPERATOR = "FID_OPERATOR";

            public const string FID_OWNER = "FID_OWNER";

            public const string FID_TREATMENT_PLANT = "FID_TREATMENT_PLANT";

            public const string FID_WASHING_AREA = "FID_WASHING_AREA";

            public const string FILE_NAME = "FILE_NAME";

            public const string FIXING = "FIXING";

            public const string GROUP_SECTION = "GROUP_SECTION";

            public const string HYDRAULIC_FRICTION = "HYDRAULIC_FRICTION";

            public const string ID_ACCURACY = "ID_ACCURACY";

            public const string ID_BACKWATER_FREQUENCY = "ID_BACKWATER_FREQUENCY";

            public const string ID_CATHODIC_PROTECTION = "ID_CATHODIC_PROTECTION";

            public const string ID_COATING_INSIDE = "ID_COATING_INSIDE";

            public const string ID_COATING_OUTSIDE = "ID_COATING_OUTSIDE";

            public const string ID_COATING_TYPE = "ID_COATING_TYPE";

            public const string ID_CONDITION = "ID_CONDITION";

            public const string ID_CONNECTION_EDGE_TYPE = "ID_CONNECTION_EDGE_TYPE";

            public const string ID_CONNECTION_TYPE = "ID_CONNECTION_TYPE";

            public const string ID_CONSTR_PROFILE = "ID_CONSTR_PROFILE";

            public const string ID_DATA_ORIGIN = "ID_DATA_ORIGIN";

            public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

            public const string ID_DRAIN_PATTERN = "ID_DRAIN_PATTERN";

            public const string ID_FLOODPLAIN = "ID_FLOODPLAIN";

            public const string ID_FOUNDATION = "ID_FOUNDATION";

            public const string ID_FUNCTION = "ID_FUNCTION";

            public const string ID_GROUNDWATER = "ID_GROUNDWATER";

            public const string ID_HEIGHT_ACCURACY = "ID_HEIGHT_ACCURACY";

            public const string ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";

            public const string ID_LAYING_TYPE = "ID_LAYING_TYPE";

            public const string ID_LINING = "ID_LINING";

            public const string ID_LINING_MATERIAL = "ID_LINING_MATERIAL";

            public const string ID_MARKER_TYPE = "ID_MARKER_TYPE";

            public const string ID_MATERIAL = "ID_MATERIAL";

            public const string ID_MATERIAL_ORIGIN = "ID_MATERIAL_ORIGIN";

            public const string ID_OTHER_CONSTRUCTION = "ID_OTHER_CONSTRUCTION";

            public const string ID_OWNERSHIP = "ID_OWNERSHIP";

            public const string ID_PRESSURE_PROCEDURE = "ID_PRESSURE_PROCEDURE";

            public const string ID_PROFILE = "ID_PROFILE";

            public const string ID_PROFILE_ORIGIN = "ID_PROFILE_ORIGIN";

            public const string ID_RENOVATION = "ID_RENOVATION";

            public const string ID_SOIL_GROUP = "ID_SOIL_GROUP";

            public const string ID_SOIL_TYPE = "ID_SOIL_TYPE";

            public const string ID_TRAFFIC_SITUATION = "ID_TRAFFIC_SITUATION";

            public const string ID_UTILISATION = "ID_UTILISATION";

            public const string ID_WATER_PROTECTION = "ID_WATER_PROTECTION";

            public const string INPUT_DEPTH = "INPUT_DEPTH";

            public const string INPUT_STEP = "INPUT_STEP";

            public const string INPUT_Z = "INPUT_Z";

            public const string LISA_GUID = "LISA_GUID";

            public const string LOCATION = "LOCATION";

            public const string MAX_FLOW = "MAX_FLOW";

            public const string MAX_PRESSURE = "MAX_PRESSURE";

            public const string NAME_NUMBER = "NAME_NUMBER";

            public const string NAME_NUMBER_1 = "NAME_NUMBER_1";

            public const string NARRATIVE = "NARRATIVE";

            public const string NORMAL_PRESSURE = "NORMAL_PRESSURE";

            public const string OUTPUT_DEPTH = "OUTPUT_DEPTH";

            public const string OUTPUT_Z = "OUTPUT_Z";

            public const string PIPE_LENGTH = "PIPE_LENGTH";

            /// <summary>
            /// PIPE_SLOPE and TOTAL_SLOPE, like PIPE_LENGTH and TOTAL_LENGTH, are distinct strings
            /// for distinct columns. One can't stand in for the other.
            /// </summary>
            public const string PIPE_SLOPE = "PIPE_SLOPE";

            public const string RATEDPRESSURE = "RATEDPRESSURE";

            public const string REGULARINDIVIDUALPIPELENGTH = "REGULARINDIVIDUALPIPELENGTH";

            public const string SEQUENCEID = "SEQUENCEID";

            public const string SERIAL_NUMBER = "SERIAL_NUMBER";

            public const string START_Z = "START_Z";

            public const string THICKNESS = "THICKNESS";

            public const string TOTAL_LENGTH = "TOTAL_LENGTH";

            public const string TOTAL_SLOPE = "TOTAL_SLOPE";

            public const string TRANSIT_RIGHT_DOCUMENT = "TRANSIT_RIGHT_DOCUMENT";

            public const string USER_FLAG = "USER_FLAG";

            /// <summary>
            /// "VALUE" is a generic column name that also appears in WW_SECTION_MODEL. Without the
            /// table's _Name, the string alone doesn't say which table is meant.
            /// </summary>
            public const string VALUE = "VALUE";
        }

        /// <summary>
        /// The classification columns include families in B, D and S variants: BPB/BPD/BPS,
        /// MAXHKB/MAXHKD/MAXHKS, ZKB/ZKD/ZKS and ZPB/ZPD/ZPS. Each variant is its own column
        /// string.
        /// </summary>
        public static class WW_SECTION_CLASSIFICATION
        {
            public const string _Name = "WW_SECTION_CLASSIFICATION";

            public const string _Pk = "FID";

            public const string ADDITIONALPOINTS = "ADDITIONALPOINTS";

            public const string AUTHORITATIVEDAMAGE = "AUTHORITATIVEDAMAGE";

            public const string AUTHORITATIVEQUANTIFICATION = "AUTHORITATIVEQUANTIFICATION";

            public const string BPB = "BPB";

            public const string BPD = "BPD";

            public const string BPS = "BPS";

            public const string CAMERA_TYPE = "CAMERA_TYPE";

            /// <summary>
            /// CLASS_VALUES_WRITE_PROTECTED is only a column name. Declaring it here enforces no
            /// protection on any value.
            /// </summary>
            public const string CLASS_VALUES_WRITE_PROTECTED = "CLASS_VALUES_WRITE_PROTECTED";

            public const string CLASSAUTOMATIC = "CLASSAUTOMATIC";

            public const string CLASSIFICATOR_NAME = "CLASSIFICATOR_NAME";

            public const string CLASSMANUAL = "CLASSMANUAL";

            public const string DATE_CLASSIFICATION = "DATE_CLASSIFICATION";

            public const string DATE_EVALUATION = "DATE_EVALUATION";

            public const string DATE_PREEVALUATION = "DATE_PREEVALUATION";

            public const string EVALUATORNAME = "EVALUATORNAME";

            public const string FID_INSPECTION = "FID_INSPECTION";

            public const string FID_SECTION = "FID_SECTION";

            public const string ID_EVAL_PROCEDURE = "ID_EVAL_PROCEDURE";

            public const string ID_PREEVALUATION = "ID_PREEVALUATION";

            public const string MAXHKB = "MAXHKB";

            public const string MAXHKD = "MAXHKD";

            public const string MAXHKS = "MAXHKS";

            public const string NUMBERFINAL = "NUMBERFINAL";

            public const string NUMBERPRELIMINARY = "NUMBERPRELIMINARY";

            public const string PREEVALUATOR = "PREEVALUATOR";

            public const string PRIORITY = "PRIORITY";

            public const string REHABILITATION_NECESSITY = "REHABILITATION_NECESSITY";

            public const string ZKB = "ZKB";

            public const string ZKD = "ZKD";

            public const string ZKS = "ZKS";

            public const string ZPB = "ZPB";

            public const string ZPD = "ZPD";

            public const string ZPS = "ZPS";
        }

        /// <summary>
        /// Unlike the outfall and pump computation classes, this one has no CAPACITY or MAX_FLOW
        /// constant. Its flow columns are MAX_OUTFLOW, COMPLETE_FULL_FLOW and DRYWEATHER_DISCHARGE.
        /// </summary>
        public static class WW_SECTION_COMPUTATION
        {
            public const string _Name = "WW_SECTION_COMPUTATION";

            public const string _Pk = "FID";

            public const string AT_CAPACITY_SPEED = "AT_CAPACITY_SPEED";

            public const string COMPLETE_FULL_FLOW = "COMPLETE_FULL_FLOW";

            public const string COMPLETE_FULL_SPEED = "COMPLETE_FULL_SPEED";

            public const string DRYWEATHER_DISCHARGE = "DRYWEATHER_DISCHARGE";

            public const string DRYWEATHER_SPEED = "DRYWEATHER_SPEED";

            public const string DW_WATER_LEVEL_INPUT = "DW_WATER_LEVEL_INPUT";

            public const string DW_WATER_LEVEL_OUTPUT = "DW_WATER_LEVEL_OUTPUT";

            public const string FID_CALCULATION = "FID_CALCULATION";

            public const string FID_SECTION = "FID_SECTION";

            public const string FID_TARGET_VALUES = "FID_TARGET_VALUES";

            public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";

            public const string ID_UTIL_PARAMETERS = "ID_UTIL_PARAMETERS";

            public const string MAX_OUTFLOW = "MAX_OUTFLOW";

            public const string MAX_SPEED = "MAX_SPEED";

            public const string MAX_WATER_LEVEL_INPUT = "MAX_WATER_LEVEL_INPUT";

            public const string MAX_WATER_LEVEL_OUTPUT = "MAX_WATER_LEVEL_OUTPUT";

            public const string NAME_NUMBER = "NAME_NUMBER";

            public const string NARRATIVE = "NARRATIVE";

            public const string ROUGHNESS = "ROUGHNESS";

            /// <summary>
            /// SECTION_CLASS_AUTO and SECTION_CLASS_MANUAL differ from CLASSAUTOMATIC and
            /// CLASSMANUAL in WW_SECTION_CLASSIFICATION. Names from one class don't match columns
            /// of the other.
            /// </summary>
            public const string SECTION_CLASS_AUTO = "SECTION_CLASS_AUTO";

            public const string SECTION_CLASS_MANUAL = "SECTION_CLASS_MANUAL";

            public const string UTILIZATION_DEGREE = "UTILIZATION_DEGREE";
        }

        /// <summary>
        /// This is the last of the _TBD classes and, like the rest, defines _Name alone.
        /// </summary>
        public static class WW_SECTION_DAMAGE_TBD
        {
            public const string _Name = "WW_SECTION_DAMAGE_TBD";
        }

        /// <summary>
        /// Each column constant here except MODEL_NAME also appears in WW_SECTION with the same
        /// string, from DIAMETER_INSIDE through VALUE. The two classes have to change together to
        /// keep those shared names aligned.
        /// </summary>
        public static class WW_SECTION_MODEL
        {
            public const string _Name = "WW_SECTION_MODEL";

            public const string _Pk = "FID";

            public const string DIAMETER_INSIDE = "DIAMETER_INSIDE";

            public const string DIAMETER_OUTSIDE = "DIAMETER_OUTSIDE";

            public const string DIMENSION_1 = "DIMENSION_1";

            public const string DIMENSION_2 = "DIMENSION_2";

            public const string EXIST_SPECIAL_PROFILE = "EXIST_SPECIAL_PROFILE";

            public const string FID_MANUFACTURER = "FID_MANUFACTURER";

            public const string HYDRAULIC_FRICTION = "HYDRAULIC_FRICTION";

            public const string ID_MATERIAL = "ID_MATERIAL";

            public const string ID_PROFILE = "ID_PROFILE";

            public const string MODEL_NAME = "MODEL_NAME";

            public const string THICKNESS = "THICKNESS";

            /// <summary>
            /// The naming-style suppression ends right after this class, so a class added below the
            /// restore directive would be subject to IDE1006 again for upper-case names like these.
            /// </summary>
            public const string VALUE = "VALUE";
        }
    }
#pragma warning restore IDE1006 // Do not change Naming Style for tables
}
