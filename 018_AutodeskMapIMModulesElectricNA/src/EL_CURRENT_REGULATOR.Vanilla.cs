/*
 * Collects every EL_CURRENT_REGULATOR name in one non-partial nested class. EL_ELBOW,
 * EL_ELBOW_BANK, EL_ENCLOSURE, EL_FAULT_THROWER and EL_FEEDER_PILLAR instead split the same kind
 * of set over an Element part and a Vanilla part. The string set here matches EL_FAULT_THROWER
 * except for the type name.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_CURRENT_REGULATOR
        {
            internal const string _Name = "EL_CURRENT_REGULATOR";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// _LabelDefId is a long, not a string, so it cannot stand in for a name. Its value 812
            /// is followed by 813 through 817 in the five Element parts.
            /// </summary>
            internal const long _LabelDefId = 812;
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            /// <summary>
            /// Uses the same abbreviated CRT text as EL_CRT_REGULATOR_MODEL and the stem of
            /// EL_CRT_REGULATOR_TYPE_TBD.
            /// </summary>
            internal const string ID_CRT_REGULATOR_TYPE = "ID_CRT_REGULATOR_TYPE";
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
    }
}
