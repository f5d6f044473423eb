/*
 * Only the EL_ENCLOSURE_TYPE_TBD name is declared in this class.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_ENCLOSURE_TYPE_TBD
        {
            internal const string _Name = "EL_ENCLOSURE_TYPE_TBD";
        }
    }
}
