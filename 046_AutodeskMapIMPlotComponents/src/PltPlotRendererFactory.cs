using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Factory class for configurated plot renderer instances.
    /// </summary>
    ///
    /// <remarks>
    /// This factory provides renderer with preset rendering settings.
    /// </remarks>
    public static class PltPlotRendererFactory
    {
        /// <summary>
        /// Creates a plot renderer with the given configuration.
        /// </summary>
        ///
        /// <remarks>
        /// Callers of this method take the responsibility for disposing the renderer.
        /// </remarks>
        ///
        /// <param name="rendererConfiguration">The configuration type to create.</param>
        /// <param name="plotBase">Plot or Plottemplate content to render.</param>
        ///
        /// <returns>A plot renderer instance.</returns>
        /// <exception cref="ArgumentNullException">plotBase is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">rendererConfiguration has unknown value.</exception>
        public static PltPlotRenderer CreateRenderer(RendererConfiguration rendererConfiguration, IPlotBase plotBase)
        {
            // Keeps the current rendering behaviour, with no compatibility adjustments.
            return CreateRenderer(rendererConfiguration, plotBase, RenderingCompatibility.None);
        }

        /// <summary>
        /// Creates a plot renderer with the given configuration and additional compatibility setting.
        /// </summary>
        ///
        /// <remarks>
        /// Callers of this method take the responsibility for disposing the renderer.
        /// </remarks>
        ///
        /// <param name="rendererConfiguration">The configuration type to create.</param>
        /// <param name="plotBase">Plot or Plottemplate content to render.</param>
        /// <param name="compatibility">Controlling the rendering result to be compatible to which previous AutoCAD Plot version.</param>
        ///
        /// <returns>A plot renderer instance.</returns>
        /// <exception cref="ArgumentNullException">plotBase is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">rendererConfiguration has unknown value.</exception>
        public static PltPlotRenderer CreateRenderer(RendererConfiguration rendererConfiguration, IPlotBase plotBase, RenderingCompatibility compatibility)
        {
            if (null == plotBase)
            {
                throw new ArgumentNullException("plotBase");
            }

            PltPlotRenderer renderer = new PltPlotRenderer(plotBase);
            // Every configuration flags the plot as rendered.
            renderer.MarkPlotRendered = true;

            switch (rendererConfiguration)
            {
                case RendererConfiguration.FastEdit:
                    // FastEdit skips the paperspace layout and every map display model, and
                    // renders only objects that match the annotation scale.
                    renderer.CreatePaperspaceLayout = false;
                    renderer.SetLoadAllMapDisplayModels(false);
                    renderer.GlobalRenderingSettings |= RenderingModeOptions.RenderAnnotationScaleMatchingOnly;

                    // Since version 7.8 by default in FastEdit hatches get no longer truncated.
                    // This is a workaround to get the previous behavior that is nearly identical to TB7.8 and before
                    renderer.GlobalRenderingSettings |= RenderingModeOptions.TruncateHatchesRegardingMapProperties;
                    break;

                // Edit works like FastEdit but still loads the main map's display model and
                // renders hatches that are not object-scaled.
                case RendererConfiguration.Edit:
                    renderer.CreatePaperspaceLayout = false;
                    renderer.SetLoadAllMapDisplayModels(false);

                    // A plot without a main map gets no map display model at all.
                    IPlotMap mainMap = plotBase.MainMap;
                    if (null != mainMap)
                    {
                        renderer.SetLoadMapDisplayModel(mainMap, true);
                    }

                    renderer.GlobalRenderingSettings |= RenderingModeOptions.RenderAnnotationScaleMatchingOnly;
                    renderer.GlobalRenderingSettings |= RenderingModeOptions.TruncateHatchesRegardingMapProperties;
                    renderer.GlobalRenderingSettings |= RenderingModeOptions.RenderNonObjectScaledHatches;
                    break;

                case RendererConfiguration.BatchPlot:
                    // Batch plotting runs without user interaction, so the progress bar is off;
                    // otherwise it matches Plot.
                    renderer.ShowProgressBar = false;
                    renderer.CreatePaperspaceLayout = true;
                    renderer.SwitchToLayout = true;
                    break;

                case RendererConfiguration.Preview:
                case RendererConfiguration.Plot:
                    renderer.CreatePaperspaceLayout = true;
                    renderer.SwitchToLayout = true;
                    break;

                // EmptyDwg loads no display models at all, neither for the plot nor for any map.
                case RendererConfiguration.EmptyDwg:
                    renderer.CreatePaperspaceLayout = false;
                    renderer.LoadPlotDisplayModel = false;
                    renderer.SetLoadAllMapDisplayModels(false);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("rendererConfiguration");
            }

            // Only TB2010 compatibility changes the renderer; any other value leaves it as
            // configured above.
            if (compatibility != RenderingCompatibility.None && compatibility == RenderingCompatibility.TB2010)
            {
                SetRenderingCompatibilityMode(renderer, compatibility);
            }

            return renderer;
        }

        /// <summary>
        /// Configures the given renderers for the desired rendering compatibility mode.
        /// </summary>
        /// <param name="plotRenderer">Renderer instance to configure.</param>
        /// <param name="compatibility">Desired compatibility mode.</param>
        public static void SetRenderingCompatibilityMode(PltPlotRenderer plotRenderer, RenderingCompatibility compatibility)
        {
            if (null == plotRenderer)
            {
                throw new ArgumentNullException("plotRenderer");
            }

            // Both operands test the same condition, so None returns early.
            if (RenderingCompatibility.None == compatibility || RenderingCompatibility.None == compatibility)
            {
                return;
            }

            IPlotBase plotBase = plotRenderer.PlotBase;
            IPlotMap mainMap;

            // Without a main map there is nothing to reorder, and the renderer stays unchanged.
            if (null == (mainMap = plotBase.MainMap))
            {
                return;
            }

            // For island maps, only the main map's display model is loaded, and rendering stays
            // limited to objects at annotation scale.
            if (mainMap.IsIslandMap)
            {
                plotRenderer.LoadPlotDisplayModel = false;

                // only display model of main map is rendered, according to PrintAutoCADTB 2010
                plotRenderer.SetLoadMapDisplayModel(mainMap, true);

                // render at all infinite objects at annotation scale anyway
                plotRenderer.GlobalRenderingSettings |= RenderingModeOptions.RenderAnnotationScaleMatchingOnly;
            }

            // Render order is the main map, then the plot itself, then the other maps in library
            // order; the main map is skipped in the loop so it is never added twice.
            IList<IPlotEntity> rendererLayoutRenderOrder = new List<IPlotEntity>();

            // render main map as first
            rendererLayoutRenderOrder.Add(mainMap);

            // render rest
            rendererLayoutRenderOrder.Add(plotBase);
            foreach (IPlotMap map in plotBase.Maps)
            {
                if (!map.IsMainMap())
                {
                    rendererLayoutRenderOrder.Add(map);
                }
            }

            plotRenderer.LayoutRenderingOrder = rendererLayoutRenderOrder;
        }
    }
}
