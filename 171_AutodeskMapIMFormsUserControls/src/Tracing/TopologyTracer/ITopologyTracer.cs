using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tracing;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.TopologyTracer
{
    /// <summary>
    /// Filter that receives the raw result features and returns the list to keep.
    /// </summary>
    public delegate IList<Feature> TracingResultFilterEventHandler(object source, ICollection<Feature> features);

    /// <summary>
    /// Runs a trace and holds its results, split into geometry and attribute lists.
    /// </summary>
    public interface ITopologyTracer
    {
        event TracingResultFilterEventHandler OnTracingResultFeatureChanged;

        /// <summary>
        /// Returns both the filtered feature list and the unfiltered TracingResult.
        /// </summary>
        void Trace(AbstractTracingController abstractTracingController, out IList<Feature> tracingResultFeatures, out TracingResult originalTracingResult);

        void StopTracing();
        
        void HighlightFeatures();

        /// <summary>
        /// Returns whether a message was shown for the exception.
        /// </summary>
        bool ShowTracingErrorMessage(System.Exception ex);

        /// <summary>
        /// Contains the spatial results of the tracing result.
        /// </summary>
        IList<Feature> ResultFeaturesGeometry { get; }

        /// <summary>
        /// Contains the attribute results of the tracing result.
        /// </summary>
        IList<Feature> ResultFeaturesAttribute { get; }
    }
}
