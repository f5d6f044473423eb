/*
 * Checks the line edits behind the COGO vertex and split commands on small polylines. A pick is
 * projected onto the nearest section and inserted there; the vertex nearest a pick is removed; a
 * line is split at a point into two parts that share that point. Line builds a LineString from
 * coordinate pairs, and Vertices rounds each vertex to six decimals so that exact tuples can be
 * compared.
 */
using System.Linq;
using Autodesk.Map.IM.Graphic;
using Xunit;

namespace Autodesk.Map.IM.Construct.Tests
{
    /// <summary>
    /// The line edits that the COGO commands (add and remove vertex, point insertion, split) make once
    /// the user has picked the line and the point.
    /// </summary>
    public class CogoEditRulesTests
    {
        private static LineString Line(params (double X, double Y)[] points)
        {
            return new LineString(points.Select(p => new LinePoint(p.X, p.Y)));
        }

        private static (double, double)[] Vertices(LineString line)
        {
            // Rounding to six decimals hides floating-point noise from the projection, for example
            // 3.9999999999 becomes 4.
            return Enumerable.Range(0, line.Count).Select(i => (System.Math.Round(line[i].X, 6), System.Math.Round(line[i].Y, 6))).ToArray();
        }

        [Fact]
        public void AVertexIsAddedOnTheNearestSectionAtTheProjectedPoint()
        {
            var line = Line((0, 0), (10, 0), (10, 10));
            // a pick beside the second section is projected onto it
            var projected = PointInsertion.ProjectPointOnLineString(line, new Math.Point3D(12, 4, 0), 2);
            // The projected point (10,4) lies on the section from (10,0) to (10,10), whose start
            // vertex has index 1.
            int index = PointInsertion.GetStartIndexOfClosestSection(line, projected, 2);

            // Inserting after index 1 places (10,4) between the second and the third vertex.
            var result = AddVertex.InsertPoint(line, index, new SpaceGeometry.Point3D(projected.X, projected.Y, 0),
                PlaneGeometry.Tolerance.Create(0.001), 2);

            Assert.Equal(1, index);
            Assert.Equal(new[] { (0.0, 0.0), (10.0, 0.0), (10.0, 4.0), (10.0, 10.0) }, Vertices(result));
        }

        [Fact]
        public void TheNearestVertexIsRemovedAndAnEndVertexStays()
        {
            var line = Line((0, 0), (5, 1), (10, 0));

            // The pick (5.2,1.1) is nearest the middle vertex (5,1), which is dropped; the two end
            // vertices stay.
            Assert.Equal(new[] { (0.0, 0.0), (10.0, 0.0) }, Vertices(RemoveVertex.RemovePoint(line, new Math.Point3D(5.2, 1.1, 0), 0.002, 2)));
        }

        [Fact]
        public void ASplitGivesTheTwoPartsMeetingAtThePoint()
        {
            var line = Line((0, 0), (10, 0), (10, 10));

            // (10,4) lies on the second section, so the corner (10,0) stays in the first part and
            // both parts contain (10,4).
            Split.SplitLineString(line, new Math.Point3D(10, 4, 0), 0.002, 2, out LineString first, out LineString second);

            Assert.Equal(new[] { (0.0, 0.0), (10.0, 0.0), (10.0, 4.0) }, Vertices(first));
            Assert.Equal(new[] { (10.0, 4.0), (10.0, 10.0) }, Vertices(second));
        }
    }
}
