namespace Autodesk.Map.IM.Plot.Data {
	/// <summary>
	/// This enum describes the vertical text position related to the fixed paper position.
	/// </summary>
	public enum VerticalPositioning : long {
		/// <summary>
		/// Nothing is defined or known
		/// </summary>
		None = 1,

		/// <summary>
		/// The text is vertically aligned in the middle to the fixed paper position.
		/// </summary>
		Middle = 101,

		/// <summary>
		/// The text is below the fixed paper position.
		/// </summary>
		Bottom = 100,

		/// <summary>
		/// The text is above the fixed paper position.
		/// </summary>
		Top = 102,

		// The names the geometry code (GeomUtils) places by.
		MinBottom = Bottom,
		MaxTop = Top,
		CenterY = Middle,
	}
}
