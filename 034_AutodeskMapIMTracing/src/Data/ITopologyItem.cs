using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tracing.Data
{
    /// <summary>
    /// Provides access to a general topology data type that is transportable over remoting.
    /// </summary>
    public interface ITopologyItem
    {
        /// <summary>
        /// Nodes are grouped by this value in TopologicalSort, so two nodes with the same Id count
        /// as one.
        /// </summary>
        long Id { get; }
        bool IsStopFeature { get; }
        /// <summary>
        /// PrimSpanningTree orders edges by this value, lowest first.
        /// </summary>
        double Cost { get; }

        bool IsIdenticalTo([CanBeNull] ITopologyItem item);
    }
}
