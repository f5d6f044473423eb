/*
 * Supplies the table and column names for the EL_ tables from EL_FUSE through EL_LIGHT as
 * compile-time string constants, each table in its own class nested in DMConst, so code can write
 * DMConst.EL_FUSE._Name or DMConst.EL_FUSE.VALUE instead of repeating literals. Each entity class
 * gives the table name in _Name and, in every class that has one, the key column "FID" in _Pk.
 * Some classes add a long _LabelDefId, and two add a geometry column plus a length or area column.
 * One constant follows for each column, and its value always equals its identifier. The _MODEL
 * classes are smaller, and the _TBD classes hold only a table name. Nothing here runs or keeps
 * state, so no call order matters.
 */
namespace Autodesk.Map.IM.Modules.ElectricCE
{
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.UnitSupport;
    using Autodesk.Map.IM.Utilities;

    /// <summary>
    /// Logical model constants.
    /// </summary>
    internal static partial class DMConst
    {
        /// <summary>
        /// Names the EL_FUSE table and its columns. Because every member is const, the compiler
        /// copies each value into each place that uses it. Changing a value here therefore only
        /// takes effect where the using code is rebuilt. Member names are not qualified by table,
        /// so several classes below each have their own VALUE or NAME_NUMBER with the same text.
        /// The enclosing class, not the string, tells which table is meant.
        /// </summary>
        internal static class EL_FUSE
        {
            /// <summary>
            /// _Name always equals the nested class's own name in this file. Code that builds a
            /// table reference from the class can therefore rely on the two matching. Renaming one
            /// without the other breaks that match.
            /// </summary>
            internal const string _Name = "EL_FUSE";//"EL_FUSE";
            /// <summary>
            /// Every entity and _MODEL class in this file sets _Pk to "FID", while the _TBD classes
            /// declare no _Pk. Code reading _Pk from a _TBD class would not compile.
            /// </summary>
            internal const string _Pk = "FID";
            /// <summary>
            /// The only long member of the class; all others are strings. Its value is used exactly
            /// as written, and the trailing comment only repeats it. The _LabelDefId values in this
            /// file are distinct and rise with the alphabetical order of the classes: 818, 819,
            /// 820, 821, 822, 824, 825, 827. Of the two gaps, 823 and 826, neither is assigned in
            /// the classes shown.
            /// </summary>
            internal const long _LabelDefId = 818; //818
            /// <summary>
            /// From here down, the column constants are in alphabetical order of identifier, each
            /// value equal to its identifier. The trailing comment repeats the value. If a value is
            /// ever changed, the string literal before the comment is what code receives; a comment
            /// left unchanged would then mislead.
            /// </summary>
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";//"CADASTRAL_INFO";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";//"COOLING_SYSTEM";
            /// <summary>
            /// CUTOUT_MAX_FAULT_RATING also appears in EL_FUSE_MODEL, as do ID_CUTOUT_CURRENT and
            /// ID_CUTOUT_VOLTAGE below. Changing the text in one class does not change the other,
            /// so the two must be edited together if both must stay the same.
            /// </summary>
            internal const string CUTOUT_MAX_FAULT_RATING = "CUTOUT_MAX_FAULT_RATING";//"CUTOUT_MAX_FAULT_RATING";
            internal const string CUTOUT_VALUE = "CUTOUT_VALUE";//"CUTOUT_VALUE";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";//"DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";//"DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";//"DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";//"DATE_STARTUP";
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";//"DEVICE_NUMBER";
            internal const string DIMENSION_1 = "DIMENSION_1";//"DIMENSION_1";
            /// <summary>
            /// The FID_ columns sit together here only because of the alphabetical order. Their
            /// values share the text "FID" with _Pk, but nothing in this file links a FID_ column
            /// to any other table's key.
            /// </summary>
            internal const string FID_CIRCUIT = "FID_CIRCUIT";//"FID_CIRCUIT";
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";//"FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";//"FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";//"FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";//"FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";//"FID_CONTACT_OWNER";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";//"FID_EXTERNAL_STRUCTURE";
            internal const string FID_LOCATION = "FID_LOCATION";//"FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";//"FID_STRUCTURE";
            internal const string FID_SUPPORT = "FID_SUPPORT";//"FID_SUPPORT";
            internal const string ID_ACCURACY = "ID_ACCURACY";//"ID_ACCURACY";
            internal const string ID_CURRENT = "ID_CURRENT";//"ID_CURRENT";
            internal const string ID_CUTOUT_CURRENT = "ID_CUTOUT_CURRENT";//"ID_CUTOUT_CURRENT";
            internal const string ID_CUTOUT_VOLTAGE = "ID_CUTOUT_VOLTAGE";//"ID_CUTOUT_VOLTAGE";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";//"ID_DISPOSITION_STATE";
            /// <summary>
            /// Shares the FUSE_TYPE part of its name with EL_FUSE_TYPE_TBD and appears in
            /// EL_FUSE_MODEL too. No code in this file ties this column to that table.
            /// </summary>
            internal const string ID_FUSE_TYPE = "ID_FUSE_TYPE";//"ID_FUSE_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";//"ID_MATERIAL";
            internal const string ID_NOMINAL_POWER = "ID_NOMINAL_POWER";//"ID_NOMINAL_POWER";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";//"ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";//"ID_NORMAL_STATE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";//"ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";//"ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";//"ID_VOLTAGE";
            internal const string LOCATION = "LOCATION";//"LOCATION";
            internal const string NAME_NUMBER = "NAME_NUMBER";//"NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";//"NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";//"SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";//"USER_FLAG";
            /// <summary>
            /// VALUE appears in most entity and model classes of this file, always with the same
            /// text. Only the enclosing class selects the table.
            /// </summary>
            internal const string VALUE = "VALUE";//"VALUE";
        }

        /// <summary>
        /// Names the EL_FUSE_BANK table. It has the same _Name, _Pk and _LabelDefId layout as
        /// EL_FUSE but a different column set. It has CHARACTERISTIC, three DIMENSION_ columns, HOR
        /// and VER. It lacks the FID_CIRCUIT, ID_STATE and voltage or current columns that EL_FUSE
        /// has.
        /// </summary>
        internal static class EL_FUSE_BANK
        {
            internal const string _Name = "EL_FUSE_BANK";//"EL_FUSE_BANK";
            internal const string _Pk = "FID";
            /// <summary>
            /// One above EL_FUSE's 818. A new label id should stay distinct from the others here.
            /// </summary>
            internal const long _LabelDefId = 819; //819
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";//"CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";//"CHARACTERISTIC";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";//"DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";//"DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";//"DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";//"DATE_STARTUP";
            internal const string DIMENSION_1 = "DIMENSION_1";//"DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";//"DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";//"DIMENSION_3";
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";//"FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";//"FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";//"FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";//"FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";//"FID_CONTACT_OWNER";
            internal const string FID_LOCATION = "FID_LOCATION";//"FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            /// <summary>
            /// HOR and VER are taken as given; their values are the same three-letter text.
            /// EL_HANDHOLE below has the same pair, with the same values.
            /// </summary>
            internal const string HOR = "HOR";//"HOR";
            internal const string ID_ACCURACY = "ID_ACCURACY";//"ID_ACCURACY";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";//"ID_DISPOSITION_STATE";
            internal const string ID_FUSE_BANK_TYPE = "ID_FUSE_BANK_TYPE";//"ID_FUSE_BANK_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";//"ID_MATERIAL";
            internal const string NAME_NUMBER = "NAME_NUMBER";//"NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";//"NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";//"SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";//"USER_FLAG";
            internal const string VALUE = "VALUE";//"VALUE";
            internal const string VER = "VER";//"VER";
        }

        /// <summary>
        /// Names the EL_FUSE_BANK_MODEL table. It has _Name and _Pk but no _LabelDefId. It adds
        /// MODEL_GROUP and MODEL_NAME, and every other column it names also appears in EL_FUSE_BANK
        /// with the same text.
        /// </summary>
        internal static class EL_FUSE_BANK_MODEL
        {
            internal const string _Name = "EL_FUSE_BANK_MODEL";//"EL_FUSE_BANK_MODEL";
            internal const string _Pk = "FID";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";//"CHARACTERISTIC";
            internal const string DIMENSION_1 = "DIMENSION_1";//"DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";//"DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";//"DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string ID_FUSE_BANK_TYPE = "ID_FUSE_BANK_TYPE";//"ID_FUSE_BANK_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";//"ID_MATERIAL";
            /// <summary>
            /// MODEL_GROUP and MODEL_NAME appear in every _MODEL class of this file and in no
            /// entity class. Code that reads them must be given a _MODEL class's _Name.
            /// </summary>
            internal const string MODEL_GROUP = "MODEL_GROUP";//"MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";//"MODEL_NAME";
            internal const string VALUE = "VALUE";//"VALUE";
        }

        /// <summary>
        /// Holds only the table name EL_FUSE_BANK_TYPE_TBD. No key or column constant is declared,
        /// so code that needs one of its columns cannot take it from this class. The name matches
        /// the ID_FUSE_BANK_TYPE column text of EL_FUSE_BANK and its model, but nothing here
        /// connects them.
        /// </summary>
        internal static class EL_FUSE_BANK_TYPE_TBD
        {
            internal const string _Name = "EL_FUSE_BANK_TYPE_TBD";//"EL_FUSE_BANK_TYPE_TBD";
        }

        /// <summary>
        /// Names the EL_FUSE_MODEL table, keyed on "FID" and with no _LabelDefId. Apart from
        /// CHARACTERISTIC, MODEL_GROUP and MODEL_NAME, each column named here also appears in
        /// EL_FUSE with the same text.
        /// </summary>
        internal static class EL_FUSE_MODEL
        {
            internal const string _Name = "EL_FUSE_MODEL";//"EL_FUSE_MODEL";
            internal const string _Pk = "FID";
            /// <summary>
            /// EL_FUSE declares no CHARACTERISTIC constant, so this name exists only on the model
            /// side of the fuse pair.
            /// </summary>
            internal const string CHARACTERISTIC = "CHARACTERISTIC";//"CHARACTERISTIC";
            internal const string CUTOUT_MAX_FAULT_RATING = "CUTOUT_MAX_FAULT_RATING";//"CUTOUT_MAX_FAULT_RATING";
            internal const string DIMENSION_1 = "DIMENSION_1";//"DIMENSION_1";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string ID_CUTOUT_CURRENT = "ID_CUTOUT_CURRENT";//"ID_CUTOUT_CURRENT";
            internal const string ID_CUTOUT_VOLTAGE = "ID_CUTOUT_VOLTAGE";//"ID_CUTOUT_VOLTAGE";
            internal const string ID_FUSE_TYPE = "ID_FUSE_TYPE";//"ID_FUSE_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";//"ID_MATERIAL";
            internal const string ID_NOMINAL_POWER = "ID_NOMINAL_POWER";//"ID_NOMINAL_POWER";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";//"ID_NOMINAL_VOLTAGE";
            internal const string MODEL_GROUP = "MODEL_GROUP";//"MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";//"MODEL_NAME";
            internal const string VALUE = "VALUE";//"VALUE";
        }

        /// <summary>
        /// Table-name-only class, like EL_FUSE_BANK_TYPE_TBD. Its name matches the ID_FUSE_TYPE
        /// column text of EL_FUSE and EL_FUSE_MODEL.
        /// </summary>
        internal static class EL_FUSE_TYPE_TBD
        {
            internal const string _Name = "EL_FUSE_TYPE_TBD";//"EL_FUSE_TYPE_TBD";
        }

        /// <summary>
        /// Names the EL_GENERATOR table. Its columns largely repeat EL_FUSE's: dates, contacts,
        /// circuit, structure, state, voltage and current. It adds CHARACTERISTIC and
        /// ID_GENERATOR_TYPE and has no SUPPORT, DIMENSION or CUTOUT columns.
        /// </summary>
        internal static class EL_GENERATOR
        {
            internal const string _Name = "EL_GENERATOR";//"EL_GENERATOR";
            internal const string _Pk = "FID";
            /// <summary>
            /// Next in the rising run after EL_FUSE_BANK's 819.
            /// </summary>
            internal const long _LabelDefId = 820; //820
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";//"CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";//"CHARACTERISTIC";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";//"COOLING_SYSTEM";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";//"DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";//"DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";//"DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";//"DATE_STARTUP";
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";//"DEVICE_NUMBER";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";//"FID_CIRCUIT";
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";//"FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";//"FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";//"FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";//"FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";//"FID_CONTACT_OWNER";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";//"FID_EXTERNAL_STRUCTURE";
            internal const string FID_LOCATION = "FID_LOCATION";//"FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";//"FID_STRUCTURE";
            internal const string ID_ACCURACY = "ID_ACCURACY";//"ID_ACCURACY";
            internal const string ID_CURRENT = "ID_CURRENT";//"ID_CURRENT";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";//"ID_DISPOSITION_STATE";
            /// <summary>
            /// Text shared in part with EL_GENERATOR_TYPE_TBD's name; EL_GENERATOR_MODEL does not
            /// declare this column.
            /// </summary>
            internal const string ID_GENERATOR_TYPE = "ID_GENERATOR_TYPE";//"ID_GENERATOR_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";//"ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";//"ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";//"ID_NORMAL_STATE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";//"ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";//"ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";//"ID_VOLTAGE";
            internal const string LOCATION = "LOCATION";//"LOCATION";
            internal const string NAME_NUMBER = "NAME_NUMBER";//"NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";//"NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";//"SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";//"USER_FLAG";
            internal const string VALUE = "VALUE";//"VALUE";
        }

        /// <summary>
        /// Names the EL_GENERATOR_MODEL table. It has six column constants: CHARACTERISTIC,
        /// FID_MANUFACTURER, ID_MATERIAL and VALUE, each also in EL_GENERATOR with the same text,
        /// plus MODEL_GROUP and MODEL_NAME.
        /// </summary>
        internal static class EL_GENERATOR_MODEL
        {
            internal const string _Name = "EL_GENERATOR_MODEL";//"EL_GENERATOR_MODEL";
            internal const string _Pk = "FID";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";//"CHARACTERISTIC";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";//"ID_MATERIAL";
            internal const string MODEL_GROUP = "MODEL_GROUP";//"MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";//"MODEL_NAME";
            internal const string VALUE = "VALUE";//"VALUE";
        }

        /// <summary>
        /// Holds only the EL_GENERATOR_TYPE_TBD table name; there is no _Pk or column constant to
        /// use with it.
        /// </summary>
        internal static class EL_GENERATOR_TYPE_TBD
        {
            internal const string _Name = "EL_GENERATOR_TYPE_TBD";//"EL_GENERATOR_TYPE_TBD";
        }

        /// <summary>
        /// Names the EL_GROUND table. Unlike its neighbours it has no FID_CONTACT_, FID_LOCATION,
        /// ID_ACCURACY or ID_DISPOSITION_STATE columns. It adds FID_FEATURE,
        /// IS_PHASE_NEUTRAL_RELATED, NEUTRAL_GROUND_VALUE and PHASE_GROUND_VALUE, which no other
        /// class here declares.
        /// </summary>
        internal static class EL_GROUND
        {
            internal const string _Name = "EL_GROUND";//"EL_GROUND";
            internal const string _Pk = "FID";
            /// <summary>
            /// Follows 820 of EL_GENERATOR in the rising sequence.
            /// </summary>
            internal const long _LabelDefId = 821; //821
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";//"CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";//"CHARACTERISTIC";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";//"COOLING_SYSTEM";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";//"DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";//"DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";//"DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";//"DATE_STARTUP";
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";//"DEVICE_NUMBER";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";//"FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";//"FID_EXTERNAL_STRUCTURE";
            /// <summary>
            /// FID_FEATURE appears only in EL_GROUND in this file. Code iterating a column list
            /// built from other classes will not find it there.
            /// </summary>
            internal const string FID_FEATURE = "FID_FEATURE";//"FID_FEATURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";//"FID_STRUCTURE";
            internal const string FID_SUPPORT = "FID_SUPPORT";//"FID_SUPPORT";
            internal const string ID_CURRENT = "ID_CURRENT";//"ID_CURRENT";
            internal const string ID_GROUND_TYPE = "ID_GROUND_TYPE";//"ID_GROUND_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";//"ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";//"ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";//"ID_NORMAL_STATE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";//"ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";//"ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";//"ID_VOLTAGE";
            /// <summary>
            /// The three ground-specific columns here are kept in alphabetical place:
            /// IS_PHASE_NEUTRAL_RELATED after ID_VOLTAGE, and NEUTRAL_GROUND_VALUE and
            /// PHASE_GROUND_VALUE around NARRATIVE and SERIAL_NUMBER. A new column should be
            /// inserted the same way so the list stays searchable by eye.
            /// </summary>
            internal const string IS_PHASE_NEUTRAL_RELATED = "IS_PHASE_NEUTRAL_RELATED";//"IS_PHASE_NEUTRAL_RELATED";
            internal const string NAME_NUMBER = "NAME_NUMBER";//"NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";//"NARRATIVE";
            internal const string NEUTRAL_GROUND_VALUE = "NEUTRAL_GROUND_VALUE";//"NEUTRAL_GROUND_VALUE";
            internal const string PHASE_GROUND_VALUE = "PHASE_GROUND_VALUE";//"PHASE_GROUND_VALUE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";//"SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";//"USER_FLAG";
            internal const string VALUE = "VALUE";//"VALUE";
        }

        /// <summary>
        /// Names the EL_GROUND_MODEL table. Apart from MODEL_GROUP and MODEL_NAME, each of its
        /// columns also appears in EL_GROUND with the same text. ID_GROUND_TYPE and
        /// ID_NOMINAL_VOLTAGE are among them.
        /// </summary>
        internal static class EL_GROUND_MODEL
        {
            internal const string _Name = "EL_GROUND_MODEL";//"EL_GROUND_MODEL";
            internal const string _Pk = "FID";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";//"CHARACTERISTIC";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string ID_GROUND_TYPE = "ID_GROUND_TYPE";//"ID_GROUND_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";//"ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";//"ID_NOMINAL_VOLTAGE";
            internal const string MODEL_GROUP = "MODEL_GROUP";//"MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";//"MODEL_NAME";
            internal const string VALUE = "VALUE";//"VALUE";
        }

        /// <summary>
        /// Holds only the EL_GROUND_TYPE_TBD table name. The ID_GROUND_TYPE text also appears in
        /// EL_HANDHOLE and EL_LIGHT, not only in the ground classes.
        /// </summary>
        internal static class EL_GROUND_TYPE_TBD
        {
            internal const string _Name = "EL_GROUND_TYPE_TBD";//"EL_GROUND_TYPE_TBD";
        }

        /// <summary>
        /// Names the EL_GUY table. It is one of two classes here that declare a geometry column and
        /// one of several with no _LabelDefId. Its own columns include ANCHOR_COUNT,
        /// ANCHOR_ROD_COUNT, HEIGHT, LEAD_LENGTH and STRAND_SIZE. It has no VALUE, FID_MANUFACTURER
        /// or ID_MATERIAL constant.
        /// </summary>
        internal static class EL_GUY
        {
            internal const string _Name = "EL_GUY";//"EL_GUY";
            internal const string _Pk = "FID";
            /// <summary>
            /// Like _Name and _Pk, _Geometry carries an underscore and no trailing comment. It
            /// therefore stands apart from the alphabetical column list below, and its identifier
            /// does not equal its value.
            /// </summary>
            internal const string _Geometry = "GEOM";
            /// <summary>
            /// EL_GUY pairs GEOM with LENGTH, while EL_INTERNAL_CELL pairs GEOM with AREA. No class
            /// here declares both, so code that reads _Length or _Area must pick the matching class
            /// or it will not compile.
            /// </summary>
            internal const string _Length = "LENGTH";
            internal const string ANCHOR_COUNT = "ANCHOR_COUNT";//"ANCHOR_COUNT";
            internal const string ANCHOR_ROD_COUNT = "ANCHOR_ROD_COUNT";//"ANCHOR_ROD_COUNT";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";//"CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";//"DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";//"DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";//"DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";//"DATE_STARTUP";
            internal const string FID_LOCATION = "FID_LOCATION";//"FID_LOCATION";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";//"FID_STRUCTURE";
            internal const string HEIGHT = "HEIGHT";//"HEIGHT";
            internal const string ID_ACCURACY = "ID_ACCURACY";//"ID_ACCURACY";
            internal const string ID_GUY_TYPE = "ID_GUY_TYPE";//"ID_GUY_TYPE";
            /// <summary>
            /// LEAD_LENGTH is an ordinary column constant and is separate from _Length above, whose
            /// value is "LENGTH". The two must not be swapped.
            /// </summary>
            internal const string LEAD_LENGTH = "LEAD_LENGTH";//"LEAD_LENGTH";
            internal const string NAME_NUMBER = "NAME_NUMBER";//"NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";//"NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";//"SERIAL_NUMBER";
            internal const string STRAND_SIZE = "STRAND_SIZE";//"STRAND_SIZE";
            internal const string USER_FLAG = "USER_FLAG";//"USER_FLAG";
        }

        /// <summary>
        /// Holds only the EL_GUY_TYPE_TBD table name; its name matches the ID_GUY_TYPE column text
        /// of EL_GUY.
        /// </summary>
        internal static class EL_GUY_TYPE_TBD
        {
            internal const string _Name = "EL_GUY_TYPE_TBD";//"EL_GUY_TYPE_TBD";
        }

        /// <summary>
        /// Names the EL_HANDHOLE table. Its column set is close to EL_FUSE_BANK's, including
        /// CHARACTERISTIC, DIMENSION_1 to DIMENSION_3, HOR and VER. It also has FID_SUPPORT,
        /// ID_GROUND_TYPE, ID_HANDHOLE_TYPE and ID_STATE.
        /// </summary>
        internal static class EL_HANDHOLE
        {
            internal const string _Name = "EL_HANDHOLE";//"EL_HANDHOLE";
            internal const string _Pk = "FID";
            /// <summary>
            /// 822 is followed in this file by 824 on EL_ISOLATOR. Neither
            /// EL_INTERMEDIATE_STRUCTURE nor EL_INTERNAL_CELL, which sit between them, declares a
            /// _LabelDefId.
            /// </summary>
            internal const long _LabelDefId = 822; //822
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";//"CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";//"CHARACTERISTIC";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";//"DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";//"DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";//"DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";//"DATE_STARTUP";
            internal const string DIMENSION_1 = "DIMENSION_1";//"DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";//"DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";//"DIMENSION_3";
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";//"FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";//"FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";//"FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";//"FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";//"FID_CONTACT_OWNER";
            internal const string FID_LOCATION = "FID_LOCATION";//"FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string FID_SUPPORT = "FID_SUPPORT";//"FID_SUPPORT";
            internal const string HOR = "HOR";//"HOR";
            internal const string ID_ACCURACY = "ID_ACCURACY";//"ID_ACCURACY";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";//"ID_DISPOSITION_STATE";
            /// <summary>
            /// Same text as EL_GROUND's ID_GROUND_TYPE. Because these constants are per class,
            /// editing this one leaves EL_GROUND's unchanged.
            /// </summary>
            internal const string ID_GROUND_TYPE = "ID_GROUND_TYPE";//"ID_GROUND_TYPE";
            internal const string ID_HANDHOLE_TYPE = "ID_HANDHOLE_TYPE";//"ID_HANDHOLE_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";//"ID_MATERIAL";
            internal const string ID_STATE = "ID_STATE";//"ID_STATE";
            internal const string NAME_NUMBER = "NAME_NUMBER";//"NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";//"NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";//"SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";//"USER_FLAG";
            internal const string VALUE = "VALUE";//"VALUE";
            internal const string VER = "VER";//"VER";
        }

        /// <summary>
        /// Names the EL_HANDHOLE_MODEL table. Each of its columns other than MODEL_GROUP and
        /// MODEL_NAME also appears in EL_HANDHOLE with the same text.
        /// </summary>
        internal static class EL_HANDHOLE_MODEL
        {
            internal const string _Name = "EL_HANDHOLE_MODEL";//"EL_HANDHOLE_MODEL";
            internal const string _Pk = "FID";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";//"CHARACTERISTIC";
            internal const string DIMENSION_1 = "DIMENSION_1";//"DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";//"DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";//"DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string ID_HANDHOLE_TYPE = "ID_HANDHOLE_TYPE";//"ID_HANDHOLE_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";//"ID_MATERIAL";
            internal const string MODEL_GROUP = "MODEL_GROUP";//"MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";//"MODEL_NAME";
            internal const string VALUE = "VALUE";//"VALUE";
        }

        /// <summary>
        /// Holds only the EL_HANDHOLE_TYPE_TBD table name, matching the ID_HANDHOLE_TYPE column
        /// text of the two handhole classes.
        /// </summary>
        internal static class EL_HANDHOLE_TYPE_TBD
        {
            internal const string _Name = "EL_HANDHOLE_TYPE_TBD";//"EL_HANDHOLE_TYPE_TBD";
        }

        /// <summary>
        /// Names the EL_INTERMEDIATE_STRUCTURE table. It has a short column list of dates,
        /// FID_LOCATION, FID_STRUCTURE, ID_ACCURACY, NAME_NUMBER, NARRATIVE and USER_FLAG. There is
        /// no _LabelDefId and no geometry, and no _MODEL or _TBD class belongs to it here.
        /// </summary>
        internal static class EL_INTERMEDIATE_STRUCTURE
        {
            internal const string _Name = "EL_INTERMEDIATE_STRUCTURE";//"EL_INTERMEDIATE_STRUCTURE";
            internal const string _Pk = "FID";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";//"CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";//"DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";//"DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";//"DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";//"DATE_STARTUP";
            internal const string FID_LOCATION = "FID_LOCATION";//"FID_LOCATION";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";//"FID_STRUCTURE";
            internal const string ID_ACCURACY = "ID_ACCURACY";//"ID_ACCURACY";
            internal const string NAME_NUMBER = "NAME_NUMBER";//"NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";//"NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";//"USER_FLAG";
        }

        /// <summary>
        /// Names the EL_INTERNAL_CELL table, the second class with a geometry column. It has no
        /// _LabelDefId. Its columns include ID_CELL_TYPE, but no _TBD class in this file has a
        /// matching name.
        /// </summary>
        internal static class EL_INTERNAL_CELL
        {
            internal const string _Name = "EL_INTERNAL_CELL";//"EL_INTERNAL_CELL";
            internal const string _Pk = "FID";
            /// <summary>
            /// Same "GEOM" text as EL_GUY._Geometry. Each class still holds its own copy.
            /// </summary>
            internal const string _Geometry = "GEOM";
            /// <summary>
            /// Only this class declares _Area. Code written against EL_GUY, which declares _Length
            /// instead, cannot reuse the member name here.
            /// </summary>
            internal const string _Area = "AREA";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";//"DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";//"DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";//"DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";//"DATE_STARTUP";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";//"FID_EXTERNAL_STRUCTURE";
            internal const string FID_LOCATION = "FID_LOCATION";//"FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string ID_ACCURACY = "ID_ACCURACY";//"ID_ACCURACY";
            internal const string ID_CELL_TYPE = "ID_CELL_TYPE";//"ID_CELL_TYPE";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";//"ID_DISPOSITION_STATE";
            internal const string ID_STATE = "ID_STATE";//"ID_STATE";
            internal const string NAME_NUMBER = "NAME_NUMBER";//"NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";//"NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";//"SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";//"USER_FLAG";
        }

        /// <summary>
        /// Names the EL_ISOLATOR table. Its column list matches EL_GENERATOR's electrical columns:
        /// circuit, structure, current, voltage, normal state and state. It lacks the FID_CONTACT_
        /// and FID_LOCATION columns and adds ID_ISOLATOR_TYPE.
        /// </summary>
        internal static class EL_ISOLATOR
        {
            internal const string _Name = "EL_ISOLATOR";//"EL_ISOLATOR";
            internal const string _Pk = "FID";
            /// <summary>
            /// Resumes the rising sequence after 822, with 823 not used by any class here.
            /// </summary>
            internal const long _LabelDefId = 824; //824
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";//"CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";//"CHARACTERISTIC";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";//"COOLING_SYSTEM";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";//"DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";//"DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";//"DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";//"DATE_STARTUP";
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";//"DEVICE_NUMBER";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";//"FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";//"FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";//"FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";//"ID_CURRENT";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";//"ID_DISPOSITION_STATE";
            internal const string ID_ISOLATOR_TYPE = "ID_ISOLATOR_TYPE";//"ID_ISOLATOR_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";//"ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";//"ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";//"ID_NORMAL_STATE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";//"ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";//"ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";//"ID_VOLTAGE";
            internal const string NAME_NUMBER = "NAME_NUMBER";//"NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";//"NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";//"SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";//"USER_FLAG";
            internal const string VALUE = "VALUE";//"VALUE";
        }

        /// <summary>
        /// Names the EL_ISOLATOR_MODEL table. Apart from MODEL_GROUP and MODEL_NAME, all its
        /// columns are also in EL_ISOLATOR with the same text.
        /// </summary>
        internal static class EL_ISOLATOR_MODEL
        {
            internal const string _Name = "EL_ISOLATOR_MODEL";//"EL_ISOLATOR_MODEL";
            internal const string _Pk = "FID";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";//"CHARACTERISTIC";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string ID_ISOLATOR_TYPE = "ID_ISOLATOR_TYPE";//"ID_ISOLATOR_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";//"ID_MATERIAL";
            internal const string MODEL_GROUP = "MODEL_GROUP";//"MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";//"MODEL_NAME";
            internal const string VALUE = "VALUE";//"VALUE";
        }

        /// <summary>
        /// Holds only the EL_ISOLATOR_TYPE_TBD table name; its name matches ID_ISOLATOR_TYPE in the
        /// two isolator classes.
        /// </summary>
        internal static class EL_ISOLATOR_TYPE_TBD
        {
            internal const string _Name = "EL_ISOLATOR_TYPE_TBD";//"EL_ISOLATOR_TYPE_TBD";
        }

        /// <summary>
        /// Names the EL_JUNCTION table. It is like EL_ISOLATOR but has no CHARACTERISTIC,
        /// ID_MATERIAL, VALUE or type column. No _TBD class for it appears in this file.
        /// </summary>
        internal static class EL_JUNCTION
        {
            internal const string _Name = "EL_JUNCTION";//"EL_JUNCTION";
            internal const string _Pk = "FID";
            /// <summary>
            /// Next after EL_ISOLATOR's 824.
            /// </summary>
            internal const long _LabelDefId = 825; //825
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";//"CADASTRAL_INFO";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";//"COOLING_SYSTEM";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";//"DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";//"DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";//"DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";//"DATE_STARTUP";
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";//"DEVICE_NUMBER";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";//"FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";//"FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";//"FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";//"ID_CURRENT";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";//"ID_DISPOSITION_STATE";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";//"ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";//"ID_NORMAL_STATE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";//"ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";//"ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";//"ID_VOLTAGE";
            internal const string NAME_NUMBER = "NAME_NUMBER";//"NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";//"NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";//"SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";//"USER_FLAG";
        }

        /// <summary>
        /// Names the EL_JUNCTION_MODEL table, the smallest _MODEL class here. It has
        /// FID_MANUFACTURER and ID_NOMINAL_VOLTAGE, both also in EL_JUNCTION, plus MODEL_GROUP and
        /// MODEL_NAME.
        /// </summary>
        internal static class EL_JUNCTION_MODEL
        {
            internal const string _Name = "EL_JUNCTION_MODEL";//"EL_JUNCTION_MODEL";
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";//"ID_NOMINAL_VOLTAGE";
            internal const string MODEL_GROUP = "MODEL_GROUP";//"MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";//"MODEL_NAME";
        }

        /// <summary>
        /// Names the EL_LAMP table. It has no _LabelDefId and only two date columns, DATE_CREATION
        /// and DATE_INSTALLATION. Its own columns include FID_LUMINAIRE, ID_LAMP_MODE,
        /// ID_LAMP_TYPE, PERCENT_USAGE and POWER.
        /// </summary>
        internal static class EL_LAMP
        {
            internal const string _Name = "EL_LAMP";//"EL_LAMP";
            internal const string _Pk = "FID";
            internal const string DATE_CREATION = "DATE_CREATION";//"DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";//"DATE_INSTALLATION";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";//"FID_EXTERNAL_STRUCTURE";
            /// <summary>
            /// FID_LUMINAIRE appears only here. No class in this file has a _Name built from that
            /// text, so its target cannot be taken from these constants.
            /// </summary>
            internal const string FID_LUMINAIRE = "FID_LUMINAIRE";//"FID_LUMINAIRE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";//"ID_DISPOSITION_STATE";
            /// <summary>
            /// ID_LAMP_MODE and ID_LAMP_TYPE match the names of EL_LAMP_MODE_TBD and
            /// EL_LAMP_TYPE_TBD below. Only ID_LAMP_TYPE also appears in EL_LAMP_MODEL.
            /// </summary>
            internal const string ID_LAMP_MODE = "ID_LAMP_MODE";//"ID_LAMP_MODE";
            internal const string ID_LAMP_TYPE = "ID_LAMP_TYPE";//"ID_LAMP_TYPE";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";//"ID_NOMINAL_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";//"ID_STATE";
            internal const string NAME_NUMBER = "NAME_NUMBER";//"NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";//"NARRATIVE";
            internal const string PERCENT_USAGE = "PERCENT_USAGE";//"PERCENT_USAGE";
            internal const string POWER = "POWER";//"POWER";
            internal const string USER_FLAG = "USER_FLAG";//"USER_FLAG";
        }

        /// <summary>
        /// Names the EL_LAMP_MODEL table. Apart from MODEL_GROUP and MODEL_NAME, each column also
        /// appears in EL_LAMP with the same text, POWER included.
        /// </summary>
        internal static class EL_LAMP_MODEL
        {
            internal const string _Name = "EL_LAMP_MODEL";//"EL_LAMP_MODEL";
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string ID_LAMP_TYPE = "ID_LAMP_TYPE";//"ID_LAMP_TYPE";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";//"ID_NOMINAL_VOLTAGE";
            internal const string MODEL_GROUP = "MODEL_GROUP";//"MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";//"MODEL_NAME";
            /// <summary>
            /// POWER also appears in EL_LAMP and EL_LIGHT with the same text, and no other class
            /// here declares it.
            /// </summary>
            internal const string POWER = "POWER";//"POWER";
        }

        /// <summary>
        /// Holds only the EL_LAMP_MODE_TBD table name.
        /// </summary>
        internal static class EL_LAMP_MODE_TBD
        {
            internal const string _Name = "EL_LAMP_MODE_TBD";//"EL_LAMP_MODE_TBD";
        }

        /// <summary>
        /// Holds only the EL_LAMP_TYPE_TBD table name.
        /// </summary>
        internal static class EL_LAMP_TYPE_TBD
        {
            internal const string _Name = "EL_LAMP_TYPE_TBD";//"EL_LAMP_TYPE_TBD";
        }

        /// <summary>
        /// Holds only the EL_LAYING_TYPE_TBD table name. Unlike the other _TBD classes, no column
        /// in this file has a name that matches it.
        /// </summary>
        internal static class EL_LAYING_TYPE_TBD
        {
            internal const string _Name = "EL_LAYING_TYPE_TBD";//"EL_LAYING_TYPE_TBD";
        }

        /// <summary>
        /// Names the EL_LIGHT table. Of the date columns it has only DATE_CREATION. Its own columns
        /// include ARM_LENGTH, BILLED_CONSUMPTION, CONSUMPTION, ID_LIGHT_ANCHOR, ID_LIGHT_TYPE,
        /// LOAD_FACTOR and POWER. Beyond these it carries the contact, circuit, structure, support,
        /// voltage and state columns seen on the earlier tables.
        /// </summary>
        internal static class EL_LIGHT
        {
            internal const string _Name = "EL_LIGHT";//"EL_LIGHT";
            internal const string _Pk = "FID";
            /// <summary>
            /// The highest _LabelDefId here. 826 is skipped after EL_JUNCTION's 825, and EL_LAMP
            /// between them declares none.
            /// </summary>
            internal const long _LabelDefId = 827; //827
            /// <summary>
            /// ARM_LENGTH and HEIGHT are plain column names, separate from any _Length member.
            /// EL_LIGHT declares no geometry constant.
            /// </summary>
            internal const string ARM_LENGTH = "ARM_LENGTH";//"ARM_LENGTH";
            internal const string BILLED_CONSUMPTION = "BILLED_CONSUMPTION";//"BILLED_CONSUMPTION";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";//"CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";//"CHARACTERISTIC";
            internal const string CONSUMPTION = "CONSUMPTION";//"CONSUMPTION";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";//"COOLING_SYSTEM";
            internal const string DATE_CREATION = "DATE_CREATION";//"DATE_CREATION";
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";//"DEVICE_NUMBER";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";//"FID_CIRCUIT";
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";//"FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";//"FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";//"FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";//"FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";//"FID_CONTACT_OWNER";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";//"FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";//"FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";//"FID_STRUCTURE";
            internal const string FID_SUPPORT = "FID_SUPPORT";//"FID_SUPPORT";
            internal const string HEIGHT = "HEIGHT";//"HEIGHT";
            internal const string ID_CURRENT = "ID_CURRENT";//"ID_CURRENT";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";//"ID_DISPOSITION_STATE";
            internal const string ID_GROUND_TYPE = "ID_GROUND_TYPE";//"ID_GROUND_TYPE";
            /// <summary>
            /// ID_LIGHT_ANCHOR and ID_LIGHT_TYPE appear only in EL_LIGHT. No _TBD class in this
            /// file carries a matching name.
            /// </summary>
            internal const string ID_LIGHT_ANCHOR = "ID_LIGHT_ANCHOR";//"ID_LIGHT_ANCHOR";
            internal const string ID_LIGHT_TYPE = "ID_LIGHT_TYPE";//"ID_LIGHT_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";//"ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";//"ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";//"ID_NORMAL_STATE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";//"ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";//"ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";//"ID_VOLTAGE";
            /// <summary>
            /// LOAD_FACTOR, CONSUMPTION and BILLED_CONSUMPTION are declared only here. Code
            /// computing with them must read them from EL_LIGHT, since no other table here names
            /// them.
            /// </summary>
            internal const string LOAD_FACTOR = "LOAD_FACTOR";//"LOAD_FACTOR";
            internal const string NAME_NUMBER = "NAME_NUMBER";//"NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";//"NARRATIVE";
            /// <summary>
            /// Same "POWER" text as in EL_LAMP and EL_LAMP_MODEL. Each of the three classes holds
            /// its own copy, so a change must be made in each.
            /// </summary>
            internal const string POWER = "POWER";//"POWER";
            internal const string USER_FLAG = "USER_FLAG";//"USER_FLAG";
            internal const string VALUE = "VALUE";//"VALUE";
        }
    }
}
