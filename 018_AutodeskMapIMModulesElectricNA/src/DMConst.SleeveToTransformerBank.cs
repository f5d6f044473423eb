/*
 * Declares compile-time constants only: each nested static class groups the name strings listed
 * under one EL_ identifier, and callers read them directly as DMConst.<Class>.<Member>. Every
 * class has _Name, whose value equals the class's own name. Each class wrapped in a #region adds
 * _Pk, _Geometry and related members, and all of them except EL_STRUCTURE_DECO end with a numeric
 * _LabelDefId. The *_MODEL classes repeat part of the matching region class plus MODEL_NAME. The
 * *_TBD classes hold only _Name, and the two *_CONDUCTOR classes pair two FID_ names. No state,
 * methods or call order are involved.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        #region EL_SLEEVE
        /// <summary>
        /// Region classes all follow one layout: underscore-prefixed members first (_Name, _Pk,
        /// _Geometry, _Orientation, _Quality, _Z), then plain upper-case members in alphabetical
        /// order, then _LabelDefId last. Keeping that order makes comparing classes side by side
        /// easier when a name is added or removed.
        /// </summary>
        internal static class EL_SLEEVE
        {
            /// <summary>
            /// _Name's value matches the class name exactly ("EL_SLEEVE"), so renaming the class
            /// without editing this string, or the reverse, leaves the two out of step with nothing
            /// to flag it.
            /// </summary>
            internal const string _Name = "EL_SLEEVE";
            /// <summary>
            /// Underscore-prefixed members are the only ones whose value differs from their
            /// identifier: _Pk holds "FID", and _Geometry below holds "GEOM". The plain upper-case
            /// members below each hold a string equal to their own identifier.
            /// </summary>
            internal const string _Pk = "FID";
            /// <summary>
            /// "GEOM" is the same value in every class that declares _Geometry. Changing it here
            /// affects only uses of EL_SLEEVE._Geometry, not the identical strings in sibling
            /// classes.
            /// </summary>
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            /// <summary>
            /// Because these are const, the compiler substitutes the string at each use site. A
            /// typo in a value therefore compiles cleanly and only shows up when the string itself
            /// is consumed.
            /// </summary>
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            /// <summary>
            /// EL_SLEEVE lists both FID_LOCATION and LOCATION (below) as separate names. EL_SWITCH
            /// has FID_LOCATION without LOCATION, so neither name is shared across every region
            /// class.
            /// </summary>
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
            /// <summary>
            /// This type name has its own matching *_TYPE_TBD class further down
            /// (EL_SLEEVE_TYPE_TBD). The same pairing holds for the substation, switch, switchgear,
            /// switch bank, switch board, termination and tower type names.
            /// </summary>
            internal const string ID_SLEEVE_TYPE = "ID_SLEEVE_TYPE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string LOCATION = "LOCATION";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            /// <summary>
            /// _LabelDefId is a long, not a string. It is the only numeric member in each class.
            /// Values in this file run from 848 (here) to 858 (EL_TRANSFORMER_BANK) with no
            /// repeats.
            /// </summary>
            internal const long _LabelDefId = 848;
        }
        #endregion EL_SLEEVE

        /// <summary>
        /// Every name here besides _Pk and MODEL_NAME also appears in EL_SLEEVE with the same
        /// value: FID_MANUFACTURER, ID_MATERIAL, ID_SLEEVE_TYPE and VALUE. Renaming one of them in
        /// only one of the two classes makes the pair disagree.
        /// </summary>
        internal static class EL_SLEEVE_MODEL
        {
            internal const string _Name = "EL_SLEEVE_MODEL";
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_SLEEVE_TYPE = "ID_SLEEVE_TYPE";
            /// <summary>
            /// MODEL_NAME is the one entry each *_MODEL class adds beyond names shared with its
            /// region class. It appears in no region class here.
            /// </summary>
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// *_TBD classes carry only _Name, so code can reference DMConst.EL_SLEEVE_TYPE_TBD._Name
        /// but has no member names to read from these classes.
        /// </summary>
        internal static class EL_SLEEVE_TYPE_TBD
        {
            internal const string _Name = "EL_SLEEVE_TYPE_TBD";
        }

        #region EL_SNAPPOINT
        /// <summary>
        /// Differs from the other region classes: apart from the shared underscore members and
        /// USER_FLAG, its names (FID_CS_DUCT, FID_CS_ORIGIN, FID_SNAPPOINT, IS_ASSIGNED,
        /// POSITION_*) appear in no other class here except POSITION_NUMBER, which
        /// EL_TOWER_CONDUCTOR also declares. It has no DATE_CREATION.
        /// </summary>
        internal static class EL_SNAPPOINT
        {
            internal const string _Name = "EL_SNAPPOINT";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string FID_CS_DUCT = "FID_CS_DUCT";
            internal const string FID_CS_ORIGIN = "FID_CS_ORIGIN";
            /// <summary>
            /// FID_SNAPPOINT sits alongside _Pk ("FID") in the same class. The two are distinct
            /// names, so one must not be passed where the other is expected.
            /// </summary>
            internal const string FID_SNAPPOINT = "FID_SNAPPOINT";
            internal const string IS_ASSIGNED = "IS_ASSIGNED";
            internal const string POSITION_NUMBER = "POSITION_NUMBER";
            /// <summary>
            /// Three POSITION_ names coexist: POSITION_NUMBER, POSITION_NUMBER_TEXT and
            /// POSITION_ORDER. Each holds its own identifier as its value, so picking the wrong
            /// constant yields a different string with no compile error.
            /// </summary>
            internal const string POSITION_NUMBER_TEXT = "POSITION_NUMBER_TEXT";
            internal const string POSITION_ORDER = "POSITION_ORDER";
            internal const string USER_FLAG = "USER_FLAG";
            /// <summary>
            /// 849 follows EL_SLEEVE's 848. These ids increase through this file until the switch
            /// group, where declaration order and numeric order part.
            /// </summary>
            internal const long _LabelDefId = 849;
        }
        #endregion EL_SNAPPOINT

        /// <summary>
        /// Name-only class; there is no EL_SNAPPOINT_TYPE_TBD member name in EL_SNAPPOINT to pair
        /// with it, unlike the sleeve and switch type names.
        /// </summary>
        internal static class EL_SNAPPOINT_TYPE_TBD
        {
            internal const string _Name = "EL_SNAPPOINT_TYPE_TBD";
        }

        /// <summary>
        /// Name-only class whose value mirrors its identifier. ID_STATE in several region classes
        /// is a separate name and does not reference this constant.
        /// </summary>
        internal static class EL_STATE_TBD
        {
            internal const string _Name = "EL_STATE_TBD";
        }

        #region EL_STRUCTURE_DECO
        /// <summary>
        /// Sits inside a region and has _Geometry like the others, but declares no _LabelDefId. It
        /// is also the only class here with _Area and _Length, whose values ("AREA", "LENGTH") drop
        /// the leading underscore as _Pk does.
        /// </summary>
        internal static class EL_STRUCTURE_DECO
        {
            internal const string _Name = "EL_STRUCTURE_DECO";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            /// <summary>
            /// _Area and _Length follow the underscore convention for members whose identifier
            /// differs from their value. Code looking for an "AREA" or "LENGTH" string under
            /// another class will not find one.
            /// </summary>
            internal const string _Area = "AREA";
            internal const string _Length = "LENGTH";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string DATE_CREATION = "DATE_CREATION";
            /// <summary>
            /// FID_FEATURE is the only member of this class that starts with FID_ besides _Pk's
            /// value. No other class in this file declares it.
            /// </summary>
            internal const string FID_FEATURE = "FID_FEATURE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
        }
        #endregion EL_STRUCTURE_DECO

        #region EL_SUBSTATION
        /// <summary>
        /// Shares HOR and VER with EL_TOWER and EL_TRANSFORMER_BANK; those three are the only
        /// classes here that declare them. It also carries DIMENSION_1..3, which
        /// EL_SUBSTATION_MODEL repeats.
        /// </summary>
        internal static class EL_SUBSTATION
        {
            internal const string _Name = "EL_SUBSTATION";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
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
            /// HOR and VER appear as a pair in every class that has either one. Adding one to a
            /// class without the other would break that pattern.
            /// </summary>
            internal const string HOR = "HOR";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_SUBSTATION_TYPE = "ID_SUBSTATION_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
            /// <summary>
            /// 850 continues the 848, 849 sequence after EL_STRUCTURE_DECO, which has no id, so no
            /// number is skipped for it.
            /// </summary>
            internal const long _LabelDefId = 850;
        }
        #endregion EL_SUBSTATION

        /// <summary>
        /// Apart from _Pk and MODEL_NAME, every entry (DIMENSION_1..3, FID_MANUFACTURER,
        /// ID_MATERIAL, ID_SUBSTATION_TYPE, VALUE) is also declared in EL_SUBSTATION with the same
        /// string.
        /// </summary>
        internal static class EL_SUBSTATION_MODEL
        {
            internal const string _Name = "EL_SUBSTATION_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_SUBSTATION_TYPE = "ID_SUBSTATION_TYPE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        internal static class EL_SUBSTATION_TYPE_TBD
        {
            internal const string _Name = "EL_SUBSTATION_TYPE_TBD";
        }

        /// <summary>
        /// Carries two FID_ names (FID_CONDUCTOR, FID_STRUCTURE) plus DATE_CREATION and no
        /// _Geometry, so it sits outside any region. EL_TOWER_CONDUCTOR has the same shape with
        /// FID_TOWER and an added POSITION_NUMBER.
        /// </summary>
        internal static class EL_SUPPORT_CONDUCTOR
        {
            internal const string _Name = "EL_SUPPORT_CONDUCTOR";
            internal const string _Pk = "FID";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string FID_CONDUCTOR = "FID_CONDUCTOR";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
        }

        #region EL_SWITCH
        /// <summary>
        /// Lacks several names most region classes carry: CADASTRAL_INFO, DATE_ACQUIRED,
        /// DATE_INSTALLATION, DATE_STARTUP, SERIAL_NUMBER, ID_DISPOSITION_STATE and DIMENSION_1..3.
        /// Code that picks a member by name across classes must not assume those exist here.
        /// </summary>
        internal static class EL_SWITCH
        {
            internal const string _Name = "EL_SWITCH";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string DATE_CREATION = "DATE_CREATION";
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
            /// <summary>
            /// ID_INTERRUPT_CURRENT and ID_MAX_DESIGN_VOLTAGE appear only in EL_SWITCH and
            /// EL_SWITCH_MODEL.
            /// </summary>
            internal const string ID_INTERRUPT_CURRENT = "ID_INTERRUPT_CURRENT";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_MAX_DESIGN_VOLTAGE = "ID_MAX_DESIGN_VOLTAGE";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_SWITCH_TYPE = "ID_SWITCH_TYPE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            /// <summary>
            /// WEIGHT is declared only here, in EL_SWITCH_MODEL and in EL_TRANSFORMER.
            /// </summary>
            internal const string WEIGHT = "WEIGHT";
            /// <summary>
            /// Worked order of the switch group ids: EL_SWITCH 851, EL_SWITCH_BANK 852,
            /// EL_SWITCH_BOARD 853, EL_SWITCHGEAR 854. In this file EL_SWITCHGEAR is declared
            /// before the bank and board classes, so the ids do not rise with declaration position.
            /// </summary>
            internal const long _LabelDefId = 851;
        }
        #endregion EL_SWITCH

        #region EL_SWITCHGEAR
        /// <summary>
        /// Has the same name set as EL_SWITCH_BANK and EL_SWITCH_BOARD except for its own *_TYPE
        /// name. A change meant for all three must be made in each class separately.
        /// </summary>
        internal static class EL_SWITCHGEAR
        {
            internal const string _Name = "EL_SWITCHGEAR";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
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
            internal const string ID_SWITCHGEAR_TYPE = "ID_SWITCHGEAR_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            /// <summary>
            /// 854 is larger than the ids of EL_SWITCH_BANK (852) and EL_SWITCH_BOARD (853), which
            /// follow it in the file. The ordering trace is at EL_SWITCH's id.
            /// </summary>
            internal const long _LabelDefId = 854;
        }
        #endregion EL_SWITCHGEAR

        /// <summary>
        /// Mirrors EL_SWITCHGEAR: every entry except _Pk and MODEL_NAME is also a member of that
        /// class with the same value.
        /// </summary>
        internal static class EL_SWITCHGEAR_MODEL
        {
            internal const string _Name = "EL_SWITCHGEAR_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_SWITCHGEAR_TYPE = "ID_SWITCHGEAR_TYPE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        internal static class EL_SWITCHGEAR_TYPE_TBD
        {
            internal const string _Name = "EL_SWITCHGEAR_TYPE_TBD";
        }

        #region EL_SWITCH_BANK
        /// <summary>
        /// Same layout as EL_SWITCHGEAR, with ID_SWITCH_BANK_TYPE as the only differing name.
        /// </summary>
        internal static class EL_SWITCH_BANK
        {
            internal const string _Name = "EL_SWITCH_BANK";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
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
            internal const string ID_SWITCH_BANK_TYPE = "ID_SWITCH_BANK_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            /// <summary>
            /// 852 sits between EL_SWITCH (851) and EL_SWITCH_BOARD (853).
            /// </summary>
            internal const long _LabelDefId = 852;
        }
        #endregion EL_SWITCH_BANK

        /// <summary>
        /// Every entry besides _Pk and MODEL_NAME is also declared in EL_SWITCH_BANK.
        /// </summary>
        internal static class EL_SWITCH_BANK_MODEL
        {
            internal const string _Name = "EL_SWITCH_BANK_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_SWITCH_BANK_TYPE = "ID_SWITCH_BANK_TYPE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        internal static class EL_SWITCH_BANK_TYPE_TBD
        {
            internal const string _Name = "EL_SWITCH_BANK_TYPE_TBD";
        }

        #region EL_SWITCH_BOARD
        /// <summary>
        /// Same layout as EL_SWITCH_BANK, with ID_SWITCH_BOARD_TYPE as the only differing name.
        /// </summary>
        internal static class EL_SWITCH_BOARD
        {
            internal const string _Name = "EL_SWITCH_BOARD";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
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
            internal const string ID_SWITCH_BOARD_TYPE = "ID_SWITCH_BOARD_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            /// <summary>
            /// 853 is the last of the three numbers that fall between EL_SWITCH (851) and
            /// EL_SWITCHGEAR (854).
            /// </summary>
            internal const long _LabelDefId = 853;
        }
        #endregion EL_SWITCH_BOARD

        /// <summary>
        /// Every entry besides _Pk and MODEL_NAME is also declared in EL_SWITCH_BOARD.
        /// </summary>
        internal static class EL_SWITCH_BOARD_MODEL
        {
            internal const string _Name = "EL_SWITCH_BOARD_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_SWITCH_BOARD_TYPE = "ID_SWITCH_BOARD_TYPE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        internal static class EL_SWITCH_BOARD_TYPE_TBD
        {
            internal const string _Name = "EL_SWITCH_BOARD_TYPE_TBD";
        }

        /// <summary>
        /// Largest *_MODEL class here, with nine names. All entries besides _Pk and MODEL_NAME,
        /// including ID_INTERRUPT_CURRENT, ID_MAX_DESIGN_VOLTAGE, ID_NOMINAL_VOLTAGE and WEIGHT,
        /// are also declared in EL_SWITCH.
        /// </summary>
        internal static class EL_SWITCH_MODEL
        {
            internal const string _Name = "EL_SWITCH_MODEL";
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_INTERRUPT_CURRENT = "ID_INTERRUPT_CURRENT";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_MAX_DESIGN_VOLTAGE = "ID_MAX_DESIGN_VOLTAGE";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_SWITCH_TYPE = "ID_SWITCH_TYPE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
            internal const string WEIGHT = "WEIGHT";
        }

        internal static class EL_SWITCH_TYPE_TBD
        {
            internal const string _Name = "EL_SWITCH_TYPE_TBD";
        }

        /// <summary>
        /// Name-only like the *_TYPE_TBD classes. No region class in this file declares a member
        /// with the TARIFICATION name.
        /// </summary>
        internal static class EL_TARIFICATION_TBD
        {
            internal const string _Name = "EL_TARIFICATION_TBD";
        }

        #region EL_TERMINATION
        /// <summary>
        /// Has no FID_CONTACT_* names, unlike most region classes, and no DIMENSION_1..3. It does
        /// share FID_CIRCUIT, FID_EXTERNAL_STRUCTURE and FID_STRUCTURE with EL_SLEEVE, EL_SWITCH
        /// and EL_TRANSFORMER.
        /// </summary>
        internal static class EL_TERMINATION
        {
            internal const string _Name = "EL_TERMINATION";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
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
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_TERMINATION_TYPE = "ID_TERMINATION_TYPE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            /// <summary>
            /// 855 resumes the ascending run after the switch group's 851 to 854.
            /// </summary>
            internal const long _LabelDefId = 855;
        }
        #endregion EL_TERMINATION

        /// <summary>
        /// Entries besides _Pk and MODEL_NAME (FID_MANUFACTURER, ID_MATERIAL, ID_TERMINATION_TYPE,
        /// VALUE) are all declared in EL_TERMINATION.
        /// </summary>
        internal static class EL_TERMINATION_MODEL
        {
            internal const string _Name = "EL_TERMINATION_MODEL";
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_TERMINATION_TYPE = "ID_TERMINATION_TYPE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        internal static class EL_TERMINATION_TYPE_TBD
        {
            internal const string _Name = "EL_TERMINATION_TYPE_TBD";
        }

        #region EL_TOWER
        /// <summary>
        /// Only region class with FID_TEMPLATE and FID_EXTENDED_TEMPLATE. EL_TOWER_MODEL repeats
        /// both names.
        /// </summary>
        internal static class EL_TOWER
        {
            internal const string _Name = "EL_TOWER";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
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
            /// <summary>
            /// FID_EXTENDED_TEMPLATE and FID_TEMPLATE are separate names with separate values. They
            /// appear together in both this class and EL_TOWER_MODEL.
            /// </summary>
            internal const string FID_EXTENDED_TEMPLATE = "FID_EXTENDED_TEMPLATE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_TEMPLATE = "FID_TEMPLATE";
            internal const string HOR = "HOR";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_TOWER_TYPE = "ID_TOWER_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
            /// <summary>
            /// 856 follows EL_TERMINATION's 855.
            /// </summary>
            internal const long _LabelDefId = 856;
        }
        #endregion EL_TOWER

        /// <summary>
        /// Unlike EL_SUPPORT_CONDUCTOR, it adds POSITION_NUMBER, a name it shares only with
        /// EL_SNAPPOINT here.
        /// </summary>
        internal static class EL_TOWER_CONDUCTOR
        {
            internal const string _Name = "EL_TOWER_CONDUCTOR";
            internal const string _Pk = "FID";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string FID_CONDUCTOR = "FID_CONDUCTOR";
            internal const string FID_TOWER = "FID_TOWER";
            internal const string POSITION_NUMBER = "POSITION_NUMBER";
        }

        /// <summary>
        /// Entries besides _Pk and MODEL_NAME, including both template names and DIMENSION_1..3,
        /// are all declared in EL_TOWER with the same values.
        /// </summary>
        internal static class EL_TOWER_MODEL
        {
            internal const string _Name = "EL_TOWER_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_EXTENDED_TEMPLATE = "FID_EXTENDED_TEMPLATE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_TEMPLATE = "FID_TEMPLATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_TOWER_TYPE = "ID_TOWER_TYPE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        internal static class EL_TOWER_TYPE_TBD
        {
            internal const string _Name = "EL_TOWER_TYPE_TBD";
        }

        #region EL_TRANSFORMER
        /// <summary>
        /// Widest name set here, at 40 members. It holds names found in no other class:
        /// BILLED_CONSUMPTION, CONSUMPTION, FID_OUTPUT_CIRCUIT, ID_NOMINAL_POWER, ID_POWER,
        /// ID_VOLTAGE_OUTPUT, IMPEDANCE, LOAD_FACTOR, OIL_CAPACITY, REACTANCE and RESISTANCE. Like
        /// EL_TERMINATION, it declares no FID_CONTACT_* names.
        /// </summary>
        internal static class EL_TRANSFORMER
        {
            internal const string _Name = "EL_TRANSFORMER";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string BILLED_CONSUMPTION = "BILLED_CONSUMPTION";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CONSUMPTION = "CONSUMPTION";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            /// <summary>
            /// FID_OUTPUT_CIRCUIT and FID_CIRCUIT above are separate names. Swapping the two
            /// constants compiles cleanly because both are plain strings.
            /// </summary>
            internal const string FID_OUTPUT_CIRCUIT = "FID_OUTPUT_CIRCUIT";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_POWER = "ID_NOMINAL_POWER";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
            internal const string ID_POWER = "ID_POWER";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_TRANSFORMER_TYPE = "ID_TRANSFORMER_TYPE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            /// <summary>
            /// ID_VOLTAGE_OUTPUT is a third voltage-related name next to ID_VOLTAGE and
            /// ID_NOMINAL_VOLTAGE. Each holds its own identifier as its value.
            /// </summary>
            internal const string ID_VOLTAGE_OUTPUT = "ID_VOLTAGE_OUTPUT";
            internal const string IMPEDANCE = "IMPEDANCE";
            internal const string LOAD_FACTOR = "LOAD_FACTOR";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string OIL_CAPACITY = "OIL_CAPACITY";
            internal const string REACTANCE = "REACTANCE";
            internal const string RESISTANCE = "RESISTANCE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string WEIGHT = "WEIGHT";
            /// <summary>
            /// 857 is one below EL_TRANSFORMER_BANK's 858.
            /// </summary>
            internal const long _LabelDefId = 857;
        }
        #endregion EL_TRANSFORMER

        #region EL_TRANSFORMER_BANK
        /// <summary>
        /// Same shape as EL_SUBSTATION (DIMENSION_1..3, HOR, VER, contact names), with
        /// ID_TRANSFORMER_BANK_TYPE in place of ID_SUBSTATION_TYPE and no names taken from
        /// EL_TRANSFORMER.
        /// </summary>
        internal static class EL_TRANSFORMER_BANK
        {
            internal const string _Name = "EL_TRANSFORMER_BANK";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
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
            internal const string HOR = "HOR";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_TRANSFORMER_BANK_TYPE = "ID_TRANSFORMER_BANK_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
            /// <summary>
            /// 858 is the highest id in this file. Giving a new class one of 848 to 858 would
            /// repeat an id already used here.
            /// </summary>
            internal const long _LabelDefId = 858;
        }
        #endregion EL_TRANSFORMER_BANK
    }
}
