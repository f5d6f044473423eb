/*
 * Builds a five-node directed graph and runs the registered default tracing algorithms on it,
 * comparing the resulting node sets and edge costs. xunit creates a new class instance per test,
 * so each test may change flags or remove items without affecting the others. Trace asserts that
 * the algorithm reports success and returns its result, and Names turns the result's nodes into
 * one alphabetically sorted string so that comparisons ignore traversal order. Stop flags on nodes
 * and edges decide which routes the algorithms may use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Tracing.Algorithms;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Tracing.Graph;
using Xunit;

namespace Autodesk.Map.IM.Tracing.Tests
{
    public class TracingTests
    {
        private readonly Graph<string> graph = new Graph<string>();
        /// <summary>
        /// Maps each payload name to its node so tests can refer to nodes by letter.
        /// </summary>
        private readonly Dictionary<string, Node<string>> n = new Dictionary<string, Node<string>>();

        // a -> b -> c -> d, a -> d, e -> b
        public TracingTests()
        {
            foreach (string name in new[] { "a", "b", "c", "d", "e" })
                n[name] = graph.AddNode(name);
            // The route a-b-c-d costs 3, against 5 for the direct edge from a to d.
            Edge("a", "b", 1); Edge("b", "c", 1); Edge("c", "d", 1); Edge("a", "d", 5); Edge("e", "b", 1);
        }

        private Edge<string> Edge(string from, string to, double cost)
        {
            Edge<string> edge = graph.AddEdge(n[from], n[to]);
            edge.Cost = cost;
            return edge;
        }

        /// <summary>
        /// Uses a new registry on each call, loaded with the defaults. GetAlgorithm throws for a
        /// type that is not registered, as the test at 699 shows.
        /// </summary>
        private static TracingAlgorithm Algorithm(TraceType type)
        {
            var algorithms = new TracingAlgorithms();
            algorithms.RegisterDefaultAlgorithms();
            return algorithms.GetAlgorithm(type);
        }

        private static string Names(TracingResult result) =>
            string.Concat(Graph<string>.GetNodesFor(result).Select(node => node.Payload).OrderBy(s => s));

        private TracingResult Trace(TraceType type, Direction direction, bool includeStops, string[] start, string[] end = null)
        {
            // The end items stay null when none are given, because of the null-conditional Select.
            Assert.True(Algorithm(type).Trace(start.Select(s => (ITopologyItem)n[s]), end?.Select(s => (ITopologyItem)n[s]), direction, includeStops, out TracingResult result));
            return result;
        }

        [Fact]
        public void GraphKeepsEdgesOnTheirNodesAndClonesWithStopFlags()
        {
            Assert.Equal(5, graph.Edges.Count);
            // b has three edges, from a, to c and from e, so an edge is listed on both of its end
            // nodes.
            Assert.Equal(3, n["b"].Edges.Count);
            // RemoveNode refuses a node that still has edges.
            Assert.Throws<InvalidOperationException>(() => graph.RemoveNode(n["e"]));
            n["c"].IsStopFeature = true;
            // The clone keeps the stop flag and has its own edge list, so it still holds 5 edges
            // after b is removed from the original.
            Graph<string> clone = graph.Clone();
            Assert.True(clone.Nodes.Single(x => x.Payload == "c").IsStopFeature);
            Assert.Equal(5, clone.Edges.Count);

            // Removing b also removes a-b, b-c and e-b, which leaves c-d and a-d, so 5 - 3 = 2.
            graph.RemoveNodeWithEdges(n["b"]);
            Assert.Equal(2, graph.Edges.Count);
            Assert.Empty(n["e"].Edges);
            Assert.Equal(5, clone.Edges.Count);
        }

        /// <summary>
        /// Forward from a reaches b, c and d but not e, since e only points into b, and Backward
        /// stays at a, since nothing points into a. Both ignores direction and reaches all five
        /// nodes. With c stopped, c is left out and d is still reached through a-d.
        /// </summary>
        [Theory]
        [InlineData(Direction.Forward, false, "abcd")]
        [InlineData(Direction.Backward, false, "a")]
        [InlineData(Direction.Both, false, "abcde")]
        [InlineData(Direction.Forward, true, "abd")]
        public void ReachabilityFollowsTheDirectionAndStopsAtStopFeatures(Direction direction, bool stopAtC, string expected)
        {
            if (stopAtC)
                n["c"].IsStopFeature = true;
            Assert.Equal(expected, Names(Trace(TraceType.Reachability, direction, false, new[] { "a" })));
        }

        [Fact]
        public void ShortestPathTakesTheCheaperRouteAndAvoidsStopFeatures()
        {
            TracingResult path = Trace(TraceType.ShortestPath, Direction.Forward, false, new[] { "a" }, new[] { "d" });
            Assert.Equal("abcd", Names(path));
            // The result's edges carry the costs 1 + 1 + 1 = 3.
            Assert.Equal(3, Graph<string>.GetEdgesFor(path).Sum(e => e.Cost));

            n["c"].IsStopFeature = true;
            // With c stopped, only the direct edge from a to d remains.
            Assert.Equal("ad", Names(Trace(TraceType.ShortestPath, Direction.Forward, false, new[] { "a" }, new[] { "d" })));
            // d has no outgoing edges, so a forward route from d to a does not exist and Trace
            // returns false.
            Assert.False(Algorithm(TraceType.ShortestPath).Trace(new[] { n["d"] }, new[] { n["a"] }, Direction.Forward, false, out _));
        }

        [Fact]
        public void ShortestPathPrefersACheaperRouteToAStartItemThatIsAlsoAnEndItem()
        {
            // "a" is start and end at cost 10; f - g reaches end g at cost 5, f - h leads away at 20,
            // and the end items e1 to e4 stand apart.
            var own = new Graph<string>();
            Node<string> a = own.AddNode("a"), f = own.AddNode("f"), g = own.AddNode("g"), h = own.AddNode("h");
            a.Cost = 10; g.Cost = 5; h.Cost = 20;
            own.AddEdge(f, g).Cost = 0;
            own.AddEdge(f, h).Cost = 0;
            var ends = new List<ITopologyItem> { a, g };
            for (int i = 1; i <= 4; i++)
                ends.Add(own.AddNode("e" + i));
            // The route f-g costs 5 through g's node cost, which beats ending at the start a with
            // its cost of 10. h, at 20, is left off the path.
            Assert.True(Algorithm(TraceType.ShortestPath).Trace(new[] { a, f }, ends, Direction.Both, false, out TracingResult path));
            Assert.Equal("fg", string.Concat(Graph<string>.GetNodesFor(path).Select(node => node.Payload).OrderBy(s => s)));
        }

        [Fact]
        public void StopFlagsSetInTheGraphLeaveItsNodesAndEdgesRemovable()
        {
            // The edge from a to b is found on a's edge list by its end node.
            Edge<string> ab = n["a"].Edges.Single(e => e.EndNode == n["b"]);
            ab.IsStopFeature = true;
            graph.RemoveEdge(ab);
            n["e"].IsStopFeature = true;
            graph.RemoveNodeWithEdges(n["e"]);
            // A stop flag does not block removal: dropping a-b and then e with e-b leaves 3 of the
            // 5 edges and 4 of the 5 nodes.
            Assert.Equal(3, graph.Edges.Count);
            Assert.Equal(4, graph.Nodes.Count);
        }

        [Fact]
        public void ShortestPathRejectsNegativeCostsAndMissingEndItems()
        {
            // A negative cost on this edge makes the shortest path throw instead of searching.
            graph.Edges.First().Cost = -1;
            TracingAlgorithm algorithm = Algorithm(TraceType.ShortestPath);
            Assert.Throws<NegativeCostsNotSupportedException>(() => algorithm.Trace(new[] { n["a"] }, new[] { n["d"] }, Direction.Both, false, out _));
            // A null set of end items is rejected.
            Assert.Throws<InvalidNumberOfEndItemsException>(() => algorithm.Trace(new[] { n["a"] }, null, Direction.Both, false, out _));
        }

        [Fact]
        public void MinSpanningTreeReachesEveryNodeOverTheCheapestEdges()
        {
            TracingResult tree = Trace(TraceType.MinSpanningTree, Direction.Both, false, new[] { "a" });
            // The tree spans all five nodes using a-b, b-c, c-d and e-b at cost 1 each, total 4,
            // and leaves out a-d at cost 5.
            Assert.Equal("abcde", Names(tree));
            Assert.Equal(4, Graph<string>.GetEdgesFor(tree).Sum(e => e.Cost));
            // The spanning tree does not accept Forward.
            Assert.Throws<DirectionNotSupportedException>(() => Algorithm(TraceType.MinSpanningTree).Trace(new[] { n["a"] }, null, Direction.Forward, false, out _));
        }

        [Fact]
        public void CycleDetectionFindsTheLoopThroughTheStart()
        {
            TracingResult cycles = Trace(TraceType.CycleDetection, Direction.Both, false, new[] { "a" });
            // Ignoring direction, the loop through a is a-b-c-d-a with its four edges, and e-b is
            // not part of it.
            Assert.Equal("abcd", Names(cycles));
            Assert.Equal(4, Graph<string>.GetEdgesFor(cycles).Count());
            // Forward has no directed cycle because both routes from a end at d, so Trace returns
            // false and sets the result to null.
            Assert.False(Algorithm(TraceType.CycleDetection).Trace(new[] { n["a"] }, null, Direction.Forward, false, out TracingResult none));
            Assert.Null(none);
        }

        [Fact]
        public void TopologicalSortOrdersStartNodesAfterTheirPredecessors()
        {
            // TopologicalSort is created directly, not through the registry.
            var sort = new TopologicalSort();
            Assert.True(sort.Trace(new ITopologyItem[] { n["d"], n["b"], n["a"], n["c"] }, null, Direction.Forward, false, out TracingResult result));
            var order = new List<string>();
            // The result forms a chain in which each level's first child is the next item, and the
            // loop collects the node payloads along it.
            for (TracingResult r = result; r != null; r = r.Children.FirstOrDefault())
                if (r.Item is Node<string> node) order.Add(node.Payload);
            // Start items given as d, b, a, c come out as a, b, c, d, following the edges a to b
            // to c to d.
            Assert.Equal(new[] { "a", "b", "c", "d" }, order);
        }

        [Fact]
        public void AlgorithmRegistryTakesOnlyTracingAlgorithms()
        {
            var algorithms = new TracingAlgorithms();
            // A new registry is empty, so even Reachability is not found.
            Assert.Throws<ArgumentOutOfRangeException>(() => algorithms.GetAlgorithm(TraceType.Reachability));
            // A type that is not a tracing algorithm is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => algorithms.RegisterAlgorithm(TraceType.Reachability, typeof(string)));
            // TopologicalSort has no default algorithm but can be registered explicitly.
            Assert.Throws<NotImplementedException>(() => algorithms.RegisterDefaultAlgorithm(TraceType.TopologicalSort));
            algorithms.RegisterAlgorithm(TraceType.TopologicalSort, typeof(TopologicalSort));
            // The registry holds exactly the one algorithm that was registered.
            Assert.IsType<TopologicalSort>(algorithms.GetAlgorithms().Single());
        }
    }
}
