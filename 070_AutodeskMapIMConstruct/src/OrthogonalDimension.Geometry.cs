using Autodesk.Map.IM.Graphic;
using Point = Autodesk.Map.IM.Graphic.Point;

namespace Autodesk.Map.IM.Construct
{
    /// <summary>
    /// The geometry of an orthogonal dimension: the abscissa along the baseline from the start to the end point, and
    /// the ordinates from their foot points on it out to the offset points.
    /// </summary>
    public partial class OrthogonalDimension
    {
        private void CreateAbscissaGeometry()
        {
            abscissa = CreateLine(startPoint, endPoint);
        }

        private LineString CalculateOrdinate(Point startOrdinate, Point offsetPoint)
        {
            return CreateLine(startOrdinate, offsetPoint);
        }

        private LineString CreateLine(Point from, Point to)
        {
            return DimensionFeatureClass.Dimensions == 2
              ? new LineString(new[] { new LinePoint(from.X, from.Y), new LinePoint(to.X, to.Y) })
              : new LineString(new[] { new LinePoint(from.X, from.Y, from.Z), new LinePoint(to.X, to.Y, to.Z) });
        }
    }
}
