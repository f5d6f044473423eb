using Autodesk.Map;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map.MapServices.ModificationService
{
    using System.Diagnostics.CodeAnalysis;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.Map.Properties;

    /// <summary>
    /// Updates Feature with abstract Geometry MultiPolygon
    /// Is used for FeatureClassTypes Polygon, Collection only!
    /// </summary>
    internal class MultiPolygonUpdater : GeometryUpdater, IFeatureUpdater
    {
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool UpdateFeature(MessageDelegate message, MapInterface.EditorAction action)
        {
            var type = action.Feature.FeatureClass.Type;
            // The && binds tighter than ||, so this rejects when the class is neither
            // Polygon nor Collection, or when the geometry is not a MultiPolygon.
            if (type != FeatureClassType.Polygon && type != FeatureClassType.Collection || !(action.Geometry is MultiPolygon))
	        {
                return false; 
	        }
                
            var feature = action.Feature;
            var geometry = (MultiPolygon)action.Geometry;

            // Duplicate vertices are removed per polygon part before saving; one message may
            // appear per affected part.
            foreach (var part in geometry)
            {
                if (part.RemoveDuplicateAdjacentVertices(feature.FeatureClass.Tolerance))
                {
                    message(Resources.DuplicateAdjacentVerticesRemovedNewLine);
                }
            }
            return UpdateGeometry(feature, geometry);            
        }
    }
}
