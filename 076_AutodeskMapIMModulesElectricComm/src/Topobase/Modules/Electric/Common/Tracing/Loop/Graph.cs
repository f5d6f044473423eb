/*
 * Holds a tracing graph: nodes keyed by payload Id, and edges kept in one graph-wide list and also
 * in each endpoint's own list. AddEdge joins Node objects that AddNode returned.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing.Loop;

namespace Topobase.Modules.Electric.Common.Tracing.Loop
{
    internal class Graph
    {
        public IDictionary<long, Node> Nodes { get; private set; }

        public ICollection<Edge> Edges { get; private set; }

        public Graph()
        {
            Nodes = new Dictionary<long, Node>();
            Edges = new List<Edge>();
        }

        [NotNull]
        public Node AddNode(INode node)
        {
            Node newNode = new Node(node);
            // A second node with the same payload Id makes Dictionary.Add throw ArgumentException.
            Nodes.Add(newNode.Payload.Id, newNode);
            return newNode;
        }

        [NotNull]
        public Edge AddEdge(IEdge payload, Node startNode, Node endNode)
        {
            Edge newEdge = new Edge(payload, startNode, endNode);
            Edges.Add(newEdge);
            // Registering the edge on both ends lets traversal go either way; a self-loop is
            // listed twice on its node.
            startNode.Edges.Add(newEdge);
            endNode.Edges.Add(newEdge);
            return newEdge;
        }
    }
}
