/*
 * Holds just the EL_CONTRACT_TYPE_TBD name string and declares no other constants.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_CONTRACT_TYPE_TBD
        {
            internal const string _Name = "EL_CONTRACT_TYPE_TBD";
        }
    }
}
