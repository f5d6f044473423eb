namespace Autodesk.Map.IM.Plot.Data {
	/// <summary>
	/// This enum describes the horizontal text position related to the fixed paper position.
	/// </summary>
	public enum HorizontalPositioning : long {
		/// <summary>
		/// Nothing is defined or known
		/// </summary>
		None = 1,

		/// <summary>
		/// The text is horizontal centered related to the fixed paper position.
		/// </summary>
		Center = 101,

		/// <summary>
		/// The text is left aligned related to the fixed paper position.
		/// </summary>
		Left = 100,

		/// <summary>
		/// The text is right aligned related to the fixed paper position.
		/// </summary>
		Right = 102,

		// The names the geometry code (GeomUtils) places by.
		MinLeft = Left,
		MaxRight = Right,
		CenterX = Center
	}
}
