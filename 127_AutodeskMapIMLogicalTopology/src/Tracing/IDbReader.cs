using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.LogicalTopology.Tracing
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Used for reading the topology from the database.
    /// </summary>
    public interface IDbReader : IDisposable
    {
        /// <summary>
        /// Gets the preferred number of features processed in one batch
        /// </summary>
        int BestReadingSize { get; }

        /// <summary>
        /// The source object for the topology.
        /// </summary>
        LogicalTopology Topology { get; }

        /// <summary>
        /// Read feature from the database and add links to all neighbours of that feature.
        /// A nieghbour is added if it is not already part of the TopologyData object.
        /// </summary>
        /// <param name="fids">All features IDs, regardless of feature class</param>
        /// <param name="data">The loaded links</param>
        void ReadAndAddBaseFeaturesWithTracingLinks(ICollection<long> fids, TopologyData data);

    }
}
