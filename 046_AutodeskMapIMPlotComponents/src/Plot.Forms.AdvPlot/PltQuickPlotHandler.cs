using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Components;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Forms.AdvPlot
{
    /// <summary>
    /// Quick plot: renders a (temporary) plot into its own drawing and layout, and opens the host's
    /// plot dialog on it when asked.
    /// </summary>
    public class PltQuickPlotHandler
    {
        private readonly IPlot plot;

        public PltQuickPlotHandler(IPlot plot)
        {
            if (plot == null)
                throw new ArgumentNullException("plot");

            this.plot = plot;
        }

        /// <summary>
        /// Renders the plot. With <paramref name="currentMapStyleSession" /> (the drawing whose
        /// current map style the first map was captured in) the first map keeps that map style and
        /// its display model is not loaded.
        /// </summary>
        /// <returns>False when the plot's display models can not be used.</returns>
        public bool RenderIntoDwg(bool showPlotDialog, Document currentMapStyleSession)
        {
            PltPlotRenderer renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.Plot, plot);
            if (currentMapStyleSession != null)
            {
                IPlotMap firstMap = plot.GetMap(0);
                if (firstMap != null)
                    renderer.SetLoadMapDisplayModel(firstMap, false);
            }

            if (!renderer.InspectDisplayModels())
                return false;

            renderer.Render();
            if (showPlotDialog)
                PltAutoCadConnector.GetCurrent(((IPlotEntity)plot).Connection).ShowPlotDialog();

            return true;
        }
    }
}
