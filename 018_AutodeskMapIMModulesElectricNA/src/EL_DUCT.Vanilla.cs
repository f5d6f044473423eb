/*
 * Names for EL_DUCT. Unlike EL_CS_DUCT, it has no _Geometry, _Orientation, _Quality or _Z. Beyond
 * _Name and _Pk, every value equals its identifier, yet going through the constant still lets the
 * compiler catch a misspelled name where a literal would not.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_DUCT
        {
            internal const string _Name = "EL_DUCT";
            internal const string _Pk = "FID";
            internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
            internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
            internal const string DATE_STARTUP = "DATE_STARTUP";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DISPLAY_COLOR = "DISPLAY_COLOR";
            /// <summary>
            /// The five FID_CONTACT_ names recur with the same text in EL_ELBOW_BANK, EL_ENCLOSURE
            /// and EL_FEEDER_PILLAR, while EL_CONTRACT has only FID_CONTACT_OWNER.
            /// </summary>
            internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
            internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
            internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
            internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
            internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_TEMPLATE = "FID_TEMPLATE";
            internal const string ID_ACCURACY = "ID_ACCURACY";
            internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
            internal const string ID_DUCT_FUNCTION = "ID_DUCT_FUNCTION";
            internal const string ID_DUCT_TYPE = "ID_DUCT_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            /// <summary>
            /// The two ID_SNAPPOINT_TYPE_ names, like the DIMENSION_ names, DISPLAY_COLOR,
            /// FID_TEMPLATE and ID_DUCT_TYPE, also appear in EL_DUCT_MODEL.
            /// </summary>
            internal const string ID_SNAPPOINT_TYPE_LOCATED = "ID_SNAPPOINT_TYPE_LOCATED";
            internal const string ID_SNAPPOINT_TYPE_NOT_LOCATED = "ID_SNAPPOINT_TYPE_NOT_LOCATED";
            /// <summary>
            /// Among the classes here, only EL_DUCT declares LOCATION and MEASURED_LENGTH.
            /// </summary>
            internal const string LOCATION = "LOCATION";
            internal const string MEASURED_LENGTH = "MEASURED_LENGTH";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
            internal const string USER_FLAG = "USER_FLAG";
        }
    }
}
