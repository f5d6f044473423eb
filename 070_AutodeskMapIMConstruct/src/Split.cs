/*
 * Splits a line string at a point into two line strings, using plane or space geometry depending
 * on the dimension count. The constructor only stores the document, and the static split method
 * never reads it.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.Construct
{
    public partial class Split
    {
        private Document _doc;
        public Split(Document document)
        {
            _doc = document;
        }
        #region --Split the line (slice)--
        internal static void SplitLineString(LineString ls, Autodesk.Map.IM.Math.Point3D point, double tolerance,
                                             int dimensions, out LineString first, out LineString second)
        {
            // Wrapped once so either branch matches the point against the line with the same
            // tolerance.
            Tolerance tol = Tolerance.Create(tolerance);
            // Only exactly 2 takes the plane branch and drops Z; any other value, such as 3 or 0,
            // splits in 3D.
            if (dimensions == 2)
            {
                Line2D ln = ls.ToLine2D();
                Autodesk.Map.IM.PlaneGeometry.Point2D pnt = new Autodesk.Map.IM.PlaneGeometry.Point2D(point.X, point.Y);
                Line2D[] lns = ln.GetSplit(pnt, tol) as Line2D[];
                // The first two split parts are rebuilt as LineStrings by the default factory.
                first = GeomFactory.Default.BuildGeometry(lns[0]) as LineString;
                second = GeomFactory.Default.BuildGeometry(lns[1]) as LineString;
            }
            else
            {
                Line3D ln = ls.ToLine3D();
                Autodesk.Map.IM.SpaceGeometry.Point3D pnt = new Autodesk.Map.IM.SpaceGeometry.Point3D(point.X, point.Y, point.Z);
                Line3D[] lns = ln.GetSplit(pnt, tol);
                first = GeomFactory.Default.BuildGeometry(lns[0]) as LineString;
                second = GeomFactory.Default.BuildGeometry(lns[1]) as LineString;
            }
        }


        #endregion      
        
    }
}
