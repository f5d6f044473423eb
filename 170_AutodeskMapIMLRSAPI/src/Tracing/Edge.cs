/*
 * A graph edge used for tracing, holding an ID, two end nodes, a stop-feature flag and a cost,
 * plus a helper that derives an edge ID from a node pair.
 */
using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Tracing.Data;

namespace Autodesk.Map.IM.LRS.API.Tracing
{
    [System.Diagnostics.DebuggerDisplay("{Id}, Start: {StartNode.Id}, End: {EndNode.Id}")]
    public class Edge : IEdge
    {
        public Edge(long id, INode startNode, INode endNode)
        {
            StartNode = startNode;
            EndNode = endNode;
            Id = id;
        }

        public long Id { get; private set; }
        public bool IsStopFeature { get; set; }
        public double Cost { get; set; }

        /// <summary>
        /// Identity is by Id only; the kind of item is not checked.
        /// </summary>
        public bool IsIdenticalTo(ITopologyItem item)
        {
            return Id == item.Id;
        }

        public INode StartNode { get; private set; }
        public INode EndNode { get; private set; }

        /// <summary>
        /// The smaller node ID goes into the high 32 bits and the larger into the low bits, so both
        /// argument orders give one value; nodes 5 and 3 give (3 &lt;&lt; 32) | 5.
        /// </summary>
        public static long GetID([NotNull] INode x, [NotNull] INode y)
        {
            if (x == null) throw new ArgumentNullException("x");
            if (y == null) throw new ArgumentNullException("y");
            if (x.Id > y.Id)
            {
                INode node = y;
                y = x;
                x = node;
            }

            return (x.Id << 32) | y.Id;
        }
    }
}
