using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Tracing;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
    /// <summary>
    /// Shared tracing input, which holds the start, stop and end features together with the
    /// permissions for each; Dispose releases it.
    /// </summary>
    public interface ITracingContainerData: ITracing, IDisposable
    {
        NetworkSearchTemplate SelectedNetworkSearchTemplate { get; set; }

        /// <summary>
        /// Never null; an empty list is used when there are no start features, and the same applies
        /// to the end and stop lists.
        /// </summary>
        IList<Feature> StartFeatures { get; set; }          // not null.

        IList<Feature> EndFeatures { get; set; }            // not null.
        
        IList<Feature> StopFeatures { get; set; }           // not null.

        // Used for filtering by the tracing feature selection validator when a start feature is tried to be selected.
        // If you need access to the filtered featureclasses after tracing validator while starting tracing, the filtered
        // featureclasses can be obtained from the TracingContainer by e.g. this.tracingContainer.TracingValidatorFilteredFeatureClasses property.
        ICollection<FeatureClass> TracingValidatorFilteredFeatureClasses { get; set; }  // may be null!

        bool IsStartFeatureSelectionAllowed { get; set; }

        /// <summary>
        /// Has an effect only when start selection is allowed; it lets more than one start feature
        /// be added.
        /// </summary>
        bool IsMultipleStartFeatureSelectionAllowed { get; set; }

        bool IsStopFeatureSelectionAllowed { get; set; }

        bool IsEndFeatureSelectionAllowed { get; set; }

        bool IsMultipleEndFeatureSelectionAllowed { get; set; }

        /// <summary>
        /// Read only; it shows whether enough features have been collected to start a trace.
        /// </summary>
        bool IsTracingConditionFulfilled { get; }

        NetworkSearchTemplate.TraceDirection TraceDirection { get; set; }
        
        /// <summary>
        /// When false, TraceDirection has no effect.
        /// </summary>
        bool SupportsDirections { get; set; }

        ICollection<NetworkSearchCondition> StopConditions { get; set; }

        void AddStartFeature(Feature feature);

        /// <summary>
        /// The Add methods are expected to call OnDataChanged so that listeners can refresh.
        /// </summary>
        void AddStartFeatures(ICollection<Feature> features);

        void AddStopFeature(Feature feature);

        void AddStopFeatures(ICollection<Feature> features);

        void AddEndFeature(Feature feature);

        void AddEndFeatures(ICollection<Feature> features);

        /// <summary>
        /// Removes the feature from whichever list it is in, whether start, stop or end.
        /// </summary>
        void RemoveFeature(Feature feature);

        event EventHandler<EventArgs> DataChanged;

        /// <summary>
        /// Raises DataChanged.
        /// </summary>
        void OnDataChanged();
    }
}
