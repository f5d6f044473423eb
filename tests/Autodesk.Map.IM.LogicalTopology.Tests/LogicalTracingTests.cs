/*
 * Exercises logical topology tracing over an in-memory link table. MemoryReader stands in for the
 * database reader: for each fid it is asked for, it builds the feature's links, reusing links
 * already cached in TopologyData, and registers the feature. TopologyData calls it when a trace or
 * GetBaseFeature reaches an unread feature. Trace runs the default reachability algorithm from one
 * feature, and Collect flattens the result tree into sorted fids. Further tests cover temporary
 * stop states, flow reversal, the flow filter built by GlobalErrorFinder, and whether the spanning
 * tree includes stop points.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using Xunit;
using Flow = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow;
using OnlineLink = Autodesk.Map.IM.LogicalTopology.OnlineMode.Link;

namespace Autodesk.Map.IM.LogicalTopology.Tests
{
    public class LogicalTracingTests
    {
        // Links as the connectivity table holds them: id, FID_FROM, FID_TO.
        // 1 -> 2 -> 3, 4 -> 2
        private static readonly long[][] Links = { new long[] { 10, 1, 2 }, new long[] { 11, 2, 3 }, new long[] { 12, 4, 2 } };

        /// <summary>Reads features and links from the in-memory table, as the database reader does.</summary>
        private sealed class MemoryReader : IDbReader
        {
            /// <summary>
            /// Each row is a link id, a from fid and a to fid.
            /// </summary>
            private readonly long[][] rows;
            private readonly long lineFid;

            // the given links (Links if none), with lineFid of class 2 and every other feature of class 1
            public MemoryReader(long[][] rows = null, long lineFid = 0)
            {
                this.rows = rows ?? Links;
                this.lineFid = lineFid;
            }

            public int BestReadingSize => 2;
            public Data.Doc.Topologies.LogicalTopology Topology => null;
            /// <summary>
            /// Reads logs every fid the reader is asked for, in order, so a test can check that no
            /// fid is read twice.
            /// </summary>
            public readonly List<long> Reads = new List<long>();

            public void ReadAndAddBaseFeaturesWithTracingLinks(ICollection<long> fids, TopologyData data)
            {
                foreach (long fid in fids)
                {
                    Reads.Add(fid);
                    var links = new List<ITracingLink>();
                    // A link belongs to both of its ends, so fid 2 in Links gets links 10, 11 and
                    // 12.
                    foreach (long[] row in rows.Where(r => r[1] == fid || r[2] == fid))
                    {
                        // The cache lookup keeps a single TracingLink per link id, shared by the
                        // features at both of its ends.
                        if (!data.TryGetCachedTracingLink(row[0], out TracingLink link))
                        {
                            link = new TracingLink(row[0], row[1], row[2], data);
                            data.Add(link);
                        }
                        links.Add(link);
                    }
                    // Only lineFid gets class 2; every other feature gets class 1.
                    data.Add(fid, new BaseFeature(fid, fid == lineFid ? 2 : 1, 1.0, false, links, data));
                }
            }

            public void Dispose() { }
        }

        private static long[] Trace(TopologyData data, long start, Direction direction, bool includeStops = false)
        {
            var algorithms = new TracingAlgorithms();
            // The default algorithms must be registered before GetAlgorithm can find reachability.
            algorithms.RegisterDefaultAlgorithms();
            TracingAlgorithm reachability = algorithms.GetAlgorithm(TraceType.Reachability);
            // DataHints points the algorithm at this TopologyData, which fetches unread features
            // through the reader.
            reachability.DataHints = data;
            Assert.True(reachability.Trace(new ITopologyItem[] { data.GetBaseFeature(start) }, null, direction, includeStops, out TracingResult result));
            var nodes = new SortedSet<long>();
            Collect(result, nodes);
            return nodes.ToArray();
        }

        /// <summary>
        /// Collect walks the result tree depth first and keeps only base features, skipping links;
        /// the sorted set drops repeats.
        /// </summary>
        private static void Collect(TracingResult result, ISet<long> nodes)
        {
            if (result.Item is IBaseFeature feature)
                nodes.Add(feature.Fid);
            foreach (TracingResult child in result.Children)
                Collect(child, nodes);
        }

        [Fact]
        public void TopologyIsReadOnDemandAndTracedAlongTheFlow()
        {
            var reader = new MemoryReader();
            var data = new TopologyData(reader);

            // Worked example: forward from 1, link 10 reaches 2 and link 11 reaches 3, but link 12
            // points into 2, so 4 is never reached. Backward from 3, the trace reaches 2 and then
            // both 1 and 4.
            Assert.Equal(new long[] { 1, 2, 3 }, Trace(data, 1, Direction.Forward));
            Assert.Equal(new long[] { 1, 2, 3, 4 }, Trace(data, 3, Direction.Backward));
            // every feature is read from the reader once, then served from the cache
            Assert.Equal(reader.Reads.Count, reader.Reads.Distinct().Count());
        }

        [Fact]
        public void TemporaryStopsBlockFeaturesAndLinksUnderEitherSign()
        {
            var data = new TopologyData(new MemoryReader());
            // Marking 2 as a stop makes it a stop feature, so a forward trace from 1 cannot pass
            // through it to 3.
            data.TemporaryStopIdStates.Add(2, TemporaryStopType.IsStopItem);
            Assert.True(data.GetBaseFeature(2).IsStopFeature);
            Assert.DoesNotContain(3L, Trace(data, 1, Direction.Forward));

            // Switching 2 to NoStopItem clears its stop. Marking id 11 as a stop then stops link
            // 11 whether it is given as 11 or as -11, while link 10 stays open.
            data.TemporaryStopIdStates[2] = TemporaryStopType.NoStopItem;
            data.TemporaryStopIdStates.Add(11, TemporaryStopType.IsStopItem);
            Assert.False(data.GetBaseFeature(2).IsStopFeature);
            Assert.True(new TracingLink(-11, 3, 2, data).IsStopFeature);
            Assert.False(new TracingLink(10, 1, 2, data).IsStopFeature);
        }

        [Theory]
        [InlineData(Flow.Forward, Flow.Backward)]
        [InlineData(Flow.Backward, Flow.Forward)]
        [InlineData(Flow.Both, Flow.Both)]
        [InlineData(Flow.None, Flow.None)]
        public void ReversingALinkSwapsItsFlow(Flow flow, Flow reversed)
        {
            // Forward and Backward swap, while Both and None stay as they are.
            Assert.Equal(reversed, OnlineLink.Reversed(flow));
        }

        [Fact]
        public void AllThreeFlowsTogetherMatchEveryLink()
        {
            // The first entry is the flows passed in; Invoke fills the two out parameters into the
            // second and third entries. With all three flows, both conditions become 1 = 1 and
            // match every link.
            object[] args = { new[] { Flow.Forward, Flow.Backward, Flow.Both }, null, null };
            typeof(Analysis.GlobalErrorFinder).GetMethod("BuildFlowConditions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, args);
            Assert.Equal("1 = 1", args[1]);
            Assert.Equal("1 = 1", args[2]);
        }

        [Fact]
        public void SpanningTreeLeavesOutStopPointsUnlessAskedFor()
        {
            // point 1 (class 1) - line 5 (class 2) - point 2 (class 1), joined by links 20 and 21
            var data = new TopologyData(new MemoryReader(new[] { new long[] { 20, 1, 5 }, new long[] { 21, 5, 2 } }, 5));
            // Point 2 is marked as a stop.
            data.TemporaryStopIdStates.Add(2, TemporaryStopType.IsStopItem);
            var comparer = Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance;
            var points = new Collections.Generic.HashSet<long>(comparer) { 1 };
            var lines = new Collections.Generic.HashSet<long>(comparer) { 2 };
            // The spanning tree's constructor is non-public, so reflection builds it from the
            // point and line class sets.
            var tree = (LogicalTopologyPrimSpanningTree)System.Activator.CreateInstance(typeof(LogicalTopologyPrimSpanningTree),
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { points, lines }, null);

            foreach (bool includeStops in new[] { false, true })
            {
                Assert.True(tree.Trace(new ITopologyItem[] { data.GetBaseFeature(1) }, null, Direction.Both, includeStops, out TracingResult result));
                var nodes = new SortedSet<long>();
                Collect(result, nodes);
                // Stop point 2 appears in the tree only when includeStops is true.
                Assert.Equal(includeStops, nodes.Contains(2));
            }
        }
    }
}
