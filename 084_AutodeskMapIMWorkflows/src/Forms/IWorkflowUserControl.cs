using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Workflows.Forms
{
	/// <summary>
	/// This is the interface of workflow controls
	/// </summary>
	public interface IWorkflowUserControl
	{
		/// <summary>
		/// Gets the workflow support
		/// </summary>
		WorkflowSupport WorkflowSupport { get; }

		/// <summary>
		/// Gets the application object
		/// </summary>
		Application Application { get; }

		/// <summary>
		/// Gets the document object
		/// </summary>
		Document Document { get; }

		/// <summary>
		/// Gets the WorkflowData object
		/// </summary>
		WorkflowData Data { get; }

		/// <summary>
		/// Gets/Sets the workflow container
		/// </summary>
		IWorkflowContainer WorkflowContainer { get; set; }

		/// <summary>
		/// Gets or sets the name of the application, this control belongs to. That may be used for debugging.
		/// </summary>
		string ApplicationName { get; set; }

		/// <summary>
		/// Gets or sets the tag.
		/// </summary>
		object Tag { get; set; }
	}
}
