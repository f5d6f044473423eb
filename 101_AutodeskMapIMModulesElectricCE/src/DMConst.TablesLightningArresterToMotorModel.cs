/*
 * Defines name constants for the ElectricCE namespace as nested static classes inside the internal
 * DMConst class, so callers write DMConst.EL_MOTOR.ID_STATE instead of repeating a literal. Each
 * nested class has a _Name whose text is exactly the class's own identifier. Every class not
 * ending in _TBD also declares a _Pk of "FID" and further string constants. Those constants
 * without a leading underscore all hold text identical to their identifier. Nothing here holds
 * state or runs code: the compiler substitutes each literal at its use, and no nested class refers
 * to another.
 */
namespace Autodesk.Map.IM.Modules.ElectricCE
{
    internal static partial class DMConst
    {
        /// <summary>
        /// Groups the names for EL_LIGHTNING_ARRESTER: the underscore members _Name, _Pk and
        /// _LabelDefId, then the plain members in alphabetical order. Declaring one identifier
        /// twice in this class fails to compile. The same identifier in a sibling class, such as
        /// CHARACTERISTIC, is a separate constant that has to be edited on its own.
        /// </summary>
        internal static class EL_LIGHTNING_ARRESTER
        {
            /// <summary>
            /// Repeats the enclosing class identifier as text so a caller holding only
            /// DMConst.EL_LIGHTNING_ARRESTER can get the name as a string. Nothing ties the literal
            /// to the class name, so renaming the class without editing this value leaves the two
            /// out of step.
            /// </summary>
            internal const string _Name = @"EL_LIGHTNING_ARRESTER";

            /// <summary>
            /// Holds "FID", the same text as the _Pk of every class here that declares one. Each
            /// copy is its own constant, so changing the text here leaves the sibling classes
            /// unchanged.
            /// </summary>
            internal const string _Pk = @"FID";

            /// <summary>
            /// Typed long rather than string, so it can be passed where a numeric id is needed
            /// without parsing. Within this file, each class that declares a _LabelDefId gives it a
            /// different value.
            /// </summary>
            internal const long _LabelDefId = 828;

            /// <summary>
            /// Plain members are spelled exactly like their identifiers, so CADASTRAL_INFO yields
            /// "CADASTRAL_INFO". Keeping that match when adding members lets a reader know the text
            /// from the C# name alone.
            /// </summary>
            internal const string CADASTRAL_INFO = @"CADASTRAL_INFO";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string COOLING_SYSTEM = @"COOLING_SYSTEM";

            internal const string DATE_ACQUIRED = @"DATE_ACQUIRED";

            internal const string DATE_CREATION = @"DATE_CREATION";

            internal const string DATE_INSTALLATION = @"DATE_INSTALLATION";

            internal const string DATE_STARTUP = @"DATE_STARTUP";

            internal const string DEVICE_NUMBER = @"DEVICE_NUMBER";

            internal const string FID_CIRCUIT = @"FID_CIRCUIT";

            internal const string FID_EXTERNAL_STRUCTURE = @"FID_EXTERNAL_STRUCTURE";

            internal const string FID_STRUCTURE = @"FID_STRUCTURE";

            internal const string ID_CURRENT = @"ID_CURRENT";

            /// <summary>
            /// EL_LIGHTNING_ARRE_MODEL declares this name with the same value, as it does
            /// CHARACTERISTIC and UNITS_PER_STACK. The copies are independent constants, so a
            /// spelling change here must be repeated there.
            /// </summary>
            internal const string ID_LIGHTNING_ARREST = @"ID_LIGHTNING_ARREST";

            internal const string ID_NOMINAL_VOLTAGE = @"ID_NOMINAL_VOLTAGE";

            internal const string ID_NORMAL_STATE = @"ID_NORMAL_STATE";

            internal const string ID_SHORT_CIRCUIT_VOLTAGE = @"ID_SHORT_CIRCUIT_VOLTAGE";

            internal const string ID_STATE = @"ID_STATE";

            internal const string ID_VOLTAGE = @"ID_VOLTAGE";

            internal const string NAME_NUMBER = @"NAME_NUMBER";

            internal const string NARRATIVE = @"NARRATIVE";

            internal const string SERIAL_NUMBER = @"SERIAL_NUMBER";

            internal const string UNITS_PER_STACK = @"UNITS_PER_STACK";

            internal const string USER_FLAG = @"USER_FLAG";

        }

        /// <summary>
        /// Like every class ending in _TBD, it declares only _Name. Because it has no _Pk, writing
        /// DMConst.EL_LIGHTNING_ARREST_TBD._Pk is a compile error rather than a silent default.
        /// </summary>
        internal static class EL_LIGHTNING_ARREST_TBD
        {
            internal const string _Name = @"EL_LIGHTNING_ARREST_TBD";
        }

        /// <summary>
        /// The class identifier and its _Name text share the shortened spelling
        /// EL_LIGHTNING_ARRE_MODEL. A text search for the EL_LIGHTNING_ARRESTER prefix therefore
        /// misses this class.
        /// </summary>
        internal static class EL_LIGHTNING_ARRE_MODEL
        {
            internal const string _Name = @"EL_LIGHTNING_ARRE_MODEL";

            internal const string _Pk = @"FID";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string ID_LIGHTNING_ARREST = @"ID_LIGHTNING_ARREST";

            internal const string MODEL_GROUP = @"MODEL_GROUP";

            internal const string MODEL_NAME = @"MODEL_NAME";

            internal const string UNITS_PER_STACK = @"UNITS_PER_STACK";
        }

        /// <summary>
        /// Its _Name text matches the ANCHOR wording of EL_LIGHT_MODEL.ID_LIGHT_ANCHOR. The code
        /// does not connect the two, so renaming one leaves the other as it was.
        /// </summary>
        internal static class EL_LIGHT_ANCHOR_TBD
        {
            internal const string _Name = @"EL_LIGHT_ANCHOR_TBD";
        }

        /// <summary>
        /// Mixes the type names ID_LIGHT_ANCHOR and ID_LIGHT_TYPE, which echo the neighbouring
        /// EL_LIGHT_ANCHOR_TBD and EL_LIGHT_TYPE_TBD, with ARM_LENGTH, HEIGHT and POWER. Like each
        /// *_MODEL class here it has MODEL_GROUP and MODEL_NAME but no _LabelDefId. Unlike the
        /// other model classes, no class in this file is named EL_LIGHT to share its remaining
        /// names.
        /// </summary>
        internal static class EL_LIGHT_MODEL
        {
            internal const string _Name = @"EL_LIGHT_MODEL";

            internal const string _Pk = @"FID";

            internal const string ARM_LENGTH = @"ARM_LENGTH";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";

            internal const string HEIGHT = @"HEIGHT";

            internal const string ID_LIGHT_ANCHOR = @"ID_LIGHT_ANCHOR";

            internal const string ID_LIGHT_TYPE = @"ID_LIGHT_TYPE";

            internal const string ID_NOMINAL_VOLTAGE = @"ID_NOMINAL_VOLTAGE";

            internal const string MODEL_GROUP = @"MODEL_GROUP";

            internal const string MODEL_NAME = @"MODEL_NAME";

            internal const string POWER = @"POWER";

            internal const string VALUE = @"VALUE";
        }

        internal static class EL_LIGHT_TYPE_TBD
        {
            internal const string _Name = @"EL_LIGHT_TYPE_TBD";
        }

        /// <summary>
        /// The only class with a _Pk that declares no plain members: every entry is
        /// underscore-prefixed. Several of those entries hold text that differs from their
        /// identifier, so the value must be read here rather than inferred from the C# name.
        /// </summary>
        internal static class EL_LINE
        {
            internal const string _Name = @"EL_LINE";

            internal const string _Pk = @"FID";

            /// <summary>
            /// Holds "GEOM", not the identifier's spelling. EL_LUMINAIRE and EL_MARKER declare
            /// _Geometry with the same text.
            /// </summary>
            internal const string _Geometry = @"GEOM";

            /// <summary>
            /// EL_MARKER also declares _Length as "LENGTH". EL_LUMINAIRE has _Geometry but no
            /// _Length, so code reading a length name cannot treat all three classes alike.
            /// </summary>
            internal const string _Length = @"LENGTH";

            /// <summary>
            /// Holds "FID_ATTR" although the identifier reads _UtilityFidAttr. Likewise, the next
            /// member holds "F_CLASS_ID_ATTR" and _UtilityInfo holds "UTILITY_INFO", all upper case
            /// with underscores.
            /// </summary>
            internal const string _UtilityFidAttr = @"FID_ATTR";

            internal const string _UtilityFClassIdAttr = @"F_CLASS_ID_ATTR";

            internal const string _UtilityInfo = @"UTILITY_INFO";
        }

        /// <summary>
        /// Shares the FID_CONTACT_* names, DIMENSION_1 to DIMENSION_3, HOR, VER and ID_ACCURACY
        /// with EL_LV_BOARD and EL_MANHOLE. Compared with those two it adds ACCESS_HELP, IS_KEY,
        /// ID_GROUND_TYPE, ID_BOX_CONSTRUCTION and NUMBER_SWITCH_POSITION.
        /// </summary>
        internal static class EL_LINK_BOX
        {
            internal const string _Name = @"EL_LINK_BOX";

            internal const string _Pk = @"FID";

            /// <summary>
            /// A distinct long value from the other _LabelDefId constants here. It is read as a
            /// number, so it is not interchangeable with the string members around it.
            /// </summary>
            internal const long _LabelDefId = 829;

            internal const string ACCESS_HELP = @"ACCESS_HELP";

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

            /// <summary>
            /// HOR and VER appear together in EL_LINK_BOX, EL_LV_BOARD and EL_MANHOLE. Code that
            /// handles one of the pair can find the other in the same class.
            /// </summary>
            internal const string HOR = @"HOR";

            internal const string ID_ACCURACY = @"ID_ACCURACY";

            internal const string ID_BOX_CONSTRUCTION = @"ID_BOX_CONSTRUCTION";

            internal const string ID_DISPOSITION_STATE = @"ID_DISPOSITION_STATE";

            internal const string ID_GROUND_TYPE = @"ID_GROUND_TYPE";

            internal const string ID_LINK_BOX_TYPE = @"ID_LINK_BOX_TYPE";

            internal const string ID_MATERIAL = @"ID_MATERIAL";

            internal const string ID_STATE = @"ID_STATE";

            internal const string IS_KEY = @"IS_KEY";

            internal const string NAME_NUMBER = @"NAME_NUMBER";

            internal const string NARRATIVE = @"NARRATIVE";

            internal const string NUMBER_SWITCH_POSITION = @"NUMBER_SWITCH_POSITION";

            internal const string SERIAL_NUMBER = @"SERIAL_NUMBER";

            internal const string USER_FLAG = @"USER_FLAG";

            internal const string VALUE = @"VALUE";

            internal const string VER = @"VER";
        }

        /// <summary>
        /// Each member other than _Name, MODEL_GROUP and MODEL_NAME also appears in EL_LINK_BOX
        /// with the same text. A change to one of those shared names has to be made in both classes
        /// to stay consistent.
        /// </summary>
        internal static class EL_LINK_BOX_MODEL
        {
            internal const string _Name = @"EL_LINK_BOX_MODEL";

            internal const string _Pk = @"FID";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string DIMENSION_1 = @"DIMENSION_1";

            internal const string DIMENSION_2 = @"DIMENSION_2";

            internal const string DIMENSION_3 = @"DIMENSION_3";

            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";

            internal const string ID_BOX_CONSTRUCTION = @"ID_BOX_CONSTRUCTION";

            internal const string ID_LINK_BOX_TYPE = @"ID_LINK_BOX_TYPE";

            internal const string ID_MATERIAL = @"ID_MATERIAL";

            internal const string MODEL_GROUP = @"MODEL_GROUP";

            internal const string MODEL_NAME = @"MODEL_NAME";

            internal const string VALUE = @"VALUE";
        }

        /// <summary>
        /// Its _Name text is the suffix of ID_LINK_BOX_TYPE in EL_LINK_BOX and EL_LINK_BOX_MODEL.
        /// Only the spelling lines up; no code here connects them.
        /// </summary>
        internal static class EL_LINK_BOX_TYPE_TBD
        {
            internal const string _Name = @"EL_LINK_BOX_TYPE_TBD";

        }

        /// <summary>
        /// The smallest class with a _LabelDefId: besides the underscore members it holds only
        /// NAME, NAME_NUMBER, NARRATIVE and USER_FLAG. The FID_LOCATION constant in EL_LINK_BOX,
        /// EL_LUMINAIRE, EL_LV_BOARD, EL_MANHOLE, EL_MARKER and EL_METER carries the same LOCATION
        /// wording.
        /// </summary>
        internal static class EL_LOCATION
        {
            internal const string _Name = @"EL_LOCATION";

            internal const string _Pk = @"FID";

            internal const long _LabelDefId = 831;

            /// <summary>
            /// NAME and NAME_NUMBER are separate constants with different text. Code must pick the
            /// one it means, since neither stands in for the other.
            /// </summary>
            internal const string NAME = @"NAME";

            internal const string NAME_NUMBER = @"NAME_NUMBER";

            internal const string NARRATIVE = @"NARRATIVE";

            internal const string USER_FLAG = @"USER_FLAG";
        }

        /// <summary>
        /// Declares _Geometry, _Orientation, _Quality and _Z but no _LabelDefId, whereas EL_MARKER
        /// declares both kinds. Callers cannot assume that a class with _Geometry also offers a
        /// label id.
        /// </summary>
        internal static class EL_LUMINAIRE
        {
            internal const string _Name = @"EL_LUMINAIRE";

            internal const string _Pk = @"FID";

            internal const string _Geometry = @"GEOM";

            internal const string _Orientation = @"ORIENTATION";

            /// <summary>
            /// _Quality and _Z appear only here and in EL_MARKER, each with text equal to the
            /// identifier minus its leading underscore.
            /// </summary>
            internal const string _Quality = @"QUALITY";

            internal const string _Z = @"Z";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string CONSTRUCTION = @"CONSTRUCTION";

            internal const string DATE_CREATION = @"DATE_CREATION";

            internal const string DATE_INSTALLATION = @"DATE_INSTALLATION";

            internal const string FID_CONTACT_CONCESSIONAIRE = @"FID_CONTACT_CONCESSIONAIRE";

            internal const string FID_CONTACT_INSTALLER = @"FID_CONTACT_INSTALLER";

            internal const string FID_CONTACT_MAINTENANCE = @"FID_CONTACT_MAINTENANCE";

            internal const string FID_CONTACT_OPERATOR = @"FID_CONTACT_OPERATOR";

            internal const string FID_CONTACT_OWNER = @"FID_CONTACT_OWNER";

            /// <summary>
            /// FID_LIGHT and FID_SUPPORT are plain constants. FID_SUPPORT also appears in
            /// EL_MINOR_CONSUMER with the same text.
            /// </summary>
            internal const string FID_LIGHT = @"FID_LIGHT";

            internal const string FID_LOCATION = @"FID_LOCATION";

            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";

            internal const string FID_SUPPORT = @"FID_SUPPORT";

            internal const string ID_DISPOSITION_STATE = @"ID_DISPOSITION_STATE";

            internal const string ID_LUMINAIRE_TYPE = @"ID_LUMINAIRE_TYPE";

            internal const string ID_NOMINAL_VOLTAGE = @"ID_NOMINAL_VOLTAGE";

            internal const string ID_STATE = @"ID_STATE";

            internal const string NAME_NUMBER = @"NAME_NUMBER";

            internal const string NARRATIVE = @"NARRATIVE";

            internal const string POWER = @"POWER";

            internal const string USAGE_FACTOR = @"USAGE_FACTOR";

            internal const string USER_FLAG = @"USER_FLAG";
        }

        /// <summary>
        /// Each member apart from _Name, MODEL_GROUP and MODEL_NAME also appears in EL_LUMINAIRE.
        /// Unlike most model classes here it declares no VALUE, so DMConst.EL_LUMINAIRE_MODEL.VALUE
        /// does not compile.
        /// </summary>
        internal static class EL_LUMINAIRE_MODEL
        {
            internal const string _Name = @"EL_LUMINAIRE_MODEL";

            internal const string _Pk = @"FID";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";

            internal const string ID_LUMINAIRE_TYPE = @"ID_LUMINAIRE_TYPE";

            internal const string ID_NOMINAL_VOLTAGE = @"ID_NOMINAL_VOLTAGE";

            internal const string MODEL_GROUP = @"MODEL_GROUP";

            internal const string MODEL_NAME = @"MODEL_NAME";

            internal const string POWER = @"POWER";
        }

        internal static class EL_LUMINAIRE_TYPE_TBD
        {
            internal const string _Name = @"EL_LUMINAIRE_TYPE_TBD";
        }

        /// <summary>
        /// Lists the contact, dimension and HOR/VER names found in EL_LINK_BOX and EL_MANHOLE, but,
        /// unlike both, has no ID_STATE. Its type name ID_LV_BOARD_TYPE also appears in
        /// EL_LV_BOARD_MODEL and matches the text of EL_LV_BOARD_TYPE_TBD._Name.
        /// </summary>
        internal static class EL_LV_BOARD
        {
            internal const string _Name = @"EL_LV_BOARD";

            internal const string _Pk = @"FID";

            internal const long _LabelDefId = 832;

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

            internal const string ID_LV_BOARD_TYPE = @"ID_LV_BOARD_TYPE";

            internal const string ID_MATERIAL = @"ID_MATERIAL";

            internal const string NAME_NUMBER = @"NAME_NUMBER";

            internal const string NARRATIVE = @"NARRATIVE";

            internal const string SERIAL_NUMBER = @"SERIAL_NUMBER";

            internal const string USER_FLAG = @"USER_FLAG";

            internal const string VALUE = @"VALUE";

            internal const string VER = @"VER";
        }

        /// <summary>
        /// Each member except _Name, MODEL_GROUP and MODEL_NAME also appears in EL_LV_BOARD with
        /// identical text. Edits to those shared names belong in both classes.
        /// </summary>
        internal static class EL_LV_BOARD_MODEL
        {
            internal const string _Name = @"EL_LV_BOARD_MODEL";

            internal const string _Pk = @"FID";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string DIMENSION_1 = @"DIMENSION_1";

            internal const string DIMENSION_2 = @"DIMENSION_2";

            internal const string DIMENSION_3 = @"DIMENSION_3";

            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";

            internal const string ID_LV_BOARD_TYPE = @"ID_LV_BOARD_TYPE";

            internal const string ID_MATERIAL = @"ID_MATERIAL";

            internal const string MODEL_GROUP = @"MODEL_GROUP";

            internal const string MODEL_NAME = @"MODEL_NAME";

            internal const string VALUE = @"VALUE";
        }

        internal static class EL_LV_BOARD_TYPE_TBD
        {
            internal const string _Name = @"EL_LV_BOARD_TYPE_TBD";

        }

        /// <summary>
        /// Built around FID_FEATURE, FID_CONTACT and FID_OBSERVATION plus the three names
        /// MAINTENANCE_DATE, MAINTENANCE_NEXT_DATE and MAINTENANCE_PERIOD. The code defines only
        /// these names; no calculation linking the three values exists here.
        /// </summary>
        internal static class EL_MAINTENANCE
        {
            internal const string _Name = @"EL_MAINTENANCE";

            internal const string _Pk = @"FID";

            internal const string COST = @"COST";

            internal const string FID_CONTACT = @"FID_CONTACT";

            /// <summary>
            /// EL_MARKER declares FID_FEATURE with the same text. The two are independent
            /// constants.
            /// </summary>
            internal const string FID_FEATURE = @"FID_FEATURE";

            internal const string FID_OBSERVATION = @"FID_OBSERVATION";

            /// <summary>
            /// Its suffix matches EL_MAINTENANCE_TYPE_TBD._Name, in the same way the other
            /// ID_*_TYPE names here line up with a _TBD class.
            /// </summary>
            internal const string ID_MAINTENANCE_TYPE = @"ID_MAINTENANCE_TYPE";

            internal const string MAINTENANCE_DATE = @"MAINTENANCE_DATE";

            internal const string MAINTENANCE_NEXT_DATE = @"MAINTENANCE_NEXT_DATE";

            internal const string MAINTENANCE_PERIOD = @"MAINTENANCE_PERIOD";

            internal const string NAME_NUMBER = @"NAME_NUMBER";

            internal const string NARRATIVE = @"NARRATIVE";

            internal const string USER_FLAG = @"USER_FLAG";

        }

        internal static class EL_MAINTENANCE_TYPE_TBD
        {
            internal const string _Name = @"EL_MAINTENANCE_TYPE_TBD";

        }

        /// <summary>
        /// Adds IS_VISIBLE and MANHOLE_NUMBER to the contact, dimension and HOR/VER names it shares
        /// with EL_LINK_BOX. NAME_NUMBER and MANHOLE_NUMBER are both kept, as distinct constants
        /// with different text.
        /// </summary>
        internal static class EL_MANHOLE
        {
            internal const string _Name = @"EL_MANHOLE";

            internal const string _Pk = @"FID";

            internal const long _LabelDefId = 833;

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

            internal const string ID_MANHOLE_TYPE = @"ID_MANHOLE_TYPE";

            internal const string ID_MATERIAL = @"ID_MATERIAL";

            internal const string ID_STATE = @"ID_STATE";

            internal const string IS_VISIBLE = @"IS_VISIBLE";

            internal const string MANHOLE_NUMBER = @"MANHOLE_NUMBER";

            internal const string NAME_NUMBER = @"NAME_NUMBER";

            internal const string NARRATIVE = @"NARRATIVE";

            internal const string SERIAL_NUMBER = @"SERIAL_NUMBER";

            internal const string USER_FLAG = @"USER_FLAG";

            internal const string VALUE = @"VALUE";

            internal const string VER = @"VER";
        }

        /// <summary>
        /// Each member other than _Name, MODEL_GROUP and MODEL_NAME also exists in EL_MANHOLE, with
        /// the same DIMENSION_1 to DIMENSION_3 set. Keep the two classes in step when one of those
        /// names changes.
        /// </summary>
        internal static class EL_MANHOLE_MODEL
        {
            internal const string _Name = @"EL_MANHOLE_MODEL";

            internal const string _Pk = @"FID";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string DIMENSION_1 = @"DIMENSION_1";

            internal const string DIMENSION_2 = @"DIMENSION_2";

            internal const string DIMENSION_3 = @"DIMENSION_3";

            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";

            internal const string ID_MANHOLE_TYPE = @"ID_MANHOLE_TYPE";

            internal const string ID_MATERIAL = @"ID_MATERIAL";

            internal const string MODEL_GROUP = @"MODEL_GROUP";

            internal const string MODEL_NAME = @"MODEL_NAME";

            internal const string VALUE = @"VALUE";
        }

        internal static class EL_MANHOLE_TYPE_TBD
        {
            internal const string _Name = @"EL_MANHOLE_TYPE_TBD";

        }

        /// <summary>
        /// Its _Name text is the suffix of FID_MANUFACTURER, which most classes with a _Pk declare.
        /// COMPANY and COMPANY_2 are separate constants whose text differs only by the suffix.
        /// </summary>
        internal static class EL_MANUFACTURER
        {
            internal const string _Name = @"EL_MANUFACTURER";

            internal const string _Pk = @"FID";

            internal const string COMPANY = @"COMPANY";

            internal const string COMPANY_2 = @"COMPANY_2";

            internal const string DATE_CREATION = @"DATE_CREATION";

            internal const string NARRATIVE = @"NARRATIVE";

            internal const string USER_FLAG = @"USER_FLAG";
        }

        /// <summary>
        /// The only class here with _Area, which it declares alongside _Geometry, _Length,
        /// _Orientation, _Quality and _Z. It is also the only class that pairs geometry members
        /// with a _LabelDefId. The sign and pole names that follow are plain constants spelled like
        /// their identifiers.
        /// </summary>
        internal static class EL_MARKER
        {
            internal const string _Name = @"EL_MARKER";

            internal const string _Pk = @"FID";

            internal const string _Geometry = @"GEOM";

            internal const string _Area = @"AREA";

            internal const string _Length = @"LENGTH";

            internal const string _Orientation = @"ORIENTATION";

            internal const string _Quality = @"QUALITY";

            internal const string _Z = @"Z";

            internal const long _LabelDefId = 834;

            internal const string CADASTRAL_INFO = @"CADASTRAL_INFO";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string DATE_ACQUIRED = @"DATE_ACQUIRED";

            internal const string DATE_CREATION = @"DATE_CREATION";

            internal const string DATE_INSTALLATION = @"DATE_INSTALLATION";

            internal const string DATE_STARTUP = @"DATE_STARTUP";

            internal const string FID_CONTACT_CONCESSIONAIRE = @"FID_CONTACT_CONCESSIONAIRE";

            internal const string FID_CONTACT_INSTALLER = @"FID_CONTACT_INSTALLER";

            internal const string FID_CONTACT_MAINTENANCE = @"FID_CONTACT_MAINTENANCE";

            internal const string FID_CONTACT_OPERATOR = @"FID_CONTACT_OPERATOR";

            internal const string FID_CONTACT_OWNER = @"FID_CONTACT_OWNER";

            internal const string FID_FEATURE = @"FID_FEATURE";

            internal const string FID_LOCATION = @"FID_LOCATION";

            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";

            internal const string ID_ACCURACY = @"ID_ACCURACY";

            internal const string ID_DISPOSITION_STATE = @"ID_DISPOSITION_STATE";

            internal const string ID_MARKER_TYPE = @"ID_MARKER_TYPE";

            internal const string ID_MATERIAL = @"ID_MATERIAL";

            /// <summary>
            /// EL_METER also declares LOCATION, separate from the FID_LOCATION constant that both
            /// classes have.
            /// </summary>
            internal const string LOCATION = @"LOCATION";

            internal const string NAME_NUMBER = @"NAME_NUMBER";

            internal const string NARRATIVE = @"NARRATIVE";

            internal const string POLE_DEPTH = @"POLE_DEPTH";

            internal const string POLE_HEIGHT = @"POLE_HEIGHT";

            internal const string SERIAL_NUMBER = @"SERIAL_NUMBER";

            internal const string SIGN_HEIGHT = @"SIGN_HEIGHT";

            internal const string SIGN_TEXT = @"SIGN_TEXT";

            internal const string SIGN_WIDTH = @"SIGN_WIDTH";

            internal const string USER_FLAG = @"USER_FLAG";

            internal const string VALUE = @"VALUE";

        }

        /// <summary>
        /// Takes SIGN_HEIGHT, SIGN_WIDTH and the type, material and manufacturer names from
        /// EL_MARKER. It leaves out SIGN_TEXT and the POLE_* names, so those exist only on
        /// EL_MARKER.
        /// </summary>
        internal static class EL_MARKER_MODEL
        {
            internal const string _Name = @"EL_MARKER_MODEL";

            internal const string _Pk = @"FID";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";

            internal const string ID_MARKER_TYPE = @"ID_MARKER_TYPE";

            internal const string ID_MATERIAL = @"ID_MATERIAL";

            internal const string MODEL_GROUP = @"MODEL_GROUP";

            internal const string MODEL_NAME = @"MODEL_NAME";

            internal const string SIGN_HEIGHT = @"SIGN_HEIGHT";

            internal const string SIGN_WIDTH = @"SIGN_WIDTH";

            internal const string VALUE = @"VALUE";
        }

        internal static class EL_MARKER_TYPE_TBD
        {
            internal const string _Name = @"EL_MARKER_TYPE_TBD";

        }

        /// <summary>
        /// Its _Name text lines up with the ID_MATERIAL constant declared in many classes here.
        /// Each of the other *_TYPE_TBD names instead lines up with a single family's type member.
        /// </summary>
        internal static class EL_MATERIAL_TBD
        {
            internal const string _Name = @"EL_MATERIAL_TBD";
        }

        internal static class EL_MECHANISM_TYPE_TBD
        {
            internal const string _Name = @"EL_MECHANISM_TYPE_TBD";
        }

        /// <summary>
        /// The class with the most members here. It adds ACTUAL_DEMAND, ACTUAL_KVAR, PEAK_DEMAND,
        /// BILLED_CONSUMPTION, CONSUMPTION and LOAD_FACTOR to the electrical and contact names of
        /// the other device classes. It has DIMENSION_1 and DIMENSION_2 but no DIMENSION_3, as does
        /// EL_METER_MODEL.
        /// </summary>
        internal static class EL_METER
        {
            internal const string _Name = @"EL_METER";

            internal const string _Pk = @"FID";

            internal const long _LabelDefId = 835;

            internal const string ACTUAL_DEMAND = @"ACTUAL_DEMAND";

            internal const string ACTUAL_KVAR = @"ACTUAL_KVAR";

            internal const string BILLED_CONSUMPTION = @"BILLED_CONSUMPTION";

            internal const string CADASTRAL_INFO = @"CADASTRAL_INFO";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string CONSUMPTION = @"CONSUMPTION";

            internal const string COOLING_SYSTEM = @"COOLING_SYSTEM";

            internal const string DATE_ACQUIRED = @"DATE_ACQUIRED";

            internal const string DATE_CREATION = @"DATE_CREATION";

            internal const string DATE_INSTALLATION = @"DATE_INSTALLATION";

            internal const string DATE_STARTUP = @"DATE_STARTUP";

            internal const string DEVICE_NUMBER = @"DEVICE_NUMBER";

            internal const string DIMENSION_1 = @"DIMENSION_1";

            internal const string DIMENSION_2 = @"DIMENSION_2";

            /// <summary>
            /// The run FID_CIRCUIT, FID_EXTERNAL_STRUCTURE, FID_STRUCTURE, ID_CURRENT,
            /// ID_NOMINAL_VOLTAGE, ID_NORMAL_STATE, ID_SHORT_CIRCUIT_VOLTAGE, ID_STATE and
            /// ID_VOLTAGE also appears in EL_LIGHTNING_ARRESTER, EL_MINOR_CONSUMER and EL_MOTOR. A
            /// shared spelling change must be made in all four classes.
            /// </summary>
            internal const string FID_CIRCUIT = @"FID_CIRCUIT";

            internal const string FID_CONTACT_CONCESSIONAIRE = @"FID_CONTACT_CONCESSIONAIRE";

            internal const string FID_CONTACT_INSTALLER = @"FID_CONTACT_INSTALLER";

            internal const string FID_CONTACT_MAINTENANCE = @"FID_CONTACT_MAINTENANCE";

            internal const string FID_CONTACT_OPERATOR = @"FID_CONTACT_OPERATOR";

            internal const string FID_CONTACT_OWNER = @"FID_CONTACT_OWNER";

            internal const string FID_EXTERNAL_STRUCTURE = @"FID_EXTERNAL_STRUCTURE";

            internal const string FID_LOCATION = @"FID_LOCATION";

            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";

            internal const string FID_STRUCTURE = @"FID_STRUCTURE";

            internal const string ID_ACCURACY = @"ID_ACCURACY";

            internal const string ID_CURRENT = @"ID_CURRENT";

            internal const string ID_DISPOSITION_STATE = @"ID_DISPOSITION_STATE";

            internal const string ID_MATERIAL = @"ID_MATERIAL";

            internal const string ID_NOMINAL_VOLTAGE = @"ID_NOMINAL_VOLTAGE";

            internal const string ID_NORMAL_STATE = @"ID_NORMAL_STATE";

            internal const string ID_SHORT_CIRCUIT_VOLTAGE = @"ID_SHORT_CIRCUIT_VOLTAGE";

            internal const string ID_STATE = @"ID_STATE";

            internal const string ID_VOLTAGE = @"ID_VOLTAGE";

            internal const string LOAD_FACTOR = @"LOAD_FACTOR";

            internal const string LOCATION = @"LOCATION";

            internal const string NAME_NUMBER = @"NAME_NUMBER";

            internal const string NARRATIVE = @"NARRATIVE";

            internal const string PEAK_DEMAND = @"PEAK_DEMAND";

            internal const string SERIAL_NUMBER = @"SERIAL_NUMBER";

            internal const string USER_FLAG = @"USER_FLAG";
        }

        /// <summary>
        /// Each member except _Name, MODEL_GROUP and MODEL_NAME also appears in EL_METER. It has no
        /// VALUE, so code written for model classes that do declare VALUE will not compile against
        /// this one.
        /// </summary>
        internal static class EL_METER_MODEL
        {
            internal const string _Name = @"EL_METER_MODEL";

            internal const string _Pk = @"FID";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string DIMENSION_1 = @"DIMENSION_1";

            internal const string DIMENSION_2 = @"DIMENSION_2";

            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";

            internal const string ID_MATERIAL = @"ID_MATERIAL";

            internal const string MODEL_GROUP = @"MODEL_GROUP";

            internal const string MODEL_NAME = @"MODEL_NAME";
        }

        /// <summary>
        /// Overlaps heavily with EL_MOTOR but adds FID_SUPPORT, ID_CONSUMER_TYPE and
        /// ID_DISPOSITION_STATE, and lacks BILLED_CONSUMPTION and ID_MATERIAL. It has no
        /// _LabelDefId, so code that reads one for EL_METER or EL_MOTOR has no counterpart here.
        /// </summary>
        internal static class EL_MINOR_CONSUMER
        {
            internal const string _Name = @"EL_MINOR_CONSUMER";

            internal const string _Pk = @"FID";

            internal const string CADASTRAL_INFO = @"CADASTRAL_INFO";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string CONSUMPTION = @"CONSUMPTION";

            internal const string COOLING_SYSTEM = @"COOLING_SYSTEM";

            internal const string DATE_ACQUIRED = @"DATE_ACQUIRED";

            internal const string DATE_CREATION = @"DATE_CREATION";

            internal const string DATE_INSTALLATION = @"DATE_INSTALLATION";

            internal const string DATE_STARTUP = @"DATE_STARTUP";

            internal const string DEVICE_NUMBER = @"DEVICE_NUMBER";

            internal const string FID_CIRCUIT = @"FID_CIRCUIT";

            internal const string FID_EXTERNAL_STRUCTURE = @"FID_EXTERNAL_STRUCTURE";

            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";

            internal const string FID_STRUCTURE = @"FID_STRUCTURE";

            internal const string FID_SUPPORT = @"FID_SUPPORT";

            internal const string ID_CONSUMER_TYPE = @"ID_CONSUMER_TYPE";

            internal const string ID_CURRENT = @"ID_CURRENT";

            internal const string ID_DISPOSITION_STATE = @"ID_DISPOSITION_STATE";

            internal const string ID_NOMINAL_VOLTAGE = @"ID_NOMINAL_VOLTAGE";

            internal const string ID_NORMAL_STATE = @"ID_NORMAL_STATE";

            internal const string ID_SHORT_CIRCUIT_VOLTAGE = @"ID_SHORT_CIRCUIT_VOLTAGE";

            internal const string ID_STATE = @"ID_STATE";

            internal const string ID_VOLTAGE = @"ID_VOLTAGE";

            internal const string LOAD_FACTOR = @"LOAD_FACTOR";

            internal const string NAME_NUMBER = @"NAME_NUMBER";

            internal const string NARRATIVE = @"NARRATIVE";

            internal const string SERIAL_NUMBER = @"SERIAL_NUMBER";

            internal const string USER_FLAG = @"USER_FLAG";

            internal const string VALUE = @"VALUE";
        }

        /// <summary>
        /// Each member apart from _Name, MODEL_GROUP and MODEL_NAME also appears in
        /// EL_MINOR_CONSUMER, including ID_NOMINAL_VOLTAGE and VALUE.
        /// </summary>
        internal static class EL_MINOR_CONSUMER_MODEL
        {
            internal const string _Name = @"EL_MINOR_CONSUMER_MODEL";

            internal const string _Pk = @"FID";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";

            internal const string ID_CONSUMER_TYPE = @"ID_CONSUMER_TYPE";

            internal const string ID_NOMINAL_VOLTAGE = @"ID_NOMINAL_VOLTAGE";

            internal const string MODEL_GROUP = @"MODEL_GROUP";

            internal const string MODEL_NAME = @"MODEL_NAME";

            internal const string VALUE = @"VALUE";
        }

        /// <summary>
        /// Carries a _LabelDefId and ID_MOTOR_TYPE alongside the electrical names it shares with
        /// EL_METER. Unlike EL_METER it has no contact names, no FID_LOCATION and no
        /// ID_DISPOSITION_STATE.
        /// </summary>
        internal static class EL_MOTOR
        {
            internal const string _Name = @"EL_MOTOR";

            internal const string _Pk = @"FID";

            internal const long _LabelDefId = 836;

            internal const string BILLED_CONSUMPTION = @"BILLED_CONSUMPTION";

            internal const string CADASTRAL_INFO = @"CADASTRAL_INFO";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string CONSUMPTION = @"CONSUMPTION";

            internal const string COOLING_SYSTEM = @"COOLING_SYSTEM";

            internal const string DATE_ACQUIRED = @"DATE_ACQUIRED";

            internal const string DATE_CREATION = @"DATE_CREATION";

            internal const string DATE_INSTALLATION = @"DATE_INSTALLATION";

            internal const string DATE_STARTUP = @"DATE_STARTUP";

            internal const string DEVICE_NUMBER = @"DEVICE_NUMBER";

            internal const string FID_CIRCUIT = @"FID_CIRCUIT";

            internal const string FID_EXTERNAL_STRUCTURE = @"FID_EXTERNAL_STRUCTURE";

            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";

            internal const string FID_STRUCTURE = @"FID_STRUCTURE";

            internal const string ID_CURRENT = @"ID_CURRENT";

            internal const string ID_MATERIAL = @"ID_MATERIAL";

            internal const string ID_MOTOR_TYPE = @"ID_MOTOR_TYPE";

            internal const string ID_NOMINAL_VOLTAGE = @"ID_NOMINAL_VOLTAGE";

            internal const string ID_NORMAL_STATE = @"ID_NORMAL_STATE";

            internal const string ID_SHORT_CIRCUIT_VOLTAGE = @"ID_SHORT_CIRCUIT_VOLTAGE";

            internal const string ID_STATE = @"ID_STATE";

            internal const string ID_VOLTAGE = @"ID_VOLTAGE";

            internal const string LOAD_FACTOR = @"LOAD_FACTOR";

            internal const string NAME_NUMBER = @"NAME_NUMBER";

            internal const string NARRATIVE = @"NARRATIVE";

            internal const string SERIAL_NUMBER = @"SERIAL_NUMBER";

            internal const string USER_FLAG = @"USER_FLAG";

            internal const string VALUE = @"VALUE";
        }

        /// <summary>
        /// Each member other than _Name, MODEL_GROUP and MODEL_NAME also appears in EL_MOTOR with
        /// the same text. The two must change together when one of those names is edited.
        /// </summary>
        internal static class EL_MOTOR_MODEL
        {
            internal const string _Name = @"EL_MOTOR_MODEL";

            internal const string _Pk = @"FID";

            internal const string CHARACTERISTIC = @"CHARACTERISTIC";

            internal const string FID_MANUFACTURER = @"FID_MANUFACTURER";

            internal const string ID_MATERIAL = @"ID_MATERIAL";

            internal const string ID_MOTOR_TYPE = @"ID_MOTOR_TYPE";

            internal const string MODEL_GROUP = @"MODEL_GROUP";

            internal const string MODEL_NAME = @"MODEL_NAME";

            /// <summary>
            /// The nested classes of this file appear sorted by the character codes of their names,
            /// from EL_LIGHTNING_ARRESTER to EL_MOTOR_MODEL. Keeping that order when adding a class
            /// makes a repeated name easy to spot. A duplicate nested class name inside DMConst
            /// fails to compile.
            /// </summary>
            internal const string VALUE = @"VALUE";
        }
    }
}
