/*
 * Declares only compile-time constants inside nested static classes of DMConst, and nothing here
 * reads or changes them, so they hold no mutable state and need no call order. Each nested class
 * groups the strings for one name. Its _Name repeats the class identifier, its _Pk (where
 * declared) is "FID", and each unprefixed member spells its own identifier exactly.
 * Underscore-prefixed members such as _Geometry or _UtilityFidAttr do not follow that pattern, so
 * read them by value. Each _MODEL class reuses a subset of the strings of the class named without
 * the suffix, and the _TBD classes declare only _Name.
 */
namespace Autodesk.Map.IM.Modules.ElectricCE
{
    internal static partial class DMConst
    {
        /// <summary>
        /// Each of the twelve _TBD classes, from here through EL_SERVICE_CONSTRUCTION_TBD, declares
        /// only _Name. None of them has a _Pk or any unprefixed member, so a key string cannot be
        /// taken from them.
        /// </summary>
        internal static class EL_OBSERVATION_TYPE_TBD
        {
            /// <summary>
            /// This value matches the class identifier character for character. Renaming the class
            /// alone leaves this string unchanged, so the two drift apart unless both are edited.
            /// </summary>
            internal const string _Name = "EL_OBSERVATION_TYPE_TBD";
        }

        /// <summary>
        /// The text OWNER_TYPE matches no ID_ member anywhere below. The only near text is the
        /// FID_CONTACT_OWNER members, which are separate strings.
        /// </summary>
        internal static class EL_OWNER_TYPE_TBD
        {
            internal const string _Name = "EL_OWNER_TYPE_TBD";
        }

        /// <summary>
        /// POLE_TYPE appears both here and in the ID_POLE_TYPE members of EL_POLE and
        /// EL_POLE_MODEL. That overlap is only in the text, since no constant in this file refers
        /// to another constant.
        /// </summary>
        internal static class EL_POLE_TYPE_TBD
        {
            internal const string _Name = "EL_POLE_TYPE_TBD";
        }

        /// <summary>
        /// This is declared after the pole entry even though PEDESTAL sorts before POLE ordinally.
        /// Unlike the groups from EL_OBSERVATION onward, the _TBD groups are not in _Name order, so
        /// position cannot be used to find one.
        /// </summary>
        internal static class EL_PEDESTAL_TYPE_TBD
        {
            internal const string _Name = "EL_PEDESTAL_TYPE_TBD";
        }

        /// <summary>
        /// PAD_TYPE here shares its text with the ID_PAD_TYPE member of both EL_PAD and
        /// EL_PAD_MODEL.
        /// </summary>
        internal static class EL_PAD_TYPE_TBD
        {
            internal const string _Name = "EL_PAD_TYPE_TBD";
        }

        /// <summary>
        /// RECLOSER_TYPE here shares its text with ID_RECLOSER_TYPE in EL_RECLOSER and
        /// EL_RECLOSER_MODEL.
        /// </summary>
        internal static class EL_RECLOSER_TYPE_TBD
        {
            internal const string _Name = "EL_RECLOSER_TYPE_TBD";
        }

        /// <summary>
        /// REGULATOR_TYPE here shares its text with ID_REGULATOR_TYPE in EL_REGULATOR and
        /// EL_REGULATOR_MODEL.
        /// </summary>
        internal static class EL_REGULATOR_TYPE_TBD
        {
            internal const string _Name = "EL_REGULATOR_TYPE_TBD";
        }

        /// <summary>
        /// RISER_TYPE here shares its text with ID_RISER_TYPE in EL_RISER and EL_RISER_MODEL.
        /// </summary>
        internal static class EL_RISER_TYPE_TBD
        {
            internal const string _Name = "EL_RISER_TYPE_TBD";
        }

        /// <summary>
        /// No member below contains POWER. This is also one of the three _TBD names without the
        /// _TYPE part, alongside EL_PHASE_TBD and EL_SERVICE_CONSTRUCTION_TBD.
        /// </summary>
        internal static class EL_POWER_TBD
        {
            internal const string _Name = "EL_POWER_TBD";
        }

        /// <summary>
        /// No member below contains PHASE, so no other string here has text matching this group.
        /// </summary>
        internal static class EL_PHASE_TBD
        {
            internal const string _Name = "EL_PHASE_TBD";
        }

        /// <summary>
        /// SEGMENT_TYPE here shares its text with ID_SEGMENT_TYPE in EL_SEGMENT and
        /// EL_SEGMENT_MODEL.
        /// </summary>
        internal static class EL_SEGMENT_TYPE_TBD
        {
            internal const string _Name = "EL_SEGMENT_TYPE_TBD";
        }

        /// <summary>
        /// No member below contains SERVICE_CONSTRUCTION. The closest text, ID_SUPPORT_CONSTRUCTION
        /// in EL_POLE, is a different string.
        /// </summary>
        internal static class EL_SERVICE_CONSTRUCTION_TBD
        {
            internal const string _Name = "EL_SERVICE_CONSTRUCTION_TBD";
        }

        /// <summary>
        /// This is the first group with _Pk and unprefixed members. From here to the end, groups
        /// appear in ascending ordinal order of _Name, and members follow their underscore entries
        /// in ascending order.
        /// </summary>
        internal static class EL_OBSERVATION
        {
            internal const string _Name = "EL_OBSERVATION";
            /// <summary>
            /// Every group that declares _Pk sets it to this same "FID" text. It is distinct from
            /// the FID_-prefixed member strings, which all carry a suffix after FID.
            /// </summary>
            internal const string _Pk = "FID";

            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_OBSERVATION = "DATE_OBSERVATION";
            /// <summary>
            /// Only this group declares a bare FID_CONTACT. EL_PAD, EL_PEDESTAL, EL_POLE and
            /// EL_SEGMENT instead carry five role-suffixed FID_CONTACT_ strings.
            /// </summary>
            internal const string FID_CONTACT = "FID_CONTACT";
            internal const string FID_EVENT = "FID_EVENT";
            /// <summary>
            /// FID_FEATURE and FID_EVENT appear in no other group.
            /// </summary>
            internal const string FID_FEATURE = "FID_FEATURE";
            /// <summary>
            /// Its OBSERVATION_TYPE text matches EL_OBSERVATION_TYPE_TBD, which is the only _TBD
            /// group whose stem appears in a member of a non-_TBD group without a _MODEL twin.
            /// </summary>
            internal const string ID_OBSERVATION_TYPE = "ID_OBSERVATION_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
            /// <summary>
            /// VALUE is declared separately in many groups. Changing EL_OBSERVATION.VALUE leaves
            /// EL_PAD.VALUE and every other copy as "VALUE".
            /// </summary>
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// This is the first of the eight groups with _LabelDefId: EL_PAD, EL_PEDESTAL, EL_POLE,
        /// EL_RECLOSER, EL_REGULATOR, EL_RISER, EL_SECTIONALIZER and EL_SEGMENT. No _MODEL or _TBD
        /// group declares one.
        /// </summary>
        internal static class EL_PAD
        {
            internal const string _Name = "EL_PAD";
            internal const string _Pk = "FID";
            /// <summary>
            /// The L suffix makes this a long constant. The eight values (837, 838, 839, 840, 842,
            /// 844, 845, 862) are pairwise different, and numbers such as 841 and 843 are not
            /// declared, so none can be derived from a neighbour by adding one.
            /// </summary>
            internal const long _LabelDefId = 837L;

            /// <summary>
            /// The member list of this group matches EL_PEDESTAL's one for one. The only difference
            /// is that ID_PAD_TYPE stands where EL_PEDESTAL has ID_PEDESTAL_TYPE.
            /// </summary>
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            /// <summary>
            /// The digit is part of each string. No DIMENSION_n is built from a number here, so
            /// each of the three is reached through its own constant.
            /// </summary>
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            /// <summary>
            /// These five role-suffixed FID_CONTACT_ strings appear identically in EL_PAD,
            /// EL_PEDESTAL, EL_POLE and EL_SEGMENT. The device groups from EL_RECLOSER onward
            /// declare none of them.
            /// </summary>
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            /// <summary>
            /// HOR, together with VER at the end of the list, appears in EL_PAD, EL_PEDESTAL and
            /// EL_POLE. EL_SEGMENT_CONDUCTOR and EL_SEGMENT_DUCT use the different strings
            /// OFFSET_HOR and OFFSET_VER.
            /// </summary>
            internal const string HOR = "HOR";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_PAD_TYPE = "ID_PAD_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }

        /// <summary>
        /// Every unprefixed member here except MODEL_GROUP and MODEL_NAME has an equal-text twin in
        /// EL_PAD. For example, EL_PAD_MODEL.ID_MATERIAL and EL_PAD.ID_MATERIAL are both
        /// "ID_MATERIAL". The dates, contacts, HOR and VER of EL_PAD have no twin here.
        /// </summary>
        internal static class EL_PAD_MODEL
        {
            internal const string _Name = "EL_PAD_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_PAD_TYPE = "ID_PAD_TYPE";
            /// <summary>
            /// MODEL_GROUP and MODEL_NAME are declared in each of the nine _MODEL groups and in no
            /// other group.
            /// </summary>
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// This group has no _LabelDefId and no FID_ members. Its PATHWAY text reappears only in
        /// EL_SEGMENT.FID_PATHWAY.
        /// </summary>
        internal static class EL_PATHWAY
        {
            internal const string _Name = "EL_PATHWAY";
            internal const string _Pk = "FID";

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

        internal static class EL_PEDESTAL
        {
            internal const string _Name = "EL_PEDESTAL";
            internal const string _Pk = "FID";
            /// <summary>
            /// 838 is exactly one above EL_PAD's 837. That spacing does not hold across all eight
            /// values, as the step from 845 to 862 shows.
            /// </summary>
            internal const long _LabelDefId = 838L;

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
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_PEDESTAL_TYPE = "ID_PEDESTAL_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }

        /// <summary>
        /// This mirrors EL_PAD_MODEL member for member, with ID_PEDESTAL_TYPE in place of
        /// ID_PAD_TYPE. Each unprefixed member except MODEL_GROUP and MODEL_NAME has an equal-text
        /// twin in EL_PEDESTAL.
        /// </summary>
        internal static class EL_PEDESTAL_MODEL
        {
            internal const string _Name = "EL_PEDESTAL_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_PEDESTAL_TYPE = "ID_PEDESTAL_TYPE";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// Every member here is underscore-prefixed, and none spells its own identifier. For
        /// example, _Geometry yields "GEOM" and _UtilityFidAttr yields "FID_ATTR", so callers get
        /// the value, not the identifier text.
        /// </summary>
        internal static class EL_POINT
        {
            internal const string _Name = "EL_POINT";
            internal const string _Pk = "FID";

            /// <summary>
            /// _Geometry, _Orientation, _Quality and _Z reappear in EL_SEGMENT_COVERAGE with the
            /// same four values. EL_SEGMENT_BORDER repeats only _Geometry.
            /// </summary>
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";

            /// <summary>
            /// These two members appear in no other group. The Utility part of their identifiers is
            /// absent from the text, as in "F_CLASS_ID_ATTR".
            /// </summary>
            internal const string _UtilityFidAttr = "FID_ATTR";
            internal const string _UtilityFClassIdAttr = "F_CLASS_ID_ATTR";
        }

        /// <summary>
        /// This group holds every EL_PAD member name (with ID_POLE_TYPE for ID_PAD_TYPE) plus
        /// FID_EXTENDED_TEMPLATE, FID_TEMPLATE, ID_SUPPORT_CONSTRUCTION and LOAD_CAPACITY.
        /// </summary>
        internal static class EL_POLE
        {
            internal const string _Name = "EL_POLE";
            internal const string _Pk = "FID";
            internal const long _LabelDefId = 839L;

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
            /// <summary>
            /// FID_EXTENDED_TEMPLATE occurs only in EL_POLE and EL_POLE_MODEL. FID_TEMPLATE also
            /// occurs in EL_SEGMENT and EL_SEGMENT_MODEL.
            /// </summary>
            internal const string FID_EXTENDED_TEMPLATE = "FID_EXTENDED_TEMPLATE";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_TEMPLATE = "FID_TEMPLATE";
            internal const string HOR = "HOR";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_POLE_TYPE = "ID_POLE_TYPE";
            internal const string ID_SUPPORT_CONSTRUCTION = "ID_SUPPORT_CONSTRUCTION";
            /// <summary>
            /// LOAD_CAPACITY has no twin in EL_POLE_MODEL, unlike ID_SUPPORT_CONSTRUCTION and both
            /// template members.
            /// </summary>
            internal const string LOAD_CAPACITY = "LOAD_CAPACITY";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }

        /// <summary>
        /// Every unprefixed member except MODEL_GROUP and MODEL_NAME has an equal-text twin in
        /// EL_POLE. This includes both template strings and ID_SUPPORT_CONSTRUCTION.
        /// </summary>
        internal static class EL_POLE_MODEL
        {
            internal const string _Name = "EL_POLE_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_EXTENDED_TEMPLATE = "FID_EXTENDED_TEMPLATE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_TEMPLATE = "FID_TEMPLATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_POLE_TYPE = "ID_POLE_TYPE";
            internal const string ID_SUPPORT_CONSTRUCTION = "ID_SUPPORT_CONSTRUCTION";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// This group starts a different shape, shared loosely by EL_REGULATOR, EL_RISER,
        /// EL_SECONDARY_RELAY and EL_SECTIONALIZER. It has no contacts, DIMENSION_, HOR, VER or
        /// VALUE, and adds circuit, structure and voltage strings.
        /// </summary>
        internal static class EL_RECLOSER
        {
            internal const string _Name = "EL_RECLOSER";
            internal const string _Pk = "FID";
            internal const long _LabelDefId = 840L;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            /// <summary>
            /// DEVICE_NUMBER, FID_CIRCUIT and FID_EXTERNAL_STRUCTURE occur in all five device
            /// groups. FID_STRUCTURE is absent from EL_SECONDARY_RELAY.
            /// </summary>
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            /// <summary>
            /// ID_NOMINAL_VOLTAGE, ID_NORMAL_STATE, ID_SHORT_CIRCUIT_VOLTAGE, ID_STATE and
            /// ID_VOLTAGE occur together in each of the five device groups.
            /// </summary>
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_RECLOSER_TYPE = "ID_RECLOSER_TYPE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            /// <summary>
            /// OPER_TO_LOCKOUT and WEIGHT are declared only in EL_RECLOSER and EL_RECLOSER_MODEL.
            /// </summary>
            internal const string OPER_TO_LOCKOUT = "OPER_TO_LOCKOUT";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string WEIGHT = "WEIGHT";
        }

        /// <summary>
        /// Like EL_RECLOSER, this model has no VALUE, so the recloser pair is the only model pair
        /// lacking it in both groups. Its other six members have equal-text twins in EL_RECLOSER.
        /// </summary>
        internal static class EL_RECLOSER_MODEL
        {
            internal const string _Name = "EL_RECLOSER_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_RECLOSER_TYPE = "ID_RECLOSER_TYPE";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string OPER_TO_LOCKOUT = "OPER_TO_LOCKOUT";
            internal const string WEIGHT = "WEIGHT";
        }

        /// <summary>
        /// This extends the recloser shape with CYCLES_COUNT, ID_LOAD_CURRENT, IMPEDANCE,
        /// OIL_CAPACITY and VALUE, and drops OPER_TO_LOCKOUT and WEIGHT.
        /// </summary>
        internal static class EL_REGULATOR
        {
            internal const string _Name = "EL_REGULATOR";
            internal const string _Pk = "FID";
            internal const long _LabelDefId = 842L;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";
            /// <summary>
            /// CYCLES_COUNT also occurs in EL_SECTIONALIZER, but neither _MODEL group of that pair
            /// declares it.
            /// </summary>
            internal const string CYCLES_COUNT = "CYCLES_COUNT";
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
            internal const string ID_LOAD_CURRENT = "ID_LOAD_CURRENT";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_REGULATOR_TYPE = "ID_REGULATOR_TYPE";
            internal const string ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string IMPEDANCE = "IMPEDANCE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string OIL_CAPACITY = "OIL_CAPACITY";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// Every member except MODEL_GROUP and MODEL_NAME has an equal-text twin in EL_REGULATOR,
        /// including IMPEDANCE, OIL_CAPACITY and ID_LOAD_CURRENT.
        /// </summary>
        internal static class EL_REGULATOR_MODEL
        {
            internal const string _Name = "EL_REGULATOR_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_LOAD_CURRENT = "ID_LOAD_CURRENT";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_REGULATOR_TYPE = "ID_REGULATOR_TYPE";
            internal const string IMPEDANCE = "IMPEDANCE";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string OIL_CAPACITY = "OIL_CAPACITY";
            internal const string VALUE = "VALUE";
        }

        internal static class EL_RISER
        {
            internal const string _Name = "EL_RISER";
            internal const string _Pk = "FID";
            /// <summary>
            /// 844 lies between EL_REGULATOR's 842 and EL_SECTIONALIZER's 845. 843 is not declared
            /// in this file.
            /// </summary>
            internal const long _LabelDefId = 844L;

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
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_RISER_TYPE = "ID_RISER_TYPE";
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
        /// Its five non-model members are all present in EL_RISER. Unlike the regulator pair, no
        /// rating strings are repeated here.
        /// </summary>
        internal static class EL_RISER_MODEL
        {
            internal const string _Name = "EL_RISER_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_RISER_TYPE = "ID_RISER_TYPE";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// This group has no _Pk-adjacent _LabelDefId and no CADASTRAL_INFO, CHARACTERISTIC,
        /// ID_MATERIAL or VALUE. It is also the only device group here with ID_DISPOSITION_STATE.
        /// </summary>
        internal static class EL_SECONDARY_RELAY
        {
            internal const string _Name = "EL_SECONDARY_RELAY";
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

        internal static class EL_SECTIONALIZER
        {
            internal const string _Name = "EL_SECTIONALIZER";
            internal const string _Pk = "FID";
            /// <summary>
            /// 845 is the largest value among the device groups. Only EL_SEGMENT's 862 is higher.
            /// </summary>
            internal const long _LabelDefId = 845L;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string COOLING_SYSTEM = "COOLING_SYSTEM";
            internal const string CYCLES_COUNT = "CYCLES_COUNT";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DEVICE_NUMBER = "DEVICE_NUMBER";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            /// <summary>
            /// The 10S and 1S suffixes are part of the text. ID_FAULT_CURRENT_10S sorts before
            /// ID_FAULT_CURRENT_1S because the character '0' precedes 'S' ordinally, which explains
            /// their order here.
            /// </summary>
            internal const string ID_CONTINUOUS_CURRENT = "ID_CONTINUOUS_CURRENT";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_FAULT_CURRENT_10S = "ID_FAULT_CURRENT_10S";
            internal const string ID_FAULT_CURRENT_1S = "ID_FAULT_CURRENT_1S";
            internal const string ID_INTERRUPT_CURRENT = "ID_INTERRUPT_CURRENT";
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
        /// Every member except MODEL_GROUP and MODEL_NAME has an equal-text twin in
        /// EL_SECTIONALIZER, including all four current-rating strings.
        /// </summary>
        internal static class EL_SECTIONALIZER_MODEL
        {
            internal const string _Name = "EL_SECTIONALIZER_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_CONTINUOUS_CURRENT = "ID_CONTINUOUS_CURRENT";
            internal const string ID_FAULT_CURRENT_10S = "ID_FAULT_CURRENT_10S";
            internal const string ID_FAULT_CURRENT_1S = "ID_FAULT_CURRENT_1S";
            internal const string ID_INTERRUPT_CURRENT = "ID_INTERRUPT_CURRENT";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// This name does not follow the EL_X_MODEL pattern of EL_SECONDARY_RELAY. Appending _MODEL
        /// to "EL_SECONDARY_RELAY" gives "EL_SECONDARY_RELAY_MODEL", which is not declared here.
        /// The group sits after EL_SECTIONALIZER_MODEL because '_' sorts after 'T'.
        /// </summary>
        internal static class EL_SEC_RELAY_MODEL
        {
            internal const string _Name = "EL_SEC_RELAY_MODEL";
            internal const string _Pk = "FID";

            /// <summary>
            /// Only FID_MANUFACTURER and ID_NOMINAL_VOLTAGE have twins in EL_SECONDARY_RELAY. This
            /// makes it the smallest _MODEL group.
            /// </summary>
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
        }

        internal static class EL_SEGMENT
        {
            internal const string _Name = "EL_SEGMENT";
            internal const string _Pk = "FID";
            /// <summary>
            /// 862 is the only value outside the 837 to 845 span among the eight groups declaring
            /// _LabelDefId.
            /// </summary>
            internal const long _LabelDefId = 862L;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            /// <summary>
            /// COVER_DEPTH and DEPTH are separate strings. DEPTH also appears in
            /// EL_SEGMENT_COVERAGE, while COVER_DEPTH and WIDTH appear only here.
            /// </summary>
            internal const string COVER_DEPTH = "COVER_DEPTH";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DEPTH = "DEPTH";
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_PATHWAY = "FID_PATHWAY";
            internal const string FID_TEMPLATE = "FID_TEMPLATE";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_LAYING_TYPE = "ID_LAYING_TYPE";
            internal const string ID_SEGMENT_TYPE = "ID_SEGMENT_TYPE";
            internal const string ID_STATE = "ID_STATE";
            /// <summary>
            /// LOCATION and FID_LOCATION are both declared here with different text. Picking the
            /// wrong constant yields a different string.
            /// </summary>
            internal const string LOCATION = "LOCATION";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string WIDTH = "WIDTH";
        }

        /// <summary>
        /// FID_SEGMENT here also appears in EL_SEGMENT_CONDUCTOR and EL_SEGMENT_DUCT. _Length
        /// appears only in this group.
        /// </summary>
        internal static class EL_SEGMENT_BORDER
        {
            internal const string _Name = "EL_SEGMENT_BORDER";
            internal const string _Pk = "FID";

            internal const string _Geometry = "GEOM";
            internal const string _Length = "LENGTH";

            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string FID_SEGMENT = "FID_SEGMENT";
            internal const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// This has the same six member names as EL_SEGMENT_DUCT, except that FID_CONDUCTOR
        /// replaces FID_DUCT.
        /// </summary>
        internal static class EL_SEGMENT_CONDUCTOR
        {
            internal const string _Name = "EL_SEGMENT_CONDUCTOR";
            internal const string _Pk = "FID";

            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string FID_CONDUCTOR = "FID_CONDUCTOR";
            internal const string FID_SEGMENT = "FID_SEGMENT";
            internal const string OFFSET_HOR = "OFFSET_HOR";
            internal const string OFFSET_VER = "OFFSET_VER";
            /// <summary>
            /// POSITION_NUMBER, OFFSET_HOR and OFFSET_VER occur only in the conductor and duct
            /// groups.
            /// </summary>
            internal const string POSITION_NUMBER = "POSITION_NUMBER";
        }

        /// <summary>
        /// The four underscore members repeat EL_POINT's values. Unlike the border, conductor and
        /// duct groups, this one declares no FID_SEGMENT.
        /// </summary>
        internal static class EL_SEGMENT_COVERAGE
        {
            internal const string _Name = "EL_SEGMENT_COVERAGE";
            internal const string _Pk = "FID";

            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";

            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DEPTH = "DEPTH";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// This is identical in shape to EL_SEGMENT_CONDUCTOR, with FID_DUCT as the one differing
        /// member.
        /// </summary>
        internal static class EL_SEGMENT_DUCT
        {
            internal const string _Name = "EL_SEGMENT_DUCT";
            internal const string _Pk = "FID";

            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string FID_DUCT = "FID_DUCT";
            internal const string FID_SEGMENT = "FID_SEGMENT";
            internal const string OFFSET_HOR = "OFFSET_HOR";
            internal const string OFFSET_VER = "OFFSET_VER";
            internal const string POSITION_NUMBER = "POSITION_NUMBER";
        }

        /// <summary>
        /// This is the only _MODEL group without FID_MANUFACTURER, matching EL_SEGMENT, which also
        /// lacks it. FID_TEMPLATE and ID_SEGMENT_TYPE have equal-text twins in EL_SEGMENT.
        /// </summary>
        internal static class EL_SEGMENT_MODEL
        {
            internal const string _Name = "EL_SEGMENT_MODEL";
            internal const string _Pk = "FID";

            internal const string CHARACTERISTIC = "CHARACTERISTIC";
            internal const string FID_TEMPLATE = "FID_TEMPLATE";
            internal const string ID_SEGMENT_TYPE = "ID_SEGMENT_TYPE";
            internal const string MODEL_GROUP = "MODEL_GROUP";
            internal const string MODEL_NAME = "MODEL_NAME";
            /// <summary>
            /// This VALUE copy belongs only to EL_SEGMENT_MODEL. Editing it leaves EL_SEGMENT.VALUE
            /// unchanged.
            /// </summary>
            internal const string VALUE = "VALUE";
        }
    }
}
