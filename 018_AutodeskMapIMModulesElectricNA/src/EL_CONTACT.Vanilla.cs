/*
 * Gives the rest of the assembly the EL_CONTACT names as a nested class of compile-time string
 * constants inside the partial DMConst container. It has no state and no behavior, so callers only
 * read these values. Because the values are const, their text is built into each caller when that
 * caller is compiled.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_CONTACT
        {
            /// <summary>
            /// _Name repeats the enclosing class name. _Pk below is the one member here whose value
            /// differs from its identifier.
            /// </summary>
            internal const string _Name = "EL_CONTACT";
            internal const string _Pk = "FID";
            /// <summary>
            /// From here on, each value is its identifier spelled out exactly, so renaming a
            /// constant leaves its stored text unchanged.
            /// </summary>
            internal const string ACTIVE = "ACTIVE";
            internal const string BANK = "BANK";
            internal const string BANK_ACCOUNT_ID = "BANK_ACCOUNT_ID";
            internal const string BANK_CODE = "BANK_CODE";
            internal const string BIRTH_DATE = "BIRTH_DATE";
            internal const string BIRTH_NAME = "BIRTH_NAME";
            internal const string BIRTH_PLACE = "BIRTH_PLACE";
            internal const string CITY = "CITY";
            internal const string COMPANY = "COMPANY";
            internal const string COMPANY_2 = "COMPANY_2";
            internal const string DATE_CHANGED = "DATE_CHANGED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DIRECT_DIALING = "DIRECT_DIALING";
            internal const string EMAIL = "EMAIL";
            internal const string FAX = "FAX";
            internal const string FIRST_NAME = "FIRST_NAME";
            internal const string HOUSE = "HOUSE";
            internal const string INTERNET = "INTERNET";
            internal const string JOB_DESCRIPTION = "JOB_DESCRIPTION";
            internal const string NAME = "NAME";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string PERSONAL_ID = "PERSONAL_ID";
            internal const string PHONE_MOBILE = "PHONE_MOBILE";
            internal const string PHONE_OFFICE = "PHONE_OFFICE";
            internal const string PHONE_PRIVATE = "PHONE_PRIVATE";
            internal const string POSTAL_CODE = "POSTAL_CODE";
            internal const string STREET = "STREET";
            internal const string USER_FLAG = "USER_FLAG";
        }
    }
}
