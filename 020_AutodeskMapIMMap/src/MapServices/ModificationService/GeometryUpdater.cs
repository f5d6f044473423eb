using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Map.MapServices.ModificationService
{
    using Autodesk.Map.IM.Forms;

    /// <summary>
    /// <see cref="IFeatureUpdater"/> implementations
    /// </summary>
    public class GeometryUpdater
    {
        /// <summary>
        /// Updates feature's geometry
        /// </summary>
        /// <param name="feature">The feature to be updated</param>
        /// <param name="geometry">The new (and validated) geometry of the feature</param>
        /// <returns>true, if the update was successful; otherwise false</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected bool UpdateGeometry(Feature feature, Geometry geometry)
        {
            // Only polygons get a validity check here; all other geometry types are written
            // without one.
            var poly = geometry as Polygon;

            // An invalid polygon is rejected before it is assigned, so the feature keeps its old
            // geometry.
            if(poly != null && !poly.IsValid(feature.FeatureClass.Tolerance))
            {
                return false;
            }

            feature.Geometry = geometry;
            
            // Persists the change; the returned result of the feature class update is passed
            // straight back as success or failure.
            return feature.FeatureClass.UpdateFeature(ref feature, readGeometryAfterUpdate: false, updateGeometry: true);

        }
        }
}
