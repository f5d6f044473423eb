namespace Autodesk.Map.IM.Plot.Data {
	using System;
	using Autodesk.Map.IM.Data;

	/// <summary>
	/// Describes a plot feature of the plot library.
	/// </summary>
	public interface IPlotEntity : IEquatable<IPlotEntity> {
		/// <summary>
		/// Gets the connection.
		/// </summary>
		IPlotConnection Connection { get; }

		/// <summary>
		/// Gets the feature.
		/// Increments the reference count when manual updates are performed.
		/// </summary>
		Feature Feature { get; }

		/// <summary>
		/// Indicates whether the feature referenced by this instance still exists.
		/// </summary>
		bool Exists { get; }

		/// <summary>
		/// Gets or sets the update mode.
		/// </summary>
		bool UpdateMode { get; set; }

		/// <summary>
		/// Updates the plot library data. Does nothing if not in update mode.
		/// </summary>
		void Update();

		/// <summary>
		/// Fetches the latest state of the plot library data.
		/// </summary>
		void Refresh();
	}
}
