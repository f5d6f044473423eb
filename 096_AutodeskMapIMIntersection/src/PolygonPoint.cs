/*
 * Returns the secondary geometry wrapped as one result set, without any containment test against
 * the primary polygon.
 */
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Intersection.ResultSet;

namespace Autodesk.Map.IM.Intersection;

internal class PolygonPoint : BaseGeometryIntersection
{
    public override IList<IIntersectionResultSet> IntersectFeatures(Graphic.Geometry primGeom, Graphic.Geometry secGeom)
    {
        IList<IIntersectionResultSet> results = new List<IIntersectionResultSet>() { ResultSetFactory.GetResultSet(secGeom)};
        return results;
    }
}
