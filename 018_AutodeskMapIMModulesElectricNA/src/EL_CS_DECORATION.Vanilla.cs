/*
 * Constant names for EL_CS_DECORATION, which, unlike EL_CS_CONDUCTOR and EL_CS_DUCT, adds _Area
 * and _Length to the underscore group and keeps a USER_FLAG.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_CS_DECORATION
        {
            internal const string _Name = "EL_CS_DECORATION";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Area = "AREA";
            internal const string _Length = "LENGTH";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            /// <summary>
            /// FID_CS_ORIGIN is the only FID_ name in this class.
            /// </summary>
            internal const string FID_CS_ORIGIN = "FID_CS_ORIGIN";
            internal const string USER_FLAG = "USER_FLAG";
        }
    }
}
