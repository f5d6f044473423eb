/*
 * This class declares only the EL_DUCT_TYPE_TBD name and nothing else.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_DUCT_TYPE_TBD
        {
            internal const string _Name = "EL_DUCT_TYPE_TBD";
        }
    }
}
