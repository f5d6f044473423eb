/*
 * Intersects two line strings and returns one result set for each distinct interaction point. The
 * SDO tolerance given to the constructor is converted once and then passed to the plane-geometry
 * interaction search. Any other pair of geometry types yields an empty list.
 */
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Intersection.ResultSet;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.Intersection;

internal class LineLine : BaseGeometryIntersection
{
    private readonly Tolerance tolerance;
    public LineLine(double tolerance)
    {
        this.tolerance = Tolerance.CreateFromSDOTolerance(tolerance);
    }
    public override IList<IIntersectionResultSet> IntersectFeatures(Graphic.Geometry primGeom, Graphic.Geometry secGeom)
    {
        List<IIntersectionResultSet> results = new List<IIntersectionResultSet>();
        if (primGeom is LineString && secGeom is LineString)
        {
            results.AddRange(GetInteractions(primGeom, secGeom).Select(interaction =>
                                                                           ResultSetFactory.GetResultSet(GeomFactory.Default.BuildGeometry(interaction))));
        }

        return results;
    }

    private IEnumerable<Point2D> GetInteractions(Graphic.Geometry primGeom, Graphic.Geometry secGeom)
    {
        var primLine = ((LineString)primGeom).ToLine2D();
        var secLine = ((LineString)secGeom).ToLine2D();
        // Points that are equal under Point2D equality are kept once, so a location reported by
        // several interactions produces a single result set.
        HashSet<Point2D> notduplicated = new HashSet<Point2D>();

        primLine.FindInteractions(secLine, tolerance).ForEach(interaction => notduplicated.Add(interaction.Location));

        return notduplicated;
    }
}
