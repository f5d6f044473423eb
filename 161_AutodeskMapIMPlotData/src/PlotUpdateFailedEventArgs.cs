using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Contains data related to <see cref="IPlotTemplateInstanceUpdater.PlotUpdateFailed"/>.
    /// </summary>
    public class PlotUpdateFailedEventArgs : EventArgs
    {
        public PlotUpdateFailedEventArgs([NotNull] IPlot plot, [NotNull] System.Exception sysEx)
        {
            Plot = plot;
            Exception = sysEx;
            // Both flags start false, and a handler must set Handled for the updater to go on to
            // the next plot.
            Handled = false;
            CancelAll = false;
        }

        /// <summary>
        /// Gets the plot whose updating failed.
        /// </summary>
        [NotNull]
        public IPlot Plot { get; private set; }

        /// <summary>
        /// Gets the exception that caused the failure.
        /// </summary>
        [NotNull]
        public System.Exception Exception { get; private set; }

        /// <summary>
        /// Gets/Sets whether this failure event has been handled.
        /// This causes the updater to continue with the next plot.
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// Setting this to <see langword="true"/> will cancel updating of all further plots and the whole process will return as quickly as possible.
        /// </summary>
        public bool CancelAll { get; set; }
    }
}
