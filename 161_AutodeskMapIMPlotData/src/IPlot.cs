namespace Autodesk.Map.IM.Plot.Data {
	using System;
	using Autodesk.Map.IM.Graphic;
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Forms;

	/// <summary>
	/// Describes a concrete plot instance.
	/// </summary>
	public interface IPlot : IPlotBase, IEquatable<IPlotEntity> {
		/// <summary>
		/// Saves the plot as a plot template beneath the given parent template group.
		/// </summary>
		/// <param name="templateName">Name of the template.</param>
		/// <param name="parentTemplateGroup">Template's parent group (where to insert it)</param>
		/// <returns>New plot template</returns>
		IPlotTemplate SaveAsTemplate(string templateName, IPlotTemplateGroup parentTemplateGroup);

		/// <summary>
		/// Duplicates this plot to a new plot.
		/// </summary>
		/// <param name="plotname">Name of the plot.</param>
		/// <param name="plotGroup">The plot group.</param>
		/// <returns>
		/// New plot
		/// </returns>
		IPlot Duplicate(string plotname, IPlotGroup plotGroup);

		/// <summary>
		/// Gets the plot template for template instances in update mode.
		///
		/// Will return NULL if called for an instance in non update mode.
		/// </summary>
		IPlotTemplate PlotTemplate { get; }
	}
}
