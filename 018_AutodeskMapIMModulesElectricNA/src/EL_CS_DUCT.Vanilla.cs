/*
 * Names for EL_CS_DUCT, with the same underscore group as EL_CS_CONDUCTOR and four FID_ names,
 * including FID_CS_ORIGIN.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_CS_DUCT
        {
            internal const string _Name = "EL_CS_DUCT";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string FID_CS_ORIGIN = "FID_CS_ORIGIN";
            internal const string FID_DUCT_DUCT = "FID_DUCT_DUCT";
            internal const string FID_SEGMENT_DUCT = "FID_SEGMENT_DUCT";
            internal const string FID_SNAPPOINT = "FID_SNAPPOINT";
            /// <summary>
            /// MAX_CONDUCTOR_NUMBER and SCALE are the only names here without a prefix; SCALE has
            /// the same text as the member in EL_CS_ORIGIN.
            /// </summary>
            internal const string MAX_CONDUCTOR_NUMBER = "MAX_CONDUCTOR_NUMBER";
            internal const string SCALE = "SCALE";
        }
    }
}
