namespace Autodesk.Map.IM.Plot.Data {
	using System.Collections.Generic;

	/// <summary>
	/// <para>Contains last recently used plot display models. </para>
	/// </summary>
	public interface IPlotLastUsedPlotDisplayModels {
		/// <summary>
		/// Returns list of resource ids and display model names sorted from last to first added stack pattern.
		/// </summary>
		/// <returns>List of display model resource ids and display model names</returns>
		IEnumerable<KeyValuePair<string, string>> GetLastUsedDisplayModels();

		/// <summary>
		/// Adds display model to end of sorted stack, if it is already present, it is moved to the end.
		/// </summary>
		/// <param name="dmResourceId">Resource ID of display model in repository</param>
		/// <param name="dmName">Resource Name of display model</param>
		void PushDisplayModel(string dmResourceId, string dmName);

		/// <summary>
		/// Adds multiple presorted display models to the stack.
		/// </summary>
		/// <param name="toBeAdded">List of display models to add in correct order.</param>
		void PushDisplayModels(IEnumerable<KeyValuePair<string, string>> toBeAdded);

		/// <summary>
		/// Removes the specified Display Model from the stack.
		/// </summary>
		/// <param name="dmResourceId">Resource ID of display model to remove</param>
		void RemoveDisplayModel(string dmResourceId);
	}
}
