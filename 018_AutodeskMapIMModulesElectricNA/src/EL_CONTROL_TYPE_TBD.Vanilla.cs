/*
 * Only the _Name string for EL_CONTROL_TYPE_TBD is declared in this nested class.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_CONTROL_TYPE_TBD
        {
            internal const string _Name = "EL_CONTROL_TYPE_TBD";
        }
    }
}
