namespace Autodesk.Map.IM.Plot.Data {
	using JetBrains.Annotations;

	/// <summary>
	/// Contains display model information.
	/// </summary>
	public interface IPlotDisplayModelInfo {
		/// <summary>
		/// Gets or sets the display model.
		/// </summary>
		[CanBeNull]
		string DisplayModel { get; set; }

		/// <summary>
		/// Gets or sets the display model map.
		/// </summary>
		[CanBeNull]
		string DisplayModelMap { get; set; }
	}
}
