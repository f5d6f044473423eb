/*
 * Checks that the internal segment replacer, reached by reflection through its non-public
 * constructor and method, separates an arc from a straight line that share a start vertex and
 * cross again near it. TryReplaceSegments takes the two segments and hands back replacements
 * through its two out arguments. Those replacements must then meet nowhere except the shared start
 * point.
 */
using System;
using System.Reflection;
using Autodesk.Map.IM.AreaTopology.Analysis;
using Autodesk.Map.IM.PlaneGeometry;
using Xunit;

namespace Autodesk.Map.IM.AreaTopology.Tests
{
    public class LineSegmentReplacerTests
    {
        [Fact]
        public void AnArcThatDipsAcrossALineNearTheirSharedVertexIsShifted()
        {
            // the arc leaves (0,0) along the line (0,0)-(10,0), dips below it and crosses it again at (0.5,0)
            Point2D start = new Point2D(0, 0);
            LineSegment2D line = new StraightSegment2D(start, new Point2D(10, 0));
            LineSegment2D arc = new ArcSegment2D(start, new Point2D(5, 48 - Math.Sqrt(2304.0625 - 4.75 * 4.75)), new Point2D(10, 1));

            Type type = typeof(InteractionFinder).Assembly.GetType("Autodesk.Map.IM.AreaTopology.LineSegmentReplacer", true);
            object replacer = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { Tolerance.Create(0.0001) }, null);
            // The two trailing nulls are the out slots that Invoke fills with the replacement
            // lines.
            object[] args = { line, arc, null, null };
            Assert.True((bool)type.GetMethod("TryReplaceSegments", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(replacer, args));
            // Interactions at the shared start vertex are allowed, so they are filtered out before
            // the emptiness check.
            Assert.Empty(((Line2D)args[2]).FindInteractions((Line2D)args[3], Tolerance.Create(0.0001)).FindAll(i => !i.Location.Equals(start)));
        }
    }
}
