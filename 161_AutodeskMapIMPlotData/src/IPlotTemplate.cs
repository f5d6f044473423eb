namespace Autodesk.Map.IM.Plot.Data {
	using System.Collections.Generic;
	using JetBrains.Annotations;
	using Autodesk.Map.IM.Graphic;

	/// <summary>
	/// Describes a plot template.
	/// </summary>
	public interface IPlotTemplate : IPlotBase {
		/// <summary>
		/// Instantiates the given template, creating a new plot inside the correct group.
		/// </summary>
		/// <param name="plotName">Name of the plot.</param>
		/// <param name="destination">If null, the new plot is placed below it's parent template group. Otherwise, it's inserted inside the given group.</param>
		/// <returns>the new plot object</returns>
		[NotNull]
		IPlot Instantiate(string plotName, IPlotGroup destination);

		/// <summary>
		/// Makes a copy of this plot template.
		/// </summary>
		/// <param name="newName">The new name.</param>
		/// <param name="targetGroup">The target group.</param>
		/// <returns>the new plot template</returns>
		[NotNull]
		IPlotTemplate Duplicate(string newName, IPlotTemplateGroup targetGroup);

		/// <summary>
		/// Gets the plot instances derived from this plot template.
		/// </summary>
		/// <returns>an empty collection if no instances exists, otherwise the collection of instances</returns>
		[NotNull]
		IEnumerable<IPlot> GetPlotInstances();

		/// <summary>
		/// Creates a <see cref="IPlotTemplateInstanceUpdater" /> for all plot instances which use this template.
		/// </summary>
		/// <returns>the requested updater.</returns>
		[NotNull]
		IPlotTemplateInstanceUpdater CreatePlotUpdater();

		/// <summary>
		/// Creates a updater for all given instances.
		/// If you really need to update every plot instance you should use the <see cref="CreatePlotUpdater()" /> function.
		/// </summary>
		/// <param name="toUpdate">The instances to update. Instances which are not based on this template will be ignored.</param>
		/// <returns>the requested updater.</returns>
		[NotNull]
		IPlotTemplateInstanceUpdater CreatePlotUpdater([NotNull] IEnumerable<IPlot> toUpdate);

		/// <summary>
		/// Creates a updater for all given instances.
		/// If you really need to update every plot instance you should use the <see cref="CreatePlotUpdater()" /> function.
		/// </summary>
		/// <param name="toUpdate">The fids instances to update. Instance which are not based on this template will be ignored.</param>
		/// <returns>the requested updater.</returns>
		[NotNull]
		IPlotTemplateInstanceUpdater CreatePlotUpdater([NotNull] IEnumerable<long> toUpdate);

		/// <summary>
		/// Gets a value indicating whether this instance has plot instances.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance has plot instances; otherwise, <c>false</c>.
		/// </value>
		bool HasPlotInstances { get; }
	}
}
