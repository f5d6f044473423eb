/*
 * Names for EL_ENCLOSURE_MODEL, laid out like EL_ELBOW_BANK_MODEL with ID_ENCLOSURE_TYPE in place
 * of ID_ELBOW_BANK_TYPE. Each member other than _Name and MODEL_NAME matches a string in
 * EL_ENCLOSURE.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_ENCLOSURE_MODEL
        {
            internal const string _Name = "EL_ENCLOSURE_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DIMENSION_3 = "DIMENSION_3";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_ENCLOSURE_TYPE = "ID_ENCLOSURE_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
    }
}
