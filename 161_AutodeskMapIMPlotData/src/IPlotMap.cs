namespace Autodesk.Map.IM.Plot.Data {
	using System;
	using JetBrains.Annotations;
	using Autodesk.Map.IM.Graphic;
	using System.Drawing;
	using Autodesk.Map.IM.Data;
	using Point = Autodesk.Map.IM.Graphic.Point;


	/// <summary>
	/// Describes one map within a plot instance.
	/// </summary>
	public interface IPlotMap : IPlotEntity {
		/// <summary>
		/// Gets the parent.
		/// </summary>
		IPlotBase Parent { get; }

		/// <summary>
		/// Gets or sets the display model of this map.
		/// </summary>
		IPlotDisplayModelInfo DisplayModel { get; set; }

		/// <summary>
		/// Gets the plot map scale this map is drawn with.
		/// </summary>
		/// <value>
		/// If the plot map scale is unknown, null is returned.
		/// </value>
		[CanBeNull]
		Scale PlotMapScale { get; }

		/// <summary>
		/// Gets or sets the world capture.
		/// </summary>	
		Point WorldCapture { get; set; }

		/// <summary>
		/// Gets or sets the orientation.
		/// </summary>
		double Orientation { get; set; }

		/// <summary>
		/// Gets the plot capture.
		/// </summary>
		[CanBeNull]
		Polygon PlotCapture { get; }

		/// <summary>
		/// Sequence with which the maps are drawn.
		/// </summary>
		long DrawIndex { get; }

		/// <summary>
		/// Gets a value indicating whether this map acts as a island map.
		/// </summary>
		bool IsIslandMap { get; }

		/// <summary>
		/// Gets a value indicating whether this instance's background is opaque.
		/// </summary>
		bool? IsBackgroundOpaque { get; set; }

		/// <summary>
		/// Gets or sets the color of the background.
		/// </summary>
		Color BackgroundColor { get; set; }

		/// <summary>
		/// Finds out if the plot map contains the required capture parameters or not.
		/// </summary>
		/// <param name="requiredCaptureParameters">A combination of the required parameters.</param>
		/// <returns>
		/// True when all requested parameters are set in the map entry.
		/// </returns>
		/// <exception cref="System.ArgumentOutOfRangeException">RequiredCaptureParameters is constists of invalid parameters.</exception>
		bool IsCaptureDefined(CaptureDefinitions requiredCaptureParameters);

		/// <summary>
		/// Resets the grid cross.
		/// </summary>
		void ResetGridCross();

		/// <summary>
		/// <para>Resets the capture definitions of the this plot map.</para>
		/// </summary>
		/// <param name="newInsertionPoint">The new insertion point of the plot capture window.</param>
		/// <param name="newOrientation">The new orientation of the plot capture window.</param>
		/// <param name="newScale">The new scale of the plot map operation [1:Scale].</param>
		void ResetCapture(Point newInsertionPoint, double newOrientation, Scale newScale);

		/// <summary>
		/// Resets the capture, for the case when the modification is based on scale definitions.
		/// </summary>
		/// <param name="newInsertionPoint">The new insertion point.</param>
		/// <param name="newOrientation">The new orientation.</param>
		/// <param name="plotScaleDef">The new plot scale def.</param>
		void ResetCapture(Point newInsertionPoint, double newOrientation, IPlotScaleDef plotScaleDef);

		/// <summary>
		/// Applies island map settings to this plotmap.
		/// </summary>
		void CreateIslandMap(FeatureList islandFeatures, double[] buffers);

		/// <summary>
		/// Removes the island map from this plotmap.
		/// </summary>
		void RemoveIslandMap();
	}
}
