/*
 * Supplies the names without an underscore for the partial EL_ELBOW class. The compiler merges
 * this part with the Element part, so an identifier declared in both parts would fail to build.
 * Both parts must stay partial, in the same namespace and under the same container.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static partial class EL_ELBOW
        {
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string FID_CIRCUIT = "FID_CIRCUIT";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_STRUCTURE = "FID_STRUCTURE";
            /// <summary>
            /// ID_CURRENT, ID_NOMINAL_VOLTAGE, ID_NORMAL_STATE, ID_PHASE, ID_STATE and ID_VOLTAGE
            /// also appear in EL_CURRENT_REGULATOR and EL_FAULT_THROWER, which additionally declare
            /// FID_EXTERNAL_STRUCTURE and VALUE.
            /// </summary>
            internal const string ID_CURRENT = "ID_CURRENT";
            internal const string ID_ELBOW_TYPE = "ID_ELBOW_TYPE";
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
        }
    }
}
