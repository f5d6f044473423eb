namespace Autodesk.Map.IM.Plot.Data {
	using System;

	/// <summary>
	/// Definition of required capture definitions.
	/// Used to check if a necessary param for the capture mode is set when switching/ starting the application.
	/// </summary>
	[Flags]
	public enum CaptureDefinitions : long {
		/// <summary>
		/// Zero means no capture parameter is required. A None check passes for any map.
		/// </summary>
		None = 0,

		/// <summary>
		/// The plot map scale is required  for the capture mode.
		/// </summary>
		Scale = 1 << 0,

		/// <summary>
		/// The insertion point of the capture window is required for the capture mode.
		/// </summary>
		WorldInsertionPoint = 1 << 1,

		/// <summary>
		/// The orientation of the capture window is required for the capture mode.
		/// </summary>
		Rotation = 1 << 2,

		/// <summary>
		/// The display model is defined.
		/// </summary>
		DisplayModel = 1 << 3,

		/// <summary>
		/// Every required capture parameter is sest.
		/// </summary>
		All = Scale | WorldInsertionPoint | Rotation | DisplayModel,

		// The names the plot map's capture checks use.
		WorldCapture = WorldInsertionPoint,
		Orientation = Rotation,
		DependentDisplayModel = DisplayModel
	}
}
