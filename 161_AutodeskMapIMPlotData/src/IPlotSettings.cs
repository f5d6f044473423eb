namespace Autodesk.Map.IM.Plot.Data {
	using JetBrains.Annotations;
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.UnitSupport;

	/// <summary>
	/// Handles access to global settings of the plot-add-in.
	/// </summary>
	public interface IPlotSettings {
		/// <summary>
		/// Gets the connection.
		/// </summary>
		IPlotConnection Connection { get; }

		/// <summary>
		/// Gets the plot initial settings.
		/// </summary>
		IPlotInitialSettings PlotInitialSettings { get; }

		/// <summary>
		/// Gets the theme file to be used by the plotter.
		/// </summary>
		string Theme { get; }

		/// <summary>
		/// Gets the island map settings.
		/// </summary>
		IPlotIslandMapSettings IslandMapSettings { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the warning that plots are saved, but not exported before modifying plot map related properties is shown.
		/// </summary>
		bool DontShowPreviewWarning { get; set; }

		/// <summary>
		/// Gets the specific settings for a plot base object.
		/// </summary>
		/// <param name="plotBase">The plot base to get the specific settings for.</param>
		/// <returns></returns>
		IPlotBaseSpecificSettings GetPlotSpecificSettings(IPlotBase plotBase);

		/// <summary>
		/// Gets the last used plot templates.
		/// </summary>
		IPlotLastUsedPlotTemplates LastUsedPlotTemplates { get; }

		/// <summary>
		/// Gets the last used plot display models.
		/// </summary>
		IPlotLastUsedPlotDisplayModels LastUsedPlotDisplayModels { get; }

		/// <summary>
		/// Gets a value indicating whether the plot is plot to a hidden file, started and than deleted.
		/// </summary>
		bool ImmediatePlotting { get; set; }

		/// <summary>
		/// Indicates whether the plot result should be saved or not.
		/// </summary>
		bool SavePlotByDefault { get; set; }

		/// <summary>
		/// Folder location where the plot result should be saved.
		/// </summary>
		string PlotExportLocation { get; set; }

		/// <summary>
		/// Indicates, when exporting to DWG, whether TerraBuilder's proprietary DWG exporter should be used or AutoCAD acis2ddwg is used.
		/// </summary>
		bool UseTBExporterToDwg { get; }

		/// <summary>
		/// Always do exports to file even if it does not set in user settings
		/// </summary>
		bool ForcePlotToFile { get; }

		/// <summary>
		/// The preselected unit for the measerement-units in the user interface.
		/// In case none is found in the user settings, this property has the value of <code>Unit.Undefined</code>.
		/// <para>Can be changed to permanently store this last selected unit.</para>
		/// </summary>
		[CanBeNull]
		MeasuringUnit? DefaultLengthUnit { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the plot tree should be ordered by names.
		/// The plot tree is ordered by priority-fid otherwise.
		/// </summary>
		/// <value>
		///   <c>true</c> if plot tree order by name; otherwise, <c>false</c>.
		/// </value>
		bool PlotTreeOrderByName { get; set; }

	}
}
