/*
 * Holds only the EL_DISPOSITION_STATE_TBD name and declares no other constants.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_DISPOSITION_STATE_TBD
        {
            internal const string _Name = "EL_DISPOSITION_STATE_TBD";
        }
    }
}
