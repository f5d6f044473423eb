using System;

using Autodesk.Map.IM.Workflows;

namespace Autodesk.Map.IM.Schematics.UI
{
/// <summary>
/// Base class of all schematic workflow types
/// </summary>
abstract class AdvancedSchematicsWorkflow : IAdvancedWorkflow
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AdvancedSchematicsWorkflow"/> class.
    /// </summary>
    /// <param name="workflowSupport">The workflow support.</param>
    internal AdvancedSchematicsWorkflow(WorkflowSupport workflowSupport)
    {
        // The support object is the only source of Application and Document, so a null one is
        // rejected here rather than failing later on first property access.
        if (workflowSupport == null)
        {
            throw new ArgumentNullException("workflowSupport");
        }

        this.workflowSupport = workflowSupport;
    }

    /// <summary>
    /// Gets the application.
    /// </summary>
    /// <value>The application.</value>
    protected Autodesk.Map.IM.Forms.Application Application
    {
        get { return WorkflowSupport.Application; }
    }

    /// <summary>
    /// Gets the document.
    /// </summary>
    /// <value>The document.</value>
    protected Autodesk.Map.IM.Forms.Document Document
    {
        get { return WorkflowSupport.Document; }
    }

    /// <summary>
    /// Allows to cancel the execution of a workflow or not
    /// </summary>
    public abstract Boolean AllowCancel { get; }

    public abstract Boolean ExecuteInGuiThread { get; }

    public abstract Boolean IsEditingWorkflow { get; }

    /// <summary>
    /// Gets a value indicating whether the workflow is the parent of a sequence.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if it is the parent; otherwise, <c>false</c>.
    /// </value>
    public Boolean IsParentWorkflow { get; set; }

    public abstract String Name { get; }

    public WorkflowSupport WorkflowSupport
    {
        get { return workflowSupport; }
    }

    public abstract Boolean OpenTransactionForExecuteWorkflow { get; }

    public abstract Boolean ShowProgressBarOverWorkflowControl { get; }

    public abstract Boolean SuspendMapRegeneration { get; }

    /// <summary>
    /// By default there is nothing to prepare, so PreWorkflowFinished is raised at once with OK;
    /// overrides that show UI must raise it themselves once the user is done.
    /// </summary>
    public virtual void PreWorkflow()
    {
        OnPreWorkflowFinished(WorkflowResult.Succeeded);
    }

    /// <summary>
    /// Overrides must still raise PostWorkflowFinished at some point, or the sequence waiting on it
    /// never continues.
    /// </summary>
    public virtual void PostWorkflow(WorkflowResult mainWorkflowResult)
    {
        OnPostWorkflowFinished();
    }

    public abstract void ExecuteWorkflow(FeatureUpdateCache featureUpdateCache, Autodesk.Map.IM.Data.Util.IStatusDisplay statusDisplay);


    public event EventHandler<WorkflowEventArgs> PreWorkflowFinished;

    /// <summary>
    /// Raises the <see cref="PreWorkflowFinished" /> event
    /// </summary>
    /// <param name="result">including the workflow result code.</param>
    protected virtual void OnPreWorkflowFinished(WorkflowResult result)
    {
        OnPreWorkflowFinished(result,true);
    }

    /// <summary>
    /// Raises the <see cref="PreWorkflowFinished" /> event
    /// </summary>
    /// <param name="result">including the workflow result code.</param>
    /// <param name="hideWorkflowPanel">whether to hide the workflow panel, or not</param>
    protected virtual void OnPreWorkflowFinished(WorkflowResult result, Boolean hideWorkflowPanel)
    {
        if (PreWorkflowFinished != null)
        {
            PreWorkflowFinished(this, new WorkflowEventArgs(result, hideWorkflowPanel));
        }
    }


    public event EventHandler<WorkflowEventArgs> WorkflowFinished;

    /// <summary>
    /// Raises the <see cref="WorkflowFinished" /> event
    /// </summary>
    /// <param name="result">including the workflow result code.</param>
    protected virtual void OnWorkflowFinished(WorkflowResult result)
    {
        if (WorkflowFinished != null)
        {
            WorkflowFinished(this, new WorkflowEventArgs(result));
        }
    }

    /// <summary>
    /// Raises the <see cref="WorkflowFinished" /> event
    /// </summary>
    /// <param name="result">including the workflow result code.</param>
    /// <param name="hideWorkflowPanel">whether to hide the workflow panel, or not</param>
    protected virtual void OnWorkflowFinished(WorkflowResult result, Boolean hideWorkflowPanel)
    {
        if (WorkflowFinished != null)
        {
            WorkflowFinished(this, new WorkflowEventArgs(result, hideWorkflowPanel));
        }
    }


    public event EventHandler<EventArgs> PostWorkflowFinished;

    protected virtual void OnPostWorkflowFinished()
    {
        if (PostWorkflowFinished != null)
        {
            PostWorkflowFinished(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Returning false leaves the exception unhandled by this workflow.
    /// </summary>
    public virtual Boolean HandleException(System.Exception ex)
    {
        return false;
    }


    /// <summary>
    /// Nothing is released here; only finalization is suppressed.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

    private readonly WorkflowSupport workflowSupport;
}
}
