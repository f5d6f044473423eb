namespace Autodesk.Map.IM.Plot.Data {
	using System.Collections.Generic;
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Forms;

	/// <summary>
	/// Contains settings for the island map function.
	/// </summary>
	public interface IPlotIslandMapSettings {
		/// <summary>
		/// List with featureclasses for every document, that shall be shown in the islandmap
		/// </summary>
		IDictionary<Document, ICollection<FeatureClass>> FeatureClasses { get; set; }

		/// <summary>
		/// Gets the buffer value for a particular scale definition.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentOutOfRangeException">index is negative or greater or equal to Base.ScaleCount.</exception>
		double GetBuffer(int index);

		/// <summary>
		/// Sets the buffer value for a particular scale definition.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="bufferValue">The buffer value.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">index is negative or greater or equal to Base.ScaleCount.</exception>
		void SetBuffer(int index, double bufferValue);
	}
}
