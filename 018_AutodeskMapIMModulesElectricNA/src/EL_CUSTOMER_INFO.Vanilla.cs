/*
 * String constants for EL_CUSTOMER_INFO. It shares with EL_CONTRACT the four DATE_ names plus
 * CADASTRAL_INFO, NAME_NUMBER, NARRATIVE, SERIAL_NUMBER and USER_FLAG.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_CUSTOMER_INFO
        {
            internal const string _Name = "EL_CUSTOMER_INFO";
            internal const string _Pk = "FID";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            /// <summary>
            /// Three FID_ names follow; FID_CONTACT is spelled the same as in EL_EVENT.
            /// </summary>
            internal const string FID_CONTACT = "FID_CONTACT";
            internal const string FID_METER = "FID_METER";
            internal const string FID_SERVICE_POINT = "FID_SERVICE_POINT";
            /// <summary>
            /// ID_CUSTOMER_TYPE shares its stem with EL_CUSTOMER_TYPE_TBD, which holds only a name.
            /// </summary>
            internal const string ID_CUSTOMER_TYPE = "ID_CUSTOMER_TYPE";
            internal const string ID_TARIFICATION = "ID_TARIFICATION";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
    }
}
