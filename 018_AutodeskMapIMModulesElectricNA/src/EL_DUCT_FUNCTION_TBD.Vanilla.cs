/*
 * Declares only the EL_DUCT_FUNCTION_TBD name, with no further members.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_DUCT_FUNCTION_TBD
        {
            internal const string _Name = "EL_DUCT_FUNCTION_TBD";
        }
    }
}
