using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.Tracing.TopologyTracer;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
    /// <summary>
    /// Manages the installed topology tracers.
    /// </summary>
    public class TopologyTraceManager
    {
        /// <summary>
        /// Gets the topology tracer associated with the given type.
        /// </summary>
        /// <param name="topologyType">The type of the topology tracer to get.</param>
        /// <returns>A topology tracer.</returns>
        /// <exception cref="System.NotSupportedException">if the type is not supported.</exception>
        public ITopologyTracer GetTopologyTracer(TopologyType topologyType)
        {
            // Only LOGICAL is supported. Every other type raises NotSupportedException, with the
            // type in the message.
            if (TopologyType.Logical == topologyType)
            {
                return this.LogicalTopologyTracer;
            }
            else
            {
                throw new System.NotSupportedException(
                    String.Format(Properties.Resources.TopologyTypeNotSupported, topologyType));
            }
        }

        /// <summary>
        /// Replace the default tracers with custom tracers.
        /// </summary>
        /// <param name="topologyType">The type of the topology tracer to replace.</param>
        /// <param name="topologyTracer">The topology tracer that will replace the default one.</param>
        /// <exception cref="System.NotSupportedException">if the type is not supported.</exception>
        public void ReplaceDefaultTopologyTracer(TopologyType topologyType, ITopologyTracer topologyTracer)
        {
            // Null is rejected, so this method cannot be used to return to the default tracer.
            if (topologyTracer == null)
            {
                throw new System.ArgumentNullException(nameof(topologyTracer));
            }

            if (TopologyType.Logical == topologyType)
            {
                // A replacement stored here is what GetTopologyTracer returns from then on. If it
                // is set before the first request, the default tracer is never created.
                this.logicalTopologyTracer = topologyTracer;
            }
            else
            {
                throw new System.NotSupportedException(
                    String.Format(Properties.Resources.TopologyTypeNotSupported, topologyType));
            }
        }

        /// <summary>
        /// Gets the logical topology tracer.
        /// </summary>
        /// <value>The logical topology tracer.</value>
        private ITopologyTracer LogicalTopologyTracer
        {
            get
            {
                // Double-checked creation: the outer test skips the lock once a tracer exists, and
                // the inner test keeps two threads from both creating one.
                if (this.logicalTopologyTracer == null)
                {
                    lock (this)
                    {
                        if (this.logicalTopologyTracer == null)
                        {
                            this.logicalTopologyTracer = new LogicalTopologyTracer();
                        }
                    }
                }

                return this.logicalTopologyTracer;
            }
        }

        /// <summary>
        /// Stores the logical topology tracer.
        /// </summary>
        private ITopologyTracer logicalTopologyTracer;
    }
}
