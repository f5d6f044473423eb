namespace Autodesk.Map.IM.Plot.Data {
	using System;
	using System.Collections.Generic;
	using JetBrains.Annotations;
	using Autodesk.Map.IM.Graphic;

	/// <summary>
	/// Contains all plotlibrary content and offers plotlibrary manipulations.
	/// </summary>
	public interface IPlotLibrary {
		/// <summary>
		/// Gets the connection.
		/// </summary>
		IPlotConnection PlotConnection { get; }

		/// <summary>
		/// Gets the PlotLibrary root group.
		/// </summary>
		IPlotGroup Root { get; }

		/// <summary>
		/// Returns the requested plot if a feature for this plot exists; otherwise, <code>null</code>.
		/// </summary>
		/// <param name="fid">fid of the requested plot</param>
		/// <returns>the requested plot or <code>null</code>.</returns>
		[CanBeNull]
		IPlotBase FindPlotBase(long fid);

		/// <summary>
		/// Returns the requested plot if a feature for this plot exists; otherwise, <code>null</code>.
		/// </summary>
		/// <param name="fid">fid of the requested plot</param>
		/// <returns>the requested plot or <code>null</code>.</returns>
		[CanBeNull]
		IPlot FindPlot(long fid);

		/// <summary>
		/// Returns the requested plot template if a feature for this plot template exists;
		/// otherwise, <code>null</code>.
		/// </summary>
		/// <param name="fid">fid of the requested template</param>
		/// <returns>the requested plot or <code>null</code>.</returns>
		[CanBeNull]
		IPlotTemplate FindPlotTemplate(long fid);

		/// <summary>
		/// Returns the requested group if a feature for this group exists; otherwise, <code>null</code>.
		/// </summary>
		/// <param name="fid">fid of the requested template</param>
		/// <returns>the requested plot or <code>null</code>.</returns>
		[CanBeNull]
		IPlotGroup FindPlotGroup(long fid);

		/// <summary>
		/// Returns the requested template group if a feature for this plot template exists; otherwise, <code>null</code>.
		/// </summary>
		/// <param name="fid">fid of the requested template</param>
		/// <returns>the requested plot or <code>null</code>.</returns>
		[CanBeNull]
		IPlotTemplateGroup FindTemplateGroup(long fid);

		/// <summary>
		/// Gets the plot map with the passed fid.
		/// </summary>
		/// <param name="plotMapFid">Fid of plot map.</param>
		/// <returns>plot map or null if no such map exists.</returns>
		[CanBeNull]
		IPlotMap FindPlotMap(long plotMapFid);

		/// <summary>
		/// Initializes the root group.
		/// </summary>
		/// <returns>the initialized root group; if there was a root group before, this one is returned.</returns>
		IPlotGroup InitializeRootGroup();

		/// <summary>
		/// Creates a new plot in the given plot group.
		/// </summary>
		/// <param name="name">Name of the new plot.</param>
		/// <param name="parentGroup">The parent group.</param>
		/// <param name="plotInsertionPoint">The plot insertion point [world coordinates].</param>
		/// <param name="plotScale">The plot scale (1:plotScale).</param>
		/// <param name="dmInfo">Specifies the display model and display model map to use for the main map.</param>
		/// <param name="plotInfo">Holds several plotter related information.</param>
		/// <returns>instance of a new plot within the library</returns>
		IPlot CreatePlot(string name, IPlotGroup parentGroup, [CanBeNull] Point plotInsertionPoint, [CanBeNull] Scale plotScale,
			[CanBeNull] IPlotDisplayModelInfo dmInfo, [CanBeNull] IPlotInfo plotInfo);

		/// <summary>
		/// Creates a new plot template in the given group.
		/// </summary>
		/// <param name="name">Name of the new template.</param>
		/// <param name="parentGroup">The parent group.</param>
		/// <param name="plotInsertionPoint">The template plot's insertion point [world coordinates].</param>
		/// <param name="plotScale">The template plot's scale (1:plotScale).</param>
		/// <param name="dmInfo">Specifies the display model and display model map to use for the main map.</param>
		/// <param name="plotInfo">Holds several plotter related information.</param>
		/// <returns>instance of a new plot template within the library</returns>
		IPlotTemplate CreatePlotTemplate(string name, IPlotTemplateGroup parentGroup, [CanBeNull] Point plotInsertionPoint, [CanBeNull] Scale plotScale,
			[CanBeNull] IPlotDisplayModelInfo dmInfo, [CanBeNull] IPlotInfo plotInfo);

		/// <summary>
		/// <para>Creates a new temporary plot instance for a given plot template.</para>
		/// <para>The temporary instance is stored in a list and can be included in the library by calling <code>CreatePlot</code> and setting <code>isTemporaryInstance</code> to false.</para>
		/// <para>Structure and properties of templated are applied to the new plot instance, but data in the library isn't persistant before the next call of <code>CreatePlot</code> where <code>isTemporaryInstance</code> is false.</para>
		/// </summary>
		/// <param name="plotTemplate">instance of a plot template</param>
		/// <param name="plotName">the name of the plot</param>
		/// <returns>instance of a new plot within the library</returns>
		IPlot CreateTemporaryInstance(IPlotTemplate plotTemplate, string plotName);

		/// <summary>
		/// Gets the temporary instances of this library.
		/// </summary>
		/// <returns>plot bases in a list</returns>
		IEnumerable<IPlotBase> GetTemporaryInstances();

		/// <summary>
		/// Deletes all temporary instances.
		/// </summary>
		void DeleteTemporaryInstances();

		/// <summary>
		/// Occurs when the capture of a Plot Map is updated
		/// </summary>
		event EventHandler<PlotMapCaptureUpdatedEventArgs> PlotMapCaptureUpdated;
	}
}
