using System;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Workflows;
using JetBrains.Annotations;
using AD = Autodesk.Map.IM;
using Doc = Autodesk.Map.IM.Data.Doc;

namespace Autodesk.Map.IM.Modules.WasteWater.Workflows
{
	/// <summary>
	/// Base class for all advanced workflows.
	/// If you want to implement an advanced workflow then derive from this class
	/// </summary>
	internal abstract class AdvancedWasteWaterWorkflow : IAdvancedWorkflow, IDisposable
	{
		/// <summary>
		/// Set once in the constructor and never null afterwards, so every property that goes
		/// through WorkflowSupport can rely on it.
		/// </summary>
		private readonly WorkflowSupport workflowSupport;

		#region IAdvancedWorkflow Members

		/// <summary>
		/// Returns the Application object
		/// </summary>
		[NotNull]
		protected AD.Forms.Application Application
		{
			get { return WorkflowSupport.Application; }
		}

		/// <summary>
		/// Gets the <see cref="Document"/>.
		/// </summary>
		[NotNull]
		protected Document Document
		{
			get { return WorkflowSupport.Document; }
		}

		/// <summary>
		/// Null when the connection has no topology registered under "WW"; the cast throws if that
		/// entry is some other topology type.
		/// </summary>
		[CanBeNull]
		protected Doc.Topologies.LogicalTopology WastewaterTopology
		{
			get
			{
				// Looked up on every call rather than cached, so a reloaded connection is picked
				// up without resetting anything here.
				return (Doc.Topologies.LogicalTopology)Document.Connection.Topologies["WW"];
			}
		}

		public bool IsParentWorkflow { get; set; }

		/// <summary>
		/// Specifies if the workflow changes the data (selection of a feature is an edit)
		/// normally should return true
		/// </summary>
		public abstract bool IsEditingWorkflow { get; }

		/// <summary>
		/// Specifies if the workflow is executed in the main GUI thread
		/// false: main GUI thread (any GUI interactions is possible (e. g. locate a point))
		/// true: separate thread (no GUI interactions possible (e. g. pops up a message box))
		/// </summary>
		public abstract bool ExecuteInGuiThread { get; }

		/// <summary>
		/// Name of the workflow
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// Specifies if the workflow suspends the map regeneration
		/// if true the map will not be regenerated until the workflow is finished
		/// </summary>
		public abstract bool SuspendMapRegeneration { get; }

		/// <summary>
		/// Specifies if the workflow can be canceled while executing
		/// </summary>
		public abstract bool AllowCancel { get; }

		/// <summary>
		/// Specifies if the workflow processes opens a transaction and lock for the data
		/// before ExecuteWorkflow is called
		/// </summary>
		public abstract bool OpenTransactionForExecuteWorkflow { get; }

		/// <summary>
		/// Specifies if the progress bar is shown over the workflow control
		/// </summary>
		public abstract bool ShowProgressBarOverWorkflowControl { get; }

		#endregion

		/// <summary>
		/// Creates a new instance
		/// </summary>
		/// <permission cref="System.Security.PermissionSet">Public access</permission>
		protected AdvancedWasteWaterWorkflow([NotNull] WorkflowSupport workflowSupport)
		{
			// Checked here so a missing support object fails at construction instead of later
			// inside Application or Document.
			if (workflowSupport == null)
			{
				throw new ArgumentNullException("workflowSupport");
			}

			this.workflowSupport = workflowSupport;
		}

		/// <summary>
		/// Executes the main part of the workflow.
		/// </summary>
		/// <param name="featureUpdateCache">The <see cref="FeatureUpdateCache"/>  used for storing changed
		/// features and updating only them in the map at the end</param>
		/// <param name="statusDisplay">The <see cref="IStatusDisplay"/> used for displaying the current state and allow canceling</param>
		/// <permission cref="System.Security.PermissionSet">Public access</permission>
		public abstract void ExecuteWorkflow(FeatureUpdateCache featureUpdateCache, IStatusDisplay statusDisplay);

		/// <summary>
		/// Gets the workflow support.
		/// </summary>
		[NotNull]
		public WorkflowSupport WorkflowSupport
		{
			get { return workflowSupport; }
		}

		/// <summary>
		/// Contains code, which should executed before the workflow was closed (e.g. resume database queues on return).
		/// This method is invoked within the UI-Thread, so avoid calculation-heavy code in it.
		/// </summary>
		/// <remarks>
		/// <note type="inheritinfo">Subclasses should override this method if they want to perform some operations before the workflow is closed.</note>
		/// </remarks>
		/// <permission cref="System.Security.PermissionSet">Public access</permission>
		public virtual void PreWorkflow()
		{
			// The base implementation has nothing to prepare, so it reports success at once; an
			// override that skips this event leaves the framework waiting for the pre step to
			// finish.
			OnPreWorkflowFinished(WorkflowResult.Succeeded);
		}

		/// <summary>
		/// Contains code, which should executed after the workflow was closed (e.g. process queued inserts or updates).
		/// </summary>
		/// <remarks>
		/// <note type="inheritinfo">Subclasses should override this method if they want to perform some operations after the workflow is closed.</note>
		/// </remarks>
		/// <permission cref="System.Security.PermissionSet">Public access</permission>
		public virtual void PostWorkflow(WorkflowResult mainWorkflowResult)
		{
			// An override must still raise this event, because sub workflows wait for it before
			// they start.
			OnPostWorkflowFinished();
		}

		/// <summary>
		/// Should be overridden if you want to handle exceptions in your workflow yourself.
		/// Normally IM exceptions are handled automatically by the workflow and Task framework
		/// </summary>
		/// <param name="ex">the exception that has been raised while the main workflow was executed.</param>
		/// <returns>true, if the exception was handled here, false if the framework should handle it</returns>
		public virtual bool HandleException(System.Exception ex)
		{
			// Returning false hands the exception on to the framework, which is the default for
			// all derived workflows.
			return false; // not handled / exception should be handled by framework
		}

		/// <summary>
		/// Informs about the result state of the initializeing workflow state
		/// </summary>
		public event EventHandler<WorkflowEventArgs> PreWorkflowFinished;

		/// <summary>
		/// Fires the <see cref="PreWorkflowFinished"/> event.
		/// </summary>
		/// <param name="result">Workflow execution result state</param>
		protected virtual void OnPreWorkflowFinished(WorkflowResult result)
		{
			// The short overload always asks for the workflow panel to be hidden.
			OnPreWorkflowFinished(result, true);
		}

		/// <summary>
		/// Fires the <see cref="PreWorkflowFinished"/> event.
		/// </summary>
		/// <param name="result">Workflow execution result state</param>
		/// <param name="hideWorkflowPanel">true if the WorkflowPanel should be hidden</param>
		protected virtual void OnPreWorkflowFinished(WorkflowResult result, bool hideWorkflowPanel)
		{
			// Without subscribers nothing is raised; the handler is read twice, so a handler
			// removed on another thread between the check and the call can still cause a null
			// reference.
			if (PreWorkflowFinished != null)
			{
				PreWorkflowFinished(this, new WorkflowEventArgs(result, hideWorkflowPanel));
			}
		}

		/// <summary>
		/// Informs about the result state of the main workflow
		/// </summary>
		public event EventHandler<WorkflowEventArgs> WorkflowFinished;

		/// <summary>
		/// Fires the <see cref="WorkflowFinished"/> event.
		/// </summary>
		/// <param name="result">Workflow execution result state</param>
		protected virtual void OnWorkflowFinished(WorkflowResult result)
		{
			// This overload builds the event args without a hide flag, so the panel behaviour is
			// left to the default of WorkflowEventArgs.
			if (WorkflowFinished != null)
			{
				WorkflowFinished(this, new WorkflowEventArgs(result));
			}
		}

		/// <summary>
		/// Fires the <see cref="WorkflowFinished"/> event.
		/// </summary>
		/// <param name="result">Workflow execution result state</param>
		/// <param name="hideWorkflowPanel">true if the WorkflowPanel should be hidden</param>
		protected virtual void OnWorkflowFinished(WorkflowResult result, bool hideWorkflowPanel)
		{
			if (WorkflowFinished != null)
			{
				WorkflowFinished(this, new WorkflowEventArgs(result, hideWorkflowPanel));
			}
		}

		/// <summary>
		/// Informs that the workflow is finished so that sub workflows can start execution
		/// </summary>
		public event EventHandler<EventArgs> PostWorkflowFinished;

		/// <summary>
		/// Fires the <see cref="PostWorkflowFinished"/> event.
		/// </summary>
		protected virtual void OnPostWorkflowFinished()
		{
			if (PostWorkflowFinished != null)
			{
				PostWorkflowFinished(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Standard dispose pattern: derived classes release their resources by overriding
		/// Dispose(bool), and finalization is suppressed once that has run.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Empty in the base class; overrides should call it when they take it over.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
