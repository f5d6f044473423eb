/*
 * Saves the one plot selected in the plot explorer tree as a new template, using the name and
 * library location chosen in a save-as form. If the user picks an existing template as the
 * location, the command uses that template's parent group after the user confirms. Any location
 * other than a template group is refused with an error. The save and the following library reset
 * run inside a reset block, and the reset receives the new template item.
 */
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    /// <summary>
    /// The save as command saves a plot as a template in the selected template groups.
    /// </summary>
    [PltMinPermission(PlotLibraryAccessLevel.Writing, PlotLibraryTargetType.SystemFeatureClass)]
    public class PltSavePlotAsTemplateCommand : PltCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PltSavePlotAsTemplateCommand"/> class with the specified plot library.
        /// </summary>
        public PltSavePlotAsTemplateCommand(PltPlotLibrary plotLibrary)
            : base(plotLibrary, Resources.menu_SavePlotAsTemplate)
        { }

        /// <summary>
        /// Executes the command on one selected item in the plot explorer tree of the type plot.
        /// </summary>
        protected override void ExecuteCommand()
        {
            var selectedNodes = PlotLibrary.PlotTree.SelectedNodes;
            // Selecting no nodes or several nodes both fail here.
            if (selectedNodes.Count != 1)
            {
                PltTools.ShowError(string.Format(Resources.command_OnlyOneItemPermitted, CommandText));
                Succeeded = false;
                return;
            }
            var tag = PlotLibrary.PlotTree.SelectedNode.Tag as PltTreeNodeTag;
            if (tag != null)
            {
                var plot = tag.NodeItem as IPlot;
                // Nodes that are not plots, and a cancelled form, end without an error and leave
                // Succeeded unchanged.
                if (plot != null)
                {
                    var saveAsDialog = new PltSaveAsForm(PlotLibrary.Connection);
                    if (saveAsDialog.ShowDialog() == DialogResult.OK)
                    {
                        IPlotEntity lib = saveAsDialog.LibraryLocation;
                        // A template cannot hold the new template, so after confirmation its
                        // parent becomes the location; cancelling fails the command.
                        if (lib is IPlotTemplate)
                        {
                            var libLoc = lib as IPlotTemplate;
                            if (MessageBox.Show(Resources.msg_PlotInsertedInTemplate, CommandText, MessageBoxButtons.OKCancel) == DialogResult.OK)
                            {
                                lib = libLoc.Parent;
                            }
                            else
                            {
                                Succeeded = false;
                                return;
                            }
                        }

                        if (lib is IPlotTemplateGroup)
                        {
                            // Saving and resetting both happen inside the reset block, and Reset
                            // is given the new template item.
                            using (new PltPlotLibraryBlockReset(PlotLibrary))
                            {
                                var templateItem = plot.SaveAsTemplate(saveAsDialog.PlotName, lib as IPlotTemplateGroup);
                                PlotLibrary.Reset(templateItem);
                            }
                        }
                        else
                        {
                            PltTools.ShowError(Resources.msg_TemplateNotInPlotGroup);
                            Succeeded = false;
                        }
                    }
                }
            }
        }
    }
}
