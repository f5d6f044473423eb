namespace Autodesk.Map.IM.Plot.Data {
	using System.Collections.Generic;
	using Autodesk.Map.IM.Graphic;
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.Reference;
	using JetBrains.Annotations;

	/// <summary>
	/// Used as base class for <see cref="IPlot"/> and <see cref="IPlotTemplate"/>.
	/// </summary>
	public interface IPlotBase : IPlotLibraryItem {
		/// <summary>
		/// gets the main map of this plot.
		/// </summary>
		IPlotMap MainMap { get; }

		/// <summary>
		/// Gets the map of this plot with the passed draw order index.
		/// </summary>
		/// <param name="drawOrderIndex">The draw order index of the requested map.</param>
		/// <returns>the requested map or null if no map with the given index exists.</returns>
		IPlotMap GetMap(long drawOrderIndex);

		/// <summary>
		/// Gets the maps of this plot.
		/// </summary>
		/// <param name="startDrawOrderIndex">The draw order index to start with [inclusive].</param>
		/// <param name="getCaptured">Specifies whether the returned maps should have captures set.</param>
		/// <returns>the maps</returns>
		IEnumerable<IPlotMap> GetMaps(long startDrawOrderIndex, bool getCaptured);

		/// <summary>
		/// Gets all maps.
		/// </summary>
		ICollection<IPlotMap> Maps { get; }

		/// <summary>
		/// Gets or sets the display model.
		/// </summary>
		IPlotDisplayModelInfo DisplayModel { get; set; }

		/// <summary>
		/// Gets or sets the plot info.
		/// </summary>
		IPlotInfo PlotInfo { get; set; }

		/// <summary>
		/// Gets or sets the plot scale.
		/// </summary>
		Scale PlotScale { get; set; }

		/// <summary>
		/// Gets the insertion point in world coords.
		/// </summary>
		Point InsertionPoint { get; }

		/// <summary>
		/// Gets or sets the orientation in radians.
		/// </summary>
		double Rotation { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is in use by .
		/// </summary>
		bool InUse { get; set; }

		/// <summary>
		/// Gets the paper cover.
		/// </summary>
		Polygon PaperCover { get; }

		/// <summary>
		/// Gets the feature this plot is represented by in the plot class.
		/// </summary>
		Feature PaperCoverFeature { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is a temporary instance.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is a temporary instance; otherwise, <c>false</c>.
		/// </value>
		bool IsTemporaryInstance { get; }

		/// <summary>
		/// Moves this instance in the hierarchy.
		/// </summary>
		/// <param name="moveBefore">The new prececessor.</param>
		void Move(IPlotBase moveBefore);

		/// <summary>
		/// Creates a new map that represents an additional plot capture.
		/// </summary>
		/// <param name="plotCapture">The plot capture of the new map.</param>
		/// <returns>
		/// The new plot map or null if the plot has reached the maximum number of maps .
		/// </returns>
		IPlotMap CreateMap([CanBeNull] Polygon plotCapture);

		/// <summary>
		/// Deletes this instance.
		/// </summary>
		void Delete();

		/// <summary>
		/// Gets this plot base's child features.
		/// </summary>
		/// <param name="addPlotAsHead">true, if the plot should be added as head of the features (e.g inserting features).</param>
		/// <returns></returns>
		ICollection<Feature> GetChildFeatures(bool addPlotAsHead);

		/// <summary>
		/// Adds a text element with the given content and world coords position.
		/// </summary>
		/// <param name="content">The text content. Can be null for form text or text with a field name.</param>
		/// <param name="textWorldPosition">Contains the world coords text position.</param>
		/// <returns></returns>
		[NotNull]
		IPlotText AddText([CanBeNull] string content, [NotNull] Point textWorldPosition);

		/// <summary>
		/// Adds a text with the given content and world coords position.
		/// May add a new text with a default style or clone defaultSettings if specified.
		/// </summary>
		/// <param name="content">The text content. Can be null for form text or text with a field name.</param>
		/// <param name="textWorldPosition">Contains the world coords text position.</param>
		/// <param name="relativeOrientation">The orientation in radians.</param>
		/// <param name="defaultSettings">The default settings.</param>
		/// <returns></returns>
		[NotNull]
		IPlotText AddText([CanBeNull] string content, [NotNull] Point textWorldPosition, [CanBeNull] double? relativeOrientation, [CanBeNull] ReferenceRow defaultSettings);

		/// <summary>
		/// Adds a text with the given content, fixedPaperPosition, orientation, alignment and text style.
		/// Does not scale.
		/// </summary>
		/// <param name="content">The text content. Can be null for form text or text with a field name.</param>
		/// <param name="comment">The comment.</param>
		/// <param name="textLockedByTemplate">if set to <c>true</c> [text locked by template].</param>
		/// <param name="fixedPaperPositioning">The fixed paper position.</param>
		/// <param name="relativeOrientation">The orientation relative to paper in radians.</param>
		/// <param name="horizontalAlignment">The horizontal alignment string.</param>
		/// <param name="verticalAlignment">The vertical alignment string.</param>
		/// <param name="textSizeId">The size id of the text size.</param>
		/// <param name="textStyleId">The text style id.</param>
		/// <returns></returns>
		[NotNull]
		IPlotText AddText([CanBeNull] string content, [CanBeNull] string comment, bool? textLockedByTemplate, [NotNull] IFixedPaperPositioning fixedPaperPositioning, double? relativeOrientation, [CanBeNull] string horizontalAlignment, [CanBeNull] string verticalAlignment, long? textSizeId, long? textStyleId);

		/// <summary>
		/// Adds a text with the given content, world coords position, orientation, alignment and text style.
		/// </summary>
		/// <param name="content">The text content. Can be null for form text or text with a field name.</param>
		/// <param name="comment">The comment.</param>
		/// <param name="textLockedByTemplate">if set to <c>true</c> [text locked by template].</param>
		/// <param name="textWorldPosition">Contains the world coords text position.</param>
		/// <param name="relativeOrientation">The orientation relative to map in radians.</param>
		/// <param name="horizontalAlignment">The horizontal alignment string.</param>
		/// <param name="verticalAlignment">The vertical alignment string.</param>
		/// <param name="textSizeId">The size id of the text size.</param>
		/// <param name="textStyleId">The text style id.</param>
		/// <returns></returns>
		[NotNull]
		IPlotText AddText([CanBeNull] string content, [CanBeNull] string comment, bool? textLockedByTemplate, [NotNull] Point textWorldPosition, double? relativeOrientation, [CanBeNull] string horizontalAlignment, [CanBeNull] string verticalAlignment, long? textSizeId, long? textStyleId);

		/// <summary>
		/// Gets all text elements of the current plot base.
		/// </summary>
		/// <returns></returns>
		[NotNull]
		IEnumerable<IPlotText> GetAllText();

		/// <summary>
		/// Returns the requested text if a feature for this text exists; otherwise, <code>null</code>.
		/// </summary>
		/// <param name="textFid">fid of the requested text</param>
		/// <returns>the requested text or <code>null</code>.</returns>
		[CanBeNull]
		IPlotText GetText(long textFid);

		/// <summary>
		/// Deletes the plot text which has the given fid.
		/// </summary>
		/// <param name="textFid">the text's fid.</param>
		void DeleteText(long textFid);

		/// <summary>
		/// Deletes the given plot text.
		/// </summary>
		/// <param name="plotText">the text which shall be deleted.</param>
		void DeleteText([NotNull] IPlotText plotText);

		/// <summary>
		/// Deletes the given text elements.
		/// </summary>
		/// <param name="textElements">the textelements which shall be deleted.</param>
		void DeleteText([CanBeNull] IEnumerable<IPlotText> textElements);
	}
}
