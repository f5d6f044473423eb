namespace Autodesk.Map.IM.Plot.Data.Filter {
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Walks a library group's tree depth first. A subgroup the group filter accepts is collected and
	/// walked in turn; a refused one is skipped with its whole subtree. A plot or template is collected when
	/// the plot base filter accepts it.
	/// </summary>
	public class PltLibrarySpider {
		private readonly IPlotLibraryGroup root;
		private readonly IPltFilter groupFilter;
		private readonly IPltFilter plotBaseFilter;
		private readonly List<IPlotLibraryItem> skippedSubtrees = new List<IPlotLibraryItem>();
		private readonly List<IPlotLibraryItem> skippedItems = new List<IPlotLibraryItem>();

		public PltLibrarySpider(IPlotLibraryGroup root, IPltFilter groupFilter, IPltFilter plotBaseFilter) {
			if (root == null) throw new ArgumentNullException("root");
			if (groupFilter == null) throw new ArgumentNullException("groupFilter");
			if (plotBaseFilter == null) throw new ArgumentNullException("plotBaseFilter");
			this.root = root;
			this.groupFilter = groupFilter;
			this.plotBaseFilter = plotBaseFilter;
		}

		public PltLibrarySpider(IPlotLibraryGroup root, FilterDelegate groupFilter, FilterDelegate plotBaseFilter)
			: this(root, new PltDefaultFilter(groupFilter), new PltDefaultFilter(plotBaseFilter)) {
		}

		/// <summary>Whether <see cref="GoSpidering"/> records what it skips (false by default).</summary>
		public bool RecordSkipped { get; set; }

		/// <summary>The groups refused by the group filter in the last walk, when <see cref="RecordSkipped"/> is set.</summary>
		public ICollection<IPlotLibraryItem> SkippedSubtrees {
			get { return skippedSubtrees; }
		}

		/// <summary>The plots and templates refused by the plot base filter in the last walk, when <see cref="RecordSkipped"/> is set.</summary>
		public ICollection<IPlotLibraryItem> SkippedItems {
			get { return skippedItems; }
		}

		/// <summary>
		/// Collects the accepted items below the root (the root itself is not in the result), each group
		/// before its children.
		/// </summary>
		public ICollection<IPlotLibraryItem> GoSpidering() {
			skippedSubtrees.Clear();
			skippedItems.Clear();
			var result = new List<IPlotLibraryItem>();
			Walk(root, result);
			return result;
		}

		private void Walk(IPlotLibraryItem group, List<IPlotLibraryItem> result) {
			if (!group.HasChildren) return;
			foreach (IPlotLibraryItem child in group.Children) {
				if (child is IPlotLibraryGroup) {
					if (groupFilter.Accept(child)) {
						result.Add(child);
						Walk(child, result);
					} else if (RecordSkipped) {
						skippedSubtrees.Add(child);
					}
				} else if (child is IPlotBase) {
					if (plotBaseFilter.Accept(child)) {
						result.Add(child);
					} else if (RecordSkipped) {
						skippedItems.Add(child);
					}
				}
			}
		}
	}
}
