/*
 * Names for EL_DUCT_CONDUCTOR: FID_CONDUCTOR and FID_DUCT alongside OFFSET_HOR, OFFSET_VER and
 * POSITION_NUMBER, which EL_DUCT_DUCT declares with identical text.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_DUCT_CONDUCTOR
        {
            internal const string _Name = "EL_DUCT_CONDUCTOR";
            internal const string _Pk = "FID";
            internal const string DATE_CREATION = "DATE_CREATION";
            /// <summary>
            /// FID_CONDUCTOR also appears in EL_FIBER.
            /// </summary>
            internal const string FID_CONDUCTOR = "FID_CONDUCTOR";
            internal const string FID_DUCT = "FID_DUCT";
            internal const string OFFSET_HOR = "OFFSET_HOR";
            internal const string OFFSET_VER = "OFFSET_VER";
            internal const string POSITION_NUMBER = "POSITION_NUMBER";
        }
    }
}
