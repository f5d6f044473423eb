namespace Autodesk.Map.IM.Plot.Data.Filter {
	using System;

	/// <summary>
	/// A filter that accepts the library items its <see cref="FilterDelegate"/> accepts, with the rules the
	/// plot library's walks use: groups, plot groups, plots and templates, each also in an active-only form.
	/// </summary>
	public class PltDefaultFilter : IPltFilter {
		/// <summary>Accepts every library group (plot groups, template groups and their subgroups).</summary>
		public static readonly FilterDelegate LibraryGroups = item => item is IPlotLibraryGroup;

		/// <summary>Accepts the library groups that are active.</summary>
		public static readonly FilterDelegate ActiveLibraryGroups = item => item is IPlotLibraryGroup && item.Active;

		/// <summary>Accepts the plot groups only.</summary>
		public static readonly FilterDelegate PlotGroups = item => item is IPlotGroup;

		/// <summary>Accepts plots and templates.</summary>
		public static readonly FilterDelegate PlotsTemplates = item => item is IPlotBase;

		/// <summary>Accepts the plots and templates that are active.</summary>
		public static readonly FilterDelegate ActivePlotsTemplates = item => item is IPlotBase && item.Active;

		private readonly FilterDelegate filter;

		public PltDefaultFilter(FilterDelegate filter) {
			if (filter == null) throw new ArgumentNullException("filter");
			this.filter = filter;
		}

		public bool Accept(IPlotLibraryItem item) {
			return item != null && filter(item);
		}
	}
}
