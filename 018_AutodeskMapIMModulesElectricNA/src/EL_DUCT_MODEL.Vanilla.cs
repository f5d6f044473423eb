/*
 * Names for EL_DUCT_MODEL. Every constant except _Name and MODEL_NAME has a same-text counterpart
 * in EL_DUCT, so the two classes spell their shared names identically.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_DUCT_MODEL
        {
            internal const string _Name = "EL_DUCT_MODEL";
            internal const string _Pk = "FID";
            internal const string DIMENSION_1 = "DIMENSION_1";
            internal const string DIMENSION_2 = "DIMENSION_2";
            internal const string DISPLAY_COLOR = "DISPLAY_COLOR";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string FID_TEMPLATE = "FID_TEMPLATE";
            internal const string ID_DUCT_TYPE = "ID_DUCT_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string ID_SNAPPOINT_TYPE_LOCATED = "ID_SNAPPOINT_TYPE_LOCATED";
            internal const string ID_SNAPPOINT_TYPE_NOT_LOCATED = "ID_SNAPPOINT_TYPE_NOT_LOCATED";
            /// <summary>
            /// MODEL_NAME is declared in every class shown whose name ends in _MODEL, and in none
            /// of the others.
            /// </summary>
            internal const string MODEL_NAME = "MODEL_NAME";
        }
    }
}
