/*
 * Name constants for EL_CRT_REGULATOR_MODEL. Apart from _Name and MODEL_NAME, each string here
 * also appears in EL_CURRENT_REGULATOR, so both classes spell these names identically.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_CRT_REGULATOR_MODEL
        {
            internal const string _Name = "EL_CRT_REGULATOR_MODEL";
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_CRT_REGULATOR_TYPE = "ID_CRT_REGULATOR_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
    }
}
