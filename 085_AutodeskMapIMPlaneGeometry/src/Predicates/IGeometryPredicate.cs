/*
 * Declares a true-or-false test with one overload per geometry kind, including bounding boxes.
 */
namespace Autodesk.Map.IM.PlaneGeometry.Predicates
{
    public interface IGeometryPredicate
    {
        bool Matches(Point2D point);

        bool Matches(Line2D line);

        bool Matches(Polygon2D polygon);


        bool Matches(IBoundingBox box);

    }
}
