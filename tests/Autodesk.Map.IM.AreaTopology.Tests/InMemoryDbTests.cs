using System;
using System.Collections;
using Autodesk.Map.IM.AreaTopology.Analysis;
using Autodesk.Map.IM.PlaneGeometry;
using Xunit;

namespace Autodesk.Map.IM.AreaTopology.Tests
{
    public class InMemoryDbTests
    {
        private static PackedLine2D Line(double x1, double y1, double x2, double y2)
        {
            // Each test line is one straight segment packed into the form the store takes.
            return new PackedLine2D(new Line2D(new LineSegment2D[] { new StraightSegment2D(new Point2D(x1, y1), new Point2D(x2, y2)) }));
        }

        [Fact]
        public void ALineWithANewGeometryIsFoundAtItsNewEndPoint()
        {
            // the initialization's in-memory store of lines, edges and faces
            Type type = typeof(InteractionFinder).Assembly.GetType("Autodesk.Map.IM.AreaTopology.Initialization.InMemoryDb", true);
            object db = Activator.CreateInstance(type);
            type.GetMethod("AddLine").Invoke(db, new object[] { 1L, Line(0, 0, 10, 0) });
            type.GetMethod("UpdateLineGeometry").Invoke(db, new object[] { 1L, Line(0, 0, 0, 10) });

            Assert.Single((IEnumerable)type.GetMethod("GetLinesAt").Invoke(db, new object[] { new Point2D(0, 10) }));
            Assert.Empty((IEnumerable)type.GetMethod("GetLinesAt").Invoke(db, new object[] { new Point2D(10, 0) }));
        }
    }
}
