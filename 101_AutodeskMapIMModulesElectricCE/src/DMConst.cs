/*
 * Collects the literal schema names the surrounding code works with: two topology names, and one
 * nested static class per table holding its table name, key and geometry column names, a numeric
 * label definition id where one is set, and its attribute column names. Members starting with an
 * underscore describe the table itself, while every other member of a table class is a column name
 * whose string value is spelled exactly like its identifier. Everything here is a compile-time
 * constant, so there is no state, no initialization and no call order; code only reads values. The
 * using directive makes the Int64 type name used by the label ids resolve.
 */
using System;

namespace Autodesk.Map.IM.Modules.ElectricCE
{
    static partial class DMConst
    {
        /// <summary>
        /// These two values do not match their identifiers: the Topology_ prefix exists only in the
        /// C# name, so the strings handed on are "EL_STR" and "EL". As const strings their values
        /// are copied into every compiled use, so any assembly that references them must be rebuilt
        /// to pick up a changed value.
        /// </summary>
        internal const string Topology_EL_STR = "EL_STR";
        /// <summary>
        /// This value is a prefix of the one above, so code that matches topology names by prefix
        /// rather than by equality would treat both as hits.
        /// </summary>
        internal const string Topology_EL = "EL";

        /// <summary>
        /// Access through a qualified path such as DMConst.EL_ACCESS_POINT.VALUE makes clear which
        /// table a column belongs to, even though the same string, such as NAME_NUMBER, recurs
        /// unchanged in many table classes. Column constants in each table class are listed in
        /// alphabetical order, which makes a duplicate or a misspelled addition easy to spot.
        /// </summary>
        internal static class EL_ACCESS_POINT
        {
            /// <summary>
            /// _Name holds the table name and matches the nested class's identifier character for
            /// character, as it does in every table class here. Renaming the class without changing
            /// this string leaves the table reference intact, and changing only the string points
            /// every user at a different table.
            /// </summary>
            internal const string _Name = "EL_ACCESS_POINT";
            /// <summary>
            /// The key column is the same string, "FID", in every table class that declares a _Pk,
            /// so key-based code cannot tell tables apart by this value alone; the table must come
            /// from _Name.
            /// </summary>
            internal const string _Pk = "FID";
            /// <summary>
            /// Declared as Int64 rather than int, so it can be compared or assigned to 64-bit id
            /// values without a widening cast. The label ids are distinct across the table classes
            /// here, for example 800 here, 801 for EL_ADMIN_AREA and 811 for EL_CONNECTOR, so a new
            /// one must not reuse a value already taken.
            /// </summary>
            internal const Int64 _LabelDefId = 800;

            /// <summary>
            /// From here on each constant is a column name whose value equals its identifier, so
            /// the identifier itself shows the exact spelling sent to the data source.
            /// </summary>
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
            internal const string HOR = "HOR";
            internal const string ID_ACCESS_POINT_TYPE = "ID_ACCESS_POINT_TYPE";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }
        /// <summary>
        /// Every column in this model class except MODEL_GROUP and MODEL_NAME also appears, with an
        /// identical string, in EL_ACCESS_POINT; the same holds for each _MODEL class against its
        /// matching item class in this file. Keeping the two sets aligned lets one column name
        /// address the same attribute on both tables.
        /// </summary>
        internal static class EL_ACCESS_POINT_MODEL
        {
            /// <summary>
            /// The model table has a key but no label id, so code that looks up _LabelDefId has
            /// nothing to find on this class and would fail to compile if it tried.
            /// </summary>
            internal const string _Name = "EL_ACCESS_POINT_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_ACCESS_POINT_TYPE = "ID_ACCESS_POINT_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            /// <summary>
            /// MODEL_GROUP and MODEL_NAME are the only columns here that EL_ACCESS_POINT does not
            /// declare.
            /// </summary>
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// Classes ending in _TBD hold only a table name: no key, geometry, label id or column
        /// constants are defined for them in this class.
        /// </summary>
        internal static class EL_ACCESS_POINT_TYPE_TBD
        {
            internal const string _Name = "EL_ACCESS_POINT_TYPE_TBD";
        }
        /// <summary>
        /// Like the other _TBD classes, this one contributes a single string; code using it gets
        /// the table name and nothing else from here.
        /// </summary>
        internal static class EL_ACCURACY_TBD
        {
            internal const string _Name = "EL_ACCURACY_TBD";
        }
        /// <summary>
        /// One of two table classes in this file that declare a _Geometry column, and the only one
        /// that declares an _Area column, so code needing geometry or area names can take them only
        /// from tables that provide them.
        /// </summary>
        internal static class EL_ADMIN_AREA
        {
            internal const string _Name = "EL_ADMIN_AREA";
            internal const string _Pk = "FID";
            /// <summary>
            /// The geometry column is "GEOM" wherever a _Geometry constant is declared in this
            /// file.
            /// </summary>
            internal const string _Geometry = "GEOM";
            /// <summary>
            /// Grouped with the underscore members rather than with the plain column list, marking
            /// it as describing the table rather than as an ordinary attribute.
            /// </summary>
            internal const string _Area = "AREA";
            /// <summary>
            /// 801 follows EL_ACCESS_POINT's 800; the ids rise in the order the table classes
            /// appear, up to EL_CONNECTOR's 811.
            /// </summary>
            internal const Int64 _LabelDefId = 801;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
        /// <summary>
        /// Same shape as EL_ACCESS_POINT, table name, "FID" key, label id and alphabetical columns,
        /// with its own column set such as FID_STRUCTURE and IS_DOUBLE.
        /// </summary>
        internal static class EL_ANCHOR
        {
            internal const string _Name = "EL_ANCHOR";
            internal const string _Pk = "FID";
            /// <summary>
            /// 802 is unique among the label ids here; placing a duplicate on another table would
            /// make two tables report the same id.
            /// </summary>
            internal const Int64 _LabelDefId = 802;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_ANCHOR_TYPE = "ID_ANCHOR_TYPE";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            /// <summary>
            /// Spelled exactly as shown; because the value equals the identifier, a typo in the
            /// identifier would also be a typo in the column name sent to the data source.
            /// </summary>
            internal const string IS_DOUBLE = "IS_DOUBLE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
        /// <summary>
        /// Table-name-only class; the id column that refers to it on the anchor table is
        /// ID_ANCHOR_TYPE.
        /// </summary>
        internal static class EL_ANCHOR_TYPE_TBD
        {
            internal const string _Name = "EL_ANCHOR_TYPE_TBD";
        }
        /// <summary>
        /// Its column list matches EL_ARRESTOR's except for the type column, ID_ANTENNA_TYPE
        /// instead of ID_ARRESTOR_TYPE.
        /// </summary>
        internal static class EL_ANTENNA
        {
            internal const string _Name = "EL_ANTENNA";
            internal const string _Pk = "FID";
            /// <summary>
            /// 803, continuing the ascending sequence after EL_ANCHOR's 802.
            /// </summary>
            internal const Int64 _LabelDefId = 803;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_ANTENNA_TYPE = "ID_ANTENNA_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
        internal static class EL_ANTENNA_TYPE_TBD
        {
            internal const string _Name = "EL_ANTENNA_TYPE_TBD";
        }
        /// <summary>
        /// Its column list matches EL_ANTENNA's except for the type column, ID_ARRESTOR_TYPE
        /// instead of ID_ANTENNA_TYPE.
        /// </summary>
        internal static class EL_ARRESTOR
        {
            internal const string _Name = "EL_ARRESTOR";
            internal const string _Pk = "FID";
            /// <summary>
            /// 804 here; the next label id in the file is EL_BREAKER's 805.
            /// </summary>
            internal const Int64 _LabelDefId = 804;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_ARRESTOR_TYPE = "ID_ARRESTOR_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
        internal static class EL_ARRESTOR_TYPE_TBD
        {
            internal const string _Name = "EL_ARRESTOR_TYPE_TBD";
        }
        /// <summary>
        /// Declares a key but no _LabelDefId, so it belongs to the group of tables here without a
        /// label id, alongside the _MODEL classes, EL_CIRCUIT and EL_CONDUCTOR_HOLD.
        /// </summary>
        internal static class EL_ATTACHMENT_DEVICE
        {
            internal const string _Name = "EL_ATTACHMENT_DEVICE";
            internal const string _Pk = "FID";

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            /// <summary>
            /// FID_SUPPORT appears in no other table class in this file.
            /// </summary>
            internal const string FID_SUPPORT = "FID_SUPPORT";
            internal const string ID_ATTACH_DEVICE_TYPE = "ID_ATTACH_DEVICE_TYPE";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string POWER = "POWER";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// The model class for EL_ATTACHMENT_DEVICE; its identifier and table name are shortened to
        /// ATTACHMENT_DEV, so code that builds model table names by appending _MODEL to an item
        /// table name would not arrive at this string.
        /// </summary>
        internal static class EL_ATTACHMENT_DEV_MODEL
        {
            /// <summary>
            /// The value matches the shortened class identifier, not "EL_ATTACHMENT_DEVICE_MODEL".
            /// </summary>
            internal const string _Name = "EL_ATTACHMENT_DEV_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_ATTACH_DEVICE_TYPE = "ID_ATTACH_DEVICE_TYPE";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// The type table uses a third spelling, ATTACH_DEVICE, which matches the
        /// ID_ATTACH_DEVICE_TYPE column on the device and model tables rather than the device
        /// table's own name.
        /// </summary>
        internal static class EL_ATTACH_DEVICE_TYPE_TBD
        {
            internal const string _Name = "EL_ATTACH_DEVICE_TYPE_TBD";
        }
        /// <summary>
        /// Table-name-only class; none of the table classes here declares a column whose name
        /// refers to it.
        /// </summary>
        internal static class EL_BOX_CONSTRUCTION_TBD
        {
            internal const string _Name = "EL_BOX_CONSTRUCTION_TBD";
        }
        /// <summary>
        /// The widest device table here; every column of EL_BREAKER_MODEL other than MODEL_GROUP
        /// and MODEL_NAME also appears in it, from DIMENSION_1 to WEIGHT.
        /// </summary>
        internal static class EL_BREAKER
        {
            internal const string _Name = "EL_BREAKER";
            internal const string _Pk = "FID";
            /// <summary>
            /// 805; EL_BREAKER_MODEL has no label id of its own.
            /// </summary>
            internal const Int64 _LabelDefId = 805;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string CONNECTION = "CONNECTION";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_BREAKER_TYPE = "ID_BREAKER_TYPE";
            internal const string ID_CONTROL_TYPE = "ID_CONTROL_TYPE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_INTERRUPT_CURRENT = "ID_INTERRUPT_CURRENT";
            internal const string ID_INTERRUPT_POWER = "ID_INTERRUPT_POWER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_MAX_DESIGN_VOLTAGE = "ID_MAX_DESIGN_VOLTAGE";
            internal const string ID_MECHANISM_TYPE = "ID_MECHANISM_TYPE";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string INTERRUPT_RATING_TIME = "INTERRUPT_RATING_TIME";
            internal const string MAX_OPERATIONS_PER_MINUTE = "MAX_OPERATIONS_PER_MINUTE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string OPERATING_DUTY_RATING_TIME = "OPERATING_DUTY_RATING_TIME";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string WEIGHT = "WEIGHT";

        }
        /// <summary>
        /// Its fourteen shared columns, such as ID_INTERRUPT_POWER and OPERATING_DUTY_RATING_TIME,
        /// carry the same strings as in EL_BREAKER, so one constant names the attribute on either
        /// table.
        /// </summary>
        internal static class EL_BREAKER_MODEL
        {
            internal const string _Name = "EL_BREAKER_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_BREAKER_TYPE = "ID_BREAKER_TYPE";
            internal const string ID_CONTROL_TYPE = "ID_CONTROL_TYPE";
            internal const string ID_INTERRUPT_CURRENT = "ID_INTERRUPT_CURRENT";
            internal const string ID_INTERRUPT_POWER = "ID_INTERRUPT_POWER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_MAX_DESIGN_VOLTAGE = "ID_MAX_DESIGN_VOLTAGE";
            internal const string ID_MECHANISM_TYPE = "ID_MECHANISM_TYPE";
            internal const string MAX_OPERATIONS_PER_MINUTE = "MAX_OPERATIONS_PER_MINUTE";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string OPERATING_DUTY_RATING_TIME = "OPERATING_DUTY_RATING_TIME";
            internal const string VALUE = "VALUE";
            internal const string WEIGHT = "WEIGHT";

        }
        /// <summary>
        /// Table-name-only class matching the ID_BREAKER_TYPE column on the breaker and breaker
        /// model tables.
        /// </summary>
        internal static class EL_BREAKER_TYPE_TBD
        {
            internal const string _Name = "EL_BREAKER_TYPE_TBD";
        }
        /// <summary>
        /// Declares the same electrical state columns as the breaker, such as ID_NORMAL_STATE,
        /// ID_STATE and ID_VOLTAGE, with identical strings.
        /// </summary>
        internal static class EL_BUS_BAR
        {
            internal const string _Name = "EL_BUS_BAR";
            internal const string _Pk = "FID";
            /// <summary>
            /// 806, between EL_BREAKER's 805 and EL_CAPACITOR's 807.
            /// </summary>
            internal const Int64 _LabelDefId = 806;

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
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// The smallest model class: four shared columns, CHARACTERISTIC, FID_MANUFACTURER,
        /// ID_MATERIAL and VALUE, plus MODEL_GROUP and MODEL_NAME.
        /// </summary>
        internal static class EL_BUS_BAR_MODEL
        {
            internal const string _Name = "EL_BUS_BAR_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";

        }
        /// <summary>
        /// Adds switching columns, ID_SWITCH_ON_VOLTAGE, ID_SWITCH_OFF_VOLTAGE, TIME_ON and
        /// TIME_OFF, that no other item table here declares; each is repeated in
        /// EL_CAPACITOR_MODEL.
        /// </summary>
        internal static class EL_CAPACITOR
        {
            internal const string _Name = "EL_CAPACITOR";
            internal const string _Pk = "FID";
            /// <summary>
            /// 807; the next label id in the file is EL_CONDUCTOR's 809.
            /// </summary>
            internal const Int64 _LabelDefId = 807;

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
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_SWITCH_OFF_VOLTAGE = "ID_SWITCH_OFF_VOLTAGE";
            internal const string ID_SWITCH_ON_VOLTAGE = "ID_SWITCH_ON_VOLTAGE";
            internal const string ID_UNIT_KVAR = "ID_UNIT_KVAR";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string TIME_OFF = "TIME_OFF";
            internal const string TIME_ON = "TIME_ON";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// Each of its nine shared columns has the same string in EL_CAPACITOR, so the switching
        /// values are addressed by one name on both tables.
        /// </summary>
        internal static class EL_CAPACITOR_MODEL
        {
            internal const string _Name = "EL_CAPACITOR_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_SWITCH_OFF_VOLTAGE = "ID_SWITCH_OFF_VOLTAGE";
            internal const string ID_SWITCH_ON_VOLTAGE = "ID_SWITCH_ON_VOLTAGE";
            internal const string ID_UNIT_KVAR = "ID_UNIT_KVAR";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string TIME_OFF = "TIME_OFF";
            internal const string TIME_ON = "TIME_ON";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// Table-name-only class; none of the table classes here declares a column whose name
        /// refers to it.
        /// </summary>
        internal static class EL_CELL_TYPE_TBD
        {
            internal const string _Name = "EL_CELL_TYPE_TBD";
        }
        /// <summary>
        /// Has a key but no label id, and unlike most tables here it has no FID_MANUFACTURER
        /// column; FID_DEVICE_ORIGIN is its only FID_ column.
        /// </summary>
        internal static class EL_CIRCUIT
        {
            internal const string _Name = "EL_CIRCUIT";
            internal const string _Pk = "FID";

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string COLOR = "COLOR";
            /// <summary>
            /// COMPUTED_LENGTH appears only here, while MEASURED_LENGTH appears here and in
            /// EL_CONDUCTOR; the two are separate columns.
            /// </summary>
            internal const string COMPUTED_LENGTH = "COMPUTED_LENGTH";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_DEVICE_ORIGIN = "FID_DEVICE_ORIGIN";
            internal const string ID_NOMINAL_VOlTAGE = "ID_NOMINAL_VOlTAGE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            /// <summary>
            /// The IS_ prefix is shared with EL_ANCHOR's IS_DOUBLE; both are plain column names
            /// like the rest.
            /// </summary>
            internal const string IS_CIRCUIT_CONFIGURED = "IS_CIRCUIT_CONFIGURED";
            internal const string IS_PHASE_CONFIGURED = "IS_PHASE_CONFIGURED";
            internal const string LOAD_FACTOR = "LOAD_FACTOR";
            internal const string MEASURED_LENGTH = "MEASURED_LENGTH";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
        /// <summary>
        /// The largest column list here; its FID_CIRCUIT column holds a value of the column named
        /// by EL_CIRCUIT._Pk, as on the breaker, bus bar and capacitor tables.
        /// </summary>
        internal static class EL_CONDUCTOR
        {
            internal const string _Name = "EL_CONDUCTOR";
            internal const string _Pk = "FID";
            /// <summary>
            /// 809, following EL_CAPACITOR's 807 and preceding EL_CONNECTOR's 811.
            /// </summary>
            internal const Int64 _LabelDefId = 809;

            internal const string ACTIVE_RESISTANCE = "ACTIVE_RESISTANCE";
            internal const string ATTENUATION = "ATTENUATION";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DISPLAY_COLOR = "DISPLAY_COLOR";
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
            internal const string ID_CONDUCTOR_TYPE = "ID_CONDUCTOR_TYPE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_PHASE = "ID_PHASE";
            internal const string ID_SECTION = "ID_SECTION";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
            /// <summary>
            /// The located and not-located snap point columns are declared as a pair, here and in
            /// EL_CONDUCTOR_MODEL with identical strings.
            /// </summary>
            internal const string ID_SNAPPOINT_TYPE_LOCATED = "ID_SNAPPOINT_TYPE_LOCATED";
            internal const string ID_SNAPPOINT_TYPE_NOT_LOCATED = "ID_SNAPPOINT_TYPE_NOT_LOCATED";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string IMPEDANCE = "IMPEDANCE";
            internal const string INSULATION_RESISTANCE = "INSULATION_RESISTANCE";
            internal const string LOCATION = "LOCATION";
            internal const string LOOP_IMPEDANCE = "LOOP_IMPEDANCE";
            internal const string MEASURED_LENGTH = "MEASURED_LENGTH";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string SERVICE_LENGTH = "SERVICE_LENGTH";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string WIND_RESISTANCE = "WIND_RESISTANCE";
        }
        /// <summary>
        /// The second table class with a _Geometry column, and the only one with _Orientation,
        /// _Quality and _Z; like _Geometry these are underscore members because they describe the
        /// table's shape rather than an ordinary attribute. It has no label id.
        /// </summary>
        internal static class EL_CONDUCTOR_HOLD
        {
            internal const string _Name = "EL_CONDUCTOR_HOLD";
            internal const string _Pk = "FID";
            /// <summary>
            /// Same "GEOM" string as EL_ADMIN_AREA._Geometry.
            /// </summary>
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            /// <summary>
            /// A single-letter column name, used as it stands; its value is the one-character
            /// string "Z".
            /// </summary>
            internal const string _Z = "Z";

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
        /// <summary>
        /// All ten columns other than MODEL_GROUP and MODEL_NAME, including DISPLAY_COLOR and both
        /// snap point columns, also appear in EL_CONDUCTOR with the same strings.
        /// </summary>
        internal static class EL_CONDUCTOR_MODEL
        {
            internal const string _Name = "EL_CONDUCTOR_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DISPLAY_COLOR = "DISPLAY_COLOR";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_CONDUCTOR_TYPE = "ID_CONDUCTOR_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_SECTION = "ID_SECTION";
            internal const string ID_SNAPPOINT_TYPE_LOCATED = "ID_SNAPPOINT_TYPE_LOCATED";
            internal const string ID_SNAPPOINT_TYPE_NOT_LOCATED = "ID_SNAPPOINT_TYPE_NOT_LOCATED";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
        }
        /// <summary>
        /// One of three conductor lookup tables declared together; the section table matches the
        /// ID_SECTION column on the conductor and conductor model tables.
        /// </summary>
        internal static class EL_CONDUCTOR_SECTION_TBD
        {
            internal const string _Name = "EL_CONDUCTOR_SECTION_TBD";
        }
        /// <summary>
        /// Matches no column named after it; the conductor tables' material column is the general
        /// ID_MATERIAL.
        /// </summary>
        internal static class EL_CONDUCTOR_MATERIAL_TBD
        {
            internal const string _Name = "EL_CONDUCTOR_MATERIAL_TBD";
        }
        /// <summary>
        /// Matches the ID_CONDUCTOR_TYPE column declared on both the conductor and the conductor
        /// model table.
        /// </summary>
        internal static class EL_CONDUCTOR_TYPE_TBD
        {
            internal const string _Name = "EL_CONDUCTOR_TYPE_TBD";
        }
        /// <summary>
        /// Its columns match EL_ACCESS_POINT's name for name, including HOR, VER and the three
        /// DIMENSION columns, except that ID_CONNECTOR_TYPE takes the place of
        /// ID_ACCESS_POINT_TYPE.
        /// </summary>
        internal static class EL_CONNECTOR
        {
            internal const string _Name = "EL_CONNECTOR";
            internal const string _Pk = "FID";
            /// <summary>
            /// 811 is the highest label id here, so a new table class added at the end of the
            /// sequence would take a value not yet used above it.
            /// </summary>
            internal const Int64 _LabelDefId = 811;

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
            internal const string HOR = "HOR";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_CONNECTOR_TYPE = "ID_CONNECTOR_TYPE";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            /// <summary>
            /// VALUE here is a column name like any other; it has the same string as VALUE on every
            /// other table class that declares it.
            /// </summary>
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }
    }
}
