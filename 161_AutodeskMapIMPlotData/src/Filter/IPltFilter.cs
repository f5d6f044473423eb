namespace Autodesk.Map.IM.Plot.Data.Filter {
	/// <summary>
	/// The delegate type.
	/// </summary>
	/// <param name="item">the item</param>
	/// <returns>true if item is accepted, otherwise false</returns>
	public delegate bool FilterDelegate( IPlotLibraryItem item );

	/// <summary>
	/// Interface for filter.
	/// </summary>
	public interface IPltFilter {
		/// <summary>
		/// If item qulifies for filter criteria true is returned, otherwise false.
		/// </summary>
		/// <param name="item">the item</param>
		/// <returns>true if item is accepted, otherwise false</returns>
		bool Accept( IPlotLibraryItem item );
	}
}
