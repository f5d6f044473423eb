namespace Autodesk.Map.IM.Data
{
    using JetBrains.Annotations;

    using System;

    using Autodesk.Map.IM.Data.Doc.Topologies;
    using System.Collections.Generic;

    /// <summary>
    /// Wrapper object for a TopologyBurst - which batches steps executed after a topology operation (sidecalculation, renumbering, derived distances) and makes appropriate topology requests to clientService and updates the number of bursts in the topology feature Id being topologically derived.
    /// </summary>
    public interface ITopologyBurst : IDisposable
    {
        /// <summary>
        /// Gets the list of topologies connected to a given TopologyBurst.
        /// </summary>
        ICollection<Topology> Topologies { get; }

        /// <summary>
        /// Returns true if this TopologyBurst is part of another TopologyBurst.
        /// </summary>
        bool IsNullBurst { get; }

        /// <summary>
        /// Returns true if the TopologyBurst contains a topology with a different topology feature Id than this one.
        /// </summary>
        /// <param name="topology">The topology.</param>
        bool IsNestedBurst(Topology topology);
    }
}
