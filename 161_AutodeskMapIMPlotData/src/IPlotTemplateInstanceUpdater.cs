namespace Autodesk.Map.IM.Plot.Data {
	using System;
	using System.Collections.Generic;
	using JetBrains.Annotations;

	/// <summary>
	/// Describes the processing of updating plot-template derived plots.
	/// </summary>
	public interface IPlotTemplateInstanceUpdater {
		/// <summary>
		/// Gets the plot template.
		/// </summary>
		[NotNull]
		IPlotTemplate PlotTemplate { get; }

		/// <summary>
		/// Gets all plot instances that are affected by this update.
		/// </summary>
		/// <returns>a list of plots</returns>
		[NotNull]
		IEnumerable<IPlot> GetPreviewAffected();

		/// <summary>
		/// Gets or sets a value indicating whether all settings should be updated.
		/// </summary>
		bool UpdateAllSettings { set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether the plot's display models should be updated.
		/// </summary>
		bool UpdatePlotDisplayModels { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether all map display models should be updated.
		/// </summary>
		bool UpdateMapDisplayModels { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether empty map display models should be updated.
		/// </summary>
		bool UpdateEmptyMapDisplayModels { get; set; }

		/// <summary>
		/// Actually updates all plot instances.
		/// </summary>
		/// <returns>updated instances</returns>
		[NotNull]
		IEnumerable<IPlot> Update();

		/// <summary>
		/// Occured before update
		/// </summary>
		event EventHandler<PlotUpdatingEventArgs> Updating;
		/// <summary>
		/// Occured after update
		/// </summary>
		event EventHandler<PlotUpdatedEventArgs> Updated;
		/// <summary>
		/// Occured if update failed
		/// </summary>
		event EventHandler<PlotUpdateFailedEventArgs> UpdateFailed;
		/// <summary>
		/// Occured around single feature updates
		/// </summary>
		event EventHandler<PlotFeatureUpdatingEventArgs> FeatureUpdating;
	}
}
