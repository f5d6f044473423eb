/*
 * Underscore-prefixed part of the partial EL_ENCLOSURE class, with the long _LabelDefId set to
 * 815; the Vanilla part adds the names without an underscore.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static partial class EL_ENCLOSURE
        {
            internal const string _Name = "EL_ENCLOSURE";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const long _LabelDefId = 815;
        }
    }
}
