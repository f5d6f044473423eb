/*
 * Names for EL_DUCT_DUCT, laid out like EL_DUCT_CONDUCTOR but with FID_OUTER_DUCT where that class
 * has FID_CONDUCTOR.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_DUCT_DUCT
        {
            internal const string _Name = "EL_DUCT_DUCT";
            internal const string _Pk = "FID";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string FID_DUCT = "FID_DUCT";
            /// <summary>
            /// Both FID_DUCT and FID_OUTER_DUCT begin with the same FID text that _Pk holds.
            /// </summary>
            internal const string FID_OUTER_DUCT = "FID_OUTER_DUCT";
            internal const string OFFSET_HOR = "OFFSET_HOR";
            internal const string OFFSET_VER = "OFFSET_VER";
            internal const string POSITION_NUMBER = "POSITION_NUMBER";
        }
    }
}
