namespace Autodesk.Map.IM.Workflows {
	/// <summary>
	/// A workflow class that can be started directly through Run.
	/// </summary>
	public interface IRunnableWorkflowClass:IWorkflowClass
	{
		/// <summary>
		/// Used to specify if the workflow Container has to be showed in the main tabpage or near the selected feature.
		/// </summary>
		bool IsEnabledForAlternativeLocation { get; }
		
		void Run();
	}
}
