/*
 * Plots the plot or template selected in the plot explorer tree. ExecuteCommand refreshes that
 * item and uses its plot info to choose between sending it straight to the plotter and opening the
 * AutoCAD plot dialog. It then renders the item with the plot configuration and acts on its paper
 * space layout. When plot-to-file settings are valid but no per-plot choice is stored,
 * AskForSinglePlotToFile asks the user in a task dialog and may write that choice, or a new output
 * file name, back to the plot. A file name picked for a single run is restored after plotting.
 */
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
using JetBrains.Annotations;
using Autodesk.Windows;
using TaskDialog = Autodesk.Windows.TaskDialog;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    /// <summary>
    /// The plot command opens a <see cref="PltPlotWindow"/> so plots can be plotted with the predefined settings.
    /// </summary>
    [PltSuppressRegeneration]
    [PltPrerequisiteQuiescent]
    [PltRequireNewPlotOperation]
    public class PltPlotCommand : PltCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PltPlotCommand"/> class with the specified plot library.
        /// </summary>
        public PltPlotCommand(PltPlotLibrary library)
            : base(library, Resources.menu_Plot)
        {
        }

        /// <summary>
        /// Executes the command on the selected items in the plot explorer tree.
        /// </summary>
        protected override void ExecuteCommand()
        {
            // Only the single SelectedNode is used here, not the full multi-selection.
            var selectedNode = PlotLibrary.PlotTree.SelectedNode;
            if (selectedNode == null)
            {
                PltTools.WriteToConsole(Resources.Msg_NoItemSelectedInPlotExplorer);
                Succeeded = false;
                return;
            }

            // Any tree item whose NodeItem is not an IPlotBase ends the command below with
            // Succeeded set to false.
            var tag = selectedNode.Tag as PltTreeNodeTag;
            var plotBase = tag.NodeItem as IPlotBase;
            if (plotBase == null)
            {
                PltTools.WriteToConsole(Resources.Msg_NoPlotOrTemplateSelectedInPlotExplorer);
                Succeeded = false;
                return;
            }
            // Refresh the plot data
            plotBase.Refresh();
            // Stays false unless plot-to-file settings are valid, so the default path ends in the
            // AutoCAD plot dialog.
            var sendToPlotter = false;
            var plotInfo = plotBase.PlotInfo;
            // Kept so that a file name chosen in the task dialog for this run can be put back
            // after sending to the plotter.
            var oldPlotFile = plotInfo.PlotToFileName;
           
            if (plotInfo.PlotToFileSettingsValid)
            {
                // A stored value means the user ticked the "always" box earlier; no value means
                // the user is asked again.
                if (!plotInfo.PlotToFileSinglePlotActive.HasValue)
                {
                    var res = AskForSinglePlotToFile(plotBase, plotInfo, out sendToPlotter);
                    if (!res)
                    {
                        // The dialog was cancelled, so the command leaves without rendering, and
                        // Succeeded is not changed here.
                        return;
                    }
                }
                else
                {
                    // A stored true plots straight to file; a stored false goes through the plot
                    // dialog.
                    sendToPlotter = plotInfo.PlotToFileSinglePlotActive.Value;
                }
                
            }
            if (sendToPlotter)
            {
                // The plot file is checked before rendering, inside a progress bar that moves from
                // 0 to 100 around that single check.
                using (var progress = new PltProgressBar(false, false))
                {
                    progress.StatusMessage = Properties.Resources.msg_VerifyingPlotFile;
                    progress.ProgressPercentage = 0;
                    PltApiUtils.VerifyPlotFileBeforeSinglePlot(plotInfo);
                    progress.ProgressPercentage = 100;
                }
            }
            // Render the plot
            var renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.Plot, plotBase);
            // Stops before rendering when the display models fail inspection.
            if (!renderer.InspectDisplayModels())
            {
                Succeeded = false;
                return;
            }
            renderer.Render();
            var pltPlotDwg = renderer.PlotDwg;

            // Select the paper space
            var plotLayout = pltPlotDwg.GetPlotLayout(false);
            if (plotLayout == null)
            {
                PltTools.WriteToConsole(Resources.Msg_PaperSpaceLayoutNotAvailableForPlotOrTemplate);
                Succeeded = false;
                return;
            }
            if (sendToPlotter)
            {
                plotLayout.SendToPlotter(true);
                // Restoring and writing back the old name means a file chosen with the third
                // dialog button is used for this run only.
                plotInfo.PlotToFileName = oldPlotFile;
                plotBase.PlotInfo = plotInfo;
            }
            else
            {
                //  Create the connection to autocad and call the plot dialog
                var connector = PltAutoCadConnector.GetCurrent(plotBase.Connection);
                // Without direct sending, the user finishes plotting in the AutoCAD plot dialog.
                connector.ShowPlotDialog();
            }
        }

        /// <summary>
        /// Asks for a single plot to file and sets the <paramref name="sendToPlotter"/> parameter.
        /// </summary>
        /// <param name="plotBase">The plot (or template).</param>
        /// <param name="plotInfo">The plot info.</param>
        /// <param name="sendToPlotter">if set to <c>true</c> the plot should be put into a file otherwise the <c>false</c>.</param>
        /// <returns><c>true</c> if the intent to send the plot to plotter reached an end otherwhise <c>false</c></returns>
        private bool AskForSinglePlotToFile([NotNull] IPlotBase plotBase, [NotNull]IPlotInfo plotInfo, out bool sendToPlotter)
        {
            var con = plotBase.Connection;
            var plotFc = con.GetPlotFeatureClass("PLT_PLOT");
            // Update privilege on the PLT_PLOT feature class decides whether the "always" checkbox
            // text is shown and whether the choice may be stored.
            var canEdit = plotFc.IsDatabaseOperationAllowed(PrivilegeType.Update);
            sendToPlotter = false;
            var taskDialog = new TaskDialog
            {
                MainInstruction = Resources.msg_PlotIsPrintToFileTaskDialog,
                WindowTitle = Resources.txt_PrintAdjustTaskDialog,
                Id = "TempId",
                ContentText = string.Empty,
                VerificationText = canEdit ? Resources.msg_AlwaysPrintAdjustThisPlotTaskDialog : string.Empty,
                EnableHyperlinks = true,
                AllowDialogCancellation = true,
                UseCommandLinks = true,
                Width = 0,
                WidthInXP = 0,
                CommonButtons = TaskDialogCommonButtons.Cancel,
                MainIcon = TaskDialogIcon.None
            };
            // The ids 1000, 2000 and 3000 are returned by Show and matched in the switch below.
            var okButton = new TaskDialogButton(1000, Resources.msg_PrintPlotButtonTaskDialog);
            var notOKButton = new TaskDialogButton(2000, Resources.msg_AdjustSettingsButtonTaskDialog);
            var outputFileButton = new TaskDialogButton(3000, Resources.msg_SelectOutputFileTaskDialog);
            taskDialog.Buttons.Add(okButton);
            taskDialog.Buttons.Add(notOKButton);
            taskDialog.Buttons.Add(outputFileButton);
            taskDialog.EnableVerificationHandler = false;

            var alwaysDoForThisPlot = false;
            // The callback only records the checkbox state; returning false lets the dialog close
            // as usual.
            taskDialog.Callback += delegate (ActiveTaskDialog taskdialog, TaskDialogCallbackArgs args, object mpcallbackdata)
            {
                if (TaskDialogNotification.VerificationClicked == args.Notification)
                {
                    alwaysDoForThisPlot = args.VerificationFlagChecked;
                }
                return false; // Close the dialog. Return True to keep the dialog open
            };
            var result = taskDialog.Show(Application.MainWindow.Handle);
            // Example: Print with the box ticked sets sendToPlotter to true, falls into case 2000
            // and stores true as PlotToFileSinglePlotActive, so later runs skip this dialog and
            // plot directly.
            switch (result)
            {
                case 1000:
                    sendToPlotter = true;
                    goto case 2000;
                // Adjust settings keeps sendToPlotter false, so the caller opens the AutoCAD plot
                // dialog; with the box ticked, false is stored and this dialog is skipped next
                // time.
                case 2000:
                    if (canEdit && alwaysDoForThisPlot)
                    {
                        plotInfo.PlotToFileSinglePlotActive = sendToPlotter;
                        plotBase.PlotInfo = plotInfo;
                    }
                    return true;
                // Choosing a file writes the new name to the plot before plotting; ExecuteCommand
                // puts the old name back afterwards.
                case 3000:
                    var outputFileDialog = new SaveFileDialog();
                    outputFileDialog.Title = Resources.msg_SelectFile;
                    outputFileDialog.RestoreDirectory = true;
                    outputFileDialog.Filter = string.Format("{0}|*.*", Resources.txt_AllFiles);
                    if (outputFileDialog.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                    sendToPlotter = true;
                    plotInfo.PlotToFileName = outputFileDialog.FileName;
                    plotBase.PlotInfo = plotInfo;
                    // Falls into case 2000, so a ticked box also stores true for later runs.
                    goto case 2000;
                // Cancel or closing the dialog returns false, and the caller stops without
                // plotting.
                default:
                    return false;
            }
        }
    }
}
