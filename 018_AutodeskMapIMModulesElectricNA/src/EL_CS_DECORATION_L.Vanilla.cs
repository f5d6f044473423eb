/*
 * A narrower sibling of EL_CS_DECORATION: it keeps _Geometry and _Length but declares no _Area,
 * _Orientation, _Quality or _Z.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static class EL_CS_DECORATION_L
        {
            internal const string _Name = "EL_CS_DECORATION_L";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Length = "LENGTH";
            internal const string FID_CS_ORIGIN = "FID_CS_ORIGIN";
            internal const string USER_FLAG = "USER_FLAG";
        }
    }
}
