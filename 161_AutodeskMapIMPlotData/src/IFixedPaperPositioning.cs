namespace Autodesk.Map.IM.Plot.Data {
	using Autodesk.Map.IM.Data.UnitSupport;

	/// <summary>
	/// This interface describes the fixed paper position of a text.
	/// </summary>
	public interface IFixedPaperPositioning {
		/// <summary>
		/// Gets the horizontal positioning of the text.
		/// </summary>
		HorizontalPositioning HorizontalPositioning { get; }

		/// <summary>
		/// Gets the vertical positioning of the text.
		/// </summary>
		VerticalPositioning VerticalPositioning { get; }

		/// <summary>
		/// Gets the horizontal offset to the paper border which is defined given
		/// by the horizontal positioning type.
		/// </summary>
		double HorizontalOffset { get; }

		/// <summary>
		/// Gets the vertical offset to the paper border which is defined given
		/// by the vertical positioning type.
		/// </summary>
		double VerticalOffset { get; }

		/// <summary>
		/// Gets the length unit of the offsets.
		/// </summary>
		MeasuringUnit OffsetUnit { get; }

		/// <summary>
		/// Gets a value indicating if the fixed paper position definition is valid.
		/// </summary>
		bool IsValid { get; }

		/// <summary>
		/// Gets a value indicating whether the text with the given fixed paper position
		/// should be scaled with the plot scale, translated to determine the resulting orientation
		/// that should be considered.
		/// </summary>
		bool BlockScaling { get; }
	}
}
