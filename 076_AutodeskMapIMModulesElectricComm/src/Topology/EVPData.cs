/*
 * Builds, on demand, the graph that electric value propagation walks: nodes wrap electric features
 * and edges wrap the logical-topology links between them. The first time an EVPElectricFeature's
 * Edges property is read, the node asks this object for its edges. GetEdges then asks the element
 * finder for the node's connections and turns each one into an EVPLink. Neighbour nodes are kept
 * in a map keyed by feature id, so a feature reached from several sides is wrapped by one node
 * object. The nodes read the start feature and the three propagate flags held here when they
 * decide whether they are stop features.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.LogicalTopology.Analysis;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Tracing.Data;

namespace Autodesk.Map.IM.Modules.Electric.Common.Topology
{
    internal class EVPData
    {
        private readonly IElementFinder elementFinder;
        private readonly IFeatureItemFetcher featureFetcher;
        /// <summary>
        /// Maps a topology feature id to its node, so a later connection to the same feature reuses
        /// one EVPElectricFeature and its lazily built edge list.
        /// </summary>
        private Dictionary<long, EVPElectricFeature> featureInTopologyToEVPNode = new Dictionary<long, EVPElectricFeature>();
        /// <summary>
        /// Maps a link id to an edge. When an entry exists for a connection's link id, GetEdges
        /// returns that edge instead of building a new EVPLink.
        /// </summary>
        private Dictionary<long, EVPLink> linkFidToEVPEdge = new Dictionary<long, EVPLink>();

        public ElectricFeature StartFeature { get; private set; }

        public bool PropagateVoltage { get; set; }

        public bool PropagateCircuit { get; set; }

        public bool PropagatePhase { get; private set; }

        public EVPData(ElectricFeature startFeature, IElementFinder elementFinder, IFeatureItemFetcher featureFetcher, bool propagateVoltage, bool propagateCircuit, bool propagatePhase)
        {
            if (startFeature == null)
            {
                throw new ArgumentNullException("startFeature");
            }

            if (elementFinder == null)
            {
                throw new ArgumentNullException("elementFinder");
            }

            if (featureFetcher == null)
            {
                throw new ArgumentNullException("featureFetcher");
            }

            StartFeature = startFeature;
            this.elementFinder = elementFinder;
            this.featureFetcher = featureFetcher;
            PropagateVoltage = propagateVoltage;
            PropagateCircuit = propagateCircuit;
            PropagatePhase = propagatePhase;
        }

        /// <summary>
        /// Returns one edge per usable connection, with the given node as start and the connected
        /// feature as end. Connections whose feature can't be loaded, or that don't resolve to an
        /// electric feature, are left out, so the result may be shorter than the connection list or
        /// empty.
        /// </summary>
        public ICollection<IEdge> GetEdges(EVPElectricFeature node)
        {
            var result = new List<IEdge>();
            foreach (var connection in elementFinder.Connections(node.Id))
            {
                EVPLink evpEdge;
                if (!linkFidToEVPEdge.TryGetValue(connection.LinkFid, out evpEdge))
                {
                    EVPElectricFeature evpNode;
                    if (!featureInTopologyToEVPNode.TryGetValue(connection.Fid, out evpNode))
                    {
                        var featureInTopology = connection.FeatureClass.GetFeature(connection.Fid);
                        if (featureInTopology == null)
                        {
                            continue;
                        }

                        var electricFeature = featureFetcher.GetFeatureItem<ElectricFeature>(featureInTopology);
                        if (electricFeature == null)
                        {
                            continue;
                        }

                        evpNode = new EVPElectricFeature(electricFeature, this);
                        featureInTopologyToEVPNode.Add(connection.Fid, evpNode);
                    }

                    evpEdge = new EVPLink(connection.LinkFid, connection.Flow, node, evpNode, this);
                }

                result.Add(evpEdge);
            }

            return result;
        }
    }
}
