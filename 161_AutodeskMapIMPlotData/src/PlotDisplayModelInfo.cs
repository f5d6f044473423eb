using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data {
	/// <summary>
	/// The Default Implementation for the <see cref="IPlotDisplayModelInfo"/>.
	/// </summary>
	/// <status>revised</status>
	class PlotDisplayModelInfo : IPlotDisplayModelInfo {
		/// <summary>
		/// Creates a new instance of an empty IPlotDisplayModelInfo.
		/// </summary>
		/// <status>revised</status>
		public PlotDisplayModelInfo()
			: this(null) {

		}

		/// <summary>
		/// Creates a new Instance of the IPlotDisplayModelInfo class containing all values of displayModelInfo.
		/// </summary>
		/// <param name="displayModelInfo">If not null all values will be copyed over to the new instance.</param>
		/// <status>revised</status>
		public PlotDisplayModelInfo([CanBeNull] IPlotDisplayModelInfo displayModelInfo) {
			// A null source leaves both names null. The copied values are strings, so later
			// changes to the source do not reach this instance.
			if (displayModelInfo != null) {
				DisplayModel = displayModelInfo.DisplayModel;
				DisplayModelMap = displayModelInfo.DisplayModelMap;
			}
		}

		/// <summary>
		/// Gets or sets the name of the display model used for the true components of the plot (usually the name of the map,
		/// or null if the map has no display model assigned at all (either if no map is attached to the plot or the map has
		/// no assigned display model)
		/// </summary>
		/// <value>The name of the display model map used for the true components of the plot, or null of no display model
		/// is attached.</value>
		/// <status>reviewed</status>
		public string DisplayModelMap {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the name of the display model used for the basic components of the plot, or null if none is to use.
		/// </summary>
		/// <value>The name of the display model used for the basic components of the plot, or null if none is to use.</value>
		/// <status>reviewed</status>
		public string DisplayModel {
			get;
			set;
		}
	}
}
