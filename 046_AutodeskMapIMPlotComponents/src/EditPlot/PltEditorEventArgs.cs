using System;
using Autodesk.Map.IM.Plot.Data;
using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace Autodesk.Map.IM.Plot.Components.EditPlot  
{
    /// <summary>
    /// Provides data for the delay-notification of editor to select a new plot. Something was selected and the editor tree needs update.
    /// </summary>
    public class PltEditorEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of the <c>PltEditorEventArgs</c>.
        /// </summary>
        /// <param name="newPlotBase">The new selected plot item.</param>
        public PltEditorEventArgs([CanBeNull] IPlotBase newPlotBase)
        {
            // Null is allowed and means no plot item is selected.
            PlotBase = newPlotBase;
        }

        /// <summary>
        /// Gets the new selected plot item.
        /// </summary>
        [CanBeNull]
        public IPlotBase PlotBase { get; private set; }
    }
}
