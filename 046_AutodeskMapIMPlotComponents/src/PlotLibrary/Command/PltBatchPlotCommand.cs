/*
 * Shows the batch plot dialog modally, collects the chosen plots and their copy counts into a
 * PltBatchPlotHandler, and then runs that batch. Before it runs, the chosen plotter and margin
 * offsets are set on the handler. If any queued plot has valid print-to-file settings and the
 * plotter can plot both to file and to paper, a task dialog asks which one to use, and the answer
 * sets HonorPrintToFile. Cancelling the form or the task dialog ends the command with nothing
 * plotted, and so does a selection that yields no copies.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Windows;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;
using AcadCoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    /// <summary>
    /// Executes the Batch plotting of the selected plot items.
    /// </summary>
    [PltPrerequisiteOpenDoc]
    [PltRequireNewPlotOperation]
    [PltSuppressRegeneration]
    public class PltBatchPlotCommand : PltCommand
    {
        /// <summary>
        /// Custom button ids that TaskDialog.Show returns for the two command links; they must
        /// differ from the (int)DialogResult.Cancel value checked in the switch.
        /// </summary>
        private const int PrintToFileButtonId = 1000;
        private const int PrintToPaperButtonId = 2000;

        public PltBatchPlotCommand(PltPlotLibrary plotLibrary)
            : base(plotLibrary, Resources.menu_BatchPlot)
        {
        }

        /// <summary>
        /// Performs the command action.
        /// </summary>
        protected override void ExecuteCommand()
        {
            // Declared outside the using block so GC.KeepAlive below can still reference the
            // handler after the form is disposed.
            PltBatchPlotHandler batchPlot = null;
            using (var batchPlotForm = new PltBatchPlotForm(this.PlotLibrary))
            {
              // Closing or cancelling the form ends the command before any handler is created.
              if (DialogResult.OK != AcadApp.ShowModalDialog(batchPlotForm))
              {
                return;
              }

              var plotterName = batchPlotForm.SelectedPlotter;
              var selectedTemplates = batchPlotForm.SelectedPlots;

              if (selectedTemplates.Count == 0)
              {
                return;
              }

              // Becomes true once any queued plot has valid print-to-file settings. After that,
              // later rows skip the check.
              var useDefaultPlotSettings = false;
              batchPlot = new PltBatchPlotHandler(PlotLibrary.Connection);
              foreach (var selectedRow in selectedTemplates)
              {
                var numberOfCopys = selectedRow.NbrCopies;
                // Rows with zero or negative copies are skipped entirely: they are not queued and
                // do not affect useDefaultPlotSettings. Example: rows with 2, 0 and 1 copies queue
                // two entries.
                if (numberOfCopys <= 0)
                {
                  continue;
                }

                var plotBase = selectedRow.PlotBase;

                if (!useDefaultPlotSettings)
                {
                  var plotInfo = plotBase.PlotInfo;
                  // As long as we don't allow the users to plot across
                  // different groups, there's little point in checking for
                  // dialog plotters here...
                  if (plotInfo.PlotToFileSettingsValid)
                  {
                    useDefaultPlotSettings = true;
                  }
                }

                batchPlot.AddToBatch(plotBase, selectedRow.NbrCopies);
              }

              // Reached when every selected row had a copy count of zero or less.
              if (batchPlot.Count == 0)
              {
                return;
              }

              var askPrintToPaper = false;
              // With no plotter name chosen, the handler gets no plotter or offsets, and the
              // print-to-file question is never asked.
              if (null != plotterName)
              {
                var aci = PltAutoCadConnector.GetCurrent(PlotLibrary.Connection);
                var plotter = aci.GetPlotter(plotterName, false);
                // The question is only asked when the answer matters: at least one plot carries
                // file settings and the plotter offers both outputs.
                askPrintToPaper = useDefaultPlotSettings &&
                                  plotter.SupportsPlotToFile &&
                                  plotter.SupportsPlotToPaper;
                batchPlot.Plotter = plotter;
                // An unset offset on the form is passed on as NaN.
                batchPlot.PlotMarginOffsetX = batchPlotForm.PlotMarginOffsetX ?? double.NaN;
                batchPlot.PlotMarginOffsetY = batchPlotForm.PlotMarginOffsetY ?? double.NaN;
              }

              if (askPrintToPaper)
              {
                bool printToFile;
                // Cancelling here abandons the batch that has already been built; Run is never
                // called.
                if (!AskPrintToPaperOrFile(out printToFile))
                {
                  return;
                }
                // True when the file button was chosen, false when the paper button was chosen.
                batchPlot.HonorPrintToFile = printToFile;
              }

              batchPlot.Run();
            }

            // And finally, don't let the Garbage Collector clean up the
            // background plot worker until after we're done with it.
            GC.KeepAlive(batchPlot);
        }

        /// <summary>
        /// Builds a command-link task dialog with the two choice buttons plus Cancel. It returns
        /// false on Cancel or any unrecognised result, and in that case printToFile is left false.
        /// </summary>
        private bool AskPrintToPaperOrFile(out bool printToFile)
        {
            TaskDialog td = new TaskDialog();
            td.MainInstruction = Resources.msg_SomePlotArePrintToFileTaskDialog;
            td.WindowTitle = Resources.txt_BatchPlotTaskDialog;
            td.Id = "TempId"; 
            td.ContentText = string.Empty;
            td.VerificationText = string.Empty;
            td.EnableHyperlinks = true;
            td.AllowDialogCancellation = true;
            td.UseCommandLinks = true;
            td.Width = 0;
            td.WidthInXP = 0;
            
            td.CommonButtons = TaskDialogCommonButtons.Cancel;
            td.MainIcon = TaskDialogIcon.None;

            TaskDialogButton yesButton =
              new TaskDialogButton(PrintToFileButtonId,
              Resources.msg_BatchPrintToFileButtonTaskDialog);

                  TaskDialogButton noButton =
            new TaskDialogButton(PrintToPaperButtonId,
            Resources.msg_BatchPrintToPaperTaskDialog);

            td.Buttons.Add(yesButton);
            td.Buttons.Add(noButton);

            td.EnableVerificationHandler = false;
            td.Callback += 
              delegate(ActiveTaskDialog dlg, TaskDialogCallbackArgs args, object cbData)
              { return false; };

            // Owned by the AutoCAD main window, so the dialog is modal over it.
            int res = td.Show(AcadCoreApp.MainWindow.Handle);
            switch (res)
            {
                case PrintToFileButtonId:
                    printToFile = true;
                    break;
                case PrintToPaperButtonId:
                    printToFile = false;
                    break;
                // Cancel, a dismissal (allowed by AllowDialogCancellation) and any other return
                // value all share this branch.
                case (int)DialogResult.Cancel:
                default:
                    printToFile = false;
                    return false;

            }
            return true;
        }
    }
}
