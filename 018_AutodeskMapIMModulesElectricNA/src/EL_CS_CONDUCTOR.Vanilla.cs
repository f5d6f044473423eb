/*
 * Names for EL_CS_CONDUCTOR: the underscore group it shares with the other EL_CS_ classes,
 * followed by six FID_ names.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_CS_CONDUCTOR
        {
            internal const string _Name = "EL_CS_CONDUCTOR";
            internal const string _Pk = "FID";
            /// <summary>
            /// _Geometry maps to "GEOM" rather than to its own identifier, so callers must use the
            /// constant instead of deriving the text from the member name.
            /// </summary>
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string FID_CS_ORIGIN = "FID_CS_ORIGIN";
            internal const string FID_DUCT_CONDUCTOR = "FID_DUCT_CONDUCTOR";
            internal const string FID_POLE_CONDUCTOR = "FID_POLE_CONDUCTOR";
            internal const string FID_SEGMENT_CONDUCTOR = "FID_SEGMENT_CONDUCTOR";
            internal const string FID_SNAPPOINT = "FID_SNAPPOINT";
            internal const string FID_TOWER_CONDUCTOR = "FID_TOWER_CONDUCTOR";
        }
    }
}
