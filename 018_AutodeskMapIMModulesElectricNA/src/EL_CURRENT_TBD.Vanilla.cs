/*
 * Only the EL_CURRENT_TBD name is declared; there are no other members.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_CURRENT_TBD
        {
            internal const string _Name = "EL_CURRENT_TBD";
        }
    }
}
