/*
 * Declares a tracing link as an edge that adds two read-only long properties, FidFrom and FidTo,
 * to the edge contract it inherits.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;

namespace Autodesk.Map.IM.LogicalTopology.Tracing
{
    /// <summary>
    /// A tracing link implementation.
    /// </summary>
    public interface ITracingLink : IEdge
    {
        long FidFrom { get; }

        long FidTo { get; }

    }

}
