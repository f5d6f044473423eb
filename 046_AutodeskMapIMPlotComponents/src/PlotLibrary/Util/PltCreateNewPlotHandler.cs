using System;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Util
{
    /// <summary>
    /// Creates the plot or plot template that the plot dialog describes once it closed: from the
    /// selected template or, for a blank layout, from the typed scale and origin, the display model
    /// and the plot settings; saves it in the chosen library group and renders it when the dialog
    /// asked for drawing the layout.
    /// </summary>
    public class PltCreateNewPlotHandler
    {
        private readonly DialogZones layout;
        private readonly UiSaveSettings saveSettings;
        private readonly IPlotTemplate template;
        private readonly AdvancedPlotSettings advancedSettings;
        private readonly IPlotDisplayModelInfo displayModelInfo;
        private readonly IPlotInfo plotInfo;
        private readonly PltAdditionalPlotInfoController additionalPlotInfoController;

        public PltCreateNewPlotHandler(PltMainFormController mainController)
        {
            if (mainController == null)
                throw new ArgumentNullException("mainController");

            layout = mainController.CurrentLayout;
            saveSettings = mainController.SaveSettingsController.PersistedSettings;
            template = mainController.TemplateSelectController.SelectedTemplate;
            advancedSettings = mainController.AdvancedCreateSettingsController.AdvancedSettings;
            displayModelInfo = mainController.DisplayModelController.PlotDisplayModel;
            plotInfo = mainController.SettingsController.PlotInfo;
            additionalPlotInfoController = mainController.AdditionalPlotInfoController;
        }

        /// <summary>
        /// True when the dialog gave a name, a group of the right kind and either a template (plots
        /// only) or a scale and origin.
        /// </summary>
        public bool AllInformationAvailable
        {
            get
            {
                if (string.IsNullOrEmpty(saveSettings.Name))
                    return false;

                if (DialogZones.CreateNewPlotTemplateLayout == layout)
                    return saveSettings.LibraryGroup is IPlotTemplateGroup && advancedSettings != null;

                return saveSettings.LibraryGroup is IPlotGroup && (template != null || advancedSettings != null);
            }
        }

        /// <summary>
        /// Creates the plot base in the library, shows it in the library's tree and, when plotting
        /// was asked for, renders it and opens the host's plot dialog.
        /// </summary>
        public void Run(PltPlotLibrary library)
        {
            if (library == null)
                throw new ArgumentNullException("library");
            if (!AllInformationAvailable)
                throw new InvalidOperationException("The plot dialog did not give all information needed");

            IPlotBase created;
            using (new PltPlotLibraryBlockReset(library))
            {
                created = Create(library.Connection.Library);
                var plot = created as IPlot;
                if (plot != null && additionalPlotInfoController != null)
                    additionalPlotInfoController.UpdateValues(plot);

                library.Reset(created);
            }

            if (true != saveSettings.PlottingRequired)
                return;

            created.InUse = true;
            PltPlotRenderer renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.Plot, created);
            if (!renderer.InspectDisplayModels())
                return;

            renderer.Render();
            PltAutoCadConnector.GetCurrent(library.Connection).ShowPlotDialog();
        }

        private IPlotBase Create(IPlotLibrary plotLibrary)
        {
            if (DialogZones.CreateNewPlotTemplateLayout != layout && template != null)
                return template.Instantiate(saveSettings.Name, (IPlotGroup)saveSettings.LibraryGroup);

            var insertionPoint = new Point(advancedSettings.OriginX, advancedSettings.OriginY);
            var scale = new Scale(1, advancedSettings.Scale);
            if (DialogZones.CreateNewPlotTemplateLayout == layout)
            {
                return plotLibrary.CreatePlotTemplate(saveSettings.Name, (IPlotTemplateGroup)saveSettings.LibraryGroup,
                    insertionPoint, scale, displayModelInfo, plotInfo);
            }

            return plotLibrary.CreatePlot(saveSettings.Name, (IPlotGroup)saveSettings.LibraryGroup,
                insertionPoint, scale, displayModelInfo, plotInfo);
        }
    }
}
