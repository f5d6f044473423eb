/*
 * Deletes the selected plot library items after the user confirms. A selection that contains the
 * root is refused before any prompt. Each item is then removed from its parent group according to
 * its type, and items whose ancestor was already deleted in this run are skipped. When a group
 * throws LibraryItemNotRemovableException, the user may delete a plot item from the database
 * instead and close its open DWG. The library view is then reset to the last group handled.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Components.Runtime;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    /// <summary>
    /// Removes/deletes the items from the Plot Library.
    /// </summary>
    [PltMinPermission(PlotLibraryAccessLevel.Writing, PlotLibraryTargetType.SystemFeatureClass)]
    public class PltDeleteCommand : PltCommand
    {
        public PltDeleteCommand(PltPlotLibrary library) : base(library,Resources.menu_Delete)
        {
        }

        protected override void ExecuteCommand()
        {
            // Covers the whole operation; the using disposes it on every early return too.
            using (new PltPlotLibraryBlockReset(PlotLibrary))
            {
                ICollection<PltTreeNode> nodes = PlotLibrary.SelectedItems;
                if (nodes.Count == 0)
                {
                    return;
                }

                foreach (PltTreeNode node in nodes)
                {
                    // All nodes are checked before any prompt, so one root node in the selection
                    // cancels the entire delete.
                    if (node.PlotLibraryItem.Parent == null)
                    {
                        PltTools.ShowError(Resources.command_Delete_CantDeleteRoot);
                        return;
                    }
                    node.TreeNode.ExpandAll();
                }

                string title = nodes.Count == 1 ?
                  Resources.command_Delete_Caption : Resources.command_Delete_CaptionMultiple;

                if (DialogResult.Yes != MessageBox.Show(GetDeleteMessage(nodes), title, MessageBoxButtons.YesNo))
                {
                    return;
                }

                // Set afresh for each item, so after the loop it holds the parent group of the
                // last processed item. It stays null if that item's tag was not a PltTreeNodeTag.
                IPlotLibraryGroup group = null;
                // Records every item processed so far, so that descendants of a deleted group are
                // skipped.
                IList<IPlotLibraryItem> deletedItems = new List<IPlotLibraryItem>();
                bool removeAll = false;
                foreach (PltTreeNode libraryItemNode in nodes)
                {
                    // Example: with group G and plot P inside G both selected, processing G first
                    // means P is skipped. If P comes first in SelectedItems, it is removed on its
                    // own before G.
                    if (isParentAlreadyDeleted(libraryItemNode.PlotLibraryItem, deletedItems))
                    {
                        continue;
                    }

                    deletedItems.Add(libraryItemNode.PlotLibraryItem);
                    TreeNode node = libraryItemNode.TreeNode;
                    group = null;
                    if (node.Tag is PltTreeNodeTag)
                    {
                        IPlotLibraryItem nodePlotLibraryItem = (IPlotLibraryItem)((PltTreeNodeTag)node.Tag).NodeItem;
                        // The parent tree node supplies the group that owns the item.
                        node = libraryItemNode.TreeNode.Parent;
                        // These early returns exit the loop without reaching PlotLibrary.Reset.
                        if (node == null)
                        {
                            PltTools.ShowError(Resources.command_Delete_CantDeleteRoot);
                            return;
                        }
                        PltTreeNodeTag parentTreeNode = node.Tag as PltTreeNodeTag;
                        if (parentTreeNode == null)
                        {
                            return;
                        }

                        group = parentTreeNode.NodeItem as IPlotLibraryGroup;
                        if (group == null)
                        {
                            return;
                        }

                        try
                        {
                            // Dispatches on the pair of parent group type and item type. A
                            // template group under a plot group is deleted through the parent's
                            // DeleteTemplateGroup. A pair that matches none of these cases does
                            // nothing, although the item is already recorded in deletedItems.
                            if (group is IPlotGroup && nodePlotLibraryItem is IPlotTemplateGroup)
                            {
                                ((IPlotGroup)group).DeleteTemplateGroup(true);
                            }
                            else if (group is IPlotTemplateGroup && nodePlotLibraryItem is IPlotTemplate)
                            {
                                group.Remove(nodePlotLibraryItem as IPlotTemplate);
                            }
                            else if (group is IPlotTemplateGroup && nodePlotLibraryItem is IPlotTemplateSubGroup)
                            {
                                group.Remove(nodePlotLibraryItem as IPlotTemplateSubGroup);
                            }
                            else if (group is IPlotGroup && nodePlotLibraryItem is IPlotGroup)
                            {
                                group.Remove((nodePlotLibraryItem as IPlotGroup), true);
                            }
                            else if (group is IPlotGroup && nodePlotLibraryItem is IPlot)
                            {
                                group.Remove((nodePlotLibraryItem as IPlot));
                            }
                        }
                        catch (LibraryItemNotRemovableException)
                        {
                            // Defaults to No, so the item is kept unless the user agrees below.
                            DeleteResult deleteResult = DeleteResult.No;
                            // A single selected item gets a plain yes/no box instead of the
                            // multi-item form.
                            if (nodes.Count == 1)
                            {
                                // Only one deletion, present message box confirmation...
                                if (DialogResult.Yes == MessageBox.Show(string.Format(Resources.command_Delete_Delete, nodePlotLibraryItem.Name), CommandText, MessageBoxButtons.YesNo))
                                {
                                    deleteResult = DeleteResult.Yes;
                                }
                            }
                            else
                            {
                                // Multiple deletions, only prompt first for each...
                                if (!removeAll)
                                {
                                    // Cancel stops the whole loop, but the Reset after the loop
                                    // still runs. YesToAll sets removeAll, so later non-removable
                                    // items are deleted without another prompt.
                                    PltDeleteForm form = new PltDeleteForm();
                                    deleteResult = form.ShowDialog(string.Format(Resources.command_Delete_Delete, nodePlotLibraryItem.Name), CommandText);
                                    if (deleteResult == DeleteResult.Cancel)
                                    {
                                        break;
                                    }
                                    removeAll = deleteResult == DeleteResult.YesToAll;
                                }
                            }

                            if (removeAll || deleteResult == DeleteResult.Yes)
                            {
                                // Some items can't be removed by the user (like PlotGroup -1),
                                // only deleted from database.
                                IPlotBase pltBase = nodePlotLibraryItem as IPlotBase;
                                // Only IPlotBase items can take this fallback; any other
                                // non-removable item is left in place even after Yes.
                                if (pltBase != null)
                                {
                                    pltBase.Delete();
                                    PltAutoCadConnector aci = PltAutoCadConnector.GetCurrent(PlotLibrary.Connection);
                                    // After the database delete, looks up an open DWG for the
                                    // item. If one is open, the user may close it with its changes
                                    // discarded.
                                    PltPlotDwg plotDwg = aci.GetPlotDwg(nodePlotLibraryItem as IPlotBase);
                                    if (plotDwg != null && DialogResult.Yes == MessageBox.Show(Resources.command_Delete_CloseDWG, CommandText, MessageBoxButtons.YesNo))
                                    {
                                        // close the dwg file if user wants....
                                        plotDwg.AcadDocument.CloseAndDiscard();
                                    }
                                }
                            }
                        }
                    }
                }
                PlotLibrary.Reset(group);
            }
        }

        /// <summary>
        /// Walks up the ancestor chain recursively and returns true as soon as any ancestor is in
        /// deletedItems. It stops at the root, whose Parent is null.
        /// </summary>
        private bool isParentAlreadyDeleted(IPlotLibraryItem item, IList<IPlotLibraryItem> deletedItems)
        {
            if (item.Parent == null)
            {
                return false;
            }

            if(deletedItems.Contains(item.Parent) || isParentAlreadyDeleted(item.Parent, deletedItems))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// For one item, the message names it and uses group wording when it is a group. For
        /// several items, the message shows the count and uses group wording if any of them is a
        /// group. Example: three plots give ConfirmMultiple formatted with 3.
        /// </summary>
        private string GetDeleteMessage(ICollection<PltTreeNode> nodes)
        {
            string message = null;
            if (nodes.Count == 1)
            {
                IPlotLibraryItem firstItem = GetFirstItem(nodes);
                if (firstItem is IPlotLibraryGroup)
                {
                    message = string.Format(Resources.command_Delete_ConfirmGroup, firstItem.Name);
                }
                else
                {
                    message = string.Format(Resources.command_Delete_Confirm, firstItem.Name);
                }
            }
            else
            {
                bool atLeastOneGroup = false;
                foreach (PltTreeNode node in nodes)
                {
                    IPlotLibraryItem firstItem = node.PlotLibraryItem;
                    if (firstItem is IPlotLibraryGroup)
                    {
                        atLeastOneGroup = true;
                        break;
                    }
                }

                if (atLeastOneGroup)
                {
                    message = string.Format(Resources.command_Delete_ConfirmMultipleGroup, nodes.Count);
                }
                else
                {
                    message = string.Format(Resources.command_Delete_ConfirmMultiple, nodes.Count);
                }
            }
            return message;
        }
    }
}
