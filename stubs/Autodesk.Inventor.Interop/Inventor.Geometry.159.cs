// Stands in for the parametric CAD host's COM API (namespace Inventor): the model geometry a work
// plane is defined from (edges, faces, vertices, work axes and points), the transient points and
// unit vectors the host creates, and the ways a work plane is redefined or flipped. Plain
// interfaces: the host program implements them.
namespace Inventor
{
    public partial interface Edge
    {
    }

    public partial interface Face
    {
    }

    public partial interface Vertex
    {
    }

    public partial interface Point
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
    }

    public partial interface UnitVector
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
    }

    public partial interface Plane
    {
        UnitVector Normal { get; }
    }

    public partial interface TransientGeometry
    {
        Point CreatePoint(double XCoord = 0, double YCoord = 0, double ZCoord = 0);
        UnitVector CreateUnitVector(double XCoord = 1, double YCoord = 0, double ZCoord = 0);
    }

    public partial interface InventorServerObject
    {
        TransientGeometry TransientGeometry { get; }
    }

    public partial interface WorkPlane
    {
        Plane Plane { get; }
        void FlipNormal();
        void SetFixed(Point Origin, UnitVector XAxis, UnitVector YAxis);
        void SetByTwoLines(object Line1, object Line2);
        void SetByTwoPlanes(object Plane1, object Plane2);
        void SetByNormalToCurve(object Curve, object Point);
        void SetByPlaneAndPoint(object Plane, object Point);
        void SetByThreePoints(object Point1, object Point2, object Point3);
    }
}
