/*
 * Holds the underscore-prefixed half of the partial EL_ELBOW class, with _LabelDefId as a long set
 * to 813; the Vanilla part adds the remaining names.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
    internal static partial class DMConst
    {
        internal static partial class EL_ELBOW
        {
            internal const string _Name = "EL_ELBOW";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const long _LabelDefId = 813;
        }
    }
}
