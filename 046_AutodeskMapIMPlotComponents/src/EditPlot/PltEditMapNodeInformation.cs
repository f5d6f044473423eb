using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;
using System;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
    /// <summary>
    /// Navigator node to access the Map of a plot.
    /// </summary>
    public class PltEditMapNodeInformation : FeatureNodeInformation
    {
        /// <summary>
        /// Constructor of the class to creates a map node view based on a feature.
        /// </summary>
        /// <param name="plotMap">The map feature.</param>
        public PltEditMapNodeInformation([NotNull] IPlotMap plotMap)
            : base (plotMap.Feature)
        {
            if (plotMap == null)
                throw new ArgumentNullException("plotMap");
            // Keeps the plot map next to the feature the base node was built from.
            PlotMap = plotMap;
        }

        /// <summary>
        /// The plot map
        /// </summary>
        public IPlotMap PlotMap { get; private set; }
    }
}
