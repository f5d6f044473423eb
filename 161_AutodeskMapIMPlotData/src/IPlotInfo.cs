namespace Autodesk.Map.IM.Plot.Data {
	/// <summary>
	/// Contains plotter informationen specific a plot (instance).
	/// </summary>
	public interface IPlotInfo {
		/// <summary>
		/// Gets or sets the plot stylesheet.
		/// </summary>
		string PlotStylesheet { get; set; }

		/// <summary>
		/// Gets a value indicating whether the plot stylesheet is modified.
		/// <remarks>If this property is false, <see cref="PlotStylesheet"/> will return the value that is defined in the connections settings.</remarks>
		/// </summary>
		bool PlotStylesheetModified { get; }

		/// <summary>
		/// Gets or sets the name of the plotter.
		/// </summary>
		string PlotterName { get; set; }

		/// <summary>
		/// Gets a value indicating whether the plotter name is modified.
		/// <remarks>If this property is false, <see cref="PlotterName"/> will return the value that is defined in the connections settings.</remarks>
		/// </summary>
		bool PlotterNameModified { get; }

		/// <summary>
		/// Gets or sets the name of the plot paper.
		/// </summary>
		string PaperName { get; set; }
		
		/// <summary>
		/// Gets a value indicating whether the plot paper name is modified.
		/// <remarks>If this property is false, <see cref="PaperName"/> will return the value that is defined in the connections settings.</remarks>
		/// </summary>
		bool PaperNameModified { get; }

		/// <summary>
		/// Gets or sets the width of the plot paper in [mm].
		/// </summary>
		double PaperWidth { get; set; }

		/// <summary>
		/// Gets a value indicating whether the plot paperwidth is modified.
		/// <remarks>If this property is false, <see cref="PaperWidth"/> will return the value that is defined in the connections settings.</remarks>
		/// </summary>
		bool PaperWidthModified { get; }

		/// <summary>
		/// Gets or sets the height of the plot paper in [mm].
		/// </summary>
		double PaperHeight { get; set; }

		/// <summary>
		/// Gets a value indicating whether the plot paper height is modified.
		/// <remarks>If this property is false, <see cref="PaperHeight"/> will return the value that is defined in the connections settings.</remarks>
		/// </summary>
		bool PaperHeightModified { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the output if landscape orientated.
		/// </summary>
		bool IsLandscape { get; set; }

		/// <summary>
		/// Gets a value indicating whether the plot paper landscape orientation is modified.
		/// <remarks>If this property is false, <see cref="IsLandscape"/> will return the value that is defined in the connections settings.</remarks>
		/// </summary>
		bool IsLandscapeModified { get; }

		/// <summary>
		/// Gets or sets a value indicating whether plot to file mode is set.
		/// </summary>
		bool PlotToFileActive { get; set; }

		/// <summary>
		/// Gets a value indicating whether the plot to file mode is modified.
		/// <remarks>If this property is false, <see cref="PlotToFileActive"/> will return the value that is defined in the connections settings.</remarks>
		/// </summary>
		bool PlotToFileActiveModified { get; }

		/// <summary>
		/// Gets or sets a value indicating  whether a existing plotfile shall be overwriten during a plotprocess.
		/// </summary>
		bool PlotToFileOverwrite { get; set; }

		/// <summary>
		/// Gets a value indicating whether the plot to file overwrite mode is modified.
		/// <remarks>If this property is false, <see cref="PlotToFileOverwrite"/> will return the value that is defined in the connections settings.</remarks>
		/// </summary>
		bool PlotToFileOverwriteModified { get; }

		/// <summary>
		/// Gets or sets the name of the plot file.
		/// </summary>
		string PlotToFileName { get; set; }

		/// <summary>
		/// Gets a value indicating whether the plot file name is modified.
		/// <remarks>If this property is false, <see cref="PlotToFileName"/> will return the value that is defined in the connections settings.</remarks>
		/// </summary>
		bool PlotToFileNameModified { get; }

		/// <summary>
		/// Gets or sets a value indicating whether single plot mode is checked.
		/// </summary>
		bool? PlotToFileSinglePlotActive { get; set; }

		/// <summary>
		/// Gets a value indicating whether the single plot mode is modified.
		/// <remarks>If this property is false, <see cref="PlotToFileSinglePlotActive"/> will return the value that is defined in the connections settings.</remarks>
		/// </summary>
		bool PlotToFileSinglePlotActiveModified { get; }

		/// <summary>
		/// Gets or sets the X coordinate offset of the image against the paper border in [mm].
		/// </summary>
		double? PlotMarginOffsetX { get; set; }

		/// <summary>
		/// Gets a value indicating whether the plot margin offset in X direction is modified.
		/// <remarks>If this property is false, <see cref="PlotMarginOffsetX"/> will return the value that is defined in the connections settings.</remarks>
		/// </summary>
		bool PlotMarginOffsetXModified { get; }

		/// <summary>
		/// Gets or sets the Y coordinate offset of the image against the paper border in [mm].
		/// </summary>
		double? PlotMarginOffsetY { get; set; }

		/// <summary>
		/// Gets a value indicating whether the plot margin offset in Y direction is modified.
		/// <remarks>If this property is false, <see cref="PlotMarginOffsetY"/> will return the value that is defined in the connections settings.</remarks>
		/// </summary>
		bool PlotMarginOffsetYModified { get; }

		/// <summary>
		/// Gets a value indicating whether this plot information valid.
		/// </summary>
		bool IsValid { get; }

		/// <summary>
		/// Gets a value indicating whether plot to file settings are valid
		/// </summary>
		bool PlotToFileSettingsValid { get; }
	}
}
