/*
 * Opens the shared plot dialog in the template-capturing layout to create a plot from a selected
 * template or library group. The class attributes require one selected node that is a template or
 * a library group, plus write permission. The constructor passes the layout, caption and menu text
 * to the base dialog command. The base class supplies the controller, and this class hooks its
 * Initialized event. When that event fires, the handler picks a template and a target group from
 * the selection and preloads them into the dialog.
 */
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    [PltPrerequisiteSingleNodeSelected]
    [PltPrerequisiteNodeType(typeof(IPlotTemplate))]
    [PltPrerequisiteNodeType(typeof(IPlotLibraryGroup))]
    [PltMinPermission(PlotLibraryAccessLevel.Writing, PlotLibraryTargetType.SystemFeatureClass)]
    public class PltNewPlotFromTemplateCommand : PltGenericPlotDialogCommand
    {
        public PltNewPlotFromTemplateCommand(PltPlotLibrary library)
            : base(DialogZones.TemplateCapturingLayout, Resources.txt_CreatePlot, library, Resources.menu_plotNew)
        { }

        protected override void InitializeMainController(PltMainFormController mainController)
        {
            base.InitializeMainController(mainController);
            // The base setup runs first, and only then is the handler attached. Every controller
            // passed here must also go through ReleaseMainController, or the handler stays
            // attached.
            mainController.Initialized += this.HandleMainControllerInitialized;
        }

        protected override void ReleaseMainController(PltMainFormController mainController)
        {
            base.ReleaseMainController(mainController);
            // Detaching here stops the handler from running again for a controller this command no
            // longer uses.
            mainController.Initialized -= this.HandleMainControllerInitialized;
        }

        #region Event Handling
        private void HandleMainControllerInitialized(object sender, System.EventArgs e)
        {
            PltMainFormController mfc = (PltMainFormController)sender;
            mfc.Title = Resources.txt_PlotNewFormTitle;

            System.Collections.Generic.ICollection<PltTreeNode> nodes = this.PlotLibrary.SelectedItems;
            IPlotLibraryItem libraryItem = this.GetFirstItem(nodes);
            PltSelectTemplateController stc = mfc.TemplateSelectController;

            // Loads the template list once, so the search below over stc.Templates has data to
            // read.
            if (!stc.TemplatesLoaded)
            {
                stc.LoadTemplates();
            }

            IPlotLibraryGroup selectedGroup;
            IPlotTemplate plotTemplate = null;

            if (libraryItem is IPlotLibraryGroup)
            {
                // When a template group is selected, its parent becomes the target group; any
                // other group is used as it is.
                selectedGroup = (IPlotLibraryGroup)(libraryItem is IPlotTemplateGroup ? libraryItem.Parent : libraryItem);
                
                foreach (IPlotTemplate template in stc.Templates)
                {
                    // Takes the first entry that is null or has at least one map. If no entry
                    // matches, plotTemplate stays null.
                    if (template == null || template.Maps.GetEnumerator().MoveNext())
                    {
                        plotTemplate = template;
                        break;
                    }
                }
            }
            else
            {
                plotTemplate = (IPlotTemplate)libraryItem;
                // The target is found by going up two levels from the template. If either level is
                // not a library group, selectedGroup ends up null.
                selectedGroup = plotTemplate.Parent as IPlotLibraryGroup;

                if (selectedGroup != null)
                {
                    selectedGroup = selectedGroup.Parent as IPlotLibraryGroup;
                }
            }

            // The suppression scope covers only the Select call and ends when the using block is
            // disposed.
            using (new LayoutingSuppression(mfc, true))
                mfc.TemplateSelectController.Select(plotTemplate);
            
            // Save settings are preselected only when a group was found; the second argument is
            // always null here.
            if (selectedGroup != null)
                mfc.SaveSettingsController.PreselectSettings(selectedGroup, null);
        }
        #endregion
    }
}
