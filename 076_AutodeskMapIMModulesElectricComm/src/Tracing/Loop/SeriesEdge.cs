/*
 * Stands in for a chain of series items, alternating edges and nodes, and has no payload or end
 * node of its own. GetResolvedChildTracingResult turns the chain into nested tracing results,
 * hanging each segment under the end result of the edge before it. OnReverse reorients the chain
 * toward a base node and reapplies flow to each item in order. GetLastNodes reports the node next
 * to the chain's far end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing.Loop
{
    /// <summary>
    /// An Edge consisting of a Series of ISeriesItems
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{StartNode.ID} -> {EndNode==null?\"null\":EndNode.ID.ToString(),nq}, Series: {SeriesOfNodes.Count} ({GetSeriesRepresentationString(), nq})")]
    internal class SeriesEdge : Edge
    {
        /// <summary>
        /// The list starts empty and must be filled before resolving, reversing or asking for last
        /// nodes, since each of those reads its first or last item.
        /// </summary>
        internal SeriesEdge([NotNull] Node startNode)
            : base(null, startNode, null)
        {
            SeriesOfNodes = new List<SeriesItem>();
        }

        public IList<SeriesItem> SeriesOfNodes { get; private set; }

        [UsedImplicitly]
        private string GetSeriesRepresentationString()
        {
            return SeriesOfNodes.OfType<Node>()
                                .Select(n => n.ID)
                                .JoinToString("->");
        }

        #region Overrides of SeriesItem / Edge

        [NotNull]
        public override ICollection<TracingResult> GetResolvedChildTracingResult([NotNull] out TracingResult endNodeTracingResult)
        {
            TracingResult prevEndNodeTracingResult;
            // The first item's children are what the caller receives; its end result becomes the
            // anchor where the next segment is attached.
            var startChildren = SeriesOfNodes[0].GetResolvedChildTracingResult(out prevEndNodeTracingResult);

            IEnumerable<TracingResult> childResults = Enumerable.Empty<TracingResult>();
            for (var i = 1; i < SeriesOfNodes.Count; i++)
            {
                var next = SeriesOfNodes[i];
                TracingResult temp;
                if (next is Node)
                {
                    var seriesNode = (Node)next;
                    // A node replaces the pending results with its own resolved children rather
                    // than adding to them.
                    childResults = seriesNode.GetResolvedChildTracingResult()
                                             .Children;
                }
                else
                {
                    // Trace for [E1, N1, E2]: E1 gives the returned children and anchor A1; N1
                    // sets pending to its children; E2 appends its results, A1 gets N1's children
                    // plus E2's results, and E2's end result A2 is the new anchor and the final
                    // out value.
                    childResults = childResults
                        .Concat(next.GetResolvedChildTracingResult(out temp));
                    if (prevEndNodeTracingResult == null)
                        throw new InvalidOperationException("Series item does not return end tracing result");

                    // ToArray materialises the lazy concatenation before pending is reset below.
                    prevEndNodeTracingResult.Children = childResults.ToArray();
                    prevEndNodeTracingResult = temp;
                    childResults = Enumerable.Empty<TracingResult>();
                }
            }

            endNodeTracingResult = prevEndNodeTracingResult;
            return startChildren;
        }

        protected override void OnReverse(Node baseNode)
        {
            Node prev = baseNode;
            // The first item is cast to Edge, so the chain is expected to start with an edge.
            var firstEdge = (Edge)SeriesOfNodes.First();
            // If baseNode is not an end of the first edge, the chain is reversed in place so the
            // walk starts from the side touching baseNode; the cast needs the concrete List.
            if (baseNode != firstEdge.StartNode && baseNode != firstEdge.EndNode)
                ((List<SeriesItem>)SeriesOfNodes).Reverse();

            foreach (var item in SeriesOfNodes)
            {
                if (item is Node)
                {
                    var node = (Node)item;
                    ICollection<Node> lastNodes;
                    var tempFlows = new HashSet<Edge>();
                    // Each node gets its flow set with a fresh set; the last nodes it reports are
                    // not used here.
                    node.SetFlow(tempFlows, out lastNodes);
                    prev = node;
                }
                else if (item is Edge)
                {
                    var edge = (Edge)item;
                    // Each edge takes its flow from the most recently passed node, starting with
                    // baseNode.
                    edge.SetFlow(prev);
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
        }

        public override IEnumerable<Node> GetLastNodes(Node baseNode)
        {
            var last = (Edge)SeriesOfNodes.Last();
            // The edge at the end not touching baseNode is picked: the last one, or the first one
            // if baseNode is not an end of the last.
            if (baseNode != last.StartNode && baseNode != last.EndNode)
                last = (Edge)SeriesOfNodes.First();

            if (last is SeriesEdge)
                return last.GetLastNodes(baseNode);

            // A chain of one edge has no inner node to report.
            if (SeriesOfNodes.Count == 1)
                return new Node[0];

            // Returns the item just before the last in the list; for [E1, N1, E2] this is N1.
            return new[] { (Node)SeriesOfNodes[SeriesOfNodes.Count - 2] };
        }
        #endregion
    }
}
