namespace Autodesk.Map.IM.Plot.Data {
	using System;
	using JetBrains.Annotations;

	/// <summary>
	/// Gives access to PlotLibrary Subtree content.
	/// </summary>
	public interface IPlotLibraryGroup : IPlotLibraryItem, IEquatable<IPlotEntity> {
		/// <summary>
		/// Removes the given item.
		/// </summary>
		/// <param name="toRemove">The item to remove.</param>
		void Remove(IPlotLibraryItem toRemove);

		/// <summary>
		/// Removes the given item optionally forcing deletion even if there are plots using a template.
		/// </summary>
		/// <param name="toRemove">The item to remove.</param>
		/// <param name="force">if true allow deletion of template if there are plots used based on it.</param>
		void Remove(IPlotLibraryItem toRemove, bool force);

		/// <summary>
		/// Indicates whether this instance contains the specified plot base.
		/// </summary>
		/// <param name="contained">The plot base.</param>
		/// <returns>
		///   <c>true</c> if the described plot base is contained within this instance; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="ArgumentNullException">contained must not be null</exception>
		bool ContainsPlotBase(IPlotBase contained);

		/// <summary>
		/// Indicates whether a plot base with the given name and which can be a direct child of a of this group exists.
		/// </summary>
		/// <param name="plotBaseName">Name of the plot base.</param>
		/// <returns><c>true</c> if such a plot base exists that can be create as a direct child in a plot library; otherwise, <c>false</c>.</returns>
		bool ContainsPlotBase(string plotBaseName);

		/// <summary>
		/// Returns a named child plot base.
		/// </summary>
		/// <param name="plotBaseName">Name of the plot.</param>
		/// <returns>the child plot base if a child plot base with the given name exists; otherwise, null.</returns>
		[CanBeNull]
		IPlotBase GetPlotBase(string plotBaseName);
	}
}
