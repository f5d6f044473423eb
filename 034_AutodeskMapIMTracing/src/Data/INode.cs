using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tracing.Data
{
    /// <summary>
    /// Provides access to a node (typically an intersection or point) data types that is transportable over remoting.
    /// </summary>
    /// <remarks>
    /// Use Equals for value equality. For reference identity use 
    /// <see cref="ITopologyItem.IsIdenticalTo"/>
    /// </remarks>
    public interface INode : ITopologyItem
	{
        /// <summary>
        /// Gets the edges connected to the node.
        /// </summary>
        /// <remarks>
        /// In some implementations, another call or network round-trip need to be made to retrieve the edges
        /// from the server. 
        /// </remarks>
        [NotNull]
        ICollection<IEdge> Edges { get; }
	}
}
