/*
 * Runs the interaction finder over small in-memory line sets and checks which line pairs it
 * reports and how its progress callback can stop it. MemoryLines hands fids and packed lines to
 * the finder through its loader interface. Find runs the search with a 0.001 tolerance and turns
 * each result into a "first-second type" string. It sorts the strings so the assertions do not
 * depend on the order the finder reports them in.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.AreaTopology.Analysis;
using Autodesk.Map.IM.PlaneGeometry;
using Xunit;

namespace Autodesk.Map.IM.AreaTopology.Tests
{
    public class InteractionFinderTests
    {
        /// <summary>Hands the finder the lines of an in-memory line class, fid by fid.</summary>
        private sealed class MemoryLines : InteractionFinder.ILoader
        {
            private readonly Dictionary<long, Line2D> lines = new Dictionary<long, Line2D>();

            public MemoryLines Add(long fid, params double[] xy)
            {
                // Pairs the flat coordinate list into points, x at an even index and y at the next
                // one. Integer division drops an odd trailing value.
                var points = Enumerable.Range(0, xy.Length / 2).Select(i => new Point2D(xy[2 * i], xy[2 * i + 1])).ToList();
                // Each neighbouring pair of points becomes one straight segment, so n points give
                // n-1 segments. Dictionary.Add throws if a fid is added twice.
                lines.Add(fid, new Line2D(points.Zip(points.Skip(1), (a, b) => (LineSegment2D)new StraightSegment2D(a, b)).ToList()));
                return this;
            }

            /// <summary>
            /// The cache argument is not used. Every stored line is yielded in the dictionary's
            /// order and packed on the fly.
            /// </summary>
            public IEnumerator<KeyValuePair<long, PackedLine2D>> LoadLines(IDictionary<PackedLine2D, Line2D> cache)
            {
                foreach (KeyValuePair<long, Line2D> line in lines)
                    yield return new KeyValuePair<long, PackedLine2D>(line.Key, new PackedLine2D(line.Value));
            }
        }

        private static string[] Find(MemoryLines lines)
        {
            List<InteractionFinder.LineInteraction> found = new InteractionFinder(lines, Tolerance.Create(0.001)).FindInteractions(null);
            return found.Select(i => $"{i.FirstFid}-{i.SecondFid} {i.Type}").OrderBy(s => s).ToArray();
        }

        [Fact]
        public void CrossingAndTJunctionLinesAreReportedButSharedEndPointsAreNot()
        {
            var lines = new MemoryLines()
                .Add(1, 0, 0, 10, 10)     // crosses 2 at (5,5)
                .Add(2, 0, 10, 10, 0)
                .Add(3, 10, 10, 20, 10)   // shares the end point (10,10) with 1: a proper node
                .Add(4, 2, 2, 2, 8);      // starts inside 1 and ends inside 2: T junctions without a node

            Assert.Equal(new[] { "1-2 Intersect", "1-4 Intersect", "2-4 Intersect" }, Find(lines));
        }

        [Fact]
        public void CancellingTheProgressStopsTheSearch()
        {
            var lines = new MemoryLines().Add(1, 0, 0, 10, 10).Add(2, 0, 10, 10, 0);
            var seen = new List<int>();
            // The callback returns false on its first call, which makes FindInteractions give
            // null. The list holds only the count 1, so no later call happened.
            Assert.Null(new InteractionFinder(lines, Tolerance.Create(0.001)).FindInteractions(count => { seen.Add(count); return false; }));
            Assert.Equal(new[] { 1 }, seen);
        }
    }
}
