/*
 * Builds a directed connectivity graph over line segments, with one node per segment. Add wraps
 * each segment in a node with a running id and indexes the start and end points of every node in a
 * PointDictionary. It then links each newly added node to the nodes whose endpoints lie within the
 * new segment's tolerance. AddEdge gives both endpoint nodes the same edge object.
 */
namespace Autodesk.Map.IM.LRS.API.Tracing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Map.IM.Graphic;
    using JetBrains.Annotations;

    public class Graph<T>
        where T : ILineSegment
    {
        /// <summary>
        /// Next node id. It starts at 1 and goes up once per added segment across all Add calls, so
        /// ids stay unique within this graph.
        /// </summary>
        private int nodeID = 1;

        public Graph(int dimensions)
        {
            if (dimensions < 1 || dimensions > 3)
                throw new ArgumentException(string.Format("Dimensions {0} is not a valid value.", dimensions));

            this.Dimensions = dimensions;
        }

        public int Dimensions { get; private set; }

        private List<Node<T>> nodes;

        public ICollection<Node<T>> Nodes
        {
            get
            {
                if (nodes == null)
                    return new Node<T>[0];
                return nodes;
            }
        }

        public IEnumerable<Node<T>> Add(IEnumerable<T> segments, bool createEdges = true)
        {
            // The list is created on the first Add, pre-sized when the input exposes a count.
            if (nodes == null && segments is System.Collections.IList)
            {
                nodes = new List<Node<T>>(((System.Collections.IList)segments).Count);
            }
            else if (nodes == null)
            {
                nodes = new List<Node<T>>();
            }
            // Position of the first node created by this call, so that only the new nodes are
            // linked and returned.
            int c = nodes.Count;
            nodes.AddRange(segments.Select(s => new Node<T>(nodeID++, s)));

            if (createEdges)
            {
                // The index is rebuilt from all nodes, old and new, on every call, so new segments
                // can connect to earlier ones.
                var kvpNodes = nodes.SelectMany(n => new[] { new KeyValuePair<Point, Node<T>>(n.Segment.Start, n), new KeyValuePair<Point, Node<T>>(n.Segment.End, n) });

                PointDictionary<Node<T>> pointDictionary = PointDictionary<Node<T>>.Build(kvpNodes, null);

                foreach (Node<T> newNode in nodes.Skip(c))
                {
                    // Nodes whose start or end lies within tolerance of the new segment's start
                    // become predecessors, with the edge running from them to the new node; the
                    // node's own entries are skipped.
                    var nearEndNodes = pointDictionary.Get(newNode.Segment.Start, newNode.Segment.Tolerance.Value).ToList();

                    foreach (var nextNode in nearEndNodes)
                    {
                        if (newNode != nextNode.Value)
                            AddEdge(nextNode.Value, newNode);
                    }

                    // Nodes near the end become successors. If new nodes A and B touch at A's end
                    // and B's start, AddEdge(A, B) is reached from both sides, and AddEdge ignores
                    // the second call.
                    nearEndNodes = pointDictionary.Get(newNode.Segment.End, newNode.Segment.Tolerance.Value).ToList();

                    foreach (var nextNode in nearEndNodes)
                    {
                        if (newNode != nextNode.Value)
                            AddEdge(newNode, nextNode.Value);
                    }
                }
            }

            // A deferred Skip over the shared list, evaluated only when enumerated.
            return nodes.Skip(c);

        }

        public void AddEdge([NotNull] Node<T> startNode, [NotNull] Node<T> endNode)
        {
            if (startNode == null)
                throw new ArgumentNullException("startNode");
            if (endNode == null)
                throw new ArgumentNullException("endNode");

            long id = Edge.GetID(startNode, endNode);

            // The edge is skipped only when both nodes already hold this id.
            if (startNode.ContainsEdge(id) && endNode.ContainsEdge(id))
                return;

            var edge = new Edge(id, startNode, endNode);

            startNode.AddEdge(edge);
            endNode.AddEdge(edge);
        }
    }
}
