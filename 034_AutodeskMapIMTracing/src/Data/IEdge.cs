using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tracing.Data
{
    /// <summary>
    /// Provides access to an edge data type that is transportable over remoting.
    /// 
    /// In Database implementations this represents just a line segment of a line.
    /// </summary>
    /// <remarks>
    /// Use Equals for value equality. For reference identity use 
    /// <see cref="ITopologyItem.IsIdenticalTo"/>
    /// </remarks>
	public interface IEdge : ITopologyItem
	{
        /// <summary>
        /// Gets the node where the edge starts, or null if already returned by a TracingResult or Query on this node
        /// </summary>
        [CanBeNull]
        INode StartNode { get; }
        /// <summary>
        /// Gets the node where the edge ends, or null if already returned by a TracingResult or Query on this node
        /// </summary>
        [CanBeNull]
        INode EndNode { get; }
    }
}
