/*
 * Graph edge for propagation, holding a topology link id, its flow direction and the two nodes it
 * joins, with a constant cost of 1 and IsStopFeature always false.
 */
using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;
using static Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

namespace Autodesk.Map.IM.Modules.Electric.Common.Topology
{
    [DebuggerDisplay("Id: {Id}, Edges: {Edges.Count}, Flow: {Flow}, Cost: {Cost}, IsStopFeature: {IsStopFeature}")]
    internal class EVPLink : IEdge
    {
        private EVPData data;

        public Flow Flow { get; private set; }

        /// <summary>
        /// Casts the start node back to EVPElectricFeature, so a node of another INode type would
        /// throw InvalidCastException; FeatureTo does the same with the end node.
        /// </summary>
        public ElectricFeature FeatureFrom { get { return ((EVPElectricFeature)StartNode).ElectricFeature; } }

        public ElectricFeature FeatureTo { get { return ((EVPElectricFeature)EndNode).ElectricFeature; } }

        public INode EndNode { get; private set; }

        public INode StartNode { get; private set; }
        
        public double Cost
        {
            get { return 1; }
        }

        public long Id { get; private set; }

        /// <summary>
        /// Only data is null-checked and the nodes are stored as given. EVPData.GetEdges passes the
        /// node being expanded as start and the connected feature's node as end.
        /// </summary>
        public EVPLink(long id, Flow flow, EVPElectricFeature startNode, EVPElectricFeature endNode, [NotNull] EVPData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            Id = id;
            Flow = flow;
            StartNode = startNode;
            EndNode = endNode;
            this.data = data;
        }

        /// <summary>
        /// Identity is by link id alone.
        /// </summary>
        public bool IsIdenticalTo(ITopologyItem item)
        {
            if (item == null)
            {
                return false;
            }

            return Id == item.Id;
        }

        public bool IsStopFeature
        {
            get { return false; }
        }
    }
}
