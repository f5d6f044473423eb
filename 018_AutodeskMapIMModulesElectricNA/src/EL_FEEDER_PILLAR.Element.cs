/*
 * Underscore-prefixed part of the partial EL_FEEDER_PILLAR class. _LabelDefId, a long, is 817, the
 * highest of the values 812 to 817 shown.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static partial class EL_FEEDER_PILLAR
        {
            internal const string _Name = "EL_FEEDER_PILLAR";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const long _LabelDefId = 817;
        }
    }
}
