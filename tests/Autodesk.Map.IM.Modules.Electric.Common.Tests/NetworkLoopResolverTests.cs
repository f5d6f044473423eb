/*
 * Builds a small network in memory from test nodes and edges, wraps one trace of it as a tree of
 * TracingResult, and checks what NetworkLoopResolver.Resolve and GetNodesCount return for that
 * tree. LoopTrace wires the nodes and edges and nests the trace results that the resolver reads.
 * Ids walks any result tree and collects the ids of one item kind, so the tests compare sets of
 * ids rather than tree shapes. Each test builds its own trace, so the tests share no state.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing.Loop;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using Xunit;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tests
{
    /// <summary>
    /// The loop resolver turns a trace that ran round a loop into a tree in which each network node stands once.
    /// </summary>
    public class NetworkLoopResolverTests
    {
        /// <summary>
        /// Cost is fixed at 1, and identity compares only the kind and the id, so two instances
        /// with the same id count as one node; Edges is filled by TestEdge's constructor.
        /// </summary>
        private sealed class TestNode : INode
        {
            public TestNode(long id) { Id = id; }
            public long Id { get; }
            public bool IsStopFeature { get; set; }
            public double Cost => 1;
            public ICollection<IEdge> Edges { get; } = new List<IEdge>();
            public bool IsIdenticalTo(ITopologyItem item) => item is INode && item.Id == Id;
        }

        /// <summary>
        /// The constructor adds the edge to both end nodes, so the nodes' Edges lists describe the
        /// same graph that the trace walks.
        /// </summary>
        private sealed class TestEdge : IEdge
        {
            public TestEdge(long id, TestNode start, TestNode end)
            {
                Id = id; StartNode = start; EndNode = end;
                start.Edges.Add(this); end.Edges.Add(this);
            }
            public long Id { get; }
            public bool IsStopFeature => false;
            public double Cost => 1;
            public INode StartNode { get; }
            public INode EndNode { get; }
            public bool IsIdenticalTo(ITopologyItem item) => item is IEdge && item.Id == Id;
        }

        /// <summary>
        /// Wraps an item together with its child results in the given order.
        /// </summary>
        private static TracingResult R(ITopologyItem item, params TracingResult[] children) => new TracingResult(item, children);

        /// <summary>
        /// The resolver's own example fed from 24: 24 -> 25, then 25 -> 26 -> 27 -> 23 and 25 -> 28 -> 29, whose last edge closes back on 23.
        /// </summary>
        private static TracingResult LoopTrace(bool stopAt29 = false)
        {
            // Keying the nodes by id lets the edges below refer to them by number.
            var n = new[] { 24L, 25, 26, 27, 23, 28, 29 }.ToDictionary(i => i, i => new TestNode(i));
            // Only the stop-feature test sets this to true; by default node 29 is an ordinary
            // node.
            n[29].IsStopFeature = stopAt29;
            var e0 = new TestEdge(10, n[24], n[25]);
            var e1 = new TestEdge(1, n[25], n[26]);
            var e2 = new TestEdge(2, n[26], n[27]);
            var e3 = new TestEdge(3, n[27], n[23]);
            var e4 = new TestEdge(4, n[25], n[28]);
            var e5 = new TestEdge(5, n[28], n[29]);
            // Edge 6 closes the loop on 23, which the other branch already reaches through 27, so
            // in the trace below edge 6 ends with no node child.
            var e6 = new TestEdge(6, n[29], n[23]);
            return R(n[24], R(e0, R(n[25],
                R(e1, R(n[26], R(e2, R(n[27], R(e3, R(n[23])))))),
                R(e4, R(n[28], R(e5, R(n[29], R(e6))))))));
        }

        /// <summary>
        /// Depth-first walk with an explicit stack, so the ids come out in no fixed tree order, and
        /// an item that stands twice is listed twice; callers therefore sort or use Distinct.
        /// </summary>
        private static List<long> Ids<T>(TracingResult result) where T : ITopologyItem
        {
            var ids = new List<long>();
            var stack = new Stack<TracingResult>(new[] { result });
            while (stack.Count > 0)
            {
                var r = stack.Pop();
                if (r.Item is T) ids.Add(r.Item.Id);
                foreach (var c in r.Children) stack.Push(c);
            }
            return ids;
        }

        [Fact]
        public void Resolve_LoopTrace_RunsRoundTheLoopOnceFromTheRoot()
        {
            var resolved = new NetworkLoopResolver(LoopTrace()).Resolve();

            Assert.Equal(24, resolved.Item.Id);
            // one path round the loop: every edge once, the closing edge 6 included, and no branch
            Assert.Equal(new long[] { 1, 2, 3, 4, 5, 6, 10 }, Ids<IEdge>(resolved).OrderBy(i => i));
            // Distinct means only the set of nodes is checked, and it must cover all seven.
            Assert.Equal(new long[] { 23, 24, 25, 26, 27, 28, 29 }, Ids<INode>(resolved).Distinct().OrderBy(i => i));
            // Every result in the resolved tree may have at most one child, so the tree must be a
            // single chain from 24.
            var branching = new Stack<TracingResult>(new[] { resolved });
            while (branching.Count > 0)
            {
                var r = branching.Pop();
                Assert.True(r.Children.Length <= 1);
                foreach (var c in r.Children) branching.Push(c);
            }
        }

        [Fact]
        public void Resolve_ClosingEdgeAtStopFeature_IsLeftOut()
        {
            var resolved = new NetworkLoopResolver(LoopTrace(stopAt29: true)).Resolve();

            // With 29 as a stop feature, the closing edge from 29 to 23 must not appear anywhere
            // in the resolved tree.
            Assert.DoesNotContain(6L, Ids<IEdge>(resolved));
        }

        [Fact]
        public void GetNodesCount_CountsTheNodesBeyondTheRoot()
        {
            // The trace holds seven node results (24, 25, 26, 27, 23, 28, 29); the expected 6
            // leaves out the root 24.
            Assert.Equal(6, LoopTrace().GetNodesCount());
        }
    }
}
