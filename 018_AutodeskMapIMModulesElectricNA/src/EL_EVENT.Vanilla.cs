/*
 * Names for EL_EVENT: besides _Name and _Pk, it has DATE_CREATION, FID_CONTACT, ID_EVENT_TYPE,
 * NAME_NUMBER, NARRATIVE and USER_FLAG, with FID_CONTACT spelled as in EL_CUSTOMER_INFO.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_EVENT
        {
            internal const string _Name = "EL_EVENT";
            internal const string _Pk = "FID";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string FID_CONTACT = "FID_CONTACT";
            internal const string ID_EVENT_TYPE = "ID_EVENT_TYPE";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
        }
    }
}
