using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Doc.Topologies;

using Autodesk.Map.IM.Workflows.Forms;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

namespace Autodesk.Map.IM.Workflows
{
    using Exception = System.Exception;
	/// <summary>
	/// This interface describes a workflow with pre-, main and post-execution steps
	/// to support more advanced workflow features.
	/// </summary>
	public interface IAdvancedWorkflow : IDisposable
	{
		/// <summary>
		/// Gets the name of the workflow
		/// </summary>
		[NotNull]
		string Name { get; }

		/// <summary>
		/// Marks this workflow as a parent of other workflows. Implementations expose it as a plain
		/// read-write value.
		/// </summary>
		bool IsParentWorkflow { get; set; }
		/// <summary>
		/// Gets a value indicating whether it is allowed to cancel a running workflow
		/// </summary>
		bool AllowCancel { get; }

		/// <summary>
		/// Gets a value indicating whether the <see cref="ExecuteWorkflow"/> method should
		/// be executed in the GUI thread.
		/// </summary>
		/// <remarks>
		/// This method should only be set to <code>true</code>, if the execution time is very short and/or the execution of the workflow
		/// requires GUI communication which can't be done over <code>WorkflowSupport.InvokeRequired</code>.
		/// <para>
		/// It's <b>highly recommended</b>, to let <see cref="ExecuteWorkflow"/> run in a non GUI thread and communicate
		/// with the GUI about <code>WorkflowSupport.InvokeRequired</code>.</para>
		/// </remarks>
		bool ExecuteInGuiThread { get; }

		/// <summary>
		/// Gets a value indicating whether a new database transaction should be created around the execution of the workflow
		/// </summary>
		/// <remarks>
		/// The transaction get always committed after the execution happened. If an exception happened during execution, this gets handled.
		/// If you need to abort the transaction, just call <see cref="Transaction.Abort"/> on <see cref="IAdvancedWorkflow.WorkflowSupport"/>.<see cref="Autodesk.Map.IM.Forms.Document.Transaction">Document.Transaction</see>.
		/// </remarks>
		bool IsEditingWorkflow { get; }

		/// <summary>
		/// Gets a value indicating whether a new database transaction should be created around the execution of the workflow
		/// </summary>
		/// <remarks>
		/// The transaction get always committed after the execution happened. If an exception happened during execution, this gets handled.
		/// If you need to abort the transaction, just call <see cref="Transaction.Abort" /> on <see cref="IAdvancedWorkflow.WorkflowSupport" />.<see cref="Autodesk.Map.IM.Forms.Document.Transaction">Document.Transaction</see>.
		/// </remarks>
		bool OpenTransactionForExecuteWorkflow { get; }

		/// <summary>
		/// gets a value indicating whether a progress bar should be displayed over the workflow control
		/// </summary>
		/// <remarks>
		/// If <c>true</c>, the progress bar is displayed over the workflow, if no progress bar is displayed over the workflow, the behaviour is similar to <c>false</c>.
		/// If a <see cref="WorkflowContainerViewSpecialDecorator"/> is in the container, this progress bar will be displayed too. Nevertheless the progress bar is only
		/// displayed over the workflow once.
		/// </remarks>
		bool ShowProgressBarOverWorkflowControl { get; }

		/// <summary>
		/// Gets a value indicating whether operational re-renders should be turned off during the workflow (only for desktop)
		/// </summary>
		bool SuspendMapRegeneration { get; }

		/// <summary>
		/// Gets the workflow support
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly", Justification = "Getter for compendium reasons and perspective")]
		[NotNull]
		WorkflowSupport WorkflowSupport { get; }

		/// <summary>
		/// Runs the pre-workflow logic
		/// </summary>
		/// <remarks>
		/// During this method it is useful to tell the user what will happen next. Perform
		/// also all validations - this will be the only call for the user to change user
		/// interaction)
		/// </remarks>
		void PreWorkflow();

		/// <summary>
		/// Runs the main workflow logic
		/// </summary>
		void ExecuteWorkflow([NotNull] FeatureUpdateCache featureUpdateCache, [NotNull] IStatusDisplay statusDisplay);

		/// <summary>
		/// Runs the post workflow logic
		/// </summary>
		/// <remarks>
		/// If alloweds, let the user change something. This method is run only when the
		/// main step has executed successfully.
		/// </remarks>
		void PostWorkflow(WorkflowResult mainWorkflowResult);

		/// <summary>
		/// Handle exceptions which occurs during the execution of the workflow
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "No external interface")]
		bool HandleException([NotNull] Exception ex);

		/// <summary>
		/// Raised when the pre-workflow step ends. WorkflowEventArgs carries the result and whether
		/// to hide the workflow panel.
		/// </summary>
		event EventHandler<WorkflowEventArgs> PreWorkflowFinished;

		/// <summary>
		/// This event is fired after the execution of <see cref="ExecuteWorkflow"/> has ended.
		/// <para />
		/// If this event fires after the execution of a <see cref="ISelectionWorkflow" /> the featureLocator may be in an inconsistent state (selected feature might not work anymore). Call <see cref="ISelectionWorkflow.Reset" /> to clear the featureLocator.
		/// </summary>
		event EventHandler<WorkflowEventArgs> WorkflowFinished;

		/// <summary>
		/// This event is fired when the postworkflow is finished
		/// </summary>
		event EventHandler<EventArgs> PostWorkflowFinished;
	}
}
