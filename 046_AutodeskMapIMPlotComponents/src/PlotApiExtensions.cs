using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Map.IM.Display.GraphicsGeneration;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Plot.Api;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Extension methods for plot API classes.
    /// </summary>
    public static class PlotApiExtensions
    {
        /// <summary>
        /// Inspects the referenced display models and a message, if any of them is not valid.
        /// </summary>
        /// <param name="plotRenderer">The plot renderer that represents the currently open plot.</param>
        /// <returns><c>true</c>, if the inspection was successful, else <c>false</c></returns>
        public static bool InspectDisplayModels(this PltPlotRenderer plotRenderer)
        {
            if (plotRenderer == null)
            {
                throw new ArgumentNullException("plotRenderer");
            }

            // Shorthand that allows the plot-wide default repository and shows any failure in a
            // message box.
            return plotRenderer.InspectDisplayModels(true, true);
        }

        /// <summary>
        /// Inspects the referenced display models and a message, if any of them is not valid.
        /// </summary>
        /// <param name="plotRenderer">The plot renderer that represents the currently open plot.</param>
        /// <param name="allowDefaultRepositoryForPlot">if set to <c>true</c>, the plot may get a plot-wide default repsoitory (default configured display mode repository).</param>
        /// <param name="showError">if set to <c>true</c> [show error].</param>
        /// <returns>@true, if the inspection was successful, else <c>false</c></returns>
        public static bool InspectDisplayModels(this PltPlotRenderer plotRenderer, bool allowDefaultRepositoryForPlot, bool showError)
        {
            string message;
            bool result = plotRenderer.InspectDisplayModels(allowDefaultRepositoryForPlot, out message);
            // No box is shown for a null or empty message, but the false result is still returned.
            if (!result && showError && !string.IsNullOrEmpty(message))
            {
                // The AutoCadWindowWrapper is passed as owner, so the box is modal to that window.
                MessageBox.Show(new AutoCadWindowWrapper(), message, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return result;
        }

        /// <summary>
        /// Inspects the referenced display models and a message, if any of them is not valid.
        /// </summary>
        /// <param name="plotRenderer">The plot renderer that represents the currently open plot.</param>
        /// <param name="allowDefaultRepositoryForPlot">if set to <c>true</c> [allow default repository for plot].</param>
        /// <param name="errorMessage">Outputs an error message, if failed.</param>
        /// <returns><c>true</c>, if the inspection was successful, else <c>false</c></returns>
        /// <exception cref="ArgumentNullException">plotRenderer is null</exception>
        public static bool InspectDisplayModels(this PltPlotRenderer plotRenderer, bool allowDefaultRepositoryForPlot, out string errorMessage)
        {
            if (plotRenderer == null)
            {
                throw new ArgumentNullException("plotRenderer");
            }

            errorMessage = null;
            // The generator service may be absent, so the repository path below falls back to the
            // process's current directory.
            var generator = ((Data.IPlotEntity)plotRenderer.PlotBase).Connection.Document.ApplicationObject.Services.GetService<IGraphicsGenerator>();

            // determine the plot's and the maps' display model repository
            var repositoryDirectoryName = generator == null ? Environment.CurrentDirectory : generator.Settings.DefaultRepositoryPath;
            var repositoryDirectoryInfo = new DirectoryInfo(repositoryDirectoryName);
            var defaultRepository = Display.DisplayModelManagement.DisplayModelsRepositoryFactory.Create(repositoryDirectoryInfo, generator == null ? null : generator.Settings);

            // build a list of repositories that may ne used for display model lookup.
            var repositories = plotRenderer.DisplayModelLookupRepositories;
            // Contains keeps repeated inspections from adding the default repository to the lookup
            // list a second time.
            if (allowDefaultRepositoryForPlot && !repositories.Contains(defaultRepository))
            {
                repositories.Add(defaultRepository);
            }

            // Maps get null repositories, so they are looked up only in the generator's configured
            // repository. If the list built above is empty, the plot-wide model uses that
            // repository too.
            foreach (var pair in PlotDataExtensions.InspectDisplayModels(plotRenderer.PlotBase, repositories, null))
            {
                var displayModel = pair.Value;
                // Only the first failing entity is reported. The enumeration is lazy, so display
                // models after it are never loaded.
                if (displayModel == null)
                {
                    var map = pair.Key as Data.IPlotMap;
                    if (map != null)
                    {
                        // A map is identified by its DrawIndex and the name of its parent library
                        // item.
                        errorMessage = string.Format(Components.Properties.Resources.error_MapDisplayModelNotFoundOrValid, map.DrawIndex, ((Data.IPlotLibraryItem)map.Parent).Name);
                        return false;
                    }
                    // A key that is neither a map nor a plot base is skipped.
                    var plotBase = pair.Key as Data.IPlotBase;
                    if (plotBase != null)
                    {
                        errorMessage = string.Format(Components.Properties.Resources.error_PlotDisplayModelNotFoundOrInvalid, ((Data.IPlotLibraryItem)plotBase).Name);
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
