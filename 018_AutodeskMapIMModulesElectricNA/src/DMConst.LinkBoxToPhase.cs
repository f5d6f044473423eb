/*
 * Gives the ElectricNA module one fixed spelling for each name string it works with, grouped as
 * one nested static class per EL_ name. In each group, _Name holds the group's own name and the
 * other members hold the strings that belong with it, so callers write DMConst.EL_X.MEMBER and a
 * typo fails to compile instead of producing a wrong string at run time. Every member is const, so
 * its value is fixed at compile time and copied into each place that reads it; there is no state
 * and no required call order. Within this part of the partial DMConst the nested classes run
 * alphabetically from EL_LINK_BOX to EL_PHASE_TBD.
 */
using System;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        /// <summary>
        /// Constants for EL_LINK_BOX. The underscore-prefixed members come first, and after them
        /// the members run in alphabetical order, each holding exactly its own identifier as its
        /// string (HOR is "HOR", VER is "VER"). This member set, with only the type member renamed,
        /// recurs in EL_MANHOLE, EL_PAD and EL_PEDESTAL, and EL_LV_BOARD has the same set plus
        /// _Area and _Length.
        /// </summary>
        internal static class EL_LINK_BOX
        {
            /// <summary>
            /// _Name always equals the nested class name in this file, so EL_LINK_BOX._Name is
            /// "EL_LINK_BOX"; renaming the class does not change the string, and the two must be
            /// edited together to stay equal.
            /// </summary>
            internal const string _Name = "EL_LINK_BOX";
            /// <summary>
            /// Every class here that declares _Pk sets it to "FID". The FID_ members elsewhere,
            /// such as FID_MANUFACTURER, are separate strings that only share that prefix.
            /// </summary>
            internal const string _Pk = "FID";
            /// <summary>
            /// Unlike the members below, the underscore-prefixed ones hold strings that differ from
            /// their identifiers: _Geometry is "GEOM", not "_Geometry". Match on the value, not the
            /// identifier, when comparing text.
            /// </summary>
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// Int64 is System.Int64, which is why the file imports System; without that directive
            /// this line and every other _LabelDefId line would fail to compile. The ten
            /// _LabelDefId values in this file run from 829 to 838, one per declaring class, rising
            /// in the order the classes appear, and no two are equal.
            /// </summary>
            internal const Int64 _LabelDefId = 829;

            /// <summary>
            /// Most of these names, such as CADASTRAL_INFO, the DATE_ set, NARRATIVE and USER_FLAG,
            /// recur with the same value in sibling classes. Each copy is its own constant, so
            /// changing the value here leaves every other class's copy as it was.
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
            /// The five FID_CONTACT_ members appear under the same names in EL_LV_BOARD,
            /// EL_MANHOLE, EL_MARKER, EL_METER, EL_PAD and EL_PEDESTAL, while EL_MAINTENANCE and
            /// EL_OBSERVATION carry a single FID_CONTACT instead.
            /// </summary>
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string HOR = "HOR";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_LINK_BOX_TYPE = "ID_LINK_BOX_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }

        /// <summary>
        /// Apart from _Name, _Pk and MODEL_NAME, each member here also exists in EL_LINK_BOX with
        /// the same string; MODEL_NAME has no counterpart there. The same holds for every _MODEL
        /// class in this file against its matching class, so a shared string changed in one is not
        /// changed in the other.
        /// </summary>
        internal static class EL_LINK_BOX_MODEL
        {
            internal const string _Name = "EL_LINK_BOX_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_LINK_BOX_TYPE = "ID_LINK_BOX_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// Holds only _Name. Its LINK_BOX_TYPE text is the same text the ID_LINK_BOX_TYPE members
        /// of EL_LINK_BOX and EL_LINK_BOX_MODEL carry after their ID_ prefix.
        /// </summary>
        internal static class EL_LINK_BOX_TYPE_TBD
        {
            internal const string _Name = "EL_LINK_BOX_TYPE_TBD";
        }

        /// <summary>
        /// Keeps the geometry group and _LabelDefId 830 but has no DIMENSION_, FID_CONTACT_, HOR or
        /// VER members; it adds FID_CIRCUIT, FID_STRUCTURE and the ID_CURRENT, ID_NOMINAL_VOLTAGE,
        /// ID_NORMAL_STATE, ID_PHASE, ID_STATE and ID_VOLTAGE set, which EL_METER and EL_MOTOR also
        /// declare.
        /// </summary>
        internal static class EL_LOAD_TAP_CHANGER
        {
            internal const string _Name = "EL_LOAD_TAP_CHANGER";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const Int64 _LabelDefId = 830;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";
            /// <summary>
            /// The type member uses the stem LOAD_TAP_CHAN, as EL_LOAD_TAP_CHAN_MODEL does, not the
            /// LOAD_TAP_CHANGER stem of this class's own name.
            /// </summary>
            internal const string ID_LOAD_TAP_CHAN_TYPE = "ID_LOAD_TAP_CHAN_TYPE";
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
        /// Appending "_MODEL" to EL_LOAD_TAP_CHANGER._Name gives "EL_LOAD_TAP_CHANGER_MODEL", which
        /// differs from this _Name, so the model string cannot be built from the feature string;
        /// read this constant directly.
        /// </summary>
        internal static class EL_LOAD_TAP_CHAN_MODEL
        {
            internal const string _Name = "EL_LOAD_TAP_CHAN_MODEL";
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_LOAD_TAP_CHAN_TYPE = "ID_LOAD_TAP_CHAN_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// Has _Pk and _LabelDefId 831 but none of _Geometry, _Orientation, _Quality or _Z, and
        /// only four other members. EL_MARKER and EL_METER each declare FID_LOCATION and LOCATION,
        /// whose strings share the LOCATION text with this name.
        /// </summary>
        internal static class EL_LOCATION
        {
            internal const string _Name = "EL_LOCATION";
            internal const string _Pk = "FID";
            internal const Int64 _LabelDefId = 831;

            internal const string NAME = "NAME";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// Holds only _Name; unlike most _TBD classes here, no member anywhere in this file
        /// contains the LUMINAIRE text.
        /// </summary>
        internal static class EL_LUMINAIRE_TYPE_TBD
        {
            internal const string _Name = "EL_LUMINAIRE_TYPE_TBD";
        }

        /// <summary>
        /// Adds _Area ("AREA") and _Length ("LENGTH") to the underscore group. Only EL_LV_BOARD,
        /// EL_MARKER and EL_OBSERVATION declare these two in this file, so reading them from any
        /// other class here fails to compile.
        /// </summary>
        internal static class EL_LV_BOARD
        {
            internal const string _Name = "EL_LV_BOARD";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Area = "AREA";
            internal const string _Length = "LENGTH";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const Int64 _LabelDefId = 832;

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
            internal const string ID_LV_BOARD_TYPE = "ID_LV_BOARD_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }

        /// <summary>
        /// Holds the EL_LV_BOARD strings that also appear here, plus MODEL_NAME; it has no _Area or
        /// _Length, which belong only to the board class.
        /// </summary>
        internal static class EL_LV_BOARD_MODEL
        {
            internal const string _Name = "EL_LV_BOARD_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_LV_BOARD_TYPE = "ID_LV_BOARD_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// Holds only _Name; the matching ID_LV_BOARD_TYPE member appears in EL_LV_BOARD and
        /// EL_LV_BOARD_MODEL.
        /// </summary>
        internal static class EL_LV_BOARD_TYPE_TBD
        {
            internal const string _Name = "EL_LV_BOARD_TYPE_TBD";
        }

        /// <summary>
        /// Has no geometry group, no _LabelDefId and no DATE_CREATION. MAINTENANCE_DATE,
        /// MAINTENANCE_NEXT_DATE and MAINTENANCE_PERIOD are strings of their own, separate from the
        /// DATE_ set the other classes use, and FID_OBSERVATION holds "FID_OBSERVATION" while
        /// EL_OBSERVATION._Name holds "EL_OBSERVATION".
        /// </summary>
        internal static class EL_MAINTENANCE
        {
            internal const string _Name = "EL_MAINTENANCE";
            internal const string _Pk = "FID";
            internal const string COST = "COST";
            internal const string FID_CONTACT = "FID_CONTACT";
            internal const string FID_FEATURE = "FID_FEATURE";
            internal const string FID_OBSERVATION = "FID_OBSERVATION";
            internal const string ID_MAINTENANCE_TYPE = "ID_MAINTENANCE_TYPE";
            internal const string MAINTENANCE_DATE = "MAINTENANCE_DATE";
            internal const string MAINTENANCE_NEXT_DATE = "MAINTENANCE_NEXT_DATE";
            internal const string MAINTENANCE_PERIOD = "MAINTENANCE_PERIOD";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// Holds only _Name; its MAINTENANCE_TYPE text matches the text after ID_ in
        /// EL_MAINTENANCE.ID_MAINTENANCE_TYPE.
        /// </summary>
        internal static class EL_MAINTENANCE_TYPE_TBD
        {
            internal const string _Name = "EL_MAINTENANCE_TYPE_TBD";
        }

        /// <summary>
        /// Same members as EL_LINK_BOX, in the same order, with ID_MANHOLE_TYPE where that class
        /// has ID_LINK_BOX_TYPE; _LabelDefId is 833.
        /// </summary>
        internal static class EL_MANHOLE
        {
            internal const string _Name = "EL_MANHOLE";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const Int64 _LabelDefId = 833;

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
            internal const string ID_MANHOLE_TYPE = "ID_MANHOLE_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }

        /// <summary>
        /// Mirrors EL_LINK_BOX_MODEL with ID_MANHOLE_TYPE as its type member; all of its strings
        /// except _Name, _Pk and MODEL_NAME also appear in EL_MANHOLE.
        /// </summary>
        internal static class EL_MANHOLE_MODEL
        {
            internal const string _Name = "EL_MANHOLE_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MANHOLE_TYPE = "ID_MANHOLE_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// Holds only _Name, matching the text after ID_ in the ID_MANHOLE_TYPE members.
        /// </summary>
        internal static class EL_MANHOLE_TYPE_TBD
        {
            internal const string _Name = "EL_MANHOLE_TYPE_TBD";
        }

        /// <summary>
        /// Eighteen classes in this file declare FID_MANUFACTURER: every _MODEL class, and every
        /// class with a _Geometry member except EL_OBSERVATION. This class itself has no geometry
        /// group and no _LabelDefId, and has two company members, COMPANY and COMPANY_2.
        /// </summary>
        internal static class EL_MANUFACTURER
        {
            internal const string _Name = "EL_MANUFACTURER";
            internal const string _Pk = "FID";
            internal const string COMPANY = "COMPANY";
            internal const string COMPANY_2 = "COMPANY_2";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// Carries _Area and _Length like EL_LV_BOARD, but has no DIMENSION_, HOR or VER members;
        /// it adds FID_FEATURE, FID_LOCATION, ID_ACCURACY, LOCATION, the POLE_ pair and the SIGN_
        /// trio. _LabelDefId is 834.
        /// </summary>
        internal static class EL_MARKER
        {
            internal const string _Name = "EL_MARKER";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Area = "AREA";
            internal const string _Length = "LENGTH";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const Int64 _LabelDefId = 834;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_FEATURE = "FID_FEATURE";
            internal const string FID_LOCATION = "FID_LOCATION";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MARKER_TYPE = "ID_MARKER_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string LOCATION = "LOCATION";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string POLE_DEPTH = "POLE_DEPTH";
            internal const string POLE_HEIGHT = "POLE_HEIGHT";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string SIGN_HEIGHT = "SIGN_HEIGHT";
            internal const string SIGN_TEXT = "SIGN_TEXT";
            internal const string SIGN_WIDTH = "SIGN_WIDTH";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// Uses SIGN_HEIGHT and SIGN_WIDTH where most _MODEL classes have DIMENSION_ members;
        /// SIGN_TEXT from EL_MARKER has no counterpart here.
        /// </summary>
        internal static class EL_MARKER_MODEL
        {
            internal const string _Name = "EL_MARKER_MODEL";
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MARKER_TYPE = "ID_MARKER_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string SIGN_HEIGHT = "SIGN_HEIGHT";
            internal const string SIGN_WIDTH = "SIGN_WIDTH";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// Holds only _Name; the ID_MARKER_TYPE members of EL_MARKER and EL_MARKER_MODEL carry the
        /// same MARKER_TYPE text.
        /// </summary>
        internal static class EL_MARKER_TYPE_TBD
        {
            internal const string _Name = "EL_MARKER_TYPE_TBD";
        }

        /// <summary>
        /// The same eighteen classes that declare FID_MANUFACTURER also declare ID_MATERIAL, whose
        /// text after ID_ matches this name's MATERIAL part; this class holds only _Name.
        /// </summary>
        internal static class EL_MATERIAL_TBD
        {
            internal const string _Name = "EL_MATERIAL_TBD";
        }

        /// <summary>
        /// Holds only _Name; no member in this file contains the MECHANISM text.
        /// </summary>
        internal static class EL_MECHANISM_TYPE_TBD
        {
            internal const string _Name = "EL_MECHANISM_TYPE_TBD";
        }

        /// <summary>
        /// The largest member set here. Unlike every other class that has a matching _MODEL class,
        /// it declares no ID_..._TYPE member and no VALUE, and it has only DIMENSION_1 and
        /// DIMENSION_2. It carries both FID_STRUCTURE and FID_EXTERNAL_STRUCTURE as separate
        /// strings; _LabelDefId is 835.
        /// </summary>
        internal static class EL_METER
        {
            internal const string _Name = "EL_METER";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const Int64 _LabelDefId = 835;

            internal const string ACTUAL_DEMAND = "ACTUAL_DEMAND";
            internal const string ACTUAL_KVAR = "ACTUAL_KVAR";
            internal const string BILLED_CONSUMPTION = "BILLED_CONSUMPTION";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string CONSUMPTION = "CONSUMPTION";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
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
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string LOAD_FACTOR = "LOAD_FACTOR";
            internal const string LOCATION = "LOCATION";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string PEAK_DEMAND = "PEAK_DEMAND";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// Matches EL_METER by having only DIMENSION_1 and DIMENSION_2 and no VALUE or type member;
        /// every string here except _Name, _Pk and MODEL_NAME appears in EL_METER.
        /// </summary>
        internal static class EL_METER_MODEL
        {
            internal const string _Name = "EL_METER_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
        }

        /// <summary>
        /// Shares the FID_CIRCUIT, FID_STRUCTURE and ID_ electrical set with EL_LOAD_TAP_CHANGER,
        /// and adds BILLED_CONSUMPTION, CONSUMPTION, FID_EXTERNAL_STRUCTURE and LOAD_FACTOR, which
        /// EL_METER also has. It has no DIMENSION_ or FID_CONTACT_ members; _LabelDefId is 836.
        /// </summary>
        internal static class EL_MOTOR
        {
            internal const string _Name = "EL_MOTOR";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const Int64 _LabelDefId = 836;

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
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_MOTOR_TYPE = "ID_MOTOR_TYPE";
            internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
            internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
            internal const string ID_PHASE = "ID_PHASE";
            internal const string ID_STATE = "ID_STATE";
            internal const string ID_VOLTAGE = "ID_VOLTAGE";
            internal const string LOAD_FACTOR = "LOAD_FACTOR";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// Five field strings: FID_MANUFACTURER, ID_MATERIAL, ID_MOTOR_TYPE, MODEL_NAME and VALUE,
        /// all but MODEL_NAME also in EL_MOTOR.
        /// </summary>
        internal static class EL_MOTOR_MODEL
        {
            internal const string _Name = "EL_MOTOR_MODEL";
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_MOTOR_TYPE = "ID_MOTOR_TYPE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// Declares the full geometry group, including _Area and _Length, yet no _LabelDefId, so it
        /// is the only class here with _Geometry but without one. FID_EVENT appears in no other
        /// class in this file.
        /// </summary>
        internal static class EL_OBSERVATION
        {
            internal const string _Name = "EL_OBSERVATION";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Area = "AREA";
            internal const string _Length = "LENGTH";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";

            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_OBSERVATION = "DATE_OBSERVATION";
            internal const string FID_CONTACT = "FID_CONTACT";
            internal const string FID_EVENT = "FID_EVENT";
            internal const string FID_FEATURE = "FID_FEATURE";
            internal const string ID_OBSERVATION_TYPE = "ID_OBSERVATION_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";

        }

        /// <summary>
        /// Holds only _Name; ID_OBSERVATION_TYPE in EL_OBSERVATION carries the same text after ID_.
        /// </summary>
        internal static class EL_OBSERVATION_TYPE_TBD
        {
            internal const string _Name = "EL_OBSERVATION_TYPE_TBD";
        }

        /// <summary>
        /// Same members as EL_MANHOLE with ID_PAD_TYPE as the type member. Alphabetical order
        /// places ID_MATERIAL before ID_PAD_TYPE here, the reverse of EL_MANHOLE's order, which
        /// makes no difference to the values. _LabelDefId is 837.
        /// </summary>
        internal static class EL_PAD
        {
            internal const string _Name = "EL_PAD";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const Int64 _LabelDefId = 837;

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
            internal const string ID_PAD_TYPE = "ID_PAD_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }

        /// <summary>
        /// Mirrors EL_MANHOLE_MODEL with ID_PAD_TYPE; all strings except _Name, _Pk and MODEL_NAME
        /// also appear in EL_PAD.
        /// </summary>
        internal static class EL_PAD_MODEL
        {
            internal const string _Name = "EL_PAD_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_PAD_TYPE = "ID_PAD_TYPE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }

        /// <summary>
        /// Holds only _Name, matching the text after ID_ in the ID_PAD_TYPE members.
        /// </summary>
        internal static class EL_PAD_TYPE_TBD
        {
            internal const string _Name = "EL_PAD_TYPE_TBD";
        }

        /// <summary>
        /// Eleven constants: _Name, _Pk and nine field strings, with no geometry group and no
        /// _LabelDefId. Every field string here also appears in EL_LINK_BOX.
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

        /// <summary>
        /// Same members as EL_PAD with ID_PEDESTAL_TYPE as the type member; _LabelDefId is 838, the
        /// highest in this file.
        /// </summary>
        internal static class EL_PEDESTAL
        {
            internal const string _Name = "EL_PEDESTAL";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const Int64 _LabelDefId = 838;

            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";  //Pedestal
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string HOR = "HOR";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_PEDESTAL_TYPE = "ID_PEDESTAL_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";    //Pedestal
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
            internal const string VER = "VER";
        }

        /// <summary>
        /// Mirrors EL_PAD_MODEL with ID_PEDESTAL_TYPE; every string except _Name, _Pk and
        /// MODEL_NAME also appears in EL_PEDESTAL.
        /// </summary>
        internal static class EL_PEDESTAL_MODEL
        {
            internal const string _Name = "EL_PEDESTAL_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";//Pedestal
            internal const string DIMENSION_2 = "DIMENSION_2";//Pedestal
            internal const string DIMENSION_3 = "DIMENSION_3";//Pedestal
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";     //Pedestal
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_PEDESTAL_TYPE = "ID_PEDESTAL_TYPE";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";      //Pedestal
        }

        /// <summary>
        /// Holds only _Name, matching the text after ID_ in the ID_PEDESTAL_TYPE members.
        /// </summary>
        internal static class EL_PEDESTAL_TYPE_TBD
        {
            internal const string _Name = "EL_PEDESTAL_TYPE_TBD";
        }

        /// <summary>
        /// Holds only _Name; the ID_PHASE members of EL_LOAD_TAP_CHANGER, EL_METER and EL_MOTOR
        /// carry the same PHASE text after ID_.
        /// </summary>
        internal static class EL_PHASE_TBD
        {
            internal const string _Name = "EL_PHASE_TBD";
        }
    }
}
