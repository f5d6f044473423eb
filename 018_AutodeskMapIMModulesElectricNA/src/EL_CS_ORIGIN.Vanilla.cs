/*
 * Names for EL_CS_ORIGIN. It is the one EL_CS_ class here without a FID_CS_ORIGIN member, and it
 * adds DATE_CREATION, IS_ASYMMETRIC, IS_HIDDEN, SCALE and USER_FLAG.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_CS_ORIGIN
        {
            internal const string _Name = "EL_CS_ORIGIN";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string DATE_CREATION = "DATE_CREATION";
            /// <summary>
            /// FID_POLE, FID_SEGMENT and FID_TOWER share their stems with the FID_POLE_CONDUCTOR,
            /// FID_SEGMENT_CONDUCTOR and FID_TOWER_CONDUCTOR names in EL_CS_CONDUCTOR.
            /// </summary>
            internal const string FID_POLE = "FID_POLE";
            internal const string FID_SEGMENT = "FID_SEGMENT";
            internal const string FID_TOWER = "FID_TOWER";
            internal const string IS_ASYMMETRIC = "IS_ASYMMETRIC";
            internal const string IS_HIDDEN = "IS_HIDDEN";
            internal const string SCALE = "SCALE";
            internal const string USER_FLAG = "USER_FLAG";
        }
    }
}
