using JetBrains.Annotations;
using System.ComponentModel;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Contains data related to <see cref="IPlotTemplateInstanceUpdater.PlotUpdating"/>
    /// </summary>
    public class PlotUpdatingEventArgs : CancelEventArgs
    {
        public PlotUpdatingEventArgs(
            [NotNull] IPlot plot
            )
            : base(false)
        {
            // Cancel stays false so the plot is updated unless a handler sets Cancel or CancelAll.
            Plot = plot;
            CancelAll = false;
        }

        /// <summary>
        /// The plot that is going to be updated.
        /// </summary>
        [NotNull]
        public IPlot Plot { get; private set; }

        /// <summary>
        /// Setting this to <see langword="true"/> will cancel updating of all following plots.
        /// </summary>
        public bool CancelAll { get; set; }
    }
}
