/*
 * Checks the geometry steps that profile drawing uses, with no database involved.
 * GeometryTransformer2D moves, scales and rotates points in place, and makes moved or rotated
 * copies. PointComparer sorts line points by X, ascending or descending. ProjectionUtil.Project
 * finds a point's foot on an axis line string, with its stationing, or reports that no rectangular
 * foot exists.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Profile;
using Autodesk.Map.IM.Profile.Math;
using Xunit;

namespace Autodesk.Map.IM.Profile.Tests
{
    /// <summary>
    /// The computations a profile drawing rests on: placing features into the profile frame
    /// (move, scale, rotate), ordering points along the axis, and projecting points onto the axis.
    /// </summary>
    public class ProfileGeometryTests
    {
        private const double Eps = 1e-9;

        [Fact]
        public void TransformIntoProfileFrame_MovesScalesAndMovesBack()
        {
            // Profile.cs places each point: move by -origin, scale by the length/height factors, move to the origin point.
            Point point = new Point(110, 53, 7);
            // Traced: (110,53) moved by (-100,-50) is (10,3). Scaling by 2 and 10 about the origin
            // gives (20,30). Moving by (1000,2000) gives (1020,2030). Z stays 7 through every
            // step.
            GeometryTransformer2D.MoveBy(point, -100, -50);
            GeometryTransformer2D.ScaleBy(point, new Point(0, 0, 0), 2, 10);
            GeometryTransformer2D.MoveBy(point, 1000, 2000);

            Assert.Equal(1020, point.X, 9);
            Assert.Equal(2030, point.Y, 9);
            Assert.Equal(7, point.Z, 9);
        }

        [Fact]
        public void RotateBy_TurnsAboutTheCenterAndChangesTheArgument()
        {
            // The angle is in degrees counterclockwise, as documented: a quarter turn is 90.
            Point point = new Point(3, 1);
            // The offset from the center, (2,0), turns a quarter counterclockwise to (0,2), so the
            // point lands at (1,3).
            Point result = GeometryTransformer2D.RotateBy(point, new Point(1, 1), 90);

            // RotateBy changes the point it is given and returns that same instance, not a copy.
            Assert.Same(point, result);
            Assert.Equal(1, point.X, 9);
            Assert.Equal(3, point.Y, 9);
        }

        [Fact]
        public void RotatedCopyBy_LeavesThePointAlone()
        {
            Point point = new Point(2, 0, 5);
            // A half turn about the origin takes (2,0) to (-2,0). The copy keeps Z 5 and the
            // source point is left unchanged.
            Point copy = GeometryTransformer2D.RotatedCopyBy(point, new Point(0, 0), 180);

            Assert.Equal(2, point.X, 9);
            Assert.Equal(-2, copy.X, 9);
            Assert.Equal(0, copy.Y, 9);
            Assert.Equal(5, copy.Z, 9);
        }

        [Fact]
        public void MovedCopyBy_LineString_MovesEveryVertex()
        {
            LineString line = new LineString(new[] { new LinePoint(0, 0), new LinePoint(4, 0), new LinePoint(4, 3) });
            // Every vertex shifts by (1,-1) and the count of 3 is kept; the last vertex goes from
            // (4,3) to (5,2).
            LineString moved = GeometryTransformer2D.MovedCopyBy(line, 1, -1);

            Assert.Equal(3, moved.Count);
            Assert.Equal(5, moved[2].X, 9);
            Assert.Equal(2, moved[2].Y, 9);
        }

        [Fact]
        public void PointComparer_OrdersAlongXAscendingAndDescending()
        {
            // Profile.cs sorts the points of a profile line with PointComparer(0).
            var points = new List<LinePoint> { new LinePoint(5, 0), new LinePoint(-1, 9), new LinePoint(2, 2) };
            // Ordered by X alone: (-1,9) comes first despite its larger Y.
            points.Sort(new PointComparer<LinePoint>(0));
            Assert.Equal(new[] { -1.0, 2.0, 5.0 }, points.ConvertAll(p => p.X));

            // The same points sorted with the Descending sort type come out in reverse X order.
            points.Sort(new PointComparer<LinePoint>(0, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.DegreeCounterClockwise, PointComparer<LinePoint>.SortType.Descending));
            Assert.Equal(new[] { 5.0, 2.0, -1.0 }, points.ConvertAll(p => p.X));
        }

        [Fact]
        public void Project_PointBesideTheAxis_GivesFootPointAndStationing()
        {
            LineString axis = new LineString(new[] { new LinePoint(0, 0), new LinePoint(10, 0), new LinePoint(10, 10) });

            // The point is beside the second segment, (10,0) to (10,10). Its foot is (10,4) and
            // keeps the point's Z of 3. The stationing is 10 for the first segment plus 4 along
            // the second, giving 14.
            ProjectionUtil.Projection result = ProjectionUtil.Project(axis, new Point(12, 4, 3), Tolerance.Create(0.001));

            Assert.True(result.IsRectangle);
            Assert.Equal(10, result.Point.X, 9);
            Assert.Equal(4, result.Point.Y, 9);
            Assert.Equal(3, result.Point.Z, 9);
            Assert.Equal(14, result.LengthAlongLine, 9);
        }

        [Fact]
        public void Project_PointBeyondTheAxisEnd_IsNoRectangularProjection()
        {
            LineString axis = new LineString(new[] { new LinePoint(0, 0), new LinePoint(10, 0) });

            // Past the end of the only segment there is no perpendicular foot, so IsRectangle is
            // false and LengthAlongLine stays 0.
            ProjectionUtil.Projection result = ProjectionUtil.Project(axis, new Point(15, 2), Tolerance.Create(0.001));

            Assert.False(result.IsRectangle);
            Assert.Equal(0, result.LengthAlongLine, 9);
        }

        [Fact]
        public void Project_WithoutTolerance_Throws()
        {
            LineString axis = new LineString(new[] { new LinePoint(0, 0), new LinePoint(10, 0) });
            // A null tolerance is rejected with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => ProjectionUtil.Project(axis, new Point(1, 1), null));
        }
    }
}
