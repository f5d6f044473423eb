/*
 * Names for EL_ELBOW_MODEL: FID_MANUFACTURER, ID_ELBOW_TYPE and ID_MATERIAL repeat EL_ELBOW's
 * text, and, like EL_DUCT_MODEL, there is no VALUE.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_ELBOW_MODEL
        {
            internal const string _Name = "EL_ELBOW_MODEL";
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_ELBOW_TYPE = "ID_ELBOW_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
        }
    }
}
