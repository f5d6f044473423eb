/*
 * Wraps one line segment as a graph vertex, with an integer id, a cost equal to the segment's line
 * length, and its incident edges held by edge id, so each edge appears once per node.
 */
namespace Autodesk.Map.IM.LRS.API.Tracing
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using Autodesk.Map.IM.Tools.Extensions;
    using Autodesk.Map.IM.Tracing.Data;
    using JetBrains.Annotations;

    [DebuggerDisplay("{Id}, Segment: {Segment.ID}, Edges: {Edges.Count}")]
    public class Node<T> : INode
        where T : ILineSegment
    {
        private readonly int id;
        /// <summary>
        /// Holds both incoming and outgoing edges, since Graph.AddEdge adds each edge to both of
        /// its nodes.
        /// </summary>
        private Dictionary<long, IEdge> edges = new Dictionary<long, IEdge>();

        public Node(int id, T segment)
        {
            this.id = id;
            this.Segment = segment;
        }

        public long Id => this.id;

        public bool IsStopFeature { get; set; }

        public T Segment { get; private set; }

        public double Cost => Segment.LineString.Length;

        public bool IsIdenticalTo(ITopologyItem item)
        {
            // Identity is decided by id alone, not by segment.
            return Id == item.Id;
        }

        #region IVertex

        public ICollection<IEdge> Edges => this.edges.Values;

        public bool AddEdge(IEdge edge)
        {
            return this.edges.Put(edge.Id, edge);
        }

        public bool ContainsEdge(long id)
        {
            return this.edges.ContainsKey(id);
        }

        #endregion
    }
}
