using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// Implements the interface for compound polygon feature items.
    /// Compound polygon feature items reference to a geometry feature in a corresponding geometry feature class (see <see cref="IFeatureItem"/>).
    /// </summary>
    public interface ICompoundPolygonFeatureItem : IPolygonFeatureItem
    {
        /// <summary>
        /// Error in geometry (convenance property)
        /// </summary>
        [FeatureAttribute("INVALID_GEOMETRY_ERROR")]
        double? InvalidGeometryError { get; set; }
    }
}
