/*
 * Names for EL_FIBER: the shared DATE_, CADASTRAL_INFO, NAME_NUMBER, NARRATIVE, SERIAL_NUMBER and
 * USER_FLAG set, plus a single FID_ name.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_FIBER
        {
            internal const string _Name = "EL_FIBER";
            internal const string _Pk = "FID";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            /// <summary>
            /// FID_CONDUCTOR is spelled as in EL_DUCT_CONDUCTOR, but the two are separate
            /// constants, so changing one leaves the other as it was.
            /// </summary>
            internal const string FID_CONDUCTOR = "FID_CONDUCTOR";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
    }
}
