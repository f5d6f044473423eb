/*
 * Adds EL_CONTRACT to DMConst as a nested static class of string constants. As in the other
 * classes here, _Pk holds "FID" and every other value equals its own identifier.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_CONTRACT
        {
            internal const string _Name = "EL_CONTRACT";
            internal const string _Pk = "FID";
            internal const string BASIS_HEIGHT = "BASIS_HEIGHT";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string EXCESS_HEIGHT = "EXCESS_HEIGHT";
            /// <summary>
            /// FID_CONTACT_OWNER has the same text as the member of that name in EL_DUCT,
            /// EL_ELBOW_BANK, EL_ENCLOSURE and EL_FEEDER_PILLAR.
            /// </summary>
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_FEATURE = "FID_FEATURE";
            /// <summary>
            /// ID_CONTRACT_TYPE shares its stem with EL_CONTRACT_TYPE_TBD, which carries only
            /// _Name.
            /// </summary>
            internal const string ID_CONTRACT_TYPE = "ID_CONTRACT_TYPE";
            internal const string LICENCE_NO = "LICENCE_NO";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string PERMIT_NO = "PERMIT_NO";
            internal const string PROPOSAL_NO = "PROPOSAL_NO";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
    }
}
