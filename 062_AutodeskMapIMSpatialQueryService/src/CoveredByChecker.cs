using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.SpatialQueryService
{
    /// <summary>
    /// Only the polygon/polygon pair is overridden here, and the result comes from the relation
    /// decision as CoveredBy.
    /// </summary>
    internal class CoveredByChecker : SpatialRelationChecker
    {
        /// <summary>
        /// Checks the cover by.
        /// </summary>
        /// <param name="polygonOne">The polygon one.</param>
        /// <param name="polygonTwo">The polygon two.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygonOne, Graphic.Polygon polygonTwo, Tolerance tolerance)
        {
            Polygon3D poly3DOne = polygonOne.ToPolygon3D();
            Polygon3D poly3DTwo = polygonTwo.ToPolygon3D();

            return SpatialRelationDecision.Relate(poly3DOne, poly3DTwo, tolerance) == SpatialRelation.Coveredby;
        }
    }
}
