/*
 * Holds compile-time string constants for the Electric module: two topology names, then one nested
 * static class per name group. Each nested class has an _Name equal to its own class name. Some
 * also have underscore-prefixed members for shared roles such as _Pk, _Geometry and _LabelDefId,
 * followed by self-named constants whose value equals their name. A caller writes, for example,
 * DMConst.EL_BREAKER.ID_PHASE and gets "ID_PHASE", so a misspelled member name is caught by the
 * compiler where a misspelled literal would not be. Nothing here holds state or runs code; because
 * every member is const, C# copies each value into every place that uses it, so a changed value
 * only reaches code that is rebuilt.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        // Topologies
        internal const string Topology_Structural = "Structural";
        /// <summary>
        /// Pairs with Topology_Structural just above, and the two values differ. Const strings are
        /// valid switch case labels, so code can branch on either name; any topology added here
        /// needs a value distinct from both.
        /// </summary>
        internal const string Topology_Electric = "Electric";

        /*---------------------------------------------------------------------------------
           Features
        ---------------------------------------------------------------------------------*/
        internal static class EL_ACCESS_POINT
        {
            /// <summary>
            /// _Name repeats the enclosing class name exactly, here "EL_ACCESS_POINT", and the same
            /// holds in every nested class in this file. Keeping the two in step means
            /// DMConst.X._Name always yields "X". Renaming the class without its value, or the
            /// reverse, would quietly give callers a different string than the member path
            /// suggests.
            /// </summary>
            internal const string _Name = "EL_ACCESS_POINT";
            /// <summary>
            /// _Pk is "FID" in every class here that declares one. The same text also begins
            /// self-named constants such as FID_MANUFACTURER, so a search for "FID" matches both
            /// kinds.
            /// </summary>
            internal const string _Pk = "FID";
            /// <summary>
            /// _Geometry is "GEOM" wherever it appears. The _MODEL classes, EL_CIRCUIT and the _TBD
            /// classes declare no _Geometry, so generic code must not assume every nested class has
            /// one; referring to a missing member fails at compile time.
            /// </summary>
            internal const string _Geometry = "GEOM";
            /// <summary>
            /// _Orientation, _Quality and _Z always occur together. Of the classes with _Geometry,
            /// only EL_ADMIN_AREA and EL_CONDUCTOR lack the trio; each other class with _Geometry
            /// carries all three.
            /// </summary>
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// _LabelDefId is the only long member in this file; every other constant is a string.
            /// The classes shown number it 800 through 811 in declaration order, one value for each
            /// class that has _Geometry, and no two are equal. A new class with geometry that needs
            /// one must take a value not already used here.
            /// </summary>
            internal const long _LabelDefId = 800;


            /// <summary>
            /// From here on the constant name and its value are the same text. Sibling classes
            /// repeat many of these with equal values, so EL_ANCHOR.NAME_NUMBER and
            /// EL_ACCESS_POINT.NAME_NUMBER compare equal, and either can be passed where the string
            /// is wanted. Within each class these are listed in alphabetical order, so a new one
            /// has an obvious slot.
            /// </summary>
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            /// <summary>
            /// The five FID_CONTACT_ constants occur only in EL_ACCESS_POINT, EL_CAPACITOR_BANK,
            /// EL_CONDUCTOR, EL_CONNECTION_BOX and EL_CONNECTOR. Code that reads them across
            /// classes has to pick one of those five.
            /// </summary>
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            /// <summary>
            /// HOR, and VER further down, occur only in this class and in EL_CONNECTOR.
            /// </summary>
            internal const string HOR = "HOR";
            internal const string ID_ACCESS_POINT_TYPE = "ID_ACCESS_POINT_TYPE";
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
        /// The _MODEL classes carry _Name and _Pk but no _Geometry, _Orientation or _LabelDefId.
        /// Apart from MODEL_NAME, each self-named constant here has a same-named, equal-valued
        /// constant in EL_ACCESS_POINT. The same subset rule holds for every _MODEL class in this
        /// file against the class named without the suffix, so the model's list is never longer
        /// than its counterpart's.
        /// </summary>
        internal static class EL_ACCESS_POINT_MODEL
        {
            internal const string _Name = "EL_ACCESS_POINT_MODEL";
            internal const string _Pk = "FID";


            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_ACCESS_POINT_TYPE = "ID_ACCESS_POINT_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            /// <summary>
            /// MODEL_NAME is the one self-named constant in each _MODEL class with no counterpart
            /// in the matching class without the suffix.
            /// </summary>
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// The _TBD classes declare only _Name, with no _Pk or other constants, so an expression
        /// such as EL_ACCESS_POINT_TYPE_TBD._Pk will not compile.
        /// </summary>
        internal static class EL_ACCESS_POINT_TYPE_TBD
        {
            internal const string _Name = "EL_ACCESS_POINT_TYPE_TBD";
        }
        /// <summary>
        /// The word ACCURACY appears in one other place in this file, EL_CONDUCTOR.ID_ACCURACY.
        /// </summary>
        internal static class EL_ACCURACY_TBD
        {
            internal const string _Name = "EL_ACCURACY_TBD";
        }
        /// <summary>
        /// This class pairs _Geometry with _Area instead of the _Orientation, _Quality and _Z trio.
        /// Its self-named constants are CADASTRAL_INFO, the four DATE_ values, NAME_NUMBER,
        /// NARRATIVE, SERIAL_NUMBER and USER_FLAG, all of which EL_ANCHOR also declares.
        /// </summary>
        internal static class EL_ADMIN_AREA
        {
            internal const string _Name = "EL_ADMIN_AREA";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Area = "AREA";
            internal const long _LabelDefId = 801;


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
        /// EL_ANCHOR, EL_ANTENNA and EL_ARRESTOR share one shape. Each has the EL_ADMIN_AREA
        /// constants plus FID_STRUCTURE and one type constant named after its class, such as
        /// ID_ANCHOR_TYPE. Changing the layout of one of the three usually means looking at the
        /// other two.
        /// </summary>
        internal static class EL_ANCHOR
        {
            internal const string _Name = "EL_ANCHOR";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const long _LabelDefId = 802;


            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_ANCHOR_TYPE = "ID_ANCHOR_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
        internal static class EL_ANCHOR_TYPE_TBD
        {
            internal const string _Name = "EL_ANCHOR_TYPE_TBD";
        }
        internal static class EL_ANTENNA
        {
            internal const string _Name = "EL_ANTENNA";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const long _LabelDefId = 803;


            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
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
        internal static class EL_ARRESTOR
        {
            internal const string _Name = "EL_ARRESTOR";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const long _LabelDefId = 804;


            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_ARRESTOR_TYPE = "ID_ARRESTOR_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
        internal static class EL_ARRESTER_TYPE_TBD
        {
            internal const string _Name = "EL_ARRESTER_TYPE_TBD";
        }
        internal static class EL_ARRESTOR_TYPE_TBD
        {
            internal const string _Name = "EL_ARRESTOR_TYPE_TBD";
        }
        /// <summary>
        /// Beside FID_STRUCTURE this class adds FID_CIRCUIT and FID_EXTERNAL_STRUCTURE. EL_BUS_BAR
        /// and EL_CAPACITOR repeat both of those with the same values, and also repeat ID_CURRENT,
        /// ID_NOMINAL_VOLTAGE, ID_NORMAL_STATE, ID_PHASE, ID_STATE and ID_VOLTAGE.
        /// ID_MAX_DESIGN_VOLTAGE, ID_MECHANISM_TYPE and the interrupt constants occur only here and
        /// in EL_BREAKER_MODEL.
        /// </summary>
        internal static class EL_BREAKER
        {
            internal const string _Name = "EL_BREAKER";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const long _LabelDefId = 805;


            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            /// <summary>
            /// FID_CIRCUIT occurs in four classes: EL_BREAKER, EL_BUS_BAR, EL_CAPACITOR and
            /// EL_CONDUCTOR.
            /// </summary>
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_BREAKER_TYPE = "ID_BREAKER_TYPE";
            internal const string ID_CONTROL_TYPE = "ID_CONTROL_TYPE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_INTERRUPT_CURRENT = "ID_INTERRUPT_CURRENT";
            internal const string ID_INTERRUPT_POWER = "ID_INTERRUPT_POWER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_MAX_DESIGN_VOLTAGE = "ID_MAX_DESIGN_VOLTAGE";
            internal const string ID_MECHANISM_TYPE = "ID_MECHANISM_TYPE";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            /// <summary>
            /// INTERRUPT_RATING_TIME is declared here but not in EL_BREAKER_MODEL, while
            /// OPERATING_DUTY_RATING_TIME is in both. The model list is a subset, not a copy.
            /// </summary>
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
        /// The model omits ID_CURRENT, ID_PHASE, ID_STATE, the voltage constants other than
        /// ID_MAX_DESIGN_VOLTAGE, and every FID_ member except FID_MANUFACTURER.
        /// </summary>
        internal static class EL_BREAKER_MODEL
        {
            internal const string _Name = "EL_BREAKER_MODEL";
            internal const string _Pk = "FID";


            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_BREAKER_TYPE = "ID_BREAKER_TYPE";
            internal const string ID_CONTROL_TYPE = "ID_CONTROL_TYPE";
            internal const string ID_INTERRUPT_CURRENT = "ID_INTERRUPT_CURRENT";
            internal const string ID_INTERRUPT_POWER = "ID_INTERRUPT_POWER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_MAX_DESIGN_VOLTAGE = "ID_MAX_DESIGN_VOLTAGE";
            internal const string ID_MECHANISM_TYPE = "ID_MECHANISM_TYPE";
            internal const string MAX_OPERATIONS_PER_MINUTE = "MAX_OPERATIONS_PER_MINUTE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string OPERATING_DUTY_RATING_TIME = "OPERATING_DUTY_RATING_TIME";
            internal const string VALUE = "VALUE";
            internal const string WEIGHT = "WEIGHT";
        }
        internal static class EL_BREAKER_TYPE_TBD
        {
            internal const string _Name = "EL_BREAKER_TYPE_TBD";
        }
        /// <summary>
        /// EL_BUS_BAR is the only class that declares both _Area and _Length, and it also has
        /// _Orientation, _Quality and _Z. It has no CADASTRAL_INFO, so that constant cannot be
        /// assumed for every class with geometry; EL_CAPACITOR lacks it as well.
        /// </summary>
        internal static class EL_BUS_BAR
        {
            internal const string _Name = "EL_BUS_BAR";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Area = "AREA";
            internal const string _Length = "LENGTH";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const long _LabelDefId = 806;


            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// EL_BUS_BAR_MODEL has the shortest model list: FID_MANUFACTURER, ID_MATERIAL, VALUE and
        /// MODEL_NAME.
        /// </summary>
        internal static class EL_BUS_BAR_MODEL
        {
            internal const string _Name = "EL_BUS_BAR_MODEL";
            internal const string _Pk = "FID";

            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// EL_CAPACITOR declares every self-named constant of EL_BUS_BAR, plus
        /// ID_SWITCH_OFF_VOLTAGE, ID_SWITCH_ON_VOLTAGE, ID_UNIT_KVAR, TIME_OFF and TIME_ON. It has
        /// neither _Area nor _Length.
        /// </summary>
        internal static class EL_CAPACITOR
        {
            internal const string _Name = "EL_CAPACITOR";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const long _LabelDefId = 807;


            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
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
        /// This class has the same self-named constants as EL_ACCESS_POINT, except HOR and VER,
        /// with ID_CAP_BANK_TYPE in place of ID_ACCESS_POINT_TYPE. The type constant uses the
        /// shortened CAP_BANK spelling, as EL_CAP_BANK_TYPE_TBD does.
        /// </summary>
        internal static class EL_CAPACITOR_BANK
        {
            internal const string _Name = "EL_CAPACITOR_BANK";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const long _LabelDefId = 808;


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
            internal const string ID_CAP_BANK_TYPE = "ID_CAP_BANK_TYPE";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }
        internal static class EL_CAPACITOR_BANK_MODEL
        {
            internal const string _Name = "EL_CAPACITOR_BANK_MODEL";
            internal const string _Pk = "FID";

            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_CAP_BANK_TYPE = "ID_CAP_BANK_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// EL_CAPACITOR_MODEL follows EL_CAPACITOR_BANK_MODEL, so the two model classes sit apart
        /// from the classes they mirror. Its switch-voltage, kvar and TIME_ constants match
        /// EL_CAPACITOR, not EL_CAPACITOR_BANK.
        /// </summary>
        internal static class EL_CAPACITOR_MODEL
        {
            internal const string _Name = "EL_CAPACITOR_MODEL";
            internal const string _Pk = "FID";


            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_SWITCH_OFF_VOLTAGE = "ID_SWITCH_OFF_VOLTAGE";
            internal const string ID_SWITCH_ON_VOLTAGE = "ID_SWITCH_ON_VOLTAGE";
            internal const string ID_UNIT_KVAR = "ID_UNIT_KVAR";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string TIME_OFF = "TIME_OFF";
            internal const string TIME_ON = "TIME_ON";
            internal const string VALUE = "VALUE";
        }
        internal static class EL_CAP_BANK_TYPE_TBD
        {
            internal const string _Name = "EL_CAP_BANK_TYPE_TBD";
        }
        /// <summary>
        /// EL_CIRCUIT has _Pk but no _Geometry or _LabelDefId. COLOR, COMPUTED_LENGTH,
        /// FID_DEVICE_ORIGIN and the two IS_ constants occur nowhere else in this file.
        /// MEASURED_LENGTH is shared with EL_CONDUCTOR.
        /// </summary>
        internal static class EL_CIRCUIT
        {
            internal const string _Name = "EL_CIRCUIT";
            internal const string _Pk = "FID";


            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string COLOR = "COLOR";
            internal const string COMPUTED_LENGTH = "COMPUTED_LENGTH";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_DEVICE_ORIGIN = "FID_DEVICE_ORIGIN";
            internal const string IS_CIRCUIT_CONFIGURED = "IS_CIRCUIT_CONFIGURED";
            internal const string IS_PHASE_CONFIGURED = "IS_PHASE_CONFIGURED";
            internal const string MEASURED_LENGTH = "MEASURED_LENGTH";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
        /// <summary>
        /// EL_CONDUCTOR has _Length but none of _Orientation, _Quality or _Z. At 36 self-named
        /// constants it has the longest list in this file, and it has no VALUE.
        /// </summary>
        internal static class EL_CONDUCTOR
        {
            internal const string _Name = "EL_CONDUCTOR";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            /// <summary>
            /// _Length is "LENGTH", while MEASURED_LENGTH near the end of this class is a separate
            /// string, so the two members are not interchangeable.
            /// </summary>
            internal const string _Length = "LENGTH";
            internal const long _LabelDefId = 809;


            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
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
            /// <summary>
            /// FID_LOCATION and LOCATION further down occur only in this class. The two
            /// ID_SNAPPOINT_TYPE_ constants also occur in EL_CONDUCTOR_MODEL.
            /// </summary>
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
            internal const string ID_SNAPPOINT_TYPE_LOCATED = "ID_SNAPPOINT_TYPE_LOCATED";
            internal const string ID_SNAPPOINT_TYPE_NOT_LOCATED = "ID_SNAPPOINT_TYPE_NOT_LOCATED";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string LOCATION = "LOCATION";
            internal const string MEASURED_LENGTH = "MEASURED_LENGTH";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
        internal static class EL_CONDUCTOR_MATERIAL_TBD
        {
            internal const string _Name = "EL_CONDUCTOR_MATERIAL_TBD";
        }
        /// <summary>
        /// EL_CONDUCTOR_MODEL is the only _MODEL class without a VALUE constant, in line with
        /// EL_CONDUCTOR, which has none either.
        /// </summary>
        internal static class EL_CONDUCTOR_MODEL
        {
            internal const string _Name = "EL_CONDUCTOR_MODEL";
            internal const string _Pk = "FID";

            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DISPLAY_COLOR = "DISPLAY_COLOR";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_SECTION = "ID_SECTION";
            internal const string ID_SNAPPOINT_TYPE_LOCATED = "ID_SNAPPOINT_TYPE_LOCATED";
            internal const string ID_SNAPPOINT_TYPE_NOT_LOCATED = "ID_SNAPPOINT_TYPE_NOT_LOCATED";
            internal const string MODEL_NAME = "MODEL_NAME";
        }
        internal static class EL_CONDUCTOR_SECTION_TBD
        {
            internal const string _Name = "EL_CONDUCTOR_SECTION_TBD";
        }
        internal static class EL_CONDUCTOR_TYPE_TBD
        {
            internal const string _Name = "EL_CONDUCTOR_TYPE_TBD";
        }
        /// <summary>
        /// EL_CONNECTION_BOX has the same self-named constants as EL_CAPACITOR_BANK, with
        /// ID_CONN_BOX_TYPE as its type constant. That constant's shortened spelling matches
        /// EL_CONN_BOX_TYPE_TBD rather than this class name.
        /// </summary>
        internal static class EL_CONNECTION_BOX
        {
            internal const string _Name = "EL_CONNECTION_BOX";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const long _LabelDefId = 810;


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
            internal const string ID_CONN_BOX_TYPE = "ID_CONN_BOX_TYPE";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }
        internal static class EL_CONNECTION_BOX_MODEL
        {
            internal const string _Name = "EL_CONNECTION_BOX_MODEL";
            internal const string _Pk = "FID";


            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_CONN_BOX_TYPE = "ID_CONN_BOX_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// EL_CONNECTOR has the same self-named constants as EL_ACCESS_POINT, HOR and VER included,
        /// with ID_CONNECTOR_TYPE as its type constant. An edit to the shared part of one list
        /// likely applies to the other.
        /// </summary>
        internal static class EL_CONNECTOR
        {
            internal const string _Name = "EL_CONNECTOR";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const long _LabelDefId = 811;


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
            internal const string HOR = "HOR";
            internal const string ID_CONNECTOR_TYPE = "ID_CONNECTOR_TYPE";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }
        internal static class EL_CONNECTOR_MODEL
        {
            internal const string _Name = "EL_CONNECTOR_MODEL";
            internal const string _Pk = "FID";

            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_CONNECTOR_TYPE = "ID_CONNECTOR_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        internal static class EL_CONNECTOR_TYPE_TBD
        {
            internal const string _Name = "EL_CONNECTOR_TYPE_TBD";
        }
        /// <summary>
        /// This is the last _TBD class and, like the rest, declares only _Name. Because the
        /// enclosing class is a static partial class, adding another nested class here needs only a
        /// new name not already used.
        /// </summary>
        internal static class EL_CONN_BOX_TYPE_TBD
        {
            internal const string _Name = "EL_CONN_BOX_TYPE_TBD";
        }
    }
}
