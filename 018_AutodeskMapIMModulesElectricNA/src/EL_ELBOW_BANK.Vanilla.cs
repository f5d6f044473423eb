/*
 * Names without an underscore for EL_ELBOW_BANK, merged by the compiler with the Element part.
 * Unlike EL_ELBOW, it has no circuit, current, phase, state or voltage names. Instead it carries
 * three DIMENSION_ names, the five FID_CONTACT_ names and ID_DISPOSITION_STATE.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static partial class EL_ELBOW_BANK
        {
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            /// <summary>
            /// DIMENSION_1 to DIMENSION_3, ID_ELBOW_BANK_TYPE, ID_MATERIAL, FID_MANUFACTURER and
            /// VALUE have same-text counterparts in EL_ELBOW_BANK_MODEL.
            /// </summary>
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
            /// ID_DISPOSITION_STATE shares its stem with EL_DISPOSITION_STATE_TBD, which holds only
            /// a name; the same name also appears in EL_DUCT, EL_ENCLOSURE and EL_FEEDER_PILLAR.
            /// </summary>
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_ELBOW_BANK_TYPE = "ID_ELBOW_BANK_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
            internal const string VALUE = "VALUE";
        }
    }
}
