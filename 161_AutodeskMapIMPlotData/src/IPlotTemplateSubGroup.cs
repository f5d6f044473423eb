namespace Autodesk.Map.IM.Plot.Data {
	using JetBrains.Annotations;

	/// <summary>
	/// Describes a subgroup of the plot library.
	/// </summary>
	public interface IPlotTemplateSubGroup : IPlotTemplateGroup {
		/// <summary>
		/// Moves this instance to a different position in the hierarchy.
		/// </summary>
		/// <param name="moveBefore">The new prececessor.</param>
		void Move(IPlotTemplateSubGroup moveBefore);

		/// <summary>
		/// Deletes this instance.
		/// </summary>
		void Delete();
	}
}
