using System;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
    /// <summary>
    /// Extensions for simpler rendering of given <see cref="IPlotBase"/> in <see cref="PltEditPlotController"/> instances.
    /// </summary>
    public static class PltEditExtensions
    {
        /// <summary>
        /// Renders the current <see cref="PltEditPlotController.ActivePlot"/> in the current AutoCAD instance.
        /// </summary>
        public static void RenderCurrentPlotBase([NotNull]this PltEditPlotController plotController)
        {
            // Unlike the other checks here, a null active plot is not an error; nothing is
            // rendered.
            if (plotController == null)
            {
                throw new ArgumentNullException("plotController");
            }

            IPlotBase plotBase = plotController.ActivePlot;
            if (plotBase == null)
            {
                return;
            }
            plotBase.Refresh();
            // The plot is marked not in use before rendering in edit mode.
            plotBase.InUse = false;

            PltPlotRenderer renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.Edit, plotBase);
            renderer.Render();
            PltPlotDwg plotDwg = renderer.PlotDwg;
            if (plotDwg != null)
            {
                // Zooming happens only when a drawing was produced, using the paper cover bounds
                // with a 0.5 factor.
                PltTools.ZoomToGeometryAsync(plotBase.GetValidatedPaperCover().Bounds, 0.5, plotDwg.AcadDocument, true);
            }
        }
    }
}
