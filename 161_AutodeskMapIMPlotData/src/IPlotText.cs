namespace Autodesk.Map.IM.Plot.Data {
	using System;
	using JetBrains.Annotations;
	using Autodesk.Map.IM.Graphic;

	/// <summary>
	/// Describes a plot text.
	/// </summary>
	public interface IPlotText : IPlotEntity {
		/// <summary>
		/// Gets or sets the value of this instance. This property and FieldName are mutually exclusive. Can be null for form text or text with field name.
		/// </summary>
		[CanBeNull]
		string Text { get; set; }

		/// <summary>
		/// Gets or sets the comment.
		/// </summary>
		[CanBeNull]
		string Comment { get; set; }

		/// <summary>
		/// Gets or sets the name of the DM field. This property and FeatureText are mutually exclusive.
		/// </summary>
		[CanBeNull]
		string FieldName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this text is locked by template.
		/// </summary>
		bool IsFixedByTemplate { get; set; }

		/// <summary>
		/// <para>Gets or sets the text position. Can be set null for text with field name!</para>
		/// <para>Use <see cref="IPlotText.FixedPaperPosition"/> if you want to define a fixed paper position.</para>
		/// </summary>
		/// <value>position of type <see cref="Autodesk.Map.IM.Graphic.Point"/> in world coordinates.</value>
		[CanBeNull]
		Point Position { get; set; }

		/// <summary>
		/// Gets or sets the orientation. Use <see cref="FixedPaperPosition"/> if this text has
		/// a fixed paper position.
		/// </summary>
		double Orientation { get; set; }

		/// <summary>
		/// Gets or sets the fixed paper positioning. Use this property if you want to define that a
		/// plot text has a fixed position on the paper. In this case <see cref="IPlotText.Position"/>
		/// will be null and <see cref="IPlotText.Orientation"/> is related to the plot's paper bounds.
		/// </summary>
		[CanBeNull]
		IFixedPaperPositioning FixedPaperPosition { get; set; }

		/// <summary>
		/// Gets or sets a non-null value indicating the horizontal alignment of text.
		/// </summary>
		[NotNull]
		String HorizontalAlignment { get; set; }

		/// <summary>
		/// Gets or sets a non-null value indicating the vertical alignment of text.
		/// </summary>
		[NotNull]
		String VerticalAlignment { get; set; }

		/// <summary>
		/// Gets the parent plot base.
		/// </summary>
		[NotNull]
		IPlotBase ParentPlotBase { get; }
	}
}
