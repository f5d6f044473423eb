/*
 * Declares an axis-aligned rectangle given by minimum and maximum coordinates, with derived
 * corners, center and size, a validity flag, the bounded object, and containment and overlap tests
 * for points and boxes.
 */
namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// This interface describes an axis-aligned bounding box.
    /// </summary>
    public interface IBoundingBox
    {
        double MinX { get; }
        double MinY { get; }
        double MaxX { get; }
        double MaxY { get; }
        
        object BoundedObject { get; }

        Point2D BottomLeft { get; }
        Point2D Center { get; }
        Point2D TopRight { get; }

        double Width { get; }
        double Height { get; }

        bool IsValid { get; }

        bool Includes(Point2D point);
        bool Includes(IBoundingBox boundingBox);
        bool OverlapsOrTouches(IBoundingBox boundingBox);
    }
}
