/*
 * Opens the generic plot dialog in its create-new-template layout. When the main controller raises
 * Initialized, the handler retitles the dialog, shows template groups, forces Plot Now on and
 * hides that checkbox. It then preselects the template group that matches the selected item. A
 * selected template maps to its parent group, and a selected template group maps to itself.
 */
using System;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    /// <summary>
    /// Creates a new Template from a DWG layout.
    /// </summary>
    [PltMinPermission(PlotLibraryAccessLevel.Writing, PlotLibraryTargetType.SystemFeatureClass)]
    [PltPrerequisiteSingleNodeSelected]
    [PltPrerequisiteNodeType(typeof(IPlotTemplateGroup))]
    [PltPrerequisiteNodeType(typeof(IPlotTemplate))]
    public class PltCreateNewPlotTemplateCommand : PltGenericPlotDialogCommand
    {
        public PltCreateNewPlotTemplateCommand(PltPlotLibrary library)
            : base(DialogZones.CreateNewPlotTemplateLayout, Resources.txt_CreateTemplate, library, Resources.menu_CreateNewTemplate)
        {
        }

        /// <summary>
        /// The base setup runs first. The handler is attached here so that it runs when the
        /// controller reports Initialized.
        /// </summary>
        protected override void InitializeMainController(PltMainFormController mainController)
        {
            base.InitializeMainController(mainController);
            mainController.Initialized += HandleMainControllerInitialized;
        }

        private void HandleMainControllerInitialized(object sender, EventArgs e)
        {
            PltMainFormController mainController = (PltMainFormController)sender;
            mainController.Title = Resources.txt_PlotNewTemplateFormTitle;
            mainController.SaveSettingsController.ShowTemplateGroups = true;
            mainController.SaveSettingsController.UiControl.SavePlotDefinitionControl.PlotNow = true;
            mainController.SaveSettingsController.UiControl.PlotNowCheckBoxVisible = false;

            // Only the first selected item is looked at, because both paths through the loop body
            // end in break.
            foreach (IPlotLibraryItem pltLibItem in PlotLibrary.GetSelectedLibraryItems<IPlotLibraryItem>())
            {
                IPlotTemplateGroup templateGroup = null;
                if (pltLibItem is IPlotTemplate)
                {
                    // If the template's parent is not a template group, the cast yields null and
                    // no group is preselected.
                    templateGroup = pltLibItem.Parent as IPlotTemplateGroup;
                }
                else if (pltLibItem is IPlotTemplateGroup)
                {
                    templateGroup = (IPlotTemplateGroup)pltLibItem;
                }

                if (templateGroup == null)
                {
                    break;
                }

                // Preselection goes through the static PltMainFormController.Current rather than
                // the sender cast above; null is passed as the second argument.
                PltMainFormController.Current.SaveSettingsController.PreselectSettings(templateGroup, null);
                break;
            }
        }
    }
}
