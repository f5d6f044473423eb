namespace Autodesk.Map.IM.Plot.Data {
	/// <summary>
	/// Contains plot base specific settings.
	/// </summary>
	public interface IPlotBaseSpecificSettings {
		/// <summary>
		/// Gets the associated plot settings object.
		/// </summary>
		IPlotSettings PlotSettings { get; }

		/// <summary>
		/// Gets the associated plot base.
		/// </summary>
		IPlotBase PlotBase { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the described plotbase is in use.
		/// </summary>
		bool InUse { get; set; }
	}
}
