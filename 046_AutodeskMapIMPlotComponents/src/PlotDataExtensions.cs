using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Display.DisplayModelManagement;
using Autodesk.Map.IM.Display.GraphicsGeneration;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
    using Exception = System.Exception;

    /// <summary>
    /// Extension methods for plot data interfaces.
    /// </summary>
    public static class PlotDataExtensions
    {

        /// <summary>
        /// Helper methods for figuring out the plot's map's length unit, which requires loading the display model map.
        /// </summary>
        /// <param name="plotMap">The plot map.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">plotMap</exception>
        public static MeasuringUnit GetPlotMapLengthUnit(this IPlotMap plotMap)
        {
            // The main map needs no display model loading and uses the connection's own length
            // unit.
            if (plotMap == null)
            {
                throw new ArgumentNullException("plotMap");
            }

            var plotConnection = ((IPlotEntity)plotMap).Connection;
            if (Autodesk.Map.IM.Plot.Data.PlotDataExtensions.IsMainMap(plotMap))
            {
                return plotConnection.Connection.GetUnit(MeasuringUnitType.Length);
            }

            // Fallback for every path below: no display model capture, no loadable display model
            // map, or an exception.
            MeasuringUnit plotLengthUnit = plotConnection.GetDefaultLengthUnit();
            if (!plotMap.IsCaptureDefined(CaptureDefinitions.DisplayModelCaptureDefinition))
            {
                return plotLengthUnit;
            }

            try
            {
                var displayModelMap = PltApiUtils.LoadDisplayModelMap(plotMap);
                if (displayModelMap == null)
                {
                    return plotLengthUnit;
                }
                string csWkt = null;
                MeasuringUnit length = default(MeasuringUnit);
                PltApiUtils.GetCsInfoFromDisplayModelMap(displayModelMap, plotConnection, ref csWkt, ref length);
                return length;
            }
            catch (Exception ex)
            {
                // The exception goes to the silent handler and does not propagate, so a broken
                // display model only makes the default unit come back.
                PltGlobalExceptionHandler.HandleExceptionSilent(ex);
                return plotLengthUnit;
            }
        }

        /// <summary>
        /// Loads all display models that are referenced by a given plot. including all its maps.
        /// </summary>
        /// <param name="plotBase">The plot.</param>
        /// <param name="plotDmRepositories">The display model repositories, that may be used to load the plot-wide display model. If <c>null</c> or empty, all configured display model repositories will be used.</param>
        /// <param name="mapDmRepositories">The display model repositories, that may be used to load any display model map-related display model.  If <c>null</c> or empty, all configured display model repositories will be used.</param>
        /// <returns>An <see cref="IEnumerable{KeyValuePair}"/>, with Key being the (Entity, and Value the loaded display model wrapped in a (Map) display model.</returns>
        /// <remarks>If a display model is not found or not valid, the Value will be null.</remarks>
        public static IEnumerable<KeyValuePair<IPlotEntity, IDisplayModel>> InspectDisplayModels(this IPlotBase plotBase, ICollection<IDisplayModelRepository> plotDmRepositories, ICollection<IDisplayModelRepository> mapDmRepositories)
        {
            // This is an iterator method, so this check and the service lookups below run on the
            // first MoveNext, not when the method is called.
            if (plotBase == null)
            {
                throw new ArgumentNullException("plotBase");
            }

            // A list keeps the plot-wide entry first and the maps in their enumeration order.
            var map2IDisplayModel = new List<KeyValuePair<IPlotEntity, string>>();

            // First put the plot-wide display model to the list.
            IPlotDisplayModelInfo plotDisplayModelInfo = plotBase.DisplayModel;
            if (plotDisplayModelInfo != null)
            {
                // Unlike map entries, the plot-wide entry is not filtered by an empty display
                // model name.
                map2IDisplayModel.Add(new KeyValuePair<IPlotEntity, string>((IPlotEntity)plotBase, plotDisplayModelInfo.DisplayModel));
            }

            // then put any map-related display model to the list.
            foreach (IPlotMap plotMap in plotBase.Maps)
            {
                IPlotDisplayModelInfo displayModelInfo = plotMap.DisplayModel;
                if (displayModelInfo != null)
                {
                    var displayModelName = displayModelInfo.DisplayModel;
                    // A map without a display model name yields no entry at all.
                    if (!string.IsNullOrEmpty(displayModelName))
                    {
                        map2IDisplayModel.Add(new KeyValuePair<IPlotEntity, string>((IPlotEntity)plotMap, displayModelName));
                    }
                }
            }

            // If no repositories were provided, get the configured ones.
            if (plotDmRepositories == null || plotDmRepositories.Count == 0)
            {
                // Only reached for a null or empty collection. The caller's collection is replaced
                // here, never modified.
                IGraphicsGenerator theGenerator = ((IPlotEntity)plotBase).Connection.Document.ApplicationObject.Services.GetService<IGraphicsGenerator>();
                if (theGenerator == null)
                {
                    throw new InvalidOperationException("IGraphicsGenerator service must be registered.");
                }

                plotDmRepositories = new List<IDisplayModelRepository>();
                plotDmRepositories.Add(theGenerator.DisplayModelRepository);
            }
            if (mapDmRepositories == null || mapDmRepositories.Count == 0)
            {
                IGraphicsGenerator theGenerator = ((IPlotEntity)plotBase).Connection.Document.ApplicationObject.Services.GetService<IGraphicsGenerator>();
                if (theGenerator == null)
                {
                    throw new InvalidOperationException("IGraphicsGenerator service must be registered.");
                }

                mapDmRepositories = new List<IDisplayModelRepository>();
                mapDmRepositories.Add(theGenerator.DisplayModelRepository);
            }

            // Repositories are tried in order, and the first Load that returns ends the search. A
            // DisplayModelException moves on to the next repository; any other exception ends the
            // enumeration.
            foreach (var entry in map2IDisplayModel)
            {
                IPlotEntity key = entry.Key;
                string dmName = entry.Value;

                ICollection<IDisplayModelRepository> repositories;
                if (key is IPlotBase)
                {
                    repositories = plotDmRepositories;
                }
                else
                {
                    repositories = mapDmRepositories;
                }

                // Stays null when every repository throws DisplayModelException. Callers treat
                // null as not found or invalid.
                IDisplayModel displayModel = null;
                foreach (IDisplayModelRepository repository in repositories)
                {
                    try
                    {
                        displayModel = repository.Load(dmName);
                        break;
                    }
                    catch (DisplayModelException)
                    {
                        // Ignored because we should try other repositories as well
                    }
                }

                yield return new KeyValuePair<IPlotEntity, IDisplayModel>(key, displayModel);
            }
        }
    }
}
