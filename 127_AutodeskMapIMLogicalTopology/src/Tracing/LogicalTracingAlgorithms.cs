using Autodesk.Map.IM.Tracing;
using System;

namespace Autodesk.Map.IM.LogicalTopology.Tracing
{
    using Autodesk.Map.IM.Data.Doc.Topologies;

    public class LogicalTracingAlgorithms : TracingAlgorithms
    {
        private LogicalTopology topology;

        public LogicalTracingAlgorithms(LogicalTopology topology)
        {
            // Register implemented algorithms. It is possible to use own defaults.
            this.topology = topology;
            // The spanning tree is offered only for topologies that pass the alternating
            // point-line check.
            this.RegisterDefaultAlgorithm(TraceType.ShortestPath);
            this.RegisterDefaultAlgorithm(TraceType.Reachability);
            if (LogicalTopologyPrimSpanningTree.IsSupported(topology))
            {
                this.RegisterAlgorithm(TraceType.MinSpanningTree, typeof(LogicalTopologyPrimSpanningTree));
            }
            this.RegisterDefaultAlgorithm(TraceType.CycleDetection);
        }

        /// <summary>
        /// Instantiates a certain <see cref="TracingAlgorithm"/>.
        /// </summary>
        /// <param name="algorithmType">The type of the <see cref="TracingAlgorithm"/> instance.</param>
        /// <returns>Return the new instance of <paramref name="algorithmType"/>.</returns>
        /// <exception cref="NotSupportedException">Thrown when <paramref name="algorithmType"/> is not supported by the topology.</exception>
        protected override TracingAlgorithm Instantiate(Type algorithmType)
        {
            // The spanning tree needs the topology's class sets, so it cannot be built by the base
            // class's plain type construction.
            if (typeof(LogicalTopologyPrimSpanningTree).Equals(algorithmType))
            {
                TracingAlgorithm algorithm = LogicalTopologyPrimSpanningTree.Create(topology);
                if (algorithm == null)
                {
                    // Reached only if the topology no longer passes the check it passed at
                    // registration time.
                    throw new NotSupportedException();
                }
                return algorithm;
            }
            return base.Instantiate(algorithmType);
        }
    }
}
