using JetBrains.Annotations;
using System;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Contains data applicable to the <see cref="IPlotTemplateInstanceUpdater.PlotUpdated"/> event.
    /// </summary>
    public class PlotUpdatedEventArgs : EventArgs
    {
        public PlotUpdatedEventArgs(
            [NotNull] IPlot plot
            )
        {
            // Plot is set once here and handlers can only read it.
            Plot = plot;
        }

        /// <summary>
        /// The plot that has been updated.
        /// </summary>
        [NotNull]
        public IPlot Plot { get; private set; }
    }
}
