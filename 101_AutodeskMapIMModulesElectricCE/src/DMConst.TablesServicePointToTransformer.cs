/*
 * Holds fixed names and numbers for a run of electric feature classes, one nested static class per
 * table name, so callers write DMConst.EL_SWITCH.ID_STATE instead of a literal. The nested classes
 * run in ordinal order of their names, from EL_SERVICE_POINT to EL_TRANSFORMER. Each one carries
 * _Name equal to its own identifier, and most carry _Pk, which is FID wherever it is declared.
 * Underscore-prefixed members hold the key, geometry-related names, utility attribute names and a
 * numeric _LabelDefId, and stay apart from the plain column members. There is no state, no method
 * and no call order; every value is fixed when the assembly is compiled.
 */
namespace Autodesk.Map.IM.Modules.ElectricCE
{
    internal static partial class DMConst
    {
        /// <summary>
        /// Members come in a fixed order, as in the other full classes here: _Name, _Pk and
        /// _LabelDefId first, then the plain column names in alphabetical order. A new column
        /// should keep that order so duplicates are easy to spot.
        /// </summary>
        internal static class EL_SERVICE_POINT
        {
            /// <summary>
            /// Equals the class identifier, but only by hand: renaming the nested class does not
            /// change this string, and the two would then drift apart with no compile error.
            /// </summary>
            internal const string _Name = "EL_SERVICE_POINT";
            /// <summary>
            /// FID is the value of _Pk in every class here that declares one. The FID_-prefixed
            /// members further down are separate column names with their own values, not this key.
            /// </summary>
            internal const string _Pk = "FID";

            /// <summary>
            /// A long, unlike the string members. The shown values are all distinct and run from
            /// 847 to 859 with gaps. They follow neither class order nor name order
            /// (EL_TRAFO_STATION has 859, EL_TRANSFORMER 857), and nothing in this file checks them
            /// against one another.
            /// </summary>
            internal const long _LabelDefId = 847;

            /// <summary>
            /// Each plain member holds a value identical to its identifier. As C# constants these
            /// values are built into each place that uses them, so a changed value only takes
            /// effect where that code is compiled again.
            /// </summary>
            internal const string ACTUAL_DEMAND = "ACTUAL_DEMAND";
            /// <summary>
            /// ACTUAL_DEMAND, ACTUAL_KVAR, CUTOUT_VALUE and PEAK_DEMAND appear in this class only.
            /// BILLED_CONSUMPTION and CONSUMPTION are shared only with EL_TRANSFORMER.
            /// </summary>
            internal const string ACTUAL_KVAR = "ACTUAL_KVAR";
            internal const string BILLED_CONSUMPTION = "BILLED_CONSUMPTION";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string CONSUMPTION = "CONSUMPTION";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";
            internal const string CUTOUT_VALUE = "CUTOUT_VALUE";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_GROUND_TYPE = "ID_GROUND_TYPE";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            /// <summary>
            /// ID_SERVICE_CONSTRUCTION has no matching _TBD name in this file, unlike
            /// ID_SLEEVE_CONSTRUCTION or ID_STATION_CONSTRUCTION.
            /// </summary>
            internal const string ID_SERVICE_CONSTRUCTION = "ID_SERVICE_CONSTRUCTION";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            /// <summary>
            /// LOAD_FACTOR occurs here and in EL_TRANSFORMER and in no other class of this file.
            /// </summary>
            internal const string LOAD_FACTOR = "LOAD_FACTOR";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string PEAK_DEMAND = "PEAK_DEMAND";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            /// <summary>
            /// USER_FLAG appears in every class that has a _LabelDefId, and also in
            /// EL_SLEEVE_DETAIL and EL_STRUCTURE_DECO. It is absent from every _MODEL class and
            /// from EL_SUPPORT_CONDUCTOR.
            /// </summary>
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// Has no _LabelDefId. Every column except MODEL_GROUP and MODEL_NAME has an equal-valued
        /// constant in EL_SERVICE_POINT, but each class keeps its own copy, so editing one leaves
        /// the other unchanged. Its _Name is spelled with PT and is not built from
        /// EL_SERVICE_POINT._Name.
        /// </summary>
        internal static class EL_SERVICE_PT_MODEL
        {
            internal const string _Name = "EL_SERVICE_PT_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            /// <summary>
            /// MODEL_GROUP and MODEL_NAME appear in each _MODEL class of this file and in no other
            /// class.
            /// </summary>
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// Adds the five FID_CONTACT_ columns and ID_ACCURACY. It has a plain LOCATION column
        /// beside FID_LOCATION; these are separate names with separate values, so using one in
        /// place of the other still compiles.
        /// </summary>
        internal static class EL_SLEEVE
        {
            internal const string _Name = "EL_SLEEVE";
            internal const string _Pk = "FID";

            internal const long _LabelDefId = 848;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
            /// <summary>
            /// ID_SLEEVE_CONSTRUCTION and ID_SLEEVE_TYPE share their stems with
            /// EL_SLEEVE_CONSTRUCTION_TBD and EL_SLEEVE_TYPE_TBD below. No code here ties a column
            /// name to that table name, so renaming one leaves the other as it is.
            /// </summary>
            internal const string ID_SLEEVE_CONSTRUCTION = "ID_SLEEVE_CONSTRUCTION";
            internal const string ID_SLEEVE_TYPE = "ID_SLEEVE_TYPE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string LOCATION = "LOCATION";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// Each class ending in _TBD declares only _Name, with no _Pk, _LabelDefId or column
        /// members. A reference such as EL_SLEEVE_CONSTRUCTION_TBD._Pk therefore does not compile.
        /// </summary>
        internal static class EL_SLEEVE_CONSTRUCTION_TBD
        {
            internal const string _Name = "EL_SLEEVE_CONSTRUCTION_TBD";
        }

        /// <summary>
        /// The first class here with geometry members and no _LabelDefId. FID_SLEEVE is its only
        /// FID_ column and carries the EL_SLEEVE stem, but its value is a plain literal and is
        /// taken from neither EL_SLEEVE._Name nor EL_SLEEVE._Pk.
        /// </summary>
        internal static class EL_SLEEVE_DETAIL
        {
            internal const string _Name = "EL_SLEEVE_DETAIL";
            internal const string _Pk = "FID";

            /// <summary>
            /// The geometry name is GEOM rather than a repeat of the identifier, while
            /// _Orientation, _Quality and _Z do repeat their names without the underscore. The same
            /// four values recur in EL_SNAPPOINT, EL_STRUCTURE_DECO and EL_STR_POINT.
            /// </summary>
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";

            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string FID_SLEEVE = "FID_SLEEVE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// Like EL_SERVICE_PT_MODEL, its columns other than MODEL_GROUP and MODEL_NAME all have
        /// equal-valued constants in EL_SLEEVE. EL_SLEEVE has many more, such as the contact, date
        /// and state columns.
        /// </summary>
        internal static class EL_SLEEVE_MODEL
        {
            internal const string _Name = "EL_SLEEVE_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_SLEEVE_CONSTRUCTION = "ID_SLEEVE_CONSTRUCTION";
            internal const string ID_SLEEVE_TYPE = "ID_SLEEVE_TYPE";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        internal static class EL_SLEEVE_TYPE_TBD
        {
            internal const string _Name = "EL_SLEEVE_TYPE_TBD";
        }

        /// <summary>
        /// The only class in this file with both geometry members and a _LabelDefId. Unlike
        /// EL_SLEEVE_DETAIL and EL_STRUCTURE_DECO, it has no NAME_NUMBER, NARRATIVE or
        /// DATE_CREATION column.
        /// </summary>
        internal static class EL_SNAPPOINT
        {
            internal const string _Name = "EL_SNAPPOINT";
            internal const string _Pk = "FID";

            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";

            internal const long _LabelDefId = 849;

            internal const string FID_CS_DUCT = "FID_CS_DUCT";
            internal const string FID_CS_ORIGIN = "FID_CS_ORIGIN";
            internal const string IS_ASSIGNED = "IS_ASSIGNED";
            /// <summary>
            /// POSITION_NUMBER is a leading part of POSITION_NUMBER_TEXT. Matching column names by
            /// prefix instead of by equality would hit both; POSITION_ORDER is a third, separate
            /// name.
            /// </summary>
            internal const string POSITION_NUMBER = "POSITION_NUMBER";
            internal const string POSITION_NUMBER_TEXT = "POSITION_NUMBER_TEXT";
            internal const string POSITION_ORDER = "POSITION_ORDER";
            internal const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// No column constant in this file carries the SNAPPOINT_TYPE stem. The same holds only for
        /// EL_TARIFICATION_TBD among the _TBD names here.
        /// </summary>
        internal static class EL_SNAPPOINT_TYPE_TBD
        {
            internal const string _Name = "EL_SNAPPOINT_TYPE_TBD";
        }

        /// <summary>
        /// Its stem matches ID_STATE, which is declared separately in EL_SERVICE_POINT, EL_SLEEVE,
        /// EL_SUBSTATION, EL_SWITCH, EL_TERMINATION, EL_TRAFO_STATION and EL_TRANSFORMER, each as
        /// its own copy of the same string.
        /// </summary>
        internal static class EL_STATE_TBD
        {
            internal const string _Name = "EL_STATE_TBD";
        }

        /// <summary>
        /// ID_STATION_CONSTRUCTION, the column with this stem, appears in EL_SUBSTATION,
        /// EL_TRAFO_STATION and their two _MODEL classes.
        /// </summary>
        internal static class EL_STATION_CONSTRUCTION_TBD
        {
            internal const string _Name = "EL_STATION_CONSTRUCTION_TBD";
        }

        /// <summary>
        /// The only class here with _Area, and one of two with _Length. It has blank lines between
        /// its underscore members but the same ordering rule. Its only FID_ column is FID_FEATURE,
        /// whose stem matches no class in this file.
        /// </summary>
        internal static class EL_STRUCTURE_DECO
        {
            internal const string _Name = "EL_STRUCTURE_DECO";
            internal const string _Pk = "FID";

            internal const string _Geometry = "GEOM";

            internal const string _Area = "AREA";

            internal const string _Length = "LENGTH";

            internal const string _Orientation = "ORIENTATION";

            internal const string _Quality = "QUALITY";

            internal const string _Z = "Z";

            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string FID_FEATURE = "FID_FEATURE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// Has no plain column constants, only underscore members. It has _Length but no
        /// _Orientation, _Quality or _Z, and with EL_STR_POINT it is the only place the _Utility
        /// names appear; only this class adds _UtilityInfo.
        /// </summary>
        internal static class EL_STR_LINE
        {
            internal const string _Name = "EL_STR_LINE";
            internal const string _Pk = "FID";

            internal const string _Geometry = "GEOM";

            internal const string _Length = "LENGTH";

            /// <summary>
            /// Here identifier and value differ: _UtilityFidAttr holds FID_ATTR and
            /// _UtilityFClassIdAttr holds F_CLASS_ID_ATTR. A search for the identifier text will
            /// not find the string, nor the reverse.
            /// </summary>
            internal const string _UtilityFidAttr = "FID_ATTR";
            internal const string _UtilityFClassIdAttr = "F_CLASS_ID_ATTR";
            internal const string _UtilityInfo = "UTILITY_INFO";
        }

        /// <summary>
        /// Has the same _Geometry, _Orientation, _Quality and _Z values as EL_SLEEVE_DETAIL, plus
        /// the two _Utility attribute names shared with EL_STR_LINE, but no _Length or
        /// _UtilityInfo.
        /// </summary>
        internal static class EL_STR_POINT
        {
            internal const string _Name = "EL_STR_POINT";
            internal const string _Pk = "FID";

            internal const string _Geometry = "GEOM";

            internal const string _Orientation = "ORIENTATION";

            internal const string _Quality = "QUALITY";

            internal const string _Z = "Z";

            internal const string _UtilityFidAttr = "FID_ATTR";
            internal const string _UtilityFClassIdAttr = "F_CLASS_ID_ATTR";
        }

        /// <summary>
        /// Has exactly the same column names as EL_TRAFO_STATION except for the type column:
        /// ID_SUBSTATION_TYPE here, ID_TRAFO_STATION_TYPE there. A column added to one is not added
        /// to the other automatically.
        /// </summary>
        internal static class EL_SUBSTATION
        {
            internal const string _Name = "EL_SUBSTATION";
            internal const string _Pk = "FID";

            internal const long _LabelDefId = 850;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_SUPPORT = "FID_SUPPORT";
            /// <summary>
            /// HOR and VER are kept as written; their values equal their identifiers. They occur
            /// only in EL_SUBSTATION, EL_TOWER and EL_TRAFO_STATION.
            /// </summary>
            internal const string HOR = "HOR";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_GROUND_TYPE = "ID_GROUND_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_STATION_CONSTRUCTION = "ID_STATION_CONSTRUCTION";
            internal const string ID_SUBSTATION_TYPE = "ID_SUBSTATION_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }

        /// <summary>
        /// Every column here except MODEL_GROUP and MODEL_NAME has an equal-valued constant in
        /// EL_SUBSTATION, including the three DIMENSION_ columns and ID_STATION_CONSTRUCTION.
        /// </summary>
        internal static class EL_SUBSTATION_MODEL
        {
            internal const string _Name = "EL_SUBSTATION_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_STATION_CONSTRUCTION = "ID_STATION_CONSTRUCTION";
            internal const string ID_SUBSTATION_TYPE = "ID_SUBSTATION_TYPE";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        internal static class EL_SUBSTATION_TYPE_TBD
        {
            internal const string _Name = "EL_SUBSTATION_TYPE_TBD";
        }

        /// <summary>
        /// Holds only its key, DATE_CREATION and two FID_ columns, with no _LabelDefId, geometry,
        /// NAME_NUMBER or USER_FLAG. Its FID_STRUCTURE has the same value as the FID_STRUCTURE
        /// constants in EL_SWITCH and other classes, but is a separate copy.
        /// </summary>
        internal static class EL_SUPPORT_CONDUCTOR
        {
            internal const string _Name = "EL_SUPPORT_CONDUCTOR";
            internal const string _Pk = "FID";

            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string FID_CONDUCTOR = "FID_CONDUCTOR";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
        }

        /// <summary>
        /// The column with this stem, ID_SUPPORT_CONSTRUCTION, appears only in EL_TOWER and
        /// EL_TOWER_MODEL, not in any class with SUPPORT in its name.
        /// </summary>
        internal static class EL_SUPPORT_CONSTRUCTION_TBD
        {
            internal const string _Name = "EL_SUPPORT_CONSTRUCTION_TBD";
        }

        /// <summary>
        /// Unlike EL_SERVICE_POINT and EL_TERMINATION, it lacks CADASTRAL_INFO, DATE_ACQUIRED,
        /// DATE_INSTALLATION, DATE_STARTUP and SERIAL_NUMBER. It adds WEIGHT, DIMENSION_1,
        /// ID_INTERRUPT_CURRENT and ID_MAX_DESIGN_VOLTAGE, and has FID_SUPPORT as well as
        /// FID_STRUCTURE and FID_EXTERNAL_STRUCTURE.
        /// </summary>
        internal static class EL_SWITCH
        {
            internal const string _Name = "EL_SWITCH";
            internal const string _Pk = "FID";

            internal const long _LabelDefId = 851;

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string FID_SUPPORT = "FID_SUPPORT";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_INTERRUPT_CURRENT = "ID_INTERRUPT_CURRENT";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            /// <summary>
            /// This class has four voltage-related columns: ID_MAX_DESIGN_VOLTAGE,
            /// ID_NOMINAL_VOLTAGE, ID_SHORT_CIRCUIT_VOLTAGE and ID_VOLTAGE. Selecting names by a
            /// VOLTAGE substring would match all four.
            /// </summary>
            internal const string ID_MAX_DESIGN_VOLTAGE = "ID_MAX_DESIGN_VOLTAGE";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_SWITCH_TYPE = "ID_SWITCH_TYPE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string WEIGHT = "WEIGHT";
        }

        /// <summary>
        /// Every column here except MODEL_GROUP and MODEL_NAME, including WEIGHT, DIMENSION_1 and
        /// the interrupt and design voltage columns, has an equal-valued constant in EL_SWITCH.
        /// Like each _MODEL class here, it has no _LabelDefId.
        /// </summary>
        internal static class EL_SWITCH_MODEL
        {
            internal const string _Name = "EL_SWITCH_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_INTERRUPT_CURRENT = "ID_INTERRUPT_CURRENT";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_MAX_DESIGN_VOLTAGE = "ID_MAX_DESIGN_VOLTAGE";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_SWITCH_TYPE = "ID_SWITCH_TYPE";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
            internal const string WEIGHT = "WEIGHT";
        }

        internal static class EL_SWITCH_TYPE_TBD
        {
            internal const string _Name = "EL_SWITCH_TYPE_TBD";
        }

        /// <summary>
        /// Only a bare name here; no column constant in this file carries the TARIFICATION stem.
        /// </summary>
        internal static class EL_TARIFICATION_TBD
        {
            internal const string _Name = "EL_TARIFICATION_TBD";
        }

        /// <summary>
        /// Its _LabelDefId is 855, not the next number after EL_SWITCH's 851. The values in this
        /// file are not consecutive, so a number cannot be found by counting from a neighbouring
        /// class. It has FID_SUPPORT but no FID_LOCATION.
        /// </summary>
        internal static class EL_TERMINATION
        {
            internal const string _Name = "EL_TERMINATION";
            internal const string _Pk = "FID";

            internal const long _LabelDefId = 855;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string FID_SUPPORT = "FID_SUPPORT";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_TERMINATION_TYPE = "ID_TERMINATION_TYPE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }

        internal static class EL_TERMINATION_MODEL
        {
            internal const string _Name = "EL_TERMINATION_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_TERMINATION_TYPE = "ID_TERMINATION_TYPE";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        internal static class EL_TERMINATION_TYPE_TBD
        {
            internal const string _Name = "EL_TERMINATION_TYPE_TBD";
        }

        /// <summary>
        /// The only class here with LOAD_CAPACITY, and with EL_TOWER_MODEL the only one with
        /// FID_TEMPLATE and FID_EXTENDED_TEMPLATE. It shares the DIMENSION_, HOR and VER columns of
        /// EL_SUBSTATION and EL_TRAFO_STATION but has no ID_STATE or ID_GROUND_TYPE.
        /// </summary>
        internal static class EL_TOWER
        {
            internal const string _Name = "EL_TOWER";
            internal const string _Pk = "FID";

            internal const long _LabelDefId = 856;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_EXTENDED_TEMPLATE = "FID_EXTENDED_TEMPLATE";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_TEMPLATE = "FID_TEMPLATE";
            internal const string HOR = "HOR";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_SUPPORT_CONSTRUCTION = "ID_SUPPORT_CONSTRUCTION";
            internal const string ID_TOWER_TYPE = "ID_TOWER_TYPE";
            internal const string LOAD_CAPACITY = "LOAD_CAPACITY";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }

        internal static class EL_TOWER_MODEL
        {
            internal const string _Name = "EL_TOWER_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_EXTENDED_TEMPLATE = "FID_EXTENDED_TEMPLATE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_TEMPLATE = "FID_TEMPLATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_SUPPORT_CONSTRUCTION = "ID_SUPPORT_CONSTRUCTION";
            internal const string ID_TOWER_TYPE = "ID_TOWER_TYPE";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        internal static class EL_TOWER_TYPE_TBD
        {
            internal const string _Name = "EL_TOWER_TYPE_TBD";
        }

        /// <summary>
        /// Comes before EL_TRANSFORMER by name, yet its _LabelDefId of 859 is higher than
        /// EL_TRANSFORMER's 857.
        /// </summary>
        internal static class EL_TRAFO_STATION
        {
            internal const string _Name = "EL_TRAFO_STATION";
            internal const string _Pk = "FID";

            internal const long _LabelDefId = 859;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_SUPPORT = "FID_SUPPORT";
            internal const string HOR = "HOR";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_GROUND_TYPE = "ID_GROUND_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_STATION_CONSTRUCTION = "ID_STATION_CONSTRUCTION";
            /// <summary>
            /// The one column that sets this class apart from EL_SUBSTATION. No _TBD name in this
            /// file carries the TRAFO_STATION_TYPE stem.
            /// </summary>
            internal const string ID_TRAFO_STATION_TYPE = "ID_TRAFO_STATION_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }

        /// <summary>
        /// Same column names as EL_SUBSTATION_MODEL apart from the type column,
        /// ID_TRAFO_STATION_TYPE in place of ID_SUBSTATION_TYPE.
        /// </summary>
        internal static class EL_TRAFO_STATION_MODEL
        {
            internal const string _Name = "EL_TRAFO_STATION_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_STATION_CONSTRUCTION = "ID_STATION_CONSTRUCTION";
            internal const string ID_TRAFO_STATION_TYPE = "ID_TRAFO_STATION_TYPE";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// The largest column set in this file, with 38 plain members. It is the only class here
        /// with a second circuit column, FID_OUTPUT_CIRCUIT, beside FID_CIRCUIT, and with three
        /// voltage columns, ID_VOLTAGE, ID_VOLTAGE_2 and ID_VOLTAGE_3.
        /// </summary>
        internal static class EL_TRANSFORMER
        {
            internal const string _Name = "EL_TRANSFORMER";
            internal const string _Pk = "FID";

            internal const long _LabelDefId = 857;

            internal const string BILLED_CONSUMPTION = "BILLED_CONSUMPTION";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string CONSUMPTION = "CONSUMPTION";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_OUTPUT_CIRCUIT = "FID_OUTPUT_CIRCUIT";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            /// <summary>
            /// ID_NOMINAL_POWER and ID_POWER are separate columns, as are ID_NOMINAL_VOLTAGE and
            /// ID_VOLTAGE. Each pair shares a stem but not a value.
            /// </summary>
            internal const string ID_NOMINAL_POWER = "ID_NOMINAL_POWER";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_POWER = "ID_POWER";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_TRANSFORMER_TYPE = "ID_TRANSFORMER_TYPE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string ID_VOLTAGE_2 = "ID_VOLTAGE_2";
            internal const string ID_VOLTAGE_3 = "ID_VOLTAGE_3";
            /// <summary>
            /// IMPEDANCE, LOSS, OIL_CAPACITY, REACTANCE and RESISTANCE appear in no other class of
            /// this file.
            /// </summary>
            internal const string IMPEDANCE = "IMPEDANCE";
            internal const string LOAD_FACTOR = "LOAD_FACTOR";
            internal const string LOSS = "LOSS";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string OIL_CAPACITY = "OIL_CAPACITY";
            internal const string REACTANCE = "REACTANCE";
            internal const string RESISTANCE = "RESISTANCE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            /// <summary>
            /// WEIGHT is shared only with EL_SWITCH and EL_SWITCH_MODEL here. Each of these is its
            /// own constant with the same value.
            /// </summary>
            internal const string WEIGHT = "WEIGHT";
        }
    }
}
