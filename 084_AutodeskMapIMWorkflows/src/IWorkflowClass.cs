namespace Autodesk.Map.IM.Workflows {
	/// <summary>
	/// Base for workflow classes; the WorkflowSupport is assigned from outside.
	/// </summary>
	public interface IWorkflowClass
	{
		/// <summary>
		/// Gets and sets the WorkflowSupport.
		/// </summary>
		WorkflowSupport WorkflowSupport { get; set; }
	}
}
