using System;

namespace Autodesk.Map.IM.Plot.Data {
	/// <summary>
	/// This class represents event arguments for an plot entity modified event.
	/// </summary>
	/// <typeparam name="T">The type of the entity.</typeparam>
	/// <status>reviewed</status>
	public class PlotEntityModifiedEventArgs<T> : EventArgs where T : class, IPlotEntity {
		/// <summary>
		/// Initializes a new instance of the <see cref="PlotEntityModifiedEventArgs&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="plotEntity">The plot entity.</param>
		/// <exception cref="ArgumentNullException">thrown if the parameter <paramref name="plotEntity"/> is null</exception>
		/// <status>reviewed</status>
		internal PlotEntityModifiedEventArgs(T plotEntity) {
			// Handlers can rely on PlotEntity being non-null. The private setter keeps it fixed
			// after construction.
			if (plotEntity == null) {
				throw new ArgumentNullException("plotEntity");
			}

			PlotEntity = plotEntity;
		}

		/// <summary>
		/// Gets the plot entity.
		/// </summary>
		/// <value>The plot entity.</value>
		/// <status>reviewed</status>
		public T PlotEntity { get; private set; }
	}

	/// <summary>
	/// This class represents event arguments for an plot map capture updated event.
	/// </summary>
	/// <status>reviewed</status>
	public class PlotMapCaptureUpdatedEventArgs : PlotEntityModifiedEventArgs<IPlotMap> {
		/// <summary>
		/// Initializes a new instance of the <see cref="PlotMapCaptureUpdatedEventArgs" /> class.
		/// </summary>
		/// <param name="plotEntity">The plot entity.</param>
		/// <exception cref="ArgumentNullException">thrown if <paramref name="plotEntity"/> is null</exception>
		/// <status>reviewed</status>
		internal PlotMapCaptureUpdatedEventArgs(IPlotMap plotEntity) : base(plotEntity) {}

	}
}
