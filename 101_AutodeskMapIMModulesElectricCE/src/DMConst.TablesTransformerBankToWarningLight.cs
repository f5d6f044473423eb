/*
 * Maps the table and column names of a group of electric data model tables to string constants,
 * with one nested static class per table inside the partial DMConst class. Each nested class holds
 * the table name in _Name. Where present, _Pk holds the key column and _LabelDefId a numeric label
 * definition id; the other constants name columns. Every string is a verbatim literal equal to its
 * own identifier, so other code names tables and columns by symbol instead of by literal. There is
 * no state and no call order; being const, each value is copied into calling code at compile time.
 */
namespace Autodesk.Map.IM.Modules.ElectricCE
{
    internal static partial class DMConst
    {
        #region Electric Table and Fields
        /// <summary>
        /// Column set for EL_TRANSFORMER_BANK, one of exactly three classes here, with EL_VAULT and
        /// EL_WARNING_LIGHT, that carries a _LabelDefId.
        /// </summary>
        internal static class EL_TRANSFORMER_BANK
        {
            /// <summary>
            /// The leading underscore on _Name, _Pk and _LabelDefId sets these table-level members
            /// apart from the column constants, none of which starts with an underscore.
            /// </summary>
            internal const string _Name = @"EL_TRANSFORMER_BANK";
            /// <summary>
            /// Every class here that declares _Pk sets it to FID, so code that reads the key
            /// through _Pk gets the same column name for each table.
            /// </summary>
            internal const string _Pk = @"FID";
            /// <summary>
            /// The only non-string member, typed long; unlike the strings it is not derived from
            /// any identifier, so its number stands on its own and is copied into callers when they
            /// compile.
            /// </summary>
            internal const long _LabelDefId = 858;

            /// <summary>
            /// Column constants follow. A column found in several tables, such as CHARACTERISTIC,
            /// is declared again in each class with the same string, so callers qualify it with the
            /// table class.
            /// </summary>
            internal const string CADASTRAL_INFO = @"CADASTRAL_INFO";
            internal const string CHARACTERISTIC = @"CHARACTERISTIC";
            internal const string DATE_ACQUIRED = @"DATE_ACQUIRED";
            internal const string DATE_CREATION = @"DATE_CREATION";
            internal const string DATE_INSTALLATION = @"DATE_INSTALLATION";
            internal const string DATE_STARTUP = @"DATE_STARTUP";
            internal const string DIMENSION_1 = @"DIMENSION_1";
            internal const string DIMENSION_2 = @"DIMENSION_2";
            internal const string DIMENSION_3 = @"DIMENSION_3";
            internal const string FID_CONTACT_CONCESSIONAIRE = @"FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = @"FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = @"FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = @"FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = @"FID_CONTACT_OWNER";
            internal const string FID_LOCATION = @"FID_LOCATION";
            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";
            internal const string HOR = @"HOR";
            internal const string ID_ACCURACY = @"ID_ACCURACY";
            internal const string ID_DISPOSITION_STATE = @"ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = @"ID_MATERIAL";
            /// <summary>
            /// This is the table-specific type column; its counterpart has a different name in each
            /// table, for example ID_VAULT_TYPE, ID_TS_BANK_TYPE and ID_WARNING_LIGHT_TYPE.
            /// </summary>
            internal const string ID_TRANSFORMER_BANK_TYPE = @"ID_TRANSFORMER_BANK_TYPE";
            internal const string NAME_NUMBER = @"NAME_NUMBER";
            internal const string NARRATIVE = @"NARRATIVE";
            internal const string SERIAL_NUMBER = @"SERIAL_NUMBER";
            internal const string USER_FLAG = @"USER_FLAG";
            internal const string VALUE = @"VALUE";
            internal const string VER = @"VER";
        }

        /// <summary>
        /// A model table with a key but no _LabelDefId and no date, location or contact columns,
        /// only descriptive attributes such as IMPEDANCE, REACTANCE, RESISTANCE and WEIGHT.
        /// </summary>
        internal static class EL_TRANSFORMER_MODEL
        {
            internal const string _Name = @"EL_TRANSFORMER_MODEL";
            internal const string _Pk = @"FID";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";
            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";
            internal const string ID_MATERIAL = @"ID_MATERIAL";
            internal const string ID_NOMINAL_POWER = @"ID_NOMINAL_POWER";
            internal const string ID_TRANSFORMER_TYPE = @"ID_TRANSFORMER_TYPE";
            internal const string IMPEDANCE = @"IMPEDANCE";
            internal const string MODEL_GROUP = @"MODEL_GROUP";
            internal const string MODEL_NAME = @"MODEL_NAME";
            internal const string OIL_CAPACITY = @"OIL_CAPACITY";
            internal const string REACTANCE = @"REACTANCE";
            internal const string RESISTANCE = @"RESISTANCE";
            internal const string VALUE = @"VALUE";
            internal const string WEIGHT = @"WEIGHT";
        }

        /// <summary>
        /// EL_TS_BANK_MODEL has the same columns as EL_VAULT_MODEL except its type column,
        /// ID_TS_BANK_TYPE, so a change to one layout is not carried to the other.
        /// </summary>
        internal static class EL_TS_BANK_MODEL
        {
            internal const string _Name = @"EL_TS_BANK_MODEL";
            internal const string _Pk = @"FID";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";
            internal const string DIMENSION_1 = @"DIMENSION_1";
            internal const string DIMENSION_2 = @"DIMENSION_2";
            internal const string DIMENSION_3 = @"DIMENSION_3";
            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";
            internal const string ID_MATERIAL = @"ID_MATERIAL";
            internal const string ID_TS_BANK_TYPE = @"ID_TS_BANK_TYPE";
            internal const string MODEL_GROUP = @"MODEL_GROUP";
            internal const string MODEL_NAME = @"MODEL_NAME";
            internal const string VALUE = @"VALUE";
        }

        /// <summary>
        /// Classes with only _Name give callers the table name alone. They have no key or column
        /// constants, and because they are not partial, no other part of DMConst can add any.
        /// </summary>
        internal static class EL_TRANSFORMER_TBD
        {
            internal const string _Name = @"EL_TRANSFORMER_TBD";

        }

        internal static class EL_TS_BANK_TYPE_TBD
        {
            internal const string _Name = @"EL_TS_BANK_TYPE_TBD";
        }

        internal static class EL_TS_STATION_TYPE_TBD
        {
            internal const string _Name = @"EL_TS_STATION_TYPE_TBD";
        }

        internal static class EL_TYPE_MOTOR_TBD
        {
            internal const string _Name = @"EL_TYPE_MOTOR_TBD";
        }

        internal static class EL_UNIT_KVAR_TBD
        {
            internal const string _Name = @"EL_UNIT_KVAR_TBD";
        }

        /// <summary>
        /// EL_VAULT repeats the EL_TRANSFORMER_BANK columns one for one, with ID_VAULT_TYPE in
        /// place of ID_TRANSFORMER_BANK_TYPE; edits to either list must be made separately.
        /// </summary>
        internal static class EL_VAULT
        {
            internal const string _Name = @"EL_VAULT";
            internal const string _Pk = @"FID";
            internal const long _LabelDefId = 860;
            internal const string CADASTRAL_INFO = @"CADASTRAL_INFO";
            internal const string CHARACTERISTIC = @"CHARACTERISTIC";
            internal const string DATE_ACQUIRED = @"DATE_ACQUIRED";
            internal const string DATE_CREATION = @"DATE_CREATION";
            internal const string DATE_INSTALLATION = @"DATE_INSTALLATION";
            internal const string DATE_STARTUP = @"DATE_STARTUP";
            internal const string DIMENSION_1 = @"DIMENSION_1";
            internal const string DIMENSION_2 = @"DIMENSION_2";
            internal const string DIMENSION_3 = @"DIMENSION_3";
            internal const string FID_CONTACT_CONCESSIONAIRE = @"FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = @"FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = @"FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = @"FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = @"FID_CONTACT_OWNER";
            internal const string FID_LOCATION = @"FID_LOCATION";
            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";
            internal const string HOR = @"HOR";
            internal const string ID_ACCURACY = @"ID_ACCURACY";
            internal const string ID_DISPOSITION_STATE = @"ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = @"ID_MATERIAL";
            internal const string ID_VAULT_TYPE = @"ID_VAULT_TYPE";
            internal const string NAME_NUMBER = @"NAME_NUMBER";
            internal const string NARRATIVE = @"NARRATIVE";
            internal const string SERIAL_NUMBER = @"SERIAL_NUMBER";
            internal const string USER_FLAG = @"USER_FLAG";
            internal const string VALUE = @"VALUE";
            internal const string VER = @"VER";
        }

        internal static class EL_VAULT_MODEL
        {
            internal const string _Name = @"EL_VAULT_MODEL";
            internal const string _Pk = @"FID";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";
            internal const string DIMENSION_1 = @"DIMENSION_1";
            internal const string DIMENSION_2 = @"DIMENSION_2";
            internal const string DIMENSION_3 = @"DIMENSION_3";
            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";
            internal const string ID_MATERIAL = @"ID_MATERIAL";
            internal const string ID_VAULT_TYPE = @"ID_VAULT_TYPE";
            internal const string MODEL_GROUP = @"MODEL_GROUP";
            internal const string MODEL_NAME = @"MODEL_NAME";
            internal const string VALUE = @"VALUE";
        }

        internal static class EL_VAULT_TYPE_TBD
        {
            internal const string _Name = @"EL_VAULT_TYPE_TBD";
        }

        /// <summary>
        /// EL_VOLTAGE_CONVERTER has a key but no _LabelDefId. It refers to FID_CIRCUIT and
        /// FID_EXTERNAL_STRUCTURE rather than FID_LOCATION and has no dimension columns.
        /// </summary>
        internal static class EL_VOLTAGE_CONVERTER
        {
            internal const string _Name = @"EL_VOLTAGE_CONVERTER";
            internal const string _Pk = @"FID";

            internal const string COOLING_SYSTEM = @"COOLING_SYSTEM";
            internal const string DATE_ACQUIRED = @"DATE_ACQUIRED";
            internal const string DATE_CREATION = @"DATE_CREATION";
            internal const string DATE_INSTALLATION = @"DATE_INSTALLATION";
            internal const string DATE_STARTUP = @"DATE_STARTUP";
            internal const string DEVICE_NUMBER = @"DEVICE_NUMBER";
            internal const string FID_CIRCUIT = @"FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = @"FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";
            internal const string ID_DISPOSITION_STATE = @"ID_DISPOSITION_STATE";
            internal const string ID_NOMINAL_VOLTAGE = @"ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = @"ID_NORMAL_STATE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = @"ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = @"ID_STATE";
            internal const string ID_VOLTAGE = @"ID_VOLTAGE";
            internal const string NAME_NUMBER = @"NAME_NUMBER";
            internal const string NARRATIVE = @"NARRATIVE";
            internal const string SERIAL_NUMBER = @"SERIAL_NUMBER";
            internal const string USER_FLAG = @"USER_FLAG";
        }

        /// <summary>
        /// The smallest keyed class here: FID plus four columns, without the CHARACTERISTIC and
        /// VALUE columns that the other model classes declare.
        /// </summary>
        internal static class EL_VOLTAGE_CONV_MODEL
        {
            internal const string _Name = @"EL_VOLTAGE_CONV_MODEL";
            internal const string _Pk = @"FID";
            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";
            internal const string ID_NOMINAL_VOLTAGE = @"ID_NOMINAL_VOLTAGE";
            internal const string MODEL_GROUP = @"MODEL_GROUP";
            internal const string MODEL_NAME = @"MODEL_NAME";
        }

        internal static class EL_VOLTAGE_TBD
        {
            internal const string _Name = @"EL_VOLTAGE_TBD";
        }

        /// <summary>
        /// EL_WARNING_LIGHT carries a _LabelDefId and refers to FID_STRUCTURE. It has no HOR, VER
        /// or FID_MANUFACTURER columns, unlike EL_VAULT and EL_TRANSFORMER_BANK.
        /// </summary>
        internal static class EL_WARNING_LIGHT
        {
            internal const string _Name = @"EL_WARNING_LIGHT";
            internal const string _Pk = @"FID";
            internal const long _LabelDefId = 861;

            internal const string CADASTRAL_INFO = @"CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = @"DATE_ACQUIRED";
            internal const string DATE_CREATION = @"DATE_CREATION";
            internal const string DATE_INSTALLATION = @"DATE_INSTALLATION";
            internal const string DATE_STARTUP = @"DATE_STARTUP";
            internal const string FID_LOCATION = @"FID_LOCATION";
            internal const string FID_STRUCTURE = @"FID_STRUCTURE";
            internal const string ID_ACCURACY = @"ID_ACCURACY";
            internal const string ID_WARNING_LIGHT_TYPE = @"ID_WARNING_LIGHT_TYPE";
            internal const string NAME_NUMBER = @"NAME_NUMBER";
            internal const string NARRATIVE = @"NARRATIVE";
            internal const string SERIAL_NUMBER = @"SERIAL_NUMBER";
            internal const string USER_FLAG = @"USER_FLAG";
        }

        /// <summary>
        /// The last table in this group; the surrounding #region only groups the source and has no
        /// effect on the compiled code.
        /// </summary>
        internal static class EL_WARNING_LIGHT_TYPE_TBD
        {
            internal const string _Name = @"EL_WARNING_LIGHT_TYPE_TBD";
        }

        #endregion Electric Table and Fields

    }
}
