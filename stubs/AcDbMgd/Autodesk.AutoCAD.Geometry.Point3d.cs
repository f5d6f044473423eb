// Stands in for the CAD host's geometry value types (Autodesk.AutoCAD.Geometry): plain points.
namespace Autodesk.AutoCAD.Geometry
{
    public partial struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public partial struct Point2d
    {
        public Point2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }
}
