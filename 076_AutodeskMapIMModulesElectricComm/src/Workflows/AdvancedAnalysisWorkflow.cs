using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms.Builder;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows;
    using Topology = Autodesk.Map.IM.Data.Doc.Topologies.Topology;
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
/// <summary>
/// Base class for Advanced Analysis workflows. In this type of workflow
/// the structural network will be used as well a the electric network.
/// </summary>
public abstract class AdvancedAnalysisWorkflow : NetworkTraceContainerBuilder
    {
    #region Private Fields

    /// <summary>
    /// Assigned once in the constructor and used by the event handlers for the whole life of the
    /// workflow.
    /// </summary>
    private readonly TracingContainerData tracingContainerData;

    /// <summary>
    /// Cached on first access through the property; do not read this field directly, it stays null
    /// until then.
    /// </summary>
    private TracingFeatureSelectionData tracingFeatureSelectionData;

    private IFeatureItemFetcher featureItemFetcher;

    private IElectricHelper electricHelper;

    private CommonTopologySearchTemplatesFactory searchTemplatesFactory;

    #endregion Private Fields

    #region Construction

    /// <summary>
    /// Creates a new instance of the  <see cref="AdvancedAnalysisWorkflow"/> class.
    /// </summary>
    /// <param name="workflowSupport"></param>
    /// <param name="topology"></param>
    /// <param name="displayResultInFeatureExplorer"></param>
    /// <param name="stopConditionEditorVisible"></param>
    /// <param name="tracingSettingsData"></param>
    protected AdvancedAnalysisWorkflow(WorkflowSupport workflowSupport, Topology topology, bool displayResultInFeatureExplorer, bool stopConditionEditorVisible, TracingSettingsData tracingSettingsData)
        : base(workflowSupport, topology, displayResultInFeatureExplorer, stopConditionEditorVisible, tracingSettingsData)
        {
        // The cast fails with an InvalidCastException if the controller holds a different data
        // type, so the null check below only covers a missing object.
        tracingContainerData = (TracingContainerData)AbstractTracingController.TracingContainerData;
        if (tracingContainerData == null)
            {
            throw new InvalidOperationException("The TracingContainerData object cannot be null in the RegisterToEvents() method!");
            }

        // The order matters: controls are removed and added before events are hooked, and defaults
        // are set last so the PropertyChanged handler is already listening when the template and
        // direction are assigned.
        RemoveControlsFromTracingContainer();

        AddControlsToWorkflowContainer();

        RegisterToEvents();

        // This calls the abstract NetworkSearchTemplate from the base constructor, so a derived
        // override runs before the derived constructor body and must not depend on fields that
        // body sets.
        SetDefaultValuesToDataObject();
        }

    #endregion Construction

    #region Public Methods

    /// <summary>
    /// Sets the start feature for the backtrace.
    /// </summary>
    /// <param name="feature"></param>
    public void SetStartFeature(Feature feature)
        {
        // The property getter throws rather than returning null, so this check never skips the
        // assignment; a missing selection control surfaces as an InvalidOperationException.
        if (TracingFeatureSelectionData != null)
            {
            // A single feature is wrapped in a new list, which replaces any earlier start features
            // instead of adding to them.
            TracingFeatureSelectionData.StartFeatures = new List<Feature> { feature };
            }
        }

    /// <summary>
    /// Sets the start features for the backtrace.
    /// </summary>
    /// <param name="features"></param>
    public void SetStartFeatures(IList<Feature> features)
        {
        if (TracingFeatureSelectionData != null)
            {
            // The caller's list is stored as given, so later changes the caller makes to it show
            // up in the selection data.
            TracingFeatureSelectionData.StartFeatures = features;
            }
        }

    /// <summary>
    /// Filter for the tracing result  for the advanced tracing workflows.
    /// This method gets called after the network tracing has completed.
    /// </summary>
    /// <param name="features"></param>
    /// <returns></returns>
    protected virtual IList<Feature> FilterTracingResult(IList<Feature> features)
        {
        // The default keeps every feature; overrides may return a new list or the same one, and
        // the result replaces what the tracer reports.
        return features;
        }

    /// <summary>
    /// Gets the devices from the given collection, with bound conductors removed.
    /// </summary>
    /// <param name="features"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    protected ICollection<Feature> GetDevices(ICollection<Feature> features, IResultFilter filter)
        {
        // Conductors are dropped first, then each remaining feature must still pass the filter.
        return GetDevicesAndConductors(features, filter, true);
        }

    /// <summary>
    /// Gets the given features, with bound conductors removed.
    /// </summary>
    /// <param name="features"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    protected ICollection<Feature> GetFeatures(ICollection<Feature> features, IResultFilter filter)
        {
        // Conductors are kept here and go through the filter like any other feature.
        return GetDevicesAndConductors(features, filter, false);
        }

    #endregion Public Methods

    #region Protected Properties

    /// <summary>
    /// Gets the logical topology used for this tracing.
    /// </summary>
    protected abstract LogicalTopology LogicalTopology
        {
        get;
        }

    /// <summary>
    /// Gets the network search template used for this tracing.
    /// </summary>
    protected abstract NetworkSearchTemplate NetworkSearchTemplate
        {
        get;
        }

    /// <summary>
    /// Gets the TracingContainerData instance owned by this class.
    /// </summary>
    protected TracingContainerData TracingContainerData
        {
        get { return tracingContainerData; }
        }

    /// <summary>
    /// Gets the TracingFeatureSelectionData instance.
    /// The object is lazily fetched from a control which is owned by the AbstractTracingController base
    /// class. That is why it cannot be retrieved in the constructor and cached for future use.
    /// </summary>
    protected TracingFeatureSelectionData TracingFeatureSelectionData
        {
        get
            {
            if (tracingFeatureSelectionData == null)
                {
                // The lookup happens on first use and not in the constructor, because the control
                // is owned by the base controller and may not be there yet.
                tracingFeatureSelectionData = (TracingFeatureSelectionData)AbstractTracingController.GetControl("TRACING_FEATURE_SELECTION").Data;

                // A null result is not cached; the next access tries the lookup again before
                // throwing.
                if (tracingFeatureSelectionData == null)
                    {
                    throw new InvalidOperationException("The TracingFeatureSelectionData object is not found in the collection of data objects in the AbstractTracingController.");
                    }
                }

            return tracingFeatureSelectionData;
            }
        }

    /// <summary>
    /// Gets the electric network used for this tracing.	
    /// </summary>
    protected LogicalTopology ElectricTopology
        {
        get
            {
            // The cast throws if the helper's topology is not a LogicalTopology.
            return (LogicalTopology)ElectricHelper.ElectricalTopology;
            }
        }

    /// <summary>
    /// Gets the structural network for this tracing.	
    /// </summary>
    protected LogicalTopology StructuralTopology
        {
        get
            {
            return (LogicalTopology)ElectricHelper.StructureTopology;
            }
        }

    /// <summary>
    /// Gets the tracing direction to use for the trace of the top trace network.
    /// By default, the value is from valve to hydrant.
    /// </summary>
    protected virtual NetworkSearchTemplate.TraceDirection TraceDirection
        {
        get
            {
            // This is only a default and is not read by SetDefaultValuesToDataObject, which takes
            // the direction from the selected template.
            return NetworkSearchTemplate.TraceDirection.Forward;
            }
        }

    #endregion Protected Properties

    #region Properties

    /// <summary>
    /// Gets the IFeatureItemFetcher instance for electric features.
    /// </summary>
    [NotNull]
    public IFeatureItemFetcher FeatureItemFetcher
        {
        get
            {
            if (featureItemFetcher == null)
                {
                // Created once per workflow instance from the document connection and reused
                // afterwards.
                featureItemFetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(base.Document.Connection, "ElectricFeatureFetcher", true);
                }
            return featureItemFetcher;
            }
        }

    /// <summary>
    /// Gets the IElectricHelper instance.
    /// </summary>
    [NotNull]
    public IElectricHelper ElectricHelper
        {
        get
            {
            if (electricHelper == null)
                {
                // Resolved on first access, because the document connection comes from the base
                // class and is not used by the constructor.
                electricHelper = Common.ElectricHelper.GetInstance(base.Document.Connection);
                }

            return electricHelper;
            }
        }

    /// <summary>
    /// Gets the CommonTopologySearchTemplatesFactory.
    /// </summary>
    [NotNull]
    public CommonTopologySearchTemplatesFactory TopologySearchTemplatesFactory
        {
        get
            {
            if (searchTemplatesFactory == null)
                {
                // Unlike the factory lookup in AdvancedElectricWorkflow, this call passes no third
                // argument.
                searchTemplatesFactory = CommonTopologySearchTemplatesFactory.GetInstance(base.Document.Connection, "TopologySearchTemplateFactory");
                }
            return searchTemplatesFactory;
            }
        }

    #endregion Properties

    #region Protected Subroutines

    /// <summary>
    /// Removes the unneccessary controls from the tracing container.
    /// </summary>
    protected virtual void RemoveControlsFromTracingContainer()
        {
        // The template picker is removed because the template is fixed by the
        // NetworkSearchTemplate property.
        AbstractTracingController.RemoveControl("TRACING_TEMPLATE_SELECTION");
        }

    /// <summary>
    /// Adds additional controls to the workflow container.
    /// </summary>
    protected virtual void AddControlsToWorkflowContainer()
        {
        }

    /// <summary>
    /// Sets the default values in the internal TracingContainerData instance.
    /// </summary>
    protected virtual void SetDefaultValuesToDataObject()
        {
        // The template must be set before the direction, because the direction is read back from
        // the template that was just selected.
        TracingContainerData.SelectedNetworkSearchTemplate = NetworkSearchTemplate;
        TracingContainerData.TraceDirection = TracingContainerData.SelectedNetworkSearchTemplate.Direction;
        }

    /// <summary>
    /// Registers to all the necessary events in the TracingContainerData
    /// and the AbstractTracingController.
    /// </summary>
    protected virtual void RegisterToEvents()
        {
        // The field is used directly because this runs from the base constructor; it was already
        // checked for null there.
        tracingContainerData.PropertyChanged += TracingContainerData_PropertyChanged;
        // The tracer calls this handler after tracing finishes, and whatever list it returns
        // becomes the result.
        AbstractTracingController.TopologyTracer.OnTracingResultFeatureChanged += TopologyTracer_OnTracingResultFeatureChanged;
        }

    /// <summary>
    /// Event handler for the PropertyChanged event of the TracingContainerData class.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected virtual void TracingContainerData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        if (e.PropertyName == "StartFeatures")
            {
            // Stop features can only be picked once at least one start feature is present.
            TracingContainerData.IsStopFeatureSelectionAllowed = TracingContainerData.StartFeatures.Count > 0;

            if (TracingContainerData.StartFeatures.Count > 0)
                {
                // Only the first start feature is checked for being a stop feature.
                ElectricFeature eFeature = FeatureItemFetcher.GetFeatureItem<ElectricFeature>(TracingContainerData.StartFeatures[0]);

                if (eFeature != null && eFeature.IsStopFeature)
                    {
                    // Clearing StartFeatures raises PropertyChanged again, which re-enters this
                    // handler; this relies on StartFeatures.Count being safe to read after a null
                    // assignment.
                    TracingContainerData.StartFeatures = null;
                    WorkflowSupport.ShowMessageBox(Properties.Resources.StartFeatureIsStopCondition, MessageBoxIcon.Information);
                    }
                }
            }
        }

    #endregion Protected Subroutines

    #region Private Subroutines

    /// <summary>
    /// Event handler which filters the tracing result.
    /// </summary>
    private IList<Feature> TopologyTracer_OnTracingResultFeatureChanged(object source, ICollection<Feature> features)
        {
        // The incoming list is reused when it already is an IList, so a filter that changes its
        // argument in place changes the tracer's collection.
        var newFeatures = features as IList<Feature>;

        if (newFeatures == null)
            {
            newFeatures = new List<Feature>(features);
            }
        return FilterTracingResult(newFeatures);
        }

    private ICollection<Feature> GetDevicesAndConductors(ICollection<Feature> features, IResultFilter filter, bool removeConductors)
        {
        // The capacity is an upper bound; the list may end up shorter after conductors and
        // filtered features are dropped.
        var returnCollection = new List<Feature>(features.Count);

        var conductorFc = Conductor.GetGeometryFeatureClass(base.Document.Connection);

        foreach (var feature in features)
            {
            // Conductors are matched by feature class name against the geometry feature class of
            // the current connection.
            if (removeConductors && conductorFc.Equals(feature.FeatureClass.Name))
                {
                continue;
                }
            // The filter must not be null; it is called for every feature that is kept after
            // conductor removal.
            if (filter.Filter(feature))
                {
                returnCollection.Add(feature);
                }
            }

        return returnCollection;
        }

    #endregion Private Subroutines

    #region Public Interfaces

    /// <summary>
    /// Interface used to filter candidate features from the tracing result for the advanced tracing workflows.
    /// </summary>
    public interface IResultFilter
        {
        /// <summary>
        /// Method which encapsulates the feature filtering logic.
        /// </summary>
        /// <param name="currentFeature"></param>
        /// <returns></returns>
        bool Filter(Feature currentFeature);
        }

    #endregion Public Interfaces
    }
