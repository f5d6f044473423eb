/*
 * Names for EL_FAULT_THROWER_MODEL, with the same layout as EL_CRT_REGULATOR_MODEL and
 * ID_FAULT_THROWER_TYPE as its type name. All members but _Name and MODEL_NAME match
 * EL_FAULT_THROWER.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_FAULT_THROWER_MODEL
        {
            internal const string _Name = "EL_FAULT_THROWER_MODEL";
            internal const string _Pk = "FID";
            internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
            internal const string ID_FAULT_THROWER_TYPE = "ID_FAULT_THROWER_TYPE";
            internal const string ID_MATERIAL = "ID_MATERIAL";
            internal const string MODEL_NAME = "MODEL_NAME";
            internal const string VALUE = "VALUE";
        }
    }
}
