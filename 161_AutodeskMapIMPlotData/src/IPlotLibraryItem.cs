namespace Autodesk.Map.IM.Plot.Data {
	using System.Collections.Generic;
	using JetBrains.Annotations;

	/// <summary>
	/// Describes an item in the plot library hierarchy.
	/// </summary>
	public interface IPlotLibraryItem : IPlotEntity {
		/// <summary>
		/// Gets the parent of this library item.
		/// </summary>
		[CanBeNull]
		IPlotLibraryItem Parent { get; }

		/// <summary>
		/// The priority of an item (if not set, it's FID is used).
		/// </summary>
		long Priority { get; set; }

		/// <summary>
		/// Whether or not a template is active (retired templates cannot be used to instantiate plots).
		/// </summary>
		bool Active { get; set; }

		/// <summary>
		/// indicates whether this item has items below.
		/// </summary>
		bool HasChildren { get; }

		/// <summary>
		/// gets the children of this item.
		/// </summary>
		ICollection<IPlotLibraryItem> Children { get; }
		
		/// <summary>
		/// Gets the name of the plot library item.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		string Name { get; }
		
		/// <summary>
		/// Gets the full path.
		/// </summary>
		/// <value>
		/// The full path.
		/// </value>
		string FullPath { get; }
	}
}
