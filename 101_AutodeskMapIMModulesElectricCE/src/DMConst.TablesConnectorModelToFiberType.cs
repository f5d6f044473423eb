/*
 * Holds table and column names as string constants, one nested static class per table inside the
 * partial class DMConst, so other code can refer to a table or field by a checked identifier
 * instead of a repeated literal. In every nested class shown here, _Name equals the class name,
 * and each constant without a leading underscore has a value identical to its own identifier. The
 * underscore members stand apart from plain columns: _Pk, _Geometry, _Area, _Length, _Orientation,
 * _Quality and _Z are strings, while _LabelDefId is the only long. The classes hold no mutable
 * state, share nothing at run time and need no call order.
 */
namespace Autodesk.Map.IM.Modules.ElectricCE;

internal static partial class DMConst
{
    /// <summary>
    /// Names for the EL_CONNECTOR_MODEL table. Like the other model classes here, it pairs
    /// MODEL_GROUP and MODEL_NAME with descriptive columns. Because every member is const, the
    /// compiler copies its value into each use site; changing a value here changes every lookup
    /// that goes through the identifier, but never a literal written elsewhere.
    /// </summary>
    internal static class EL_CONNECTOR_MODEL
    {
        internal const string _Name = "EL_CONNECTOR_MODEL";
        /// <summary>
        /// Every class in this part that declares _Pk sets it to "FID", so key lookups can use
        /// either the class-specific _Pk or the shared value interchangeably.
        /// </summary>
        internal const string _Pk = "FID";
        /// <summary>
        /// CHARACTERISTIC, ID_MATERIAL and VALUE recur across many classes with the same spelling;
        /// each class still declares its own copy, so removing one here affects only code that
        /// reaches it through EL_CONNECTOR_MODEL.
        /// </summary>
        internal const string CHARACTERISTIC = "CHARACTERISTIC";
        internal const string DIMENSION_1 = "DIMENSION_1";
        internal const string DIMENSION_2 = "DIMENSION_2";
        internal const string DIMENSION_3 = "DIMENSION_3";
        internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
        internal const string ID_CONNECTOR_TYPE = "ID_CONNECTOR_TYPE";
        internal const string ID_MATERIAL = "ID_MATERIAL";
        internal const string MODEL_GROUP = "MODEL_GROUP";
        internal const string MODEL_NAME = "MODEL_NAME";
        internal const string VALUE = "VALUE";
    }

    /// <summary>
    /// Classes whose names end in _TBD declare only _Name, with no _Pk or column constants; code
    /// that needs a column from one of these tables cannot get it from DMConst in this part and
    /// would fail to compile if it tried.
    /// </summary>
    internal static class EL_CONNECTOR_TYPE_TBD
    {
        internal const string _Name = "EL_CONNECTOR_TYPE_TBD";
    }


    /// <summary>
    /// Another _TBD class with only the table name; its value matches the class name, like every
    /// _Name here.
    /// </summary>
    internal static class EL_CONSUMER_TYPE_TBD
    {
        internal const string _Name = "EL_CONSUMER_TYPE_TBD";
    }


    /// <summary>
    /// Column names for EL_CONTACT, the widest class in this part, covering address, phone, banking
    /// and birth fields. Unlike most device classes, it has no FID_ columns other than the _Pk
    /// value itself and no ID_ columns.
    /// </summary>
    internal static class EL_CONTACT
    {
        internal const string _Name = "EL_CONTACT";
        internal const string _Pk = "FID";
        internal const string ACTIVE = "ACTIVE";
        internal const string BANK = "BANK";
        internal const string BANK_ACCOUNT_ID = "BANK_ACCOUNT_ID";
        internal const string BANK_CODE = "BANK_CODE";
        internal const string BIRTH_DATE = "BIRTH_DATE";
        internal const string BIRTH_NAME = "BIRTH_NAME";
        internal const string BIRTH_PLACE = "BIRTH_PLACE";
        internal const string CITY = "CITY";
        internal const string COMPANY = "COMPANY";
        internal const string COMPANY_2 = "COMPANY_2";
        /// <summary>
        /// DATE_CHANGED appears only in EL_CONTACT among the classes shown; the other classes carry
        /// DATE_CREATION and, for equipment, the acquisition, installation and startup dates.
        /// </summary>
        internal const string DATE_CHANGED = "DATE_CHANGED";
        internal const string DATE_CREATION = "DATE_CREATION";
        internal const string DIRECT_DIALING = "DIRECT_DIALING";
        internal const string EMAIL = "EMAIL";
        internal const string FAX = "FAX";
        internal const string FIRST_NAME = "FIRST_NAME";
        internal const string HOUSE = "HOUSE";
        internal const string INTERNET = "INTERNET";
        internal const string JOB_DESCRIPTION = "JOB_DESCRIPTION";
        internal const string NAME = "NAME";
        internal const string NARRATIVE = "NARRATIVE";
        internal const string PERSONAL_ID = "PERSONAL_ID";
        internal const string PHONE_MOBILE = "PHONE_MOBILE";
        internal const string PHONE_OFFICE = "PHONE_OFFICE";
        internal const string PHONE_PRIVATE = "PHONE_PRIVATE";
        internal const string POSTAL_CODE = "POSTAL_CODE";
        internal const string STREET = "STREET";
        /// <summary>
        /// USER_FLAG is declared with the same value in most non-_TBD classes here, so a helper
        /// that writes it by name works for any of them, but each class must declare it for
        /// DMConst.X.USER_FLAG to compile.
        /// </summary>
        internal const string USER_FLAG = "USER_FLAG";
    }


    /// <summary>
    /// Column names for EL_CONTRACT. FID_FEATURE and FID_CONTACT_OWNER share the FID_ prefix with
    /// the key column value, as do all FID_ columns in this part.
    /// </summary>
    internal static class EL_CONTRACT
    {
        internal const string _Name = "EL_CONTRACT";
        internal const string _Pk = "FID";
        internal const string BASIS_HEIGHT = "BASIS_HEIGHT";
        internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
        internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
        internal const string DATE_CREATION = "DATE_CREATION";
        internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
        internal const string DATE_STARTUP = "DATE_STARTUP";
        internal const string EXCESS_HEIGHT = "EXCESS_HEIGHT";
        internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
        internal const string FID_FEATURE = "FID_FEATURE";
        internal const string ID_CONTRACT_TYPE = "ID_CONTRACT_TYPE";
        internal const string LICENCE_NO = "LICENCE_NO";
        internal const string NAME_NUMBER = "NAME_NUMBER";
        internal const string NARRATIVE = "NARRATIVE";
        internal const string PERMIT_NO = "PERMIT_NO";
        internal const string PROPOSAL_NO = "PROPOSAL_NO";
        internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
        internal const string USER_FLAG = "USER_FLAG";
    }


    /// <summary>
    /// Table-name-only class; see the note on EL_CONNECTOR_TYPE_TBD for what its lack of columns
    /// means to callers.
    /// </summary>
    internal static class EL_CONTRACT_TYPE_TBD
    {
        internal const string _Name = "EL_CONTRACT_TYPE_TBD";
    }



    /// <summary>
    /// Same shape as the other _TBD classes: a single _Name whose value matches the class name.
    /// </summary>
    internal static class EL_CONTROL_TYPE_TBD
    {
        internal const string _Name = "EL_CONTROL_TYPE_TBD";
    }


    /// <summary>
    /// Names for EL_CRT_REGULATOR_MODEL. Each of its CHARACTERISTIC, FID_MANUFACTURER,
    /// ID_CRT_REGULATOR_TYPE, ID_MATERIAL and VALUE constants also appears, with the same value, in
    /// EL_CURRENT_REGULATOR; only MODEL_GROUP and MODEL_NAME are unique to the model class.
    /// </summary>
    internal static class EL_CRT_REGULATOR_MODEL
    {
        internal const string _Name = "EL_CRT_REGULATOR_MODEL";
        internal const string _Pk = "FID";
        internal const string CHARACTERISTIC = "CHARACTERISTIC";
        internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
        internal const string ID_CRT_REGULATOR_TYPE = "ID_CRT_REGULATOR_TYPE";
        internal const string ID_MATERIAL = "ID_MATERIAL";
        internal const string MODEL_GROUP = "MODEL_GROUP";
        internal const string MODEL_NAME = "MODEL_NAME";
        internal const string VALUE = "VALUE";
    }


    /// <summary>
    /// Table name only; no _Pk or columns are declared for it here.
    /// </summary>
    internal static class EL_CRT_REGULATOR_TYPE_TBD
    {
        internal const string _Name = "EL_CRT_REGULATOR_TYPE_TBD";
    }


    /// <summary>
    /// EL_CS_CONDUCTOR is one of the classes carrying the underscore set _Geometry, _Orientation,
    /// _Quality and _Z. Its FID_DUCT_CONDUCTOR value repeats the EL_DUCT_CONDUCTOR table name
    /// without the EL_ prefix.
    /// </summary>
    internal static class EL_CS_CONDUCTOR
    {
        internal const string _Name = "EL_CS_CONDUCTOR";
        internal const string _Pk = "FID";
        /// <summary>
        /// _Geometry is "GEOM" in every class that declares it, so geometry access can be written
        /// once against that value.
        /// </summary>
        internal const string _Geometry = "GEOM";
        /// <summary>
        /// _Orientation, _Quality and _Z are declared together in EL_CS_CONDUCTOR,
        /// EL_CS_DECORATION, EL_CS_DUCT, EL_CS_ORIGIN and EL_DUCT_MARKER; no other class here has
        /// any of them.
        /// </summary>
        internal const string _Orientation = "ORIENTATION";
        internal const string _Quality = "QUALITY";
        internal const string _Z = "Z";
        internal const string FID_CS_ORIGIN = "FID_CS_ORIGIN";
        internal const string FID_DUCT_CONDUCTOR = "FID_DUCT_CONDUCTOR";
        internal const string FID_SEGMENT_CONDUCTOR = "FID_SEGMENT_CONDUCTOR";
        internal const string FID_SNAPPOINT = "FID_SNAPPOINT";
    }


    /// <summary>
    /// EL_CS_DECORATION is the only class here declaring both _Area and _Length alongside the
    /// _Orientation, _Quality and _Z group.
    /// </summary>
    internal static class EL_CS_DECORATION
    {
        internal const string _Name = "EL_CS_DECORATION";
        internal const string _Pk = "FID";
        internal const string _Geometry = "GEOM";
        /// <summary>
        /// _Area is "AREA"; only EL_CS_DECORATION and EL_DUCT_AREA declare it in this part.
        /// </summary>
        internal const string _Area = "AREA";
        internal const string _Length = "LENGTH";
        internal const string _Orientation = "ORIENTATION";
        internal const string _Quality = "QUALITY";
        internal const string _Z = "Z";
        internal const string FID_CS_ORIGIN = "FID_CS_ORIGIN";
        internal const string USER_FLAG = "USER_FLAG";
    }


    /// <summary>
    /// Compared with EL_CS_DECORATION, this class keeps _Geometry and _Length but drops _Area,
    /// _Orientation, _Quality and _Z, so code written against the fuller class cannot switch to
    /// this one without losing those identifiers.
    /// </summary>
    internal static class EL_CS_DECORATION_L
    {
        internal const string _Name = "EL_CS_DECORATION_L";
        internal const string _Pk = "FID";
        internal const string _Geometry = "GEOM";
        /// <summary>
        /// _Length is "LENGTH" here and in EL_CS_DECORATION and EL_DUCT, the three classes in this
        /// part that declare it.
        /// </summary>
        internal const string _Length = "LENGTH";
        internal const string FID_CS_ORIGIN = "FID_CS_ORIGIN";
        internal const string USER_FLAG = "USER_FLAG";
    }


    /// <summary>
    /// Names for EL_CS_DUCT. FID_DUCT_DUCT repeats the EL_DUCT_DUCT table name without the EL_
    /// prefix, matching how EL_CS_CONDUCTOR names FID_DUCT_CONDUCTOR.
    /// </summary>
    internal static class EL_CS_DUCT
    {
        internal const string _Name = "EL_CS_DUCT";
        internal const string _Pk = "FID";
        internal const string _Geometry = "GEOM";
        internal const string _Orientation = "ORIENTATION";
        internal const string _Quality = "QUALITY";
        internal const string _Z = "Z";
        internal const string FID_CS_ORIGIN = "FID_CS_ORIGIN";
        internal const string FID_DUCT_DUCT = "FID_DUCT_DUCT";
        internal const string FID_SEGMENT_DUCT = "FID_SEGMENT_DUCT";
        internal const string FID_SNAPPOINT = "FID_SNAPPOINT";
        internal const string MAX_CONDUCTOR_NUMBER = "MAX_CONDUCTOR_NUMBER";
        /// <summary>
        /// SCALE is declared only here and in EL_CS_ORIGIN.
        /// </summary>
        internal const string SCALE = "SCALE";
    }


    /// <summary>
    /// Names for EL_CS_ORIGIN, whose FID_CS_ORIGIN value is the column name used in
    /// EL_CS_CONDUCTOR, EL_CS_DECORATION, EL_CS_DECORATION_L and EL_CS_DUCT.
    /// </summary>
    internal static class EL_CS_ORIGIN
    {
        internal const string _Name = "EL_CS_ORIGIN";
        internal const string _Pk = "FID";
        internal const string _Geometry = "GEOM";
        internal const string _Orientation = "ORIENTATION";
        internal const string _Quality = "QUALITY";
        internal const string _Z = "Z";
        internal const string DATE_CREATION = "DATE_CREATION";
        internal const string FID_POLE = "FID_POLE";
        internal const string FID_SEGMENT = "FID_SEGMENT";
        internal const string FID_TOWER = "FID_TOWER";
        /// <summary>
        /// IS_ASYMMETRIC appears only in this class.
        /// </summary>
        internal const string IS_ASYMMETRIC = "IS_ASYMMETRIC";
        internal const string SCALE = "SCALE";
        internal const string USER_FLAG = "USER_FLAG";
    }


    /// <summary>
    /// Names for EL_CURRENT_CONVERTER. Its columns match EL_DISCHARGER constant for constant, so
    /// code that reads the same fields from both tables can use either class's identifiers and get
    /// the same strings.
    /// </summary>
    internal static class EL_CURRENT_CONVERTER
    {
        internal const string _Name = "EL_CURRENT_CONVERTER";
        internal const string _Pk = "FID";
        internal const string COOLING_SYSTEM = "COOLING_SYSTEM";
        internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
        internal const string DATE_CREATION = "DATE_CREATION";
        internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
        internal const string DATE_STARTUP = "DATE_STARTUP";
        internal const string DEVICE_NUMBER = "DEVICE_NUMBER";
        internal const string FID_CIRCUIT = "FID_CIRCUIT";
        internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
        internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
        internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
        internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
        internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
        internal const string ID_STATE = "ID_STATE";
        internal const string ID_VOLTAGE = "ID_VOLTAGE";
        internal const string NAME_NUMBER = "NAME_NUMBER";
        internal const string NARRATIVE = "NARRATIVE";
        internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
        internal const string USER_FLAG = "USER_FLAG";
    }


    /// <summary>
    /// EL_CURRENT_CONV_MODEL declares FID_MANUFACTURER and ID_NOMINAL_VOLTAGE, both also present in
    /// EL_CURRENT_CONVERTER, plus MODEL_GROUP and MODEL_NAME.
    /// </summary>
    internal static class EL_CURRENT_CONV_MODEL
    {
        internal const string _Name = "EL_CURRENT_CONV_MODEL";
        internal const string _Pk = "FID";
        internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
        internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
        internal const string MODEL_GROUP = "MODEL_GROUP";
        internal const string MODEL_NAME = "MODEL_NAME";
    }


    /// <summary>
    /// Names for EL_CURRENT_REGULATOR, one of three classes here that also carry _LabelDefId.
    /// </summary>
    internal static class EL_CURRENT_REGULATOR
    {
        internal const string _Name = "EL_CURRENT_REGULATOR";
        internal const string _Pk = "FID";
        /// <summary>
        /// _LabelDefId is a long, not a string, so it cannot be passed where a column name is
        /// expected without conversion. Only EL_CURRENT_REGULATOR, EL_FAULT_THROWER and
        /// EL_FEEDER_PILLAR declare it, each with a different value; a table without it has no such
        /// identifier to use.
        /// </summary>
        internal const long _LabelDefId = 812L;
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
        internal const string ID_CRT_REGULATOR_TYPE = "ID_CRT_REGULATOR_TYPE";
        internal const string ID_CURRENT = "ID_CURRENT";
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
    /// Table name only.
    /// </summary>
    internal static class EL_CURRENT_TBD
    {
        internal const string _Name = "EL_CURRENT_TBD";
    }


    /// <summary>
    /// Names for EL_CUSTOMER_INFO, whose FID_CONTACT, FID_METER and FID_SERVICE_POINT columns share
    /// the FID_ prefix with the key column value.
    /// </summary>
    internal static class EL_CUSTOMER_INFO
    {
        internal const string _Name = "EL_CUSTOMER_INFO";
        internal const string _Pk = "FID";
        internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
        internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
        internal const string DATE_CREATION = "DATE_CREATION";
        internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
        internal const string DATE_STARTUP = "DATE_STARTUP";
        internal const string FID_CONTACT = "FID_CONTACT";
        internal const string FID_METER = "FID_METER";
        internal const string FID_SERVICE_POINT = "FID_SERVICE_POINT";
        internal const string ID_CUSTOMER_TYPE = "ID_CUSTOMER_TYPE";
        internal const string ID_TARIFICATION = "ID_TARIFICATION";
        internal const string NAME_NUMBER = "NAME_NUMBER";
        internal const string NARRATIVE = "NARRATIVE";
        internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
        internal const string USER_FLAG = "USER_FLAG";
    }


    /// <summary>
    /// Table name only, with no _Pk declared.
    /// </summary>
    internal static class EL_CUSTOMER_TYPE_TBD
    {
        internal const string _Name = "EL_CUSTOMER_TYPE_TBD";
    }


    /// <summary>
    /// Names for EL_DISCHARGER. Its constants match EL_CURRENT_CONVERTER's one for one, apart from
    /// _Name.
    /// </summary>
    internal static class EL_DISCHARGER
    {
        internal const string _Name = "EL_DISCHARGER";
        internal const string _Pk = "FID";
        internal const string COOLING_SYSTEM = "COOLING_SYSTEM";
        internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
        internal const string DATE_CREATION = "DATE_CREATION";
        internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
        internal const string DATE_STARTUP = "DATE_STARTUP";
        internal const string DEVICE_NUMBER = "DEVICE_NUMBER";
        internal const string FID_CIRCUIT = "FID_CIRCUIT";
        internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
        internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
        internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
        internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
        internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
        internal const string ID_STATE = "ID_STATE";
        internal const string ID_VOLTAGE = "ID_VOLTAGE";
        internal const string NAME_NUMBER = "NAME_NUMBER";
        internal const string NARRATIVE = "NARRATIVE";
        internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
        internal const string USER_FLAG = "USER_FLAG";
    }


    /// <summary>
    /// EL_DISCHARGER_MODEL has the same four columns as EL_CURRENT_CONV_MODEL; only _Name differs.
    /// </summary>
    internal static class EL_DISCHARGER_MODEL
    {
        internal const string _Name = "EL_DISCHARGER_MODEL";
        internal const string _Pk = "FID";
        internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
        internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
        internal const string MODEL_GROUP = "MODEL_GROUP";
        internal const string MODEL_NAME = "MODEL_NAME";
    }


    /// <summary>
    /// Table name only.
    /// </summary>
    internal static class EL_DISPOSITION_STATE_TBD
    {
        internal const string _Name = "EL_DISPOSITION_STATE_TBD";
    }


    /// <summary>
    /// Names for EL_DUCT, the only class here that combines _Geometry with _Length and a long set
    /// of contact, marker and snap-point columns.
    /// </summary>
    internal static class EL_DUCT
    {
        internal const string _Name = "EL_DUCT";
        internal const string _Pk = "FID";
        internal const string _Geometry = "GEOM";
        internal const string _Length = "LENGTH";
        internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
        internal const string CHARACTERISTIC = "CHARACTERISTIC";
        internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
        internal const string DATE_CREATION = "DATE_CREATION";
        internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
        internal const string DATE_STARTUP = "DATE_STARTUP";
        internal const string DIMENSION_1 = "DIMENSION_1";
        internal const string DIMENSION_2 = "DIMENSION_2";
        internal const string DISPLAY_COLOR = "DISPLAY_COLOR";
        internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
        internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
        internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
        internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
        internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
        internal const string FID_CONTACT_RENTER = "FID_CONTACT_RENTER";
        internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
        /// <summary>
        /// FID_MARKER1 and FID_MARKER2 are distinct columns; EL_DUCT_MARKER, by contrast, declares
        /// no column constants of its own beyond the underscore set.
        /// </summary>
        internal const string FID_MARKER1 = "FID_MARKER1";
        internal const string FID_MARKER2 = "FID_MARKER2";
        internal const string FID_TEMPLATE = "FID_TEMPLATE";
        internal const string ID_ACCURACY = "ID_ACCURACY";
        internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        internal const string ID_DUCT_CONSTRUCTION = "ID_DUCT_CONSTRUCTION";
        internal const string ID_DUCT_FUNCTION = "ID_DUCT_FUNCTION";
        internal const string ID_DUCT_TYPE = "ID_DUCT_TYPE";
        internal const string ID_MATERIAL = "ID_MATERIAL";
        internal const string ID_OWNER_TYPE = "ID_OWNER_TYPE";
        /// <summary>
        /// The ID_SNAPPOINT_TYPE_LOCATED and ID_SNAPPOINT_TYPE_NOT_LOCATED pair is declared only
        /// here and in EL_DUCT_MODEL.
        /// </summary>
        internal const string ID_SNAPPOINT_TYPE_LOCATED = "ID_SNAPPOINT_TYPE_LOCATED";
        internal const string ID_SNAPPOINT_TYPE_NOT_LOCATED = "ID_SNAPPOINT_TYPE_NOT_LOCATED";
        internal const string LOCATION = "LOCATION";
        internal const string MEASURED_LENGTH = "MEASURED_LENGTH";
        internal const string NAME_NUMBER = "NAME_NUMBER";
        internal const string NARRATIVE = "NARRATIVE";
        internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
        internal const string USER_FLAG = "USER_FLAG";
    }


    /// <summary>
    /// Names for EL_DUCT_AREA; its FID_DUCT value is the same string declared in EL_DUCT_CONDUCTOR
    /// and EL_DUCT_DUCT.
    /// </summary>
    internal static class EL_DUCT_AREA
    {
        internal const string _Name = "EL_DUCT_AREA";
        internal const string _Pk = "FID";
        internal const string _Geometry = "GEOM";
        internal const string _Area = "AREA";
        internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
        internal const string DATE_CREATION = "DATE_CREATION";
        internal const string FID_DUCT = "FID_DUCT";
        internal const string ID_ACCURACY = "ID_ACCURACY";
        internal const string LOCATION = "LOCATION";
        internal const string NAME_NUMBER = "NAME_NUMBER";
        internal const string NARRATIVE = "NARRATIVE";
        internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
        internal const string USER_FLAG = "USER_FLAG";
    }


    /// <summary>
    /// EL_DUCT_CONDUCTOR and EL_DUCT_DUCT share OFFSET_HOR, OFFSET_VER and POSITION_NUMBER; they
    /// differ in the second FID_ column, FID_CONDUCTOR here and FID_OUTER_DUCT there.
    /// </summary>
    internal static class EL_DUCT_CONDUCTOR
    {
        internal const string _Name = "EL_DUCT_CONDUCTOR";
        internal const string _Pk = "FID";
        internal const string DATE_CREATION = "DATE_CREATION";
        internal const string FID_CONDUCTOR = "FID_CONDUCTOR";
        internal const string FID_DUCT = "FID_DUCT";
        internal const string OFFSET_HOR = "OFFSET_HOR";
        internal const string OFFSET_VER = "OFFSET_VER";
        internal const string POSITION_NUMBER = "POSITION_NUMBER";
    }


    /// <summary>
    /// Table name only.
    /// </summary>
    internal static class EL_DUCT_CONSTRUCTION_TBD
    {
        internal const string _Name = "EL_DUCT_CONSTRUCTION_TBD";
    }


    /// <summary>
    /// Names for EL_DUCT_DUCT, which has FID_DUCT and FID_OUTER_DUCT as its FID_ columns.
    /// </summary>
    internal static class EL_DUCT_DUCT
    {
        internal const string _Name = "EL_DUCT_DUCT";
        internal const string _Pk = "FID";
        internal const string DATE_CREATION = "DATE_CREATION";
        internal const string FID_DUCT = "FID_DUCT";
        internal const string FID_OUTER_DUCT = "FID_OUTER_DUCT";
        internal const string OFFSET_HOR = "OFFSET_HOR";
        internal const string OFFSET_VER = "OFFSET_VER";
        internal const string POSITION_NUMBER = "POSITION_NUMBER";
    }


    /// <summary>
    /// Table name only.
    /// </summary>
    internal static class EL_DUCT_FUNCTION_TBD
    {
        internal const string _Name = "EL_DUCT_FUNCTION_TBD";
    }


    /// <summary>
    /// EL_DUCT_MARKER declares only key and underscore members, so any other column of that table
    /// has no constant here.
    /// </summary>
    internal static class EL_DUCT_MARKER
    {
        internal const string _Name = "EL_DUCT_MARKER";
        internal const string _Pk = "FID";
        internal const string _Geometry = "GEOM";
        internal const string _Orientation = "ORIENTATION";
        internal const string _Quality = "QUALITY";
        internal const string _Z = "Z";
    }


    /// <summary>
    /// Table name only.
    /// </summary>
    internal static class EL_DUCT_MATERIAL_TBD
    {
        internal const string _Name = "EL_DUCT_MATERIAL_TBD";
    }


    /// <summary>
    /// Names for EL_DUCT_MODEL. Every column except MODEL_GROUP and MODEL_NAME is also declared in
    /// EL_DUCT with the same value.
    /// </summary>
    internal static class EL_DUCT_MODEL
    {
        internal const string _Name = "EL_DUCT_MODEL";
        internal const string _Pk = "FID";
        internal const string CHARACTERISTIC = "CHARACTERISTIC";
        internal const string DIMENSION_1 = "DIMENSION_1";
        internal const string DIMENSION_2 = "DIMENSION_2";
        internal const string DISPLAY_COLOR = "DISPLAY_COLOR";
        internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
        internal const string FID_TEMPLATE = "FID_TEMPLATE";
        internal const string ID_DUCT_CONSTRUCTION = "ID_DUCT_CONSTRUCTION";
        internal const string ID_DUCT_TYPE = "ID_DUCT_TYPE";
        internal const string ID_MATERIAL = "ID_MATERIAL";
        internal const string ID_SNAPPOINT_TYPE_LOCATED = "ID_SNAPPOINT_TYPE_LOCATED";
        internal const string ID_SNAPPOINT_TYPE_NOT_LOCATED = "ID_SNAPPOINT_TYPE_NOT_LOCATED";
        internal const string MODEL_GROUP = "MODEL_GROUP";
        internal const string MODEL_NAME = "MODEL_NAME";
    }


    /// <summary>
    /// Table name only.
    /// </summary>
    internal static class EL_DUCT_TYPE_TBD
    {
        internal const string _Name = "EL_DUCT_TYPE_TBD";
    }


    /// <summary>
    /// Names for EL_EVENT, with FID_CONTACT and ID_EVENT_TYPE alongside the common NAME_NUMBER,
    /// NARRATIVE and USER_FLAG.
    /// </summary>
    internal static class EL_EVENT
    {
        internal const string _Name = "EL_EVENT";
        internal const string _Pk = "FID";
        internal const string DATE_CREATION = "DATE_CREATION";
        internal const string FID_CONTACT = "FID_CONTACT";
        internal const string ID_EVENT_TYPE = "ID_EVENT_TYPE";
        internal const string NAME_NUMBER = "NAME_NUMBER";
        internal const string NARRATIVE = "NARRATIVE";
        internal const string USER_FLAG = "USER_FLAG";
    }


    /// <summary>
    /// Table name only.
    /// </summary>
    internal static class EL_EVENT_TYPE_TBD
    {
        internal const string _Name = "EL_EVENT_TYPE_TBD";
    }


    /// <summary>
    /// Names for EL_FAULT_THROWER, a class with _LabelDefId; see the EL_CURRENT_REGULATOR note on
    /// that member.
    /// </summary>
    internal static class EL_FAULT_THROWER
    {
        internal const string _Name = "EL_FAULT_THROWER";
        internal const string _Pk = "FID";
        internal const long _LabelDefId = 816L;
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
        internal const string ID_CURRENT = "ID_CURRENT";
        internal const string ID_FAULT_THROWER_TYPE = "ID_FAULT_THROWER_TYPE";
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
    /// Each EL_FAULT_THROWER_MODEL column other than MODEL_GROUP and MODEL_NAME is also present in
    /// EL_FAULT_THROWER.
    /// </summary>
    internal static class EL_FAULT_THROWER_MODEL
    {
        internal const string _Name = "EL_FAULT_THROWER_MODEL";
        internal const string _Pk = "FID";
        internal const string CHARACTERISTIC = "CHARACTERISTIC";
        internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
        internal const string ID_FAULT_THROWER_TYPE = "ID_FAULT_THROWER_TYPE";
        internal const string ID_MATERIAL = "ID_MATERIAL";
        internal const string MODEL_GROUP = "MODEL_GROUP";
        internal const string MODEL_NAME = "MODEL_NAME";
        internal const string VALUE = "VALUE";
    }


    /// <summary>
    /// Table name only.
    /// </summary>
    internal static class EL_FAULT_THROWER_TYPE_TBD
    {
        internal const string _Name = "EL_FAULT_THROWER_TYPE_TBD";
    }


    /// <summary>
    /// Names for EL_FEEDER_PILLAR, the third class with _LabelDefId. It uses ID_FEEDER_PIL_TYPE,
    /// not a full spelling of the table name, so code building identifiers from the table name will
    /// not find it.
    /// </summary>
    internal static class EL_FEEDER_PILLAR
    {
        internal const string _Name = "EL_FEEDER_PILLAR";
        internal const string _Pk = "FID";
        internal const long _LabelDefId = 817L;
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
        /// <summary>
        /// HOR and VER appear only here; the duct link tables use OFFSET_HOR and OFFSET_VER
        /// instead, so the names are not interchangeable.
        /// </summary>
        internal const string HOR = "HOR";
        internal const string ID_ACCURACY = "ID_ACCURACY";
        internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        internal const string ID_FEEDER_PIL_TYPE = "ID_FEEDER_PIL_TYPE";
        internal const string ID_MATERIAL = "ID_MATERIAL";
        internal const string NAME_NUMBER = "NAME_NUMBER";
        internal const string NARRATIVE = "NARRATIVE";
        internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
        internal const string USER_FLAG = "USER_FLAG";
        internal const string VALUE = "VALUE";
        internal const string VER = "VER";
    }


    /// <summary>
    /// Every EL_FEEDER_PILLAR_MODEL column except MODEL_GROUP and MODEL_NAME also appears in
    /// EL_FEEDER_PILLAR with the same value.
    /// </summary>
    internal static class EL_FEEDER_PILLAR_MODEL
    {
        internal const string _Name = "EL_FEEDER_PILLAR_MODEL";
        internal const string _Pk = "FID";
        internal const string CHARACTERISTIC = "CHARACTERISTIC";
        internal const string DIMENSION_1 = "DIMENSION_1";
        internal const string DIMENSION_2 = "DIMENSION_2";
        internal const string DIMENSION_3 = "DIMENSION_3";
        internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
        internal const string ID_FEEDER_PIL_TYPE = "ID_FEEDER_PIL_TYPE";
        internal const string ID_MATERIAL = "ID_MATERIAL";
        internal const string MODEL_GROUP = "MODEL_GROUP";
        internal const string MODEL_NAME = "MODEL_NAME";
        internal const string VALUE = "VALUE";
    }


    /// <summary>
    /// Table name only; the shortened spelling matches the ID_FEEDER_PIL_TYPE column name.
    /// </summary>
    internal static class EL_FEEDER_PIL_TYPE_TBD
    {
        internal const string _Name = "EL_FEEDER_PIL_TYPE_TBD";
    }


    /// <summary>
    /// Names for EL_FIBER, with FIBER_NUMBER, FID_CONDUCTOR and ID_FIBER_TYPE among the usual date
    /// and narrative columns.
    /// </summary>
    internal static class EL_FIBER
    {
        internal const string _Name = "EL_FIBER";
        internal const string _Pk = "FID";
        internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
        internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
        internal const string DATE_CREATION = "DATE_CREATION";
        internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
        internal const string DATE_STARTUP = "DATE_STARTUP";
        internal const string FIBER_NUMBER = "FIBER_NUMBER";
        internal const string FID_CONDUCTOR = "FID_CONDUCTOR";
        internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
        internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        internal const string ID_FIBER_TYPE = "ID_FIBER_TYPE";
        internal const string NAME_NUMBER = "NAME_NUMBER";
        internal const string NARRATIVE = "NARRATIVE";
        internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
        internal const string USER_FLAG = "USER_FLAG";
    }


    /// <summary>
    /// Last table class in this part; like the other _TBD classes, it declares only its name.
    /// </summary>
    internal static class EL_FIBER_TYPE_TBD
    {
        internal const string _Name = "EL_FIBER_TYPE_TBD";
    }
}
