/*
 * Extension methods that fill a TreeNode's children on demand from its plot library item.
 * RequiresLazyLoadingChildren reports whether a node still has to be filled. LazyLoadChildren
 * reads the item's children, builds a node for each through the library, buckets them by kind, and
 * adds them in a fixed kind order, dropping any node that a library filter rejects. GetLibraryItem
 * reads the item out of the tag. All methods expect the node's Tag to be a PltTreeNodeTag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Filter;
namespace Autodesk.Map.IM.Plot.Components.PlotLibrary {
    using Exception = System.Exception;

    static class TreeNodeExtensions
    {
        /// <summary>
        /// True when children were never read, or when read items are still waiting to become
        /// nodes.
        /// </summary>
        public static Boolean RequiresLazyLoadingChildren(this TreeNode treeNode)
        {
            PltTreeNodeTag treeNodeTag = (treeNode.Tag as PltTreeNodeTag);
            if (!treeNodeTag.HasReadChildren)
            {
                return true;
            }
            if (treeNodeTag.HasUnloadedChildItems)
            {
                return true;
            }
            return false;
        }
        /// <remarks>
        /// By default the child nodes are sorted like this:
        /// IPlotTemplateSubGroup.
        /// IPlotTemplateGroup.
        /// IPlotGroup.
        /// IPlotTemplate.
        /// IPlot
        /// This is for reason the user can create new groups and templates
        /// right under under the parent node.
        /// </remarks>
        public static void LazyLoadChildren(this TreeNode parentNode, PltPlotLibrary parentLibrary, Boolean forceReread = false)
        {
            PltTreeNodeTag parentNodeTag = (parentNode.Tag as PltTreeNodeTag);
            TreeNodeCollection parentChildNodes = parentNode.Nodes;
            // Clearing first means every early return (missing item, no children, handled error)
            // leaves the node with no children.
            parentChildNodes.Clear();
            // One list per interface type, which keeps creation order within each kind.
            MultiHashMap<Type, TreeNode, List<TreeNode>> sortedTreeNodeByType = new MultiHashMap<Type, TreeNode, List<TreeNode>>(ContainerManipulators.ListManipulator<TreeNode>.Instance);
            try
            {
                IPlotLibraryItem libraryItem = parentNode.GetLibraryItem<IPlotLibraryItem>();
                if (!libraryItem.Exists)
                {
                    // Returns before reading, so HasReadChildren stays false and the node still
                    // reports that it needs loading.
                    return;
                }
                // forceReread queries Children again. Otherwise a pending list from an earlier
                // read is reused.
                if (forceReread || !parentNodeTag.HasReadChildren)
                {
                    parentNodeTag.ForceReadChildren();
                }
                IEnumerable<IPlotLibraryItem> childItems;
                if (parentNodeTag.HasUnloadedChildItems)
                {
                    childItems = parentNodeTag.GetUnloadedChildItems<IPlotLibraryItem>();
                }
                else
                {
                    return;
                }
                try
                {
                    foreach (IPlotLibraryItem childItem in childItems)
                    {
                        TreeNode childTreeNode = parentLibrary.CreatePltTreeNode(childItem);
                        // The first matching test wins. For example, an item implementing both
                        // IPlot and IPlotTemplate goes into the IPlot bucket.
                        if (childItem is IPlotGroup)
                        {
                            sortedTreeNodeByType.AddValue(typeof(IPlotGroup), childTreeNode);
                        }
                        else if (childItem is IPlotTemplateSubGroup)
                        {
                            sortedTreeNodeByType.AddValue(typeof(IPlotTemplateSubGroup), childTreeNode);
                        }
                        else if (childItem is IPlotTemplateGroup)
                        {
                            sortedTreeNodeByType.AddValue(typeof(IPlotTemplateGroup), childTreeNode);
                        }
                        else if (childItem is IPlot)
                        {
                            sortedTreeNodeByType.AddValue(typeof(IPlot), childTreeNode);
                        }
                        else if (childItem is IPlotTemplate)
                        {
                            sortedTreeNodeByType.AddValue(typeof(IPlotTemplate), childTreeNode);
                        }
                        else
                        {
                            throw new NotImplementedException(String.Format("The plot library type '{0}' is not supported", childItem.GetType().FullName));
                        }
                    }
                }
                catch (Exception exception)
                {
                    // If the handler accepts the exception, the node is left empty. Otherwise it
                    // is rethrown with its stack intact.
                    PltGlobalExceptionHandler handler = new PltGlobalExceptionHandler(true, false);
                    if (!handler.Handle(exception))
                    {
                        throw;
                    }
                    return;
                }
            }
            finally
            {
                // Runs on every path, so pending items are consumed even after an error and are
                // not loaded twice.
                parentNodeTag.SetUnloadedChildItems<IPlotLibraryItem>(null);
            }
            if (sortedTreeNodeByType.Count == 0)
            {
                return;
            }
            // This order gives sub groups, then template groups, plot groups, templates and plots.
            // For example, children created as [plot, sub group, template] are added as sub group,
            // template, plot.
            Type[] supportedNodeTypes = new Type[] { typeof(IPlotTemplateSubGroup), typeof(IPlotTemplateGroup), typeof(IPlotGroup), typeof(IPlotTemplate), typeof(IPlot) };
            foreach (Type supportedNodeType in supportedNodeTypes)
            {
                Boolean applyFilter = ((parentLibrary.Filters != null) && (parentLibrary.Filters.Count > 0));
                ICollection<TreeNode> sortedTreeNodes;
                if (sortedTreeNodeByType.TryGetValue(supportedNodeType, out sortedTreeNodes))
                {
                    foreach (TreeNode sortedTreeNode in sortedTreeNodes)
                    {
                        Boolean addNodeToTree = true;
                        if (applyFilter)
                        {
                            // A node is added only if every filter accepts it. The first rejection
                            // stops checking, and the rejected node is discarded.
                            foreach (IPltFilter filter in parentLibrary.Filters)
                            {
                                IPlotLibraryItem item = sortedTreeNode.GetLibraryItem<IPlotLibraryItem>();
                                if (!filter.Accept(item))
                                {
                                    addNodeToTree = false;
                                    break;
                                }
                            }
                        }
                        if (addNodeToTree)
                        {
                            parentChildNodes.Add(sortedTreeNode);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns null when the Tag is not a PltTreeNodeTag or its item is not of type T.
        /// </summary>
        public static T GetLibraryItem<T>(this TreeNode treeNode) where T : class, IPlotLibraryItem
        {
            PltTreeNodeTag nodeTag = (treeNode.Tag as PltTreeNodeTag);
            if (nodeTag == null)
            {
                return null;
            }
            return (nodeTag.NodeItem as T);
        }
    }
}
