/*
 * Defines string constants, plus one long _LabelDefId in some classes, grouped in nested static
 * classes of DMConst for a run of EL_ names from EL_FUSE through EL_LIGHT_TYPE_TBD. No code runs
 * here: a caller writes a member such as DMConst.EL_FUSE.FID_CIRCUIT, and the compiler copies that
 * literal into the calling code. In every nested class, _Name repeats the class's own identifier.
 * For the other string members, the value is the identifier upper-cased with any leading
 * underscore dropped, except _Pk ("FID") and _Geometry ("GEOM"). Classes ending in _MODEL mostly
 * reuse values from the matching equipment class, and classes ending in _TBD declare only _Name.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        /// <summary>
        /// Carries the _Geometry, _Orientation, _Quality and _Z block and a _LabelDefId, as do most
        /// equipment classes here. It also holds cutout, fuse type and nominal power members that
        /// recur, with the same values, in EL_FUSE_MODEL.
        /// </summary>
        internal static class EL_FUSE
        {
            /// <summary>
            /// _Name is a separate literal from the class identifier. Renaming the class leaves
            /// this string unchanged, so both must be edited together to keep them equal.
            /// </summary>
            internal const string _Name = "EL_FUSE";
            /// <summary>
            /// _Pk is "FID" in every class of this group that declares _Pk. The value alone does
            /// not show which class a caller read it from.
            /// </summary>
            internal const string _Pk = "FID";
            /// <summary>
            /// The value is "GEOM", not "GEOMETRY". A text search for the longer word will not find
            /// uses of this literal.
            /// </summary>
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// _LabelDefId is a long, not a string. In this group the values rise by one per
            /// declaring class in declaration order, from EL_FUSE at 818 to EL_LIGHTNING_ARRESTER
            /// at 828, so none repeats here.
            /// </summary>
            internal const long _LabelDefId = 818;
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            /// <summary>
            /// CUTOUT_MAX_FAULT_RATING, ID_CUTOUT_CURRENT and ID_CUTOUT_VOLTAGE appear in this
            /// group only in EL_FUSE and EL_FUSE_MODEL.
            /// </summary>
            internal const string CUTOUT_MAX_FAULT_RATING = "CUTOUT_MAX_FAULT_RATING";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DIMENSION = "DIMENSION";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            /// <summary>
            /// The five FID_CONTACT_ members recur with identical values in EL_FUSE_BANK,
            /// EL_GENERATOR, EL_HANDHOLE and EL_JUNCTION_CABINET.
            /// </summary>
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            /// <summary>
            /// ID_ACCURACY and FID_LOCATION appear in this group only in EL_FUSE, EL_GENERATOR and
            /// EL_INTERMEDIATE_STRUCTURE.
            /// </summary>
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_CUTOUT_CURRENT = "ID_CUTOUT_CURRENT";
            internal const string ID_CUTOUT_VOLTAGE = "ID_CUTOUT_VOLTAGE";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            /// <summary>
            /// EL_FUSE_TYPE_TBD._Name is "EL_FUSE_TYPE_TBD", a different string from this one, so
            /// the two cannot stand in for each other.
            /// </summary>
            internal const string ID_FUSE_TYPE = "ID_FUSE_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            /// <summary>
            /// ID_NOMINAL_POWER appears only here and in EL_FUSE_MODEL within this group.
            /// </summary>
            internal const string ID_NOMINAL_POWER = "ID_NOMINAL_POWER";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            /// <summary>
            /// LOCATION and FID_LOCATION are distinct strings. Both appear only in EL_FUSE and
            /// EL_GENERATOR within this group.
            /// </summary>
            internal const string LOCATION = "LOCATION";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            /// <summary>
            /// VALUE holds the same literal in every class that declares it, so reading another
            /// class's VALUE gives the identical string at run time. Editing it here changes only
            /// the uses written as EL_FUSE.VALUE.
            /// </summary>
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// Differs from EL_FUSE in three ways: DIMENSION_1 to DIMENSION_3 in place of a single
        /// DIMENSION, the added HOR and VER members, and no circuit, phase, voltage, state,
        /// location or structure members.
        /// </summary>
        internal static class EL_FUSE_BANK
        {
            internal const string _Name = "EL_FUSE_BANK";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// 819, one above EL_FUSE and one below EL_GENERATOR.
            /// </summary>
            internal const long _LabelDefId = 819;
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
            /// HOR and VER always occur together, and only in EL_FUSE_BANK and EL_HANDHOLE within
            /// this group.
            /// </summary>
            internal const string HOR = "HOR";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_FUSE_BANK_TYPE = "ID_FUSE_BANK_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }
        /// <summary>
        /// Every member except _Name, _Pk and MODEL_NAME has a same-valued counterpart in
        /// EL_FUSE_BANK: the three DIMENSION_ members, FID_MANUFACTURER, ID_FUSE_BANK_TYPE,
        /// ID_MATERIAL and VALUE. It declares no geometry members and no _LabelDefId.
        /// </summary>
        internal static class EL_FUSE_BANK_MODEL
        {
            internal const string _Name = "EL_FUSE_BANK_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_FUSE_BANK_TYPE = "ID_FUSE_BANK_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            /// <summary>
            /// MODEL_NAME appears in every _MODEL class here except EL_LIGHT_MODEL, and in no
            /// equipment class.
            /// </summary>
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// Like every _TBD class in this group, it declares only _Name, so no _Pk or other constant
        /// can be read through it.
        /// </summary>
        internal static class EL_FUSE_BANK_TYPE_TBD
        {
            internal const string _Name = "EL_FUSE_BANK_TYPE_TBD";
        }
        /// <summary>
        /// Apart from _Name, _Pk and MODEL_NAME, all ten members match EL_FUSE members by value.
        /// For example, EL_FUSE_MODEL.ID_NOMINAL_VOLTAGE and EL_FUSE.ID_NOMINAL_VOLTAGE both yield
        /// "ID_NOMINAL_VOLTAGE". It declares no geometry members.
        /// </summary>
        internal static class EL_FUSE_MODEL
        {
            internal const string _Name = "EL_FUSE_MODEL";
            internal const string _Pk = "FID";
            internal const string CUTOUT_MAX_FAULT_RATING = "CUTOUT_MAX_FAULT_RATING";
            internal const string DIMENSION = "DIMENSION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_CUTOUT_CURRENT = "ID_CUTOUT_CURRENT";
            internal const string ID_CUTOUT_VOLTAGE = "ID_CUTOUT_VOLTAGE";
            internal const string ID_FUSE_TYPE = "ID_FUSE_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_POWER = "ID_NOMINAL_POWER";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// Declares only _Name, which differs from the ID_FUSE_TYPE value found in EL_FUSE and
        /// EL_FUSE_MODEL.
        /// </summary>
        internal static class EL_FUSE_TYPE_TBD
        {
            internal const string _Name = "EL_FUSE_TYPE_TBD";
        }
        /// <summary>
        /// Shares EL_FUSE's general members, including the contact, location and ID_ACCURACY names.
        /// It has ID_GENERATOR_TYPE in place of EL_FUSE's fuse type, cutout, dimension and nominal
        /// power members.
        /// </summary>
        internal static class EL_GENERATOR
        {
            internal const string _Name = "EL_GENERATOR";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// 820, following EL_FUSE_BANK's 819.
            /// </summary>
            internal const long _LabelDefId = 820;
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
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
            internal const string ID_GENERATOR_TYPE = "ID_GENERATOR_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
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
        /// Its non-key members are FID_MANUFACTURER, ID_MATERIAL, MODEL_NAME and VALUE. The three
        /// other than MODEL_NAME carry the same values in EL_GENERATOR. It declares no member
        /// ending in _TYPE.
        /// </summary>
        internal static class EL_GENERATOR_MODEL
        {
            internal const string _Name = "EL_GENERATOR_MODEL";
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        internal static class EL_GENERATOR_TYPE_TBD
        {
            internal const string _Name = "EL_GENERATOR_TYPE_TBD";
        }
        /// <summary>
        /// Adds three members that no other class in this group declares: IS_PHASE_NEUTRAL_RELATED,
        /// NEUTRAL_GROUND_VALUE and PHASE_GROUND_VALUE. It lacks FID_MANUFACTURER, ID_MATERIAL and
        /// VALUE.
        /// </summary>
        internal static class EL_GROUND
        {
            internal const string _Name = "EL_GROUND";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// 821, following EL_GENERATOR's 820.
            /// </summary>
            internal const long _LabelDefId = 821;
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string IS_PHASE_NEUTRAL_RELATED = "IS_PHASE_NEUTRAL_RELATED";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string NEUTRAL_GROUND_VALUE = "NEUTRAL_GROUND_VALUE";
            internal const string PHASE_GROUND_VALUE = "PHASE_GROUND_VALUE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
        /// <summary>
        /// The only class here with _Geometry that declares _Length. It does not declare
        /// _Orientation, _Quality, _Z or _LabelDefId. Of its count and size members, only HEIGHT
        /// appears elsewhere in this group, in EL_LIGHT_MODEL.
        /// </summary>
        internal static class EL_GUY
        {
            internal const string _Name = "EL_GUY";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            /// <summary>
            /// The value is "LENGTH", distinct from LEAD_LENGTH's value, so the two names never
            /// resolve to the same string.
            /// </summary>
            internal const string _Length = "LENGTH";
            internal const string ANCHOR_COUNT = "ANCHOR_COUNT";
            internal const string ANCHOR_ROD_COUNT = "ANCHOR_ROD_COUNT";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            /// <summary>
            /// FID_STRUCTURE is the only FID_-prefixed member in this class.
            /// </summary>
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string HEIGHT = "HEIGHT";
            internal const string ID_GUY_TYPE = "ID_GUY_TYPE";
            internal const string LEAD_LENGTH = "LEAD_LENGTH";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string STRAND_SIZE = "STRAND_SIZE";
            internal const string USER_FLAG = "USER_FLAG";
        }
        internal static class EL_GUY_TYPE_TBD
        {
            internal const string _Name = "EL_GUY_TYPE_TBD";
        }
        /// <summary>
        /// Declares the same member names as EL_FUSE_BANK, with ID_HANDHOLE_TYPE in place of
        /// ID_FUSE_BANK_TYPE. Only _Name, _LabelDefId and that type member differ in value.
        /// </summary>
        internal static class EL_HANDHOLE
        {
            internal const string _Name = "EL_HANDHOLE";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// 822, following EL_GROUND's 821.
            /// </summary>
            internal const long _LabelDefId = 822;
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
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_HANDHOLE_TYPE = "ID_HANDHOLE_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }
        /// <summary>
        /// Every member except _Name, _Pk and MODEL_NAME matches EL_HANDHOLE by value, the same
        /// shape as EL_FUSE_BANK_MODEL with ID_HANDHOLE_TYPE as its type member.
        /// </summary>
        internal static class EL_HANDHOLE_MODEL
        {
            internal const string _Name = "EL_HANDHOLE_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_HANDHOLE_TYPE = "ID_HANDHOLE_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        internal static class EL_HANDHOLE_TYPE_TBD
        {
            internal const string _Name = "EL_HANDHOLE_TYPE_TBD";
        }
        /// <summary>
        /// The class name uses HD, while the equipment class is EL_HEAD_BOLT_OUTLET. Its
        /// FID_MANUFACTURER, ID_HD_BOLD_OUTLET_TYPE, ID_MATERIAL and VALUE members carry the same
        /// values as that class's members.
        /// </summary>
        internal static class EL_HD_BOLT_OUTLET_MODEL
        {
            internal const string _Name = "EL_HD_BOLT_OUTLET_MODEL";
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            /// <summary>
            /// The literal is spelled exactly as in EL_HEAD_BOLT_OUTLET, so both classes yield the
            /// same string for this name.
            /// </summary>
            internal const string ID_HD_BOLD_OUTLET_TYPE = "ID_HD_BOLD_OUTLET_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// Has the circuit, phase, voltage and state members but no FID_CONTACT_ members, no
        /// FID_EXTERNAL_STRUCTURE and no ID_DISPOSITION_STATE.
        /// </summary>
        internal static class EL_HEAD_BOLT_OUTLET
        {
            internal const string _Name = "EL_HEAD_BOLT_OUTLET";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// 823, following EL_HANDHOLE's 822.
            /// </summary>
            internal const long _LabelDefId = 823;
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_HD_BOLD_OUTLET_TYPE = "ID_HD_BOLD_OUTLET_TYPE";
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
        /// Declares _Pk but no _Geometry or _LabelDefId. Its only FID_-prefixed members are
        /// FID_LOCATION and FID_STRUCTURE.
        /// </summary>
        internal static class EL_INTERMEDIATE_STRUCTURE
        {
            internal const string _Name = "EL_INTERMEDIATE_STRUCTURE";
            internal const string _Pk = "FID";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
        }
        /// <summary>
        /// Has EL_HEAD_BOLT_OUTLET's member names plus FID_EXTERNAL_STRUCTURE, with
        /// ID_ISOLATOR_TYPE as its type member.
        /// </summary>
        internal static class EL_ISOLATOR
        {
            internal const string _Name = "EL_ISOLATOR";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// 824, following EL_HEAD_BOLT_OUTLET's 823.
            /// </summary>
            internal const long _LabelDefId = 824;
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_ISOLATOR_TYPE = "ID_ISOLATOR_TYPE";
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
        /// Apart from _Name, _Pk and MODEL_NAME, its members FID_MANUFACTURER, ID_ISOLATOR_TYPE,
        /// ID_MATERIAL and VALUE match EL_ISOLATOR by value.
        /// </summary>
        internal static class EL_ISOLATOR_MODEL
        {
            internal const string _Name = "EL_ISOLATOR_MODEL";
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_ISOLATOR_TYPE = "ID_ISOLATOR_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// Same member names as EL_ISOLATOR, minus FID_MANUFACTURER, ID_ISOLATOR_TYPE, ID_MATERIAL
        /// and VALUE. It declares no type member.
        /// </summary>
        internal static class EL_JUNCTION
        {
            internal const string _Name = "EL_JUNCTION";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// 825, following EL_ISOLATOR's 824.
            /// </summary>
            internal const long _LabelDefId = 825;
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
        /// <summary>
        /// Matches EL_HANDHOLE's member names, except that it lacks CADASTRAL_INFO, HOR and VER and
        /// uses ID_JUNCTION_CABINET_TYPE as its type member.
        /// </summary>
        internal static class EL_JUNCTION_CABINET
        {
            internal const string _Name = "EL_JUNCTION_CABINET";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// 826, following EL_JUNCTION's 825.
            /// </summary>
            internal const long _LabelDefId = 826;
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
            /// <summary>
            /// EL_JUNCTION_CAB_MODEL names its type member ID_JUNCTION_CAB_TYPE, a different string
            /// from this one. A lookup keyed by one of the two values will not match the other.
            /// </summary>
            internal const string ID_JUNCTION_CABINET_TYPE = "ID_JUNCTION_CABINET_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// Apart from _Name, _Pk, MODEL_NAME and ID_JUNCTION_CAB_TYPE, every member matches
        /// EL_JUNCTION_CABINET by value: the three DIMENSION_ members, FID_MANUFACTURER,
        /// ID_MATERIAL and VALUE.
        /// </summary>
        internal static class EL_JUNCTION_CAB_MODEL
        {
            internal const string _Name = "EL_JUNCTION_CAB_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_JUNCTION_CAB_TYPE = "ID_JUNCTION_CAB_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// Declares only _Name. Its value shares the CAB spelling of EL_JUNCTION_CAB_MODEL rather
        /// than the CABINET spelling of EL_JUNCTION_CABINET.
        /// </summary>
        internal static class EL_JUNCTION_CAB_TYPE_TBD
        {
            internal const string _Name = "EL_JUNCTION_CAB_TYPE_TBD";
        }
        /// <summary>
        /// Declares only _Name, like the other _TBD classes.
        /// </summary>
        internal static class EL_LAYING_TYPE_TBD
        {
            internal const string _Name = "EL_LAYING_TYPE_TBD";
        }
        /// <summary>
        /// Lacks CADASTRAL_INFO, SERIAL_NUMBER and the acquired, installation and startup dates
        /// that most equipment classes here declare. It adds BILLED_CONSUMPTION, CONSUMPTION and
        /// LOAD_FACTOR, which no other class in this group declares.
        /// </summary>
        internal static class EL_LIGHT
        {
            internal const string _Name = "EL_LIGHT";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// 827, following EL_JUNCTION_CABINET's 826.
            /// </summary>
            internal const long _LabelDefId = 827;
            internal const string BILLED_CONSUMPTION = "BILLED_CONSUMPTION";
            internal const string CONSUMPTION = "CONSUMPTION";
            internal const string DATE_CREATION = "DATE_CREATION";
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
            internal const string LOAD_FACTOR = "LOAD_FACTOR";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }
        /// <summary>
        /// Its type member is ID_ARRESTER_TYPE. It shares that name and UNITES_PER_STACK, with
        /// identical values, with EL_LIGHTNING_ARRE_MODEL.
        /// </summary>
        internal static class EL_LIGHTNING_ARRESTER
        {
            internal const string _Name = "EL_LIGHTNING_ARRESTER";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// 828, the highest _LabelDefId in this group.
            /// </summary>
            internal const long _LabelDefId = 828;
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_ARRESTER_TYPE = "ID_ARRESTER_TYPE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string UNITES_PER_STACK = "UNITES_PER_STACK";
            internal const string USER_FLAG = "USER_FLAG";
        }
        /// <summary>
        /// Declares no FID_MANUFACTURER, ID_MATERIAL or VALUE, unlike every other _MODEL class here
        /// except EL_LIGHT_MODEL. Two of its three non-key members match EL_LIGHTNING_ARRESTER by
        /// value.
        /// </summary>
        internal static class EL_LIGHTNING_ARRE_MODEL
        {
            internal const string _Name = "EL_LIGHTNING_ARRE_MODEL";
            internal const string _Pk = "FID";
            internal const string ID_ARRESTER_TYPE = "ID_ARRESTER_TYPE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string UNITES_PER_STACK = "UNITES_PER_STACK";
        }
        /// <summary>
        /// Differs from the other _MODEL classes here: it has no MODEL_NAME, and it shares
        /// DATE_CREATION, NAME_NUMBER, NARRATIVE and USER_FLAG with EL_LIGHT. It also declares
        /// ARM_LENGTH, HEIGHT, POWER, ID_LIGHT_TYPE and ID_LUMINAIRE_TYPE, none of which EL_LIGHT
        /// declares.
        /// </summary>
        internal static class EL_LIGHT_MODEL
        {
            internal const string _Name = "EL_LIGHT_MODEL";
            internal const string _Pk = "FID";
            internal const string ARM_LENGTH = "ARM_LENGTH";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string HEIGHT = "HEIGHT";
            internal const string ID_LIGHT_TYPE = "ID_LIGHT_TYPE";
            internal const string ID_LUMINAIRE_TYPE = "ID_LUMINAIRE_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string POWER = "POWER";
            internal const string USER_FLAG = "USER_FLAG";
        }
        /// <summary>
        /// Last class in the group. Like the other _TBD classes, it declares only _Name, whose
        /// value differs from ID_LIGHT_TYPE in EL_LIGHT_MODEL.
        /// </summary>
        internal static class EL_LIGHT_TYPE_TBD
        {
            internal const string _Name = "EL_LIGHT_TYPE_TBD";
        }
    }
}
