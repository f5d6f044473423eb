using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tracing
{
    /// <summary>
    /// Data hints are used by the tracing algorithms to optimize their pathfinding capability
    /// when accessing the underlying topological data. Users of this type can optimize their
    /// speed under 2 conditions: it is known ahead of time what edges and/or nodes will be
    /// required for a given node in the graph; the underlying data is known to be static during
    /// the lifetime of one instance of <see cref="Tracing"/> running a <see cref="TracingAlgorithm"/>.
    /// </summary>
    public interface IDataHints
    {
        /// <summary>
        /// Precache all edges connected to the node with the given ID.
        /// </summary>
        /// <param name="priority">the order in which the precached edges are needed.</param>
        /// <param name="id">the node ID.</param>
        void PrecacheEdgesList(float priority, long id);
    
        /// <summary>
        /// Precache all data about the node with the given ID (including all edges 
        /// connected to it).
        /// </summary>
        /// <param name="id">the Node ID.</param>
        void PrecacheNode(long id);
    }
}
