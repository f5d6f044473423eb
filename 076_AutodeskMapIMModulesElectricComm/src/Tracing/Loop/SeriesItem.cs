/*
 * Abstract base for each entry in a series chain, holding an optional topology payload. Subclasses
 * resolve their child tracing results and may return an end result through the out parameter. ID
 * is -1 when there is no payload, as for a SeriesEdge. GetTracingResult wraps the payload alone,
 * with no children.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing.Loop
{
    /// <summary>
    /// Resolve result for Tracing.Data.INode to TracingResult
    /// </summary>
    internal abstract class SeriesItem : ISeriesItem
    {
        [NotNull]
        public abstract ICollection<TracingResult> GetResolvedChildTracingResult([CanBeNull] out TracingResult endNodeTracingResult);

        protected SeriesItem([CanBeNull] ITopologyItem payload)
        {
            this.Payload = payload;
        }

        public long ID
        {
            get
            {
                if (Payload == null)
                    return -1;

                return Payload.Id;
            }
        }

        [CanBeNull]
        public ITopologyItem Payload { get; private set; }

        [NotNull]
        public TracingResult GetTracingResult()
        {
            return new TracingResult(Payload, new TracingResult[0]);
        }
    }
}
