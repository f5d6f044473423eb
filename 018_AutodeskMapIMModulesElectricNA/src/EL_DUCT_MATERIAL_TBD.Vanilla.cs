/*
 * Only the EL_DUCT_MATERIAL_TBD name string is kept in this class.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_DUCT_MATERIAL_TBD
        {
            internal const string _Name = "EL_DUCT_MATERIAL_TBD";
        }
    }
}
