using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Topology;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Forms.Builder;
using JetBrains.Annotations;
using log4net;
using log4net.Core;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows;
    using Exception = System.Exception;
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

/// <summary>
/// This class defines the base class for all the advanced workflows.
/// </summary>
public abstract class AdvancedElectricWorkflow : IAdvancedWorkflow, IDisposable
    {
    #region Private Fields

    private IFeatureItemFetcher featureItemFetcher;

    private CommonTopologySearchTemplatesFactory searchTemplatesFactory;

    /// <summary>
    /// This is set only when this workflow suspended the updater itself; disposing it ends the
    /// suspension.
    /// </summary>
    private StateController<bool> topologyUpdaterSuspendedController;

    #endregion Private Fields

    #region Construction

    /// <summary>
    /// Initializes a new instance of the AdvancedWorkflow class.
    /// </summary>
    protected AdvancedElectricWorkflow([JetBrains.Annotations.NotNull] WorkflowSupport workflowSupport)
        {
        // Checked here so WorkflowSupport is never null, because Document and Application read
        // through it without a check.
        if (workflowSupport == null)
            throw new ArgumentNullException("workflowSupport");

        WorkflowSupport = workflowSupport;
        }

    #endregion Construction

    #region Properties

    /// <summary>
    /// True if this an parent workflow;
    /// False if this is a child workflow.
    /// </summary>
    public bool IsParentWorkflow { get; set; }

    /// <summary>
    /// Gets the workflow support instance.
    /// </summary>
    public WorkflowSupport WorkflowSupport { get; private set; }

    /// <summary>
    /// Returns whether cancel is allowed or not.
    /// For an advanced workflow, only the containers can deal with cancelling, so this property is always false.
    /// </summary>
    public abstract bool AllowCancel
        {
        get;
        }

    /// <summary>
    /// The workflow executes in the Gui thread by default.
    /// </summary>
    public abstract bool ExecuteInGuiThread
        {
        get;
        }

    /// <summary>
    /// This abstract member must be implemented by all the derived classes.
    /// For example for analysis workflows it must be false  and for editing
    /// workflows it must be true.
    /// </summary>
    public abstract bool IsEditingWorkflow
        {
        get;
        }

    /// <summary>
    /// Gets the name or description of the workflow.
    /// </summary>
    public abstract string Name
        {
        get;
        }

    /// <summary>
    /// Some workflows need to have a transaction open while executing.
    /// If this property returns true, make sure to have following method executed in the pre-workflow:
    /// WorkflowSupport.Application.TransactionManager.Begin()
    /// </summary>
    public abstract bool OpenTransactionForExecuteWorkflow
        {
        get;
        }

    /// <summary>
    /// Some workflows execute an heavy operation while executing the workflow.
    /// In some cases it is nice to see a progress bar while this operation is being executed.
    /// </summary>
    public abstract bool ShowProgressBarOverWorkflowControl
        {
        get;
        }

    /// <summary>
    /// Some workflows need to have the map regeneration suspended while executing the workflow.
    /// This can be needed by some workflows which change a lot of things while executing. For example save elements, save conductors, etc.
    /// </summary>
    public abstract bool SuspendMapRegeneration
        {
        get;
        }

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
                // The fetcher is tied to the document connection and cached for the lifetime of
                // this workflow.
                featureItemFetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(Document.Connection, "ElectricFeatureFetcher", true);
                }
            return featureItemFetcher;
            }
        }

    /// <summary>
    /// Returns the instance of the CommonTopologySearchTemplatesFactory class.
    /// This instance is used to create the queries which are used to get the results for the analysis.
    /// </summary>
    [CanBeNull]
    public CommonTopologySearchTemplatesFactory CommonTopologySearchTemplatesFactory
        {
        get
            {
            if (searchTemplatesFactory == null)
                {
                // Marked CanBeNull: a null result from the lookup stays uncached, so every access
                // calls the lookup again.
                searchTemplatesFactory = CommonTopologySearchTemplatesFactory.GetInstance(Document.Connection, "TopologySearchTemplateFactory", false);
                }

            return searchTemplatesFactory;
            }
        }

    #endregion Properties

    #region Protected Properties

    /// <summary>
    /// Gets the electric network used for this tracing.
    /// </summary>
    protected LogicalTopology ElectricTopology
        {
        get
            {
            // The helper is looked up again on every access instead of being cached as in
            // AdvancedAnalysisWorkflow.
            return (LogicalTopology)ElectricHelper.GetInstance(Document.Connection).ElectricalTopology;
            }
        }

    /// <summary>
    /// Gets the structural network for this tracing.
    /// </summary>
    protected LogicalTopology StructuralTopology
        {
        get
            {
            return (LogicalTopology)ElectricHelper.GetInstance(Document.Connection).StructureTopology;
            }
        }

    #endregion Protected Properties
    #region Public Methods

    /// <summary>
    /// This method is typically executed in the gui thread if ExecuteInGuiThread is set to true;
    ///  otherwise it runs in a background thread.
    /// </summary>
    public virtual void PreWorkflow()
        {
        // The default has no pre-step and reports success right away, so the container can move on
        // to ExecuteWorkflow.
        OnPreWorkflowFinished(WorkflowResult.Succeeded);
        }

    /// <summary>
    /// This method is typically executed in the gui thread if ExecuteInGuiThread is set to true;
    ///  otherwise it runs in a background thread.
    /// </summary>
    public virtual void PostWorkflow(WorkflowResult mainWorkflowResult)
        {
        // The default ignores the main workflow result and only raises PostWorkflowFinished.
        OnPostWorkflowFinished();
        }

    /// <summary>
    /// This method is typically executed in the gui thread if ExecuteInGuiThread is set to true;
    ///  otherwise it runs in a background thread.
    /// </summary>
    public abstract void ExecuteWorkflow(FeatureUpdateCache featureUpdateCache, IStatusDisplay statusDisplay);

    /// <summary>
    /// This method allows working with exceptions thrown during the execution of
    /// the pre and post workflow method.
    /// </summary>
    /// <param name="ex">Exception to handle</param>
    /// <returns>True if the exception was handled; false otherwise.</returns>
    public virtual bool HandleException(Exception ex)
        {
        // Returning false lets the container handle the exception itself.
        return false;
        }

    #endregion Public Methods

    #region Public  Events

    /// <summary>
    /// Raised when the pre-workflow has finished.
    /// After this event, the containers will hide the workflow panel,
    /// except if the container was constructed with the hideWorkflowOnCompletion parameter
    /// to false.
    /// This event can also be used when calling pre and post workflow methods manually from outside.
    /// </summary>
    public event EventHandler<WorkflowEventArgs> PreWorkflowFinished;

    /// <summary>
    /// This method should be called by the the class
    /// implementing the IWorkflow interface after the pre workflow finishes.
    /// This method will hide the workflow panel.
    /// </summary>
    /// <param name="result"></param>
    protected virtual void OnPreWorkflowFinished(WorkflowResult result)
        {
        // This overload always asks for the workflow panel to be hidden.
        OnPreWorkflowFinished(result, true);
        }

    /// <summary>
    /// Raises the <see cref="E:PreWorkflowFinished" /> event.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <param name="hideWorkflowPanel">if set to <c>true</c> the method will call Application.HideWorkflowPanel()</param>
    protected virtual void OnPreWorkflowFinished(WorkflowResult result, bool hideWorkflowPanel)
        {
        // The handler is read twice, so a subscriber removed between the check and the call could
        // cause a NullReferenceException.
        if (PreWorkflowFinished != null)
            {
            PreWorkflowFinished(this, new WorkflowEventArgs(result, hideWorkflowPanel));
            }
        }

    /// <summary>
    /// Raised when the pre and post workflows have finished.
    /// After this event, the containers will hide the workflow panel,
    /// except if the container was constructed with the hideWorkflowOnCompletion parameter
    /// to false.
    /// </summary>
    public event EventHandler<WorkflowEventArgs> WorkflowFinished;

    /// <summary>
    /// This method should be called by the the class
    /// implementing the IWorkflow interface after the pre and post workflows have finished.
    /// </summary>
    /// <param name="result"></param>
    protected virtual void OnWorkflowFinished(WorkflowResult result)
        {
        if (WorkflowFinished != null)
            {
            // This overload leaves the hide-panel flag at the default of WorkflowEventArgs.
            WorkflowFinished(this, new WorkflowEventArgs(result));
            }
        }

    /// <summary>
    /// Raises the <see cref="E:WorkflowFinished" /> event.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <param name="hideWorkflowPanel">
    /// if set to <c>true</c> the method will hide the workflow panel
    /// </param>
    protected virtual void OnWorkflowFinished(WorkflowResult result, bool hideWorkflowPanel)
        {
        if (WorkflowFinished != null)
            {
            WorkflowFinished(this, new WorkflowEventArgs(result, hideWorkflowPanel));
            }
        }

    /// <summary>
    /// Raised when the post-workflow has finished.
    /// After this event, the containers will hide the workflow panel,
    /// except if the container was constructed with the hideWorkflowOnCompletion parameter
    /// to false.
    /// This event can also be used when calling pre and post workflow methods manually from outside.
    /// </summary>
    public event EventHandler<EventArgs> PostWorkflowFinished;

        /// <summary>
        /// This method should be called by the the class
        /// implementing the IWorkflow interface after the post workflow finishes.
        /// This method will hide the workflow panel.
        /// </summary>
    protected virtual void OnPostWorkflowFinished()
        {
        if (PostWorkflowFinished != null)
            {
            PostWorkflowFinished(this, EventArgs.Empty);
            }
        }

    #endregion Public  Events

    #region IDisposable Members

    /// <summary>
    /// Executes tasks defined by the application related to reserving, releasing or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
        {
        Dispose(true);
        // Finalization is suppressed because Dispose(true) has already released what a finalizer
        // would release.
        GC.SuppressFinalize(this);
        }

    #endregion

    #region Protected Members

    /// <summary>
    /// Releases the managed resources used by this object and may optionally release the unmanaged resources.
    /// </summary>
    /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
        {
        // Nothing is released when disposing is false; the controller is managed and is only
        // released from Dispose().
        if (disposing && topologyUpdaterSuspendedController != null)
            {
            topologyUpdaterSuspendedController.Dispose();
            // Set to null so that a second Dispose does not dispose the controller twice.
            topologyUpdaterSuspendedController = null;
            }
        }

    #endregion //Protected Members

    #region Protected Subroutines

    /// <summary>
    /// Suspends the topology updater (executes topology updates in batch mode).
    /// </summary>
    protected void SuspendTopologyUpdater()
        {
        CommonElectricTopologyUpdater topologyUpdater = CommonElectricTopologyUpdater.GetTopologyUpdater(Document.Connection);
        // The updater is skipped when it is already suspended, so this workflow never takes over a
        // suspension that someone else owns.
        if (topologyUpdater != null && !topologyUpdater.suspended.Value)
            {
            // The controller holds the updater in batch mode until Dispose releases it; the field
            // is overwritten with no check if this is called twice.
            topologyUpdaterSuspendedController = topologyUpdater.suspended.GetController(true);
            }
        }

    #endregion //Protected Subroutines

    #region Protected Properties

    /// <summary>
    /// Gets the instance of the Application class created in the default constructor.
    /// </summary>
    protected Application Application
        {
        get { return WorkflowSupport.Application; }
        }

    /// <summary>
    /// Gets the instance of the Document class.
    /// </summary>
    protected Document Document
        {
        get { return WorkflowSupport.Document; }
        }

    #endregion Protected Properties
    }
