namespace Autodesk.Map.IM.Plot.Data {
	using System;
	using JetBrains.Annotations;
	using Autodesk.Map.IM.Data;

	/// <summary>
	/// Describes a scale object definition
	/// </summary>
	public interface IPlotScaleDef : IEquatable<IPlotScaleDef> {
		/// <summary>
		/// The actual scale associated with this object.
		/// </summary>
		Scale Scale { get; }

		/// <summary>
		/// Identification of this scale.
		/// </summary>
		string Identifier { get; }

		/// <summary>
		/// Returns a string representation of this scale.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		[NotNull]
		string ToString();

		/// <summary>
		/// Gets the feature of this scale definition object.
		/// </summary>
		/// <value>
		/// The feature. May be null, if this object was created via Identifier and does not exist in the connections scale list.
		/// </value>
		Feature Feature { get; }
	}
}
