using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;

namespace Autodesk.Map.IM.LogicalTopology.Tracing
{
    /// <summary>
    /// Defines the (traceable and tracing) concepts of a Base Feature / Node
    /// </summary>
    public interface ITracingItem
    {
        /// <summary>
        /// The FID of the feature
        /// </summary>
        long Fid { get; }

        /// <summary>
        /// Gets the cost for traveling through this node. Default cost is 1.
        /// The cost influences the total cost of reaching a node.
        /// With high cost (bad conditions) the total path averages higher.
        /// </summary>
        double Cost { get; }

        /// <summary>
        /// Gets a value if this feature should never be crossed. Stepping on such a feature will cause
        /// a "false". This is the easiest way of using obstructions.
        /// Default value is false. 
        /// </summary>
        bool IsStopFeature { get; }
    }
}
