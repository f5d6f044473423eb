namespace Autodesk.Map.IM.Plot.Data {
	using System.Collections.Generic;
	using JetBrains.Annotations;

	/// <summary>
	/// Describes a group inside the plot library which is created to include further template subgroups and template.
	/// </summary>
	public interface IPlotTemplateGroup : IPlotLibraryGroup {
		/// <summary>
		/// Inserts the given plot template into this group.
		/// </summary>
		/// <param name="toInsert">the plot to insert.</param>
		/// <returns>the inserted plot</returns>
		/// <exception cref="ArgumentNullException">toInsert can't be null</exception>
		/// <exception cref="ArgumentException">there is already a plot with the same name in this PlotLibraryGroup</exception>
		IPlotTemplate Insert(IPlotTemplate toInsert);

		/// <summary>
		/// Inserts the given plot subgroup into this group in a DA.
		/// </summary>
		/// <param name="toInsert">the plot template to insert.</param>
		/// <returns>the inserted plot template subgroup</returns>
		/// <exception cref="ArgumentNullException">toInsert can't be null</exception>
		/// <exception cref="ArgumentException">there is already a plot template with the same name in this PlotTemplateGroup</exception>
		IPlotTemplateSubGroup Insert(IPlotTemplateSubGroup toInsert);

		/// <summary>
		/// Creates a new template sub group.
		/// </summary>
		/// <param name="subGroupName">Name of the sub group.</param>
		/// <returns>the new plot template subgroup.</returns>
		/// <exception cref="ArgumentException">subGroupName is empty</exception>
		/// <exception cref="ArgumentNullException">subGroupName is null</exception>
		[NotNull]
		IPlotTemplateSubGroup CreateTemplateSubGroup([NotNull] string subGroupName);

		/// <summary>
		/// Indicates whether this PlotTemplateGroup has a template subgroup with the specified name.
		/// </summary>
		/// <param name="subGroupName">Name of the direct child group.</param>
		/// <returns>true, if a direct child group with that name exists; false, otherwise.</returns>
		/// <exception cref="ArgumentException">subGroupName is empty</exception>
		/// <exception cref="ArgumentNullException">subGroupName is null</exception>
		bool TemplateSubGroupExists([NotNull] string subGroupName);

		/// <summary>
		/// Returns a list of all the template groups and template subgroups that have a lower or equal priority than the specified one.
		/// </summary>
		/// <param name="maxPriority">The maximum priority.</param>
		/// <returns>a List containing the found objects.</returns>
		List<IPlotLibraryGroup> GetSubGroupsInTemplateGroup(long maxPriority);
	}
}
