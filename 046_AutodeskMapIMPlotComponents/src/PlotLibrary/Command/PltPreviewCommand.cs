using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    using Exception = System.Exception;

    /// <summary>
    /// The preview command tries to open a new Preview so changes to plots can be seen in AutoCAD.
    /// </summary>
    [PltSuppressRegeneration]
    [PltPrerequisiteQuiescent]
    [PltRequireNewPlotOperation]
    public class PltPreviewCommand : PltCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PltPreviewCommand"/> class with the specified plot library.
        /// </summary>
        public PltPreviewCommand(PltPlotLibrary library)
                : base(library, Resources.menu_Preview)
        {
        }

        /// <summary>
        /// Executes the command on the selected items in the plot explorer tree.
        /// </summary>
        protected override void ExecuteCommand()
        {
            var selectedNodes = PlotLibrary.PlotTree.SelectedNodes;
            // With nothing selected the command does nothing and Succeeded is left untouched.
            if (selectedNodes.Count > 0)
            {
                // Folder-like nodes are expanded recursively, so one selection can yield many
                // plots.
                var plotsToPreview = GetSelectedItems(selectedNodes);

                var numberOfItemsToPreview = plotsToPreview.Count;

                // The confirmation appears only for more than one plot and only until the user
                // opts out through the checkbox.
                if (numberOfItemsToPreview > 1 && !PlotLibrary.Connection.Settings.DontShowPreviewWarning)
                {
                    var f = new MessageBoxCheck(string.Format(Resources.command_Preview_MultiPreview, numberOfItemsToPreview), string.Format(Resources.command_Preview_MultiPreviewCaption, numberOfItemsToPreview));
                    var dr = f.ShowDialog();
                    // The opt-out is stored even when the user then answers No.
                    if (f.DontShowAgain)
                    {
                        PlotLibrary.Connection.Settings.DontShowPreviewWarning = true;
                    }

                    // Only No aborts; any other result continues with the preview.
                    if (dr == DialogResult.No)
                        return;                    
                }

                // The loop stops at the first failing plot and opens its form, so later plots are
                // not previewed.
                foreach (var pltBase in plotsToPreview)
                {
                    try
                    {
                        var renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.Preview, pltBase);
                        if (!renderer.InspectDisplayModels())
                        {
                            Succeeded = false;
                            // Failed inspection opens the plot's data form so the user can correct
                            // the settings.
                            var showFormCommand = new PltShowFormCommand(PlotLibrary, pltBase);
                            showFormCommand.Execute();
                            return;
                        }
                        renderer.Render();

                    }
                    catch (Exception e)
                    {
                        // Exceptions are reported and the plot's form opened instead of being
                        // rethrown.
                        PltGlobalExceptionHandler.HandleException(e);
                        Succeeded = false;
                        var showFormCommand = new PltShowFormCommand(PlotLibrary, pltBase);
                        showFormCommand.Execute();
                        return;
                    }
                }
                
                // Always mark the overall operation as succeeded (single items should already throw an exception on fail.
                Succeeded = true;
            }
        }

        /// <summary>
        /// Get the selected plot items (plots, templates)
        /// </summary>
        /// <param name="nodes">The nodes to analyze.</param>
        /// <returns>The collection of plot items</returns>
        private ICollection<IPlotBase> GetSelectedItems(ICollection<System.Windows.Forms.TreeNode> nodes)
        {
            ICollection<IPlotBase> items = new List<IPlotBase>();
            foreach (var item in nodes)
            {
                // A node that is a plot or template is taken as a whole; its children are searched
                // only when it is not.
                if (!AddPlot(items, item))
                {
                    // Children that are not loaded yet are loaded first, otherwise their plots
                    // would be missed.
                    if (item.RequiresLazyLoadingChildren())
                    {
                        item.LazyLoadChildren(PlotLibrary);
                    }
                    if (item.Nodes.Count > 0)
                    {
                        AddItems(items, item.Nodes);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Add plot items (plot, templates) to the plot collection.
        /// </summary>
        /// <param name="items">The collection to add items to.</param>
        /// <param name="nodes">The nodes to process.</param>
        private void AddItems(ICollection<IPlotBase> items, System.Windows.Forms.TreeNodeCollection nodes)
        {
            foreach (System.Windows.Forms.TreeNode n in nodes)
            {
                if (!AddPlot(items, n))
                {
                    if (n.RequiresLazyLoadingChildren())
                    {
                        n.LazyLoadChildren(PlotLibrary);
                    }
                    if (n.Nodes.Count > 0)
                    {
                        AddItems(items, n.Nodes);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the specified node to the plot collection.
        /// </summary>
        /// <param name="plots">The collection to add items to.</param>
        /// <param name="node">The nodes.</param>
        /// <returns> true if the node is an valid plot item otherwise false.</returns>
        private bool AddPlot(ICollection<IPlotBase> plots, System.Windows.Forms.TreeNode node)
        {
            // A plot selected both directly and through its parent folder is added twice.
            var p = node.GetLibraryItem<IPlotBase>();
            if (p != null)
            {
                plots.Add(p);
                return true;
            }
            return false;
        }
    }
}
