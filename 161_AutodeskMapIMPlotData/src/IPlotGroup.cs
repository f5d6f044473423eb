namespace Autodesk.Map.IM.Plot.Data {
	using System;
	using JetBrains.Annotations;

	/// <summary>
	/// Describes a group inside the plot library.
	/// </summary>
	public interface IPlotGroup : IPlotLibraryGroup, IEquatable<IPlotEntity> {
		/// <summary>
		/// Creates a new child group.
		/// </summary>
		/// <param name="childGroupName">Name of the child group.</param>
		/// <returns>the new child group</returns>
		[NotNull]
		IPlotGroup CreateChildGroup(string childGroupName);

		/// <summary>
		/// Creates the template group of this group.
		/// </summary>
		/// <param name="templateGroupName">Name of the template group.</param>
		/// <returns>the new template group</returns>
		/// <exception cref="DataModelException">If this group already contains plots</exception>
		/// <exception cref="ArgumentOutOfRangeException">Name must not be null or empty</exception>
		[NotNull]
		IPlotTemplateGroup CreateTemplateGroup(string templateGroupName = null);

		/// <summary>
		/// Clones the given template group and adds the copy to this group.
		/// </summary>
		/// <param name="fromTemplateGroup">the template group which has to be copied</param>
		/// <returns>the new template group</returns>
		/// <exception cref="DataModelException">If this group already contains <see cref="IPlotGroup.CreateTemplateGroup"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="fromTemplateGroup"/> must not be null.</exception>
		[NotNull]
		IPlotTemplateGroup CloneTemplateGroup(IPlotTemplateGroup fromTemplateGroup);

		/// <summary>
		/// Gets the template group contained in this plotbase.
		/// </summary>
		/// <returns>the template group if exists; otherwise, null</returns>
		[CanBeNull]
		IPlotTemplateGroup GetTemplateGroup();

		/// <summary>
		/// Deletes the template group.
		/// </summary>
		/// <exception cref="DataModelException">If the template group is not empty.</exception>
		void DeleteTemplateGroup();

		/// <summary>
		/// Deletes the template group.
		/// </summary>
		/// <param name="force">if set to <c>true</c> [force].</param>
		/// <exception cref="DataModelException">If the template group is not empty and forced deletion is not allowed.</exception>
		void DeleteTemplateGroup(bool force);

		/// <summary>
		/// Indicates whether a child group with the specified name exists.
		/// </summary>
		/// <param name="childGroupName">Name of the child group.</param>
		/// <returns>true if exists; otherwise, false.</returns>
		bool ChildGroupExists(string childGroupName);

		/// <summary>
		/// Gets the child group with the given name.
		/// </summary>
		/// <param name="childGroupName">Name of the child group.</param>
		/// <returns>the child group of null if no such child group exists.</returns>
		/// <exception cref="System.ArgumentNullException">childGroupName must not be null or empty</exception>
		[CanBeNull]
		IPlotGroup GetChildGroup([NotNull] string childGroupName);

		/// <summary>
		/// Indicates whether the group contains a tmeplate group.
		/// </summary>
		/// <returns>true if this group contains a template group; otherwise, false.</returns>
		bool TemplateGroupExists();

		/// <summary>
		/// Inserts the given plot into this group.
		/// </summary>
		/// <param name="toInsert">the plot to insert.</param>
		/// <param name="createCopy">Make a copy of the given plot, rather than inserting it into this group.</param>
		/// <returns>the inserted plot</returns>
		/// <exception cref="ArgumentOutOfRangeException">toInsert can't be null</exception>
		/// <exception cref="ArgumentException">there is already a plot with the same name in this plot group</exception>
		IPlot Insert(IPlot toInsert, bool createCopy);

		/// <summary>
		/// Inserts the that groups content (groups with plots and plotgroups with subgroups) into this group.
		/// </summary>
		/// <param name="toInsert">the plot to insert.</param>
		/// <returns>the inserted group</returns>
		/// <exception cref="ArgumentOutOfRangeException">toInsert can't be null</exception>
		IPlotGroup TransferInto(IPlotGroup toInsert);

		/// <summary>
		/// Inserts the given plot into this group in a DA.
		/// </summary>
		/// <param name="toInsert">the plot to insert.</param>
		/// <param name="duplicateAllPlots">duplicate all plots in <paramref name="toInsert"/> rather than modifying them.</param>
		/// <returns>the inserted plot</returns>
		/// <exception cref="ArgumentOutOfRangeException">toInsert can't be null</exception>
		/// <exception cref="ArgumentException">there is already a plot with the same name in this plot group</exception>
		IPlotGroup InsertAsCopy(IPlotGroup toInsert, bool duplicateAllPlots);

		/// <summary>
		/// Moves this instance to a different position in the hierarchy.
		/// </summary>
		/// <param name="moveBefore">The new prececessor.</param>
		void Move(IPlotGroup moveBefore);
	}
}
