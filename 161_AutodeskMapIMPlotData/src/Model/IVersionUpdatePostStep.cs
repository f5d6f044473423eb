namespace Autodesk.Map.IM.Plot.Data.Model {
	/// <summary>
	/// Describes a post step for adding custom attributes.
	/// </summary>
	public interface IVersionUpdatePostStep {
		/// <summary>
		/// Runs the post init.
		/// </summary>
		void RunPostInit();
	}
}
