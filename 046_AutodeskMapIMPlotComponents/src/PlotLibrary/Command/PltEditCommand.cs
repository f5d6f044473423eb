/*
 * Opens the plots selected in the plot library for editing. ExecuteCommand rejects empty or mixed
 * selections. For each plot item it checks the InUse flag, asks the user what to do with plots
 * already open, picks a renderer configuration, renders, and zooms the drawing to the plot's paper
 * area. A plot whose display models fail inspection is rendered into an empty drawing and its edit
 * form is shown. The rest of the selection is then left unprocessed. The command reports failure
 * when every counted plot was cancelled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Display.DisplayModelManagement;
using Autodesk.Map.IM.Display.GraphicsGeneration;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    using Exception = System.Exception;

    [PltSuppressRegeneration]
    [PltPrerequisiteQuiescent]
    [PltRequireNewPlotOperation]
    [PltMinPermission(PlotLibraryAccessLevel.Writing, PlotLibraryTargetType.SystemFeatureClass)]
    public class PltEditCommand : PltCommand
    {
        public PltEditCommand(PltPlotLibrary library)
            : base(library, Resources.menu_Edit)
        { }

        protected override void ExecuteCommand()
        {
            ICollection<PltTreeNode> nodes = PlotLibrary.SelectedItems;

            // An empty selection ends the command as failed without any message.
            if (nodes.Count == 0)
            {
                Succeeded = false;
                return;
            }

            // Mixed selections are refused with an error naming the command text, before any plot
            // is touched.
            if (!AllNodesAreOfSameType(nodes))
            {
                PltTools.ShowError(String.Format(Resources.command_DifferentItems, CommandText));
                Succeeded = false;
                return;
            }

            int succeededCounter = 0;
            int failedCounter = 0;

            foreach (PltTreeNode node in nodes)
            {
                // Items that are not plots are skipped without changing either counter.
                if (node.PlotLibraryItem is IPlotBase)
                {
                    IPlotBase plot = (IPlotBase)node.PlotLibraryItem;

                    // Counted before the outcome is known; only a Cancel answer adds to
                    // failedCounter, so a Yes answer, a normal open or a handled exception all
                    // leave this plot counted as a success.
                    succeededCounter++;
                    try
                    {
                        // Check whether the plot item has already been opened by some process
                        // The flag "InUse" marks the plot as opened by some process.
                        PltPlotRenderer renderer;
                        if (plot.InUse)
                        {
                            DialogResult dialogResult =
                                MessageBox.Show(
                                    String.Format(Resources.msg_PlotNotSuccessfullyOpened,
                                        plot.Name), ProductInfo.CurrentProductName,
                                    MessageBoxButtons.YesNoCancel,
                                    MessageBoxIcon.Question,
                                    MessageBoxDefaultButton.Button1);

                            // No falls through to the normal edit path below; Yes renders the plot
                            // into an empty drawing and moves to the next node without touching
                            // InUse; Cancel counts a failure and skips the plot.
                            switch (dialogResult)
                            {
                                case DialogResult.No:
                                    break;

                                case DialogResult.Yes:
                                    {
                                        renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.EmptyDwg, plot);
                                        renderer.Render();
                                        continue;
                                    }

                                case DialogResult.Cancel:
                                    failedCounter++;
                                    continue;
                            }
                        }

                        // when InUse (which tells that the plot is edited by another user) = true, do not set it on false, when editing is finished
                        // the InUse flag only tells, whether the plot is open for editing
                        plot.InUse = true;

                        // Templates get the FastEdit configuration, all other plots the Edit
                        // configuration.
                        if (plot is IPlotTemplate)          // template
                            renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.FastEdit, plot);
                        else
                            renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.Edit, plot);

                        // inspect some issues like legacy display models
                        bool quitPlot = false;
                        bool isErrorCase = false;
                        // When inspection fails, the edit renderer is replaced by one for an empty
                        // drawing, and both flags are set so the edit form is shown and the loop
                        // stops after this plot.
                        if (!renderer.InspectDisplayModels())
                        {
                            renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.EmptyDwg, plot);
                            quitPlot = true;
                            isErrorCase = true;
                        }
                        renderer.Render();

                        // zoom to paper area
                        Autodesk.Map.IM.Graphic.Polygon paperCover = plot.PaperCover;
                        Autodesk.Map.IM.Graphic.BoundingCube paperBorder = paperCover.Bounds;

                        PltPlotDwg plotDwg = renderer.PlotDwg;

                        // The generator's display model is cleared only when the service is
                        // registered.
                        IGraphicsGenerator graphicsGenerator = this.PlotLibrary.Connection.Document.ApplicationObject.Services.GetService<IGraphicsGenerator>();
                        if (graphicsGenerator != null)
                        {
                            graphicsGenerator.DisplayModel = null;
                        }
                        if (plotDwg != null)
                        {
                            // Zooming uses the bounds of the paper cover with a 0.5 argument, and
                            // is skipped when the renderer produced no drawing.
                            PltTools.ZoomToGeometryAsync(paperBorder, 0.5, plotDwg.AcadDocument, true);
                        }

                        // show editform as dialog
                        if (isErrorCase)
                        {
                            // Reached only after a failed inspection, once the empty drawing has
                            // been rendered and zoomed; the loop then breaks, so later selected
                            // plots stay unopened.
                            PltShowFormCommand command = new PltShowFormCommand(PlotLibrary, plot);
                            command.Execute();
                        }
                        // prevent having more than 1 plot in the same process
                        if (quitPlot)
                            break;
                    }
                    catch (Exception e)
                    {
                        PltGlobalExceptionHandler handler = new PltGlobalExceptionHandler(true, false);
                        // Exceptions the global handler does not handle are rethrown with InUse
                        // still as set above; handled ones reset InUse and end the loop.
                        if (!handler.Handle(e))
                        {
                            throw;
                        }

                        plot.InUse = false;
                        break;
                    }
                }
            }

            // Example: with three plots where two are cancelled, the counters are 3 and 2, so
            // Succeeded is left unchanged. With two plots both cancelled, they are 2 and 2 and the
            // command fails. A selection with no plot items gives 0 and 0 and also fails.
            if (succeededCounter == failedCounter)
                Succeeded = false;
        }
    }
}
