using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Modules.Electric.Common.Topology;

namespace Autodesk.Map.IM.Modules.ElectricNA.Topology
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Populate the Electric Network Topology based on the Electric Module settings.
    /// </summary>
    public class ElectricTopologyUpdater : CommonElectricTopologyUpdater
    {
        /// <summary>
        /// Identiy whether the electric topology is an electric topology or a structural topology.
        /// </summary>
        /// <param name="topology"></param>
        /// <returns></returns>
        protected override bool IsElectricTopology(LogicalTopology topology)
        {
            // The topology named "Electric" is taken to be the electric one; any other topology,
            // the structural one included, returns false.
            LogicalTopology eTopology = (LogicalTopology)Connection.Topologies["Electric"];
            // A connection without an "Electric" topology treats every topology as non-electric.
            if (eTopology == null) return false;
            // Compared by ID, not by reference, so a separately loaded instance of the same
            // topology still matches.
            return topology.ID.Equals(eTopology.ID);
        }
    }
}
