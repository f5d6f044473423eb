/*
 * Declares the EL_ELBOW_BANK_TYPE_TBD name and no other constant.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_ELBOW_BANK_TYPE_TBD
        {
            internal const string _Name = "EL_ELBOW_BANK_TYPE_TBD";
        }
    }
}
