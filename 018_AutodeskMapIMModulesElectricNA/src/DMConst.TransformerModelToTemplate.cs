/*
 * Defines string constants for data model table names and their column names, as nested static
 * classes of the partial DMConst class, so each identifier maps to the exact text of a table or
 * column. Every class sets _Name to its table name, and every class whose name does not end in
 * _TBD also sets _Pk to FID. Five classes declare geometry, orientation, quality and Z columns,
 * and four of those also carry a numeric _LabelDefId. The _TBD classes hold nothing but a table
 * name. All values are compile-time constants, substituted wherever they are referenced, so no
 * code here runs.
 */
using Autodesk.Map.IM.Settings;
using System.Data.Common;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        /// <summary>
        /// Transformer model columns. Unlike the bank, station and vault model tables, it has no
        /// DIMENSION_ columns. Instead it adds IMPEDANCE, REACTANCE, RESISTANCE, OIL_CAPACITY,
        /// WEIGHT and ID_NOMINAL_POWER alongside the shared FID_MANUFACTURER, ID_MATERIAL,
        /// MODEL_NAME and VALUE.
        /// </summary>
        internal static class EL_TRANSFORMER_MODEL
        {
            /// <summary>
            /// _Name holds the table name itself. The underscore prefix sets table-level members
            /// apart from plain column constants, but the stored strings carry no leading
            /// underscore.
            /// </summary>
            internal const string _Name = "EL_TRANSFORMER_MODEL";
            /// <summary>
            /// The key column text is FID here and in every other class that declares _Pk, so code
            /// that reads _Pk gets the same column name for any of these tables.
            /// </summary>
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_POWER = "ID_NOMINAL_POWER";
            internal const string ID_TRANSFORMER_TYPE = "ID_TRANSFORMER_TYPE";
            internal const string IMPEDANCE = "IMPEDANCE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string OIL_CAPACITY = "OIL_CAPACITY";
            internal const string REACTANCE = "REACTANCE";
            internal const string RESISTANCE = "RESISTANCE";
            internal const string VALUE = "VALUE";
            internal const string WEIGHT = "WEIGHT";
        }
        /// <summary>
        /// Declares only a table name and no column constants, so this class cannot supply any
        /// column name for its table.
        /// </summary>
        internal static class EL_TRANSFORMER_TBD
        {
            internal const string _Name = "EL_TRANSFORMER_TBD";
        }
        /// <summary>
        /// Bank model columns. It shares DIMENSION_1 to DIMENSION_3, FID_MANUFACTURER, ID_MATERIAL,
        /// MODEL_NAME and VALUE with EL_TS_STATION_MODEL and EL_VAULT_MODEL and differs only in its
        /// type column, ID_TS_BANK_TYPE.
        /// </summary>
        internal static class EL_TS_BANK_MODEL
        {
            internal const string _Name = "EL_TS_BANK_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_TS_BANK_TYPE = "ID_TS_BANK_TYPE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        internal static class EL_TS_BANK_TYPE_TBD
        {
            internal const string _Name = "EL_TS_BANK_TYPE_TBD";
        }
        /// <summary>
        /// Station feature table. Underscore members name its key, geometry, orientation, quality
        /// and Z columns, and the rest are attribute columns. The five FID_CONTACT_ constants
        /// differ only by their role suffix, so picking the wrong one still compiles and quietly
        /// addresses another column.
        /// </summary>
        internal static class EL_TS_STATION
        {
            internal const string _Name = "EL_TS_STATION";
            /// <summary>
            /// GEOM is the geometry column text in every class here that declares _Geometry.
            /// </summary>
            internal const string _Geometry = "GEOM";
            internal const string _Pk = "FID";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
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
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            /// <summary>
            /// Has the same text as EL_TS_STATION_MODEL.ID_TS_STATION_TYPE, so both constants
            /// address a column named identically in their two tables.
            /// </summary>
            internal const string ID_TS_STATION_TYPE = "ID_TS_STATION_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            /// <summary>
            /// A long rather than a column name, with a different value in each class that has it:
            /// 859 here, 860 for EL_VAULT, 861 for EL_WARNING_LIGHT and 862 for EL_WAY. As a const
            /// it is copied into each use site at compile time.
            /// </summary>
            internal const long _LabelDefId = 859;
        }
        /// <summary>
        /// Station model table. It has no geometry or label constants, unlike EL_TS_STATION, though
        /// both declare ID_TS_STATION_TYPE, DIMENSION_1 to DIMENSION_3, FID_MANUFACTURER,
        /// ID_MATERIAL and VALUE.
        /// </summary>
        internal static class EL_TS_STATION_MODEL
        {
            internal const string _Name = "EL_TS_STATION_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_TS_STATION_TYPE = "ID_TS_STATION_TYPE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        internal static class EL_TS_STATION_TYPE_TBD
        {
            internal const string _Name = "EL_TS_STATION_TYPE_TBD";
        }
        internal static class EL_TYPE_HD_BOLD_OUTLET_TBD
        {
            internal const string _Name = "EL_TYPE_HD_BOLD_OUTLET_TBD";
        }
        internal static class EL_TYPE_LOAD_TAP_CHAN_TBD
        {
            internal const string _Name = "EL_TYPE_LOAD_TAP_CHAN_TBD";
        }
        internal static class EL_TYPE_MOTOR_TBD
        {
            internal const string _Name = "EL_TYPE_MOTOR_TBD";
        }
        internal static class EL_UNIT_KVAR_TBD
        {
            internal const string _Name = "EL_UNIT_KVAR_TBD";
        }
        /// <summary>
        /// Vault feature table. It has the same column set as EL_TS_STATION, except that
        /// ID_VAULT_TYPE takes the place of ID_TS_STATION_TYPE and it adds HOR and VER. Its
        /// _LabelDefId is 860 instead of 859.
        /// </summary>
        internal static class EL_VAULT
        {
            internal const string _Name = "EL_VAULT";
            internal const string _Geometry = "GEOM";
            internal const string _Pk = "FID";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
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
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            /// <summary>
            /// HOR, and VER further down, are declared in no other class here.
            /// </summary>
            internal const string HOR = "HOR";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_VAULT_TYPE = "ID_VAULT_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
            internal const long _LabelDefId = 860;
        }
        /// <summary>
        /// Vault model table. It mirrors EL_TS_STATION_MODEL and EL_TS_BANK_MODEL except for its
        /// type column, ID_VAULT_TYPE, which matches the column of the same name in EL_VAULT.
        /// </summary>
        internal static class EL_VAULT_MODEL
        {
            internal const string _Name = "EL_VAULT_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_VAULT_TYPE = "ID_VAULT_TYPE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        internal static class EL_VAULT_TYPE_TBD
        {
            internal const string _Name = "EL_VAULT_TYPE_TBD";
        }
        internal static class EL_VOLTAGE_TBD
        {
            internal const string _Name = "EL_VOLTAGE_TBD";
        }
        /// <summary>
        /// Warning light feature table. It has no DIMENSION_, FID_CONTACT_, FID_MANUFACTURER,
        /// ID_DISPOSITION_STATE, ID_MATERIAL or VALUE constants, but it declares FID_STRUCTURE,
        /// which EL_WAY declares as well.
        /// </summary>
        internal static class EL_WARNING_LIGHT
        {
            internal const string _Name = "EL_WARNING_LIGHT";
            internal const string _Geometry = "GEOM";
            internal const string _Pk = "FID";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_WARNING_LIGHT_TYPE = "ID_WARNING_LIGHT_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const long _LabelDefId = 861;
        }
        internal static class EL_WARNING_LIGHT_TYPE_TBD
        {
            internal const string _Name = "EL_WARNING_LIGHT_TYPE_TBD";
        }
        /// <summary>
        /// Way feature table. Besides the common date, naming and flag columns, it declares
        /// FID_CIRCUIT, FID_STRUCTURE and six ID_ columns for current, voltages, phase and states,
        /// in place of any dimension, contact or manufacturer columns.
        /// </summary>
        internal static class EL_WAY
        {
            internal const string _Name = "EL_WAY";
            internal const string _Geometry = "GEOM";
            internal const string _Pk = "FID";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";
            /// <summary>
            /// ID_NOMINAL_VOLTAGE and ID_VOLTAGE are separate columns with different text, so
            /// swapping the two constants compiles but reads or writes the other column.
            /// </summary>
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const long _LabelDefId = 862;
        }
        /// <summary>
        /// The classes from here on use the TB_ prefix and declare no _LabelDefId. Each of them
        /// declares USER_FLAG, and those that declare FID_TEMPLATE use the same column text for it.
        /// </summary>
        internal static class TB_FEATURE_GROUP
        {
            internal const string _Name = "TB_FEATURE_GROUP";
            internal const string _Pk = "FID";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string FID_TEMPLATE = "FID_TEMPLATE";
            internal const string USER_FLAG = "USER_FLAG";
        }
        /// <summary>
        /// Declares F_CLASS_ID and FID_FEATURE together with FID_FEATURE_GROUP and
        /// FID_TEMPLATE_FEATURE. F_CLASS_ID has the same text here as in TB_TEMPLATE_EXPLORER and
        /// TB_TEMPLATE_FEATURE.
        /// </summary>
        internal static class TB_FEATURE_GROUP_FEATURE
        {
            internal const string _Name = "TB_FEATURE_GROUP_FEATURE";
            internal const string _Pk = "FID";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string F_CLASS_ID = "F_CLASS_ID";
            internal const string FID_FEATURE = "FID_FEATURE";
            internal const string FID_FEATURE_GROUP = "FID_FEATURE_GROUP";
            internal const string FID_TEMPLATE_FEATURE = "FID_TEMPLATE_FEATURE";
            internal const string USER_FLAG = "USER_FLAG";
        }
        internal static class TB_TEMPLATE
        {
            internal const string _Name = "TB_TEMPLATE";
            internal const string _Pk = "FID";
            /// <summary>
            /// ENABLE_FEATURE_TRACKING is declared in no other class here.
            /// </summary>
            internal const string ENABLE_FEATURE_TRACKING = "ENABLE_FEATURE_TRACKING";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
        }
        internal static class TB_TEMPLATE_EXPLORER
        {
            internal const string _Name = "TB_TEMPLATE_EXPLORER";
            internal const string _Pk = "FID";
            internal const string F_CLASS_ID = "F_CLASS_ID";
            internal const string FID_TEMPLATE = "FID_TEMPLATE";
            internal const string USER_FLAG = "USER_FLAG";
        }
        /// <summary>
        /// The only TB_ class with geometry constants. It also declares _Area and _Length, which
        /// map to AREA and LENGTH and appear in no other class here.
        /// </summary>
        internal static class TB_TEMPLATE_FEATURE
        {
            internal const string _Name = "TB_TEMPLATE_FEATURE";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Area = "AREA";
            internal const string _Length = "LENGTH";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string F_CLASS_ID = "F_CLASS_ID";
            internal const string FID_TEMPLATE = "FID_TEMPLATE";
            internal const string ID_REFERENCE_RECORD = "ID_REFERENCE_RECORD";
            internal const string INSTANTIATE = "INSTANTIATE";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
        }
        /// <summary>
        /// Declares both FID_TEMPLATE_FEATURE_CHILD and FID_TEMPLATE_FEATURE_PARENT. The two differ
        /// only in their suffix, so mixing them up still compiles and addresses the opposite
        /// column.
        /// </summary>
        internal static class TB_TEMPLATE_RELATION
        {
            internal const string _Name = "TB_TEMPLATE_RELATION";
            internal const string _Pk = "FID";
            internal const string FID_TEMPLATE_FEATURE_CHILD = "FID_TEMPLATE_FEATURE_CHILD";
            internal const string FID_TEMPLATE_FEATURE_PARENT = "FID_TEMPLATE_FEATURE_PARENT";
            internal const string ID_RELATIONS = "ID_RELATIONS";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
        }
    }
}
