/*
 * Shows a plot library as a tree in a PltTreeView that loads lazily: the top node is built from
 * connection.Library.Root when Connection is set, and deeper nodes are filled in only when
 * expanded. Keyboard shortcuts, context menu clicks and drag-and-drop in the tree become
 * PltCommand objects that act on the current selection; commands report back through
 * IPltCommandExecuted, which raises CommandExecuted. Insert and delete events on the library
 * feature classes rebuild the whole tree, while update events only rename the matching nodes.
 * Rebuilds are skipped while the control is not visible or RefreshLock is set; the invalid flag
 * records a skipped rebuild so that IsVisible or RefreshLock can replay it later. A rebuild
 * restores expanded nodes by their text path and selection by feature FID, and it runs on the
 * tree's UI thread through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Plot.Components.PlotLibrary.ContextMenu;
using Autodesk.Map.IM.Plot.Components.PlotLibrary.Command;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Filter;
using Autodesk.Map.IM.Plot.Data.Model;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Collections.Generic;
using TreeNode = System.Windows.Forms.TreeNode;
using Application = System.Windows.Forms.Application;


namespace Autodesk.Map.IM.Plot.Components.PlotLibrary
{
    /// <summary>
    /// A GUI control for browsing plot libraries.
    /// </summary>
    [ToolboxBitmap(typeof(PltPlotLibrary), "PltPlotLibrary.bmp")]
    [ToolboxItem(true)]
    public class PltPlotLibrary : UserControl
    {
        /// <summary>
        /// Item types that a plot group accepts as dropped children; the constructor copies them
        /// into pltTreeView.DragAsChildren under the IPlotGroup key.
        /// </summary>
        private readonly Type[] groupItems = new Type[] {typeof(IPlotGroup), typeof(IPlot)};
        /// <summary>
        /// Item types that a plot template group accepts as dropped children; the constructor
        /// registers them under the IPlotTemplateGroup key.
        /// </summary>
        private readonly Type[] templateGroupItems = new Type[] {typeof(IPlotTemplate), typeof(IPlotTemplateSubGroup)};

        /// <summary>
        /// Current library connection. Null gives an empty tree. It is only replaced through the
        /// Connection setter, which also moves the feature-class event subscriptions from the old
        /// connection to the new one.
        /// </summary>
        private IPlotConnection connection;
        private PltContextMenuFactory contextMenuFactory;

        /// <summary>
        ///  Event that is fired when a command is executed on this plotlibrary instance.
        /// </summary>
        public event EventHandler<CommandExecutedEventArgs> CommandExecuted;

        /// <summary>
        /// Backing field for Filters. Outside design mode the constructor starts it as an empty
        /// list; in design mode it stays null.
        /// </summary>
        private ICollection<IPltFilter> filters;
        /// <summary>
        /// Becomes true once the window handle exists, or when set through IsVisible. While it is
        /// false, Reset and UpdatePlotTreeNodesByFid do no work. It is volatile because the
        /// data-change handlers may run on a thread other than the UI thread, which the
        /// InvokeRequired checks allow for.
        /// </summary>
        private volatile bool visible;
        /// <summary>
        /// Marks the tree as out of date. It is set when a refresh is skipped under RefreshLock, by
        /// the insert and delete handlers, and by UpdatePlotTreeNodesByFid before its visibility
        /// check. The IsVisible and RefreshLock setters call Reset when they find it set.
        /// </summary>
        private volatile bool invalid;
        /// <summary>
        /// Read and written only while holding refreshLockSyncObject, both here and in the
        /// RefreshLock property.
        /// </summary>
        private bool refreshLock = false;
        private object refreshLockSyncObject = new object();

        /// <summary>
        /// One-shot target set by Reset(item). When set, the rebuild selects and expands this item
        /// instead of restoring the previous selection, and the field is cleared afterwards.
        /// </summary>
        private IPlotLibraryItem itemToActivate;
        /// <summary>
        /// Read only when a node is created, so changing ShowContextMenu affects only nodes created
        /// after the change; existing nodes keep the menu they were built with.
        /// </summary>
        private bool showContextMenu = false;
        private bool picsCreated = false;

        /// <summary>
        /// Event that is fired when the selection of items in the plot library change.
        /// </summary>
        public event EventHandler<PltSelectionChangedEventArgs<ICollection<IPlotLibraryItem>>> SelectionChanged;
        /// <summary>
        /// Container that Dispose releases together with the context menu factory.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private PltTreeView pltTreeView;

        /// <summary>
        /// Initializes an new PlotLibrary instance.
        /// </summary>
        /// <param name="themeSupportable">Indicate whether this instance supports theme.</param>
        public PltPlotLibrary(bool themeSupportable = false)
        {
            // Must be assigned before InitializeComponent, because InitializeComponent passes
            // IsThemeSupportable to the PltTreeView it creates.
            IsThemeSupportable = themeSupportable;
            InitializeComponent();

            // The indices returned by GetImageIndex point into this list, so the list and the icon
            // lookup must come from the same provider.
            pltTreeView.ImageList = TiffImageListProvider.GetImageList(IsThemeSupportable);

            // In design mode nothing is wired up: there are no tree handlers, no context menu
            // factory and no drag rules, and Filters stays null.
            if (!DesignMode)
            {
                // CleanUp runs when the control is disposed and detaches the tree and data
                // handlers.
                Disposed += PlotLibraryDisposed;

                contextMenuFactory = new PltContextMenuFactory(this);

                Filters = new List<IPltFilter>();

                // Each accepted type array is copied into a fresh list because DragAsChildren maps
                // a container type to a collection of child types.
                ICollection<Type> groupItemsCollection = new List<Type>();
                ICollection<Type> templateGroupItemsCollection = new List<Type>();
                foreach (Type acceptedGroupItem in groupItems)
                {
                    groupItemsCollection.Add(acceptedGroupItem);
                }
                // Dropping onto a plot group as a child is accepted for plot groups and plots.
                pltTreeView.DragAsChildren.Add(typeof(IPlotGroup), groupItemsCollection);

                foreach (Type acceptedTemplateGroupItem in templateGroupItems)
                {
                    templateGroupItemsCollection.Add(acceptedTemplateGroupItem);
                }
                // Dropping onto a template group as a child is accepted for templates and template
                // sub groups.
                pltTreeView.DragAsChildren.Add(typeof(IPlotTemplateGroup), templateGroupItemsCollection);

                // The before-change handler does the actual data move or copy through commands,
                // and it can cancel the tree's own reorder.
                pltTreeView.TreeOrderBeforeChanged += OnTreeOrderBeforeChanged;
                pltTreeView.TreeOrderAfterChanged += OnTreeOrderAfterChanged;
                pltTreeView.SelectionChanged += OnSelectionChanged;

                
            }
        }


        /// <summary>
        /// handles the handle created event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Until the handle exists, Reset does nothing; the Connection setter still builds the
            // tree directly, because it calls InitializePlotLibrary without checking visible.
            visible = true;
        }

        /// <summary>
        /// Refresh the component with the theme changed.
        /// </summary>
        public void RefreshForTheme()
        {
            RefreshImageList();
            pltTreeView.RefreshForTheme();
        }

        private void RefreshImageList()
        {
            pltTreeView.ImageList = TiffImageListProvider.GetImageList(IsThemeSupportable);
        }

        /// <summary>
        /// Resets the plot library. If this is run the userinterface will contain the most recent data.
        /// </summary>
        public void Reset()
        {
            // When hidden, Reset returns without setting invalid, so callers that need a deferred
            // rebuild set invalid themselves, as the insert and delete handlers do.
            if (visible)
            {
                lock (refreshLockSyncObject)
                {
                    // While RefreshLock is set, the rebuild is only recorded; clearing RefreshLock
                    // later calls Reset because invalid is true.
                    if (refreshLock)
                    {
                        invalid = true;
                        return;
                    }
                }

                // Cleared before the rebuild, so changes reported while it runs mark the tree
                // invalid again.
                invalid = false;

                // All tree work is inside this delegate so it can be marshalled onto the thread
                // that owns pltTreeView.
                MethodInvoker doResetInvoker = delegate()
                {
                    // The state is captured before InitializePlotLibrary clears the nodes: the
                    // text paths of expanded nodes, the FID of the focused node, and the FIDs of
                    // all selected nodes.
                    ICollection<string> expandedNodesPath = GetExpandedNodesFullPath();
                    long? selectedItem = GetSelectedItemFid();
                    ICollection<long> selectedItems = GetSelectedItemsFids();

                    try
                    {
                        // BeginUpdate is paired with EndUpdate in the finally block, so painting
                        // resumes even if the rebuild throws.
                        pltTreeView.BeginUpdate();
                        InitializePlotLibrary();
                        // Re-expands nodes whose FullPath matches a saved path and collects nodes
                        // whose FID was selected. Matching is by node text, so a group renamed in
                        // the meantime is not re-expanded; for example, a saved path "Plot
                        // Library\Old" does not match the new "Plot Library\New".
                        HashMap<long, PltTreeNode> selectedTreeNodes =
                            ExpandNodesByFullPath(expandedNodesPath, selectedItems);

                        // An explicit target from Reset(item) takes priority over restoring the
                        // old selection.
                        if (itemToActivate != null)
                        {
                            SetActiveLibraryItem(itemToActivate, true);
                            itemToActivate = null;
                        }
                        else if (selectedTreeNodes.Count > 0)
                        {
                            // The focused node is restored from the single saved FID, and then the
                            // whole multi-selection is restored. Only nodes visited by
                            // ExpandNodesByFullPath can be found: top-level nodes and the children
                            // of expanded nodes.
                            PltTreeNode selectedTreeNode = null;
                            if (selectedItem.HasValue &&
                                selectedTreeNodes.TryGetValue(selectedItem.Value, out selectedTreeNode))
                            {
                                pltTreeView.SelectedNode =
                                    selectedTreeNode.TreeNode;
                            }

                            SelectedItems = selectedTreeNodes.Values;
                        }
                    }
                    finally
                    {
                        pltTreeView.EndUpdate();
                    }
                };

                if (pltTreeView.InvokeRequired)
                {
                    // Invoke is synchronous, so Reset returns only after the rebuild has finished
                    // on the UI thread.
                    pltTreeView.Invoke(doResetInvoker);
                }
                else
                {
                    doResetInvoker.Invoke();
                }
            }
        }

        /// <summary>
        /// Reset the plot library. This does not sets changed items in the user interface.
        /// Use this when other changes are made by not by the user first.
        /// </summary>
        /// <param name="item">The newly added plot library item.</param>
        public void Reset(IPlotLibraryItem item)
        {
            // The target is cleared even when Reset did nothing because the control was hidden or
            // locked, so a later replayed Reset restores the old selection instead.
            itemToActivate = item;
            Reset();
            itemToActivate = null;
        }

        /// <summary>
        /// Used by the plot library commands to report that they have finished.
        /// </summary>
        /// <param name="command"></param>
        public void IPltCommandExecuted(IPltCommand command)
        {
            // Commands call this after they finish; subscribers receive the command itself in the
            // event arguments.
            if (CommandExecuted != null)
            {
                CommandExecuted(this, new CommandExecutedEventArgs(command));
            }
        }

        /// <summary>
        /// Selects the tree node that shows the given library item.
        /// </summary>
        /// <param name="libraryItem">The library item to select.</param>
        /// <param name="forceExpand">Whether the node of the item is expanded.</param>
        /// <returns>True if a node for the item was found and selected.</returns>
        public bool SetActiveLibraryItem(IPlotLibraryItem libraryItem, bool forceExpand)
        {
            // Both checks run before the tree is touched: the item must not be null and must
            // belong to this control's connection, otherwise an exception is thrown.
            if (libraryItem == null)
            {
                throw new ArgumentNullException("libraryItem");
            }

            if (!libraryItem.Connection.Equals(connection))
            {
                throw new ArgumentException("The library item's IPlotConnection doesn't equal the one this PltPlotLibrary instance uses", "libraryItem");
            }

            // An empty tree, for example with no connection, gives false instead of an exception.
            if (PlotTree.RootNode == null)
            {
                return false;
            }

            // Searching can lazy-load the groups between the root and the item, so this call may
            // read data and add nodes.
            TreeNode itemNode = FindNodeForLibraryItem(libraryItem);
            if (itemNode == null)
            {
                return false;
            }

            pltTreeView.SelectedNode = itemNode;
            if (forceExpand)
            {
                itemNode.Expand();
            }

            return true;
        }

        /// <summary>
        /// Expands all nodes holding library items of the given type.
        /// </summary>
        /// <param name="iPlotLibraryItem">The type of library items to expand.</param>
        public void ExpandNodes(Type iPlotLibraryItem)
        {
            // Walks the whole tree and lazy-loads every node on the way, so this reads the entire
            // library.
            ExpandNodes(pltTreeView.Nodes, iPlotLibraryItem);
        }

        private void OnTreeOrderAfterChanged(PltTreeView sender, PltTreeViewDragEventArgs e)
        {
        }

        /// <summary>
        /// Drag-and-drop reuses the clipboard commands: copy, copy-link or cut first puts the
        /// current selection on the clipboard, and a paste then places it. Setting e.Cancel stops
        /// the tree from applying its own reorder when either step fails.
        /// </summary>
        private void OnTreeOrderBeforeChanged(PltTreeView sender, PltTreeViewDragEventArgs e)
        {
            PltCommand cm = null;
            switch (e.Action)
            {
                case PltTreeViewDragEventArgs.PltTreeViewDragAction.Copy:
                    cm = new PltCopyCommand(this);
                    break;
                case PltTreeViewDragEventArgs.PltTreeViewDragAction.CopyLink:
                    cm = new PltCopyLinkCommand(this);
                    break;
                case PltTreeViewDragEventArgs.PltTreeViewDragAction.Move:
                    cm = new PltCutCommand(this);
                    break;
                default:
                    break;

            }

            cm.Execute();
            if (!cm.Succeeded)
            {
                e.Cancel = true;
                return;
            }

            // Dropped as a child: the destination becomes the only selected node, and the ordinary
            // paste command pastes into the selection.
            if (e.Position == PltTreeNodeTag.DragPosition.Child)
            {
                ICollection<TreeNode> childSelection = new List<TreeNode>(1);
                childSelection.Add(e.Destination.TreeNode);
                PlotTree.SelectedNodes = childSelection;
                PltCommand pc = new PltPasteCommand(this);
                pc.Execute();

                if (!pc.Succeeded)
                {
                    // Paste operation was a failure so restore the original selection before the copy
                    SelectedItems = e.SelectedTreeNodes;

                    e.Cancel = true;
                    return;

                }
            }
            else
            {
                // Dropped beside a node: PasteItems gets an explicit parent and a neighbouring
                // item that marks the drop position.
                IPlotLibraryItem dropItem = null;
                TreeNode aroundNode = e.Destination.TreeNode;
                PltTreeNode parentNode = e.Destination;
                // For a drop after a node, the neighbour is the next sibling. If there is no next
                // sibling, or its item type differs from the destination's, the parent becomes the
                // destination's group. For example, dropping after the last plot in group G makes
                // G the parent, and dropItem stays null.
                if (e.Position == PltTreeNodeTag.DragPosition.Next)
                {
                    aroundNode = e.Destination.TreeNode.NextNode;
                    if (aroundNode == null || !(aroundNode.Tag as PltTreeNodeTag).NodeItem.GetType().Equals(parentNode.PlotLibraryItem.GetType()))
                    {
                        parentNode = GetParentGroup(parentNode);
                    }
                }

                // With no neighbour, dropItem stays null and PasteItems receives no position item.
                if (aroundNode != null)
                {
                    dropItem = aroundNode.GetLibraryItem<IPlotLibraryItem>();
                }

                PltPasteCommand pc = new PltPasteCommand(this);
                pc.PasteItems(parentNode, e.SelectedTreeNodes, dropItem);
                e.Cancel = !pc.Succeeded;
            }
        }

        /// <summary>
        /// Returns a wrapper for the parent tree node only when that node's tag holds an
        /// IPlotLibraryGroup; the root node, or a parent without such a tag, gives null.
        /// </summary>
        private PltTreeNode GetParentGroup(PltTreeNode node)
        {
            PltTreeNode parentGroup = null;
            TreeNode treeNode = node.TreeNode.Parent;
            PltTreeNodeTag parentTag = (treeNode == null) ? null : treeNode.Tag as PltTreeNodeTag;
            if (parentTag == null)
            {
                return parentGroup;
            }
            IPlotLibraryGroup parentLibGroup = parentTag.NodeItem as IPlotLibraryGroup;
            if (parentLibGroup == null)
            {
                return parentGroup;
            }
            parentGroup = new PltTreeNode(treeNode);

            return parentGroup;
        }

        #region Override PlotLibrary events for "bubbling"

        /// <summary>
        /// Turns the tree's selected nodes into library items and skips nodes without one, such as
        /// lazy-loading placeholders. The list is only built when someone subscribes, but focus is
        /// always taken back.
        /// </summary>
        private void OnSelectionChanged(object sender, PltSelectionChangedEventArgs<ICollection<TreeNode>> e)
        {
            if (SelectionChanged != null)
            {
                ICollection<IPlotLibraryItem> items = new List<IPlotLibraryItem>(e.SelectedItems.Count);
                foreach (TreeNode item in e.SelectedItems)
                {
                    PltTreeNodeTag tag = item.Tag as PltTreeNodeTag;
                    IPlotLibraryItem pltItem = item.GetLibraryItem<IPlotLibraryItem>();
                    if (pltItem != null)
                    {
                        items.Add(pltItem);
                    }
                }

                SelectionChanged(this, new PltSelectionChangedEventArgs<ICollection<IPlotLibraryItem>>(items));
            }

            Focus();
        }

        /// <summary>
        /// Maps key presses to commands: Ctrl+C copy, Ctrl+X cut, Ctrl+Y copy as link, Ctrl+V
        /// paste, Ctrl+F search, Delete delete, and F5 refresh. Any other key does nothing.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            PltCommand command = null;
            if (e.Control)
            {
                // Alt-gr character produces ctrl-alt characters in some locales
                // so always use Control keys in combination with the control key for single key combinations
                switch (e.KeyCode)
                {
                    case Keys.C:
                        command = new PltCopyCommand(this);
                        break;

                    case Keys.X:
                        command = new PltCutCommand(this);
                        break;

                    case Keys.Y:
                        command = new PltCopyLinkCommand(this);
                        break;

                    case Keys.V:
                        command = new PltPasteCommand(this);
                        break;

                    case Keys.F:
                        command = new PltSearchCommand(this);
                        break;


                    default:
                        break;
                }
            }
            else
            {
                // Delete and F5 only act without Control, so Ctrl+Delete and Ctrl+F5 do nothing.
                switch (e.KeyCode)
                {
                    case Keys.Delete:
                        command = new PltDeleteCommand(this);
                        break;

                    case Keys.F5:
                        command = new PltRefreshCommand(this);
                        break;

                    default:
                        break;
                }
            }

            if (command != null)
            {
                command.Execute();
            }

            // Focus returns to this control after every key, whether or not a command ran.
            Focus();
        }

        #endregion

        /// <summary>
        /// Constructor giving initializing a plot library with a plot library connection.
        /// </summary>
        /// <param name="connection">The plot library connection to use.</param>
        public PltPlotLibrary(IPlotConnection connection) : this(false)
        {
            // Goes through the Connection setter, so the tree is built and the data events are
            // attached while the constructor runs.
            Connection = connection;
        }

        /// <summary>
        /// Rebuilds the tree from scratch with a single root node; deeper levels are created later
        /// by lazy loading. PltCopyClipboard is reset on every rebuild.
        /// </summary>
        private void InitializePlotLibrary()
        {
            // Clearing is skipped while the tree is being disposed.
            if (!pltTreeView.Disposing)
            {
                pltTreeView.Nodes.Clear();
            }

            PltCopyClipboard.Reset();

            if (connection != null)
            {
                // If any calls to the tim interface throw an exception,
                // that exception should be thrown up here.
                if (!picsCreated)
                {
                    picsCreated = true;
                }

                // Reading the root can throw; the exception is not caught here and reaches the
                // caller of Reset or of the Connection setter.
                IPlotGroup libraryRoot = connection.Library.Root;

                // The root node's text comes from the msg_PlotLibrary resource, not from the root
                // group's Name. Saved FullPaths therefore begin with this text.
                TreeNode rootNode = CreatePltTreeNode(Resources.msg_PlotLibrary, libraryRoot);

                pltTreeView.Nodes.Clear();
                pltTreeView.Nodes.Add(rootNode);

                if (rootNode != null)
                {
                    // Expanding the root raises BeforeExpand, so HandleBeforeExpand loads the
                    // first level of children right away.
                    rootNode.Expand();
                    pltTreeView.SelectedNode = rootNode;
                }
            }
        }

        /// <summary>
        /// Detaches the tree handlers that the constructor attached, and the feature-class
        /// handlers.
        /// </summary>
        private void CleanUp()
        {
            if (pltTreeView != null)
            {
                pltTreeView.TreeOrderBeforeChanged -= OnTreeOrderBeforeChanged;
                pltTreeView.TreeOrderAfterChanged -= OnTreeOrderAfterChanged;
                pltTreeView.SelectionChanged -= OnSelectionChanged;
            }
            DisconnectEvents();
        }

        /// <summary>
        /// Subscribes to update, insert and delete events for each library feature class. The
        /// handlers must be removed from the same connection object, so the Connection setter calls
        /// DisconnectEvents before it replaces connection.
        /// </summary>
        private void ConnectEvents()
        {
            if (connection != null)
            {
                foreach (string featureClassName in DMConst.LibraryFeatureClassNames)
                {
                    connection.Connection.FeatureClasses[featureClassName].Updated += OnAfterUpdate;
                    connection.Connection.FeatureClasses[featureClassName].Inserted += OnAfterInsert;
                    connection.Connection.FeatureClasses[featureClassName].Deleted += OnAfterDelete;
                }
            }


        }

        private void DisconnectEvents()
        {
            // Unsubscribing is skipped when the connection reports that it is not Valid.
            if (connection != null && connection.Valid)
            {
                foreach (string featureClassName in DMConst.LibraryFeatureClassNames)
                {
                    connection.Connection.FeatureClasses[featureClassName].Updated -= OnAfterUpdate;
                    connection.Connection.FeatureClasses[featureClassName].Inserted -= OnAfterInsert;
                    connection.Connection.FeatureClasses[featureClassName].Deleted -= OnAfterDelete;
                }

            }
        }

        /// <summary>
        /// An update keeps the tree structure and only refreshes the names of the nodes that show
        /// this feature.
        /// </summary>
        private void OnAfterUpdate(object sender, FeatureEventArgs e)
        {
            // for update just update the fid
            if (e.Feature != null)
            {
                long fidInput = e.Feature.FID;

                UpdatePlotTreeNodesByFid(fidInput);
            }
        }

        /// <summary>
        /// An insert can add nodes anywhere, so the whole tree is rebuilt. invalid is set first, so
        /// if the control is hidden, becoming visible rebuilds it.
        /// </summary>
        private void OnAfterInsert(object sender, FeatureEventArgs e)
        {
            if (e.Feature != null)
            {
                //For inserts we have to update the entire tree
                invalid = true;
                Reset();
            }
        }

        private void OnAfterDelete(object sender, FidEventArgs e)
        {
            // Only positive FIDs trigger the rebuild.
            if (e.FID > 0)
            {
                //For deletes we have to update the entire tree
                invalid = true;
                Reset();
            }
        }

        // after update set the treenode name and raise node updated for visibility
        private void UpdatePlotTreeNodesByFid(long fidInput)
        {
            // Set before the visibility check, so a rename missed while hidden becomes a full
            // Reset once IsVisible is set to true.
            invalid = true;

            if (visible)
            {
                // Uses the same lock as Reset: under RefreshLock the update is only recorded as
                // invalid, and the later replay is a full rebuild, not a rename.
                lock (refreshLockSyncObject)
                {
                    if (refreshLock)
                    {
                        invalid = true;
                        return;
                    }
                }
                invalid = false;

                //This code has to run in the UI thread.
                //Making this into a delegate that we call.
                MethodInvoker doResetInvoker = delegate()
                {
                    //Update the fields...

                    try
                    {
                        pltTreeView.BeginUpdate();

                        // An empty name means the FID matched no plot, plot group or template
                        // group, and then no node is touched.
                        string name = GetPlotNameByFid(fidInput);
                        if (!string.IsNullOrEmpty(name))
                        {
                            // The search starts from the root and only visits nodes that are
                            // already loaded; children not yet loaded are created later with the
                            // current names anyway.
                            List<TreeNode> tnAffected = FindTreeNodesByFid(pltTreeView.RootNode, fidInput);
                            foreach (TreeNode tn in tnAffected)
                            {
                                UpdateTreeNodeText(tn, name);
                            }
                        }
                    }
                    finally
                    {
                        pltTreeView.EndUpdate();
                    }
                };

                //Ensure that we run this in the thread that the component was created on.
                if (pltTreeView.InvokeRequired)
                {
                    //Run synchronously.
                    pltTreeView.Invoke(doResetInvoker);
                }
                else
                {
                    // Runs directly when already on the UI thread; otherwise the Invoke above runs
                    // it synchronously on that thread.
                    doResetInvoker.Invoke();
                }
            }
        }


        // If we have several treenodes with the same fid, we have to run through all.
        private List<TreeNode> FindTreeNodesByFid(TreeNode treeNode, long fidInput)
        {
            List<TreeNode> tnAffect = new List<TreeNode>();

            PltTreeNodeTag tagObject = treeNode.Tag as PltTreeNodeTag;

            if (tagObject != null)
            {
                IPlotLibraryItem item = tagObject.NodeItem as IPlotLibraryItem;

                if (item != null)
                {
                    if (fidInput == item.Feature.FID)
                    {
                        tnAffect.Add(treeNode);
                    }
                }

            }

            foreach (TreeNode child in treeNode.Nodes)
            {
                List<TreeNode> tnChildrenResults = FindTreeNodesByFid(child, fidInput);
                tnAffect.AddRange(tnChildrenResults);
            }

            return tnAffect;
        }


        /// <summary>
        /// Tries plots, then plot groups, then template groups, and returns the first name found;
        /// an empty string means none of them matched.
        /// </summary>
        private string GetPlotNameByFid(long fidInput)
        {
            string name = string.Empty;

            IPlotBase plotBase = connection.Library.FindPlotBase(fidInput);
            if (plotBase != null)
            {
                return plotBase.Name;
            }

            IPlotGroup plotGroup = connection.Library.FindPlotGroup(fidInput);
            if (plotGroup != null)
            {
                return plotGroup.Name;
            }

            IPlotTemplateGroup tmplGroup = connection.Library.FindTemplateGroup(fidInput);
            if (tmplGroup != null)
            {
                return tmplGroup.Name;
            }

            return name;
        }

        /// <summary>
        /// Updates only nodes whose tag holds an IPlotLibraryItem. After setting the text it calls
        /// Refresh on that item, so the item backing the node is reloaded as well.
        /// </summary>
        private void UpdateTreeNodeText(TreeNode treenode, string updatedName)
        {
            if (string.IsNullOrEmpty(updatedName))
            {
                return;
            }

            if (treenode == null)
            {
                return;
            }

            PltTreeNodeTag nodeTag = treenode.Tag as PltTreeNodeTag;

            if (nodeTag != null)
            {
                IPlotLibraryItem plotLibraryItem = nodeTag.NodeItem as IPlotLibraryItem;

                if (plotLibraryItem != null)
                {
                    treenode.Text = updatedName;
                    plotLibraryItem.Refresh();
                }
            }

        }

        /// <summary>
        /// Runs once: it unsubscribes itself after cleaning up.
        /// </summary>
        private void PlotLibraryDisposed(object sender, EventArgs e)
        {
            CleanUp();
            Disposed -= PlotLibraryDisposed;
        }

        /// <summary>
        /// Builds the chain of ancestors from the root down to the item's parent, walks the loaded
        /// tree along that chain, lazy-loading as it goes, and then scans the parent's children for
        /// the item. For example, plot P in G2 under G1 under the root gives the path [root, G1,
        /// G2]; after the root is removed, [G1, G2] leads to the G2 node, and P is looked for among
        /// G2's children.
        /// </summary>
        private TreeNode FindNodeForLibraryItem(IPlotLibraryItem actualItem)
        {
            if (connection.Library.Root.Equals(actualItem))
            {
                return PlotTree.RootNode;
            }

            // 1) Generate collection of items starting from the top and down to the parent folder of the librarayItem we are searching for
            Autodesk.Map.IM.Collections.Generic.LinkedList<IPlotLibraryItem> pathToItem = new Autodesk.Map.IM.Collections.Generic.LinkedList<IPlotLibraryItem>();
            IPlotLibraryItem currentItem = actualItem.Parent;
            // Put returns false for an FID already in the set; seeing an ancestor twice means a
            // parent loop, which is reported as corrupted data.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> processedItems = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();//Cyclic parent-child-relation detection
            while (currentItem != null)
            {
                if (!processedItems.Put(currentItem.Feature.FID))
                {
                    //This should never happen...
                    throw new PlotDataCorruptedException(String.Format(Resources.error_PlotLibraryContainsCyclicParentChildRelationship, Connection.Connection.DocumentName ?? String.Empty, currentItem.Feature.FID));
                }
                // Inserting at the front keeps the list ordered from the root down.
                pathToItem.Insert(0, currentItem);
                currentItem = currentItem.Parent;
            }
            // An item with no parent that is not the root cannot be placed in the tree.
            if (pathToItem.Count == 0)
            {
                return null;
            }


            // This should never be the case but just to make sure we verify the
            // fact that the first item on the stack is the root node
            IPlotGroup libraryRoot = pathToItem[0] as IPlotGroup;
            if (libraryRoot == null || !connection.Library.Root.Equals(libraryRoot))
            {
                return null;
            }

            TreeNode rootTreeNode = PlotTree.RootNode;
            PltTreeNodeTag rootTag = rootTreeNode.Tag as PltTreeNodeTag;
            // The root is handled through PlotTree.RootNode, so only the groups below it are left
            // to match.
            pathToItem.RemoveAt(0);

            // Children must be loaded before they can be searched; otherwise only the placeholder
            // node would be there.
            if (rootTreeNode.RequiresLazyLoadingChildren())
            {
                rootTreeNode.LazyLoadChildren(this);
            }

            TreeNode parentOfFolderTreeNode;
            if (pathToItem.Count > 0)
            {
                // This will attempt to locate TreeNode for the group folder closes to the desired
                // library item. At last this traverses sibbling tree nodes in order to come closer
                // to the group folder that the item was looked for initially
                parentOfFolderTreeNode = TraverseDownToGroupNode(rootTreeNode.Nodes, pathToItem);
                if (parentOfFolderTreeNode == null)
                {
                    return null;
                }
            }
            else
            {
                // When the item's parent is the root itself, its children are scanned directly.
                parentOfFolderTreeNode = rootTreeNode;
            }

            if (parentOfFolderTreeNode.RequiresLazyLoadingChildren())
            {
                parentOfFolderTreeNode.LazyLoadChildren(this);
            }
            // Items are compared with Equals, not by reference, because the tree holds its own
            // item objects.
            foreach (TreeNode childNode in parentOfFolderTreeNode.Nodes)
            {
                IPlotLibraryItem libraryItem = childNode.GetLibraryItem<IPlotLibraryItem>();
                if (libraryItem.Equals(actualItem))
                {
                    return childNode;
                }
            }
            return null;
        }


        /// <summary>
        /// Consumes remainingLibItems from the front, which changes the caller's list, and descends
        /// one matching group per level, lazy-loading before each step down. It returns the node of
        /// the last group in the list, or null as soon as a level has no matching group.
        /// </summary>
        private TreeNode TraverseDownToGroupNode(TreeNodeCollection childNodes,
                                                 Autodesk.Map.IM.Collections.Generic.LinkedList<IPlotLibraryItem> remainingLibItems)
        {
            IPlotLibraryGroup currentLibGroup = remainingLibItems[0] as IPlotLibraryGroup;
            if (currentLibGroup == null)
            {
                return null; // This should never happen - but theoretically possible...
            }
            foreach (TreeNode child in childNodes)
            {
                IPlotLibraryGroup childLibGroup = child.GetLibraryItem<IPlotLibraryGroup>();

                if (childLibGroup != null && childLibGroup.Equals(currentLibGroup))
                {
                    remainingLibItems.RemoveAt(0);
                    if (remainingLibItems.Count > 0)
                    {
                        if (child.RequiresLazyLoadingChildren())
                        {
                            child.LazyLoadChildren(this);
                        }
                        return TraverseDownToGroupNode(child.Nodes, remainingLibItems);
                    }
                    return child; // No more remainingLibItems left - just return
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a map from FID to node for the previously selected items that could be found
        /// during the walk.
        /// </summary>
        private HashMap<long, PltTreeNode> ExpandNodesByFullPath(
            ICollection<string> expandedFullPaths, ICollection<long> selectedItems)
        {
            HashMap<long, PltTreeNode> selectedTreeNodes = new HashMap<long, PltTreeNode>();
            ExpandNodesByFullPath(pltTreeView.Nodes, expandedFullPaths, selectedItems, selectedTreeNodes);
            return selectedTreeNodes;
        }

        /// <summary>
        /// Recurses only into nodes whose path was saved as expanded, so selected nodes inside
        /// groups that were collapsed are not collected. A node whose FullPath is in the set is
        /// expanded first, which triggers its lazy loading before its children are walked.
        /// </summary>
        private void ExpandNodesByFullPath(TreeNodeCollection nodes, ICollection<string> expandedFullPaths,
                                           ICollection<long> selectedItems,
                                           HashMap<long, PltTreeNode> selectedTreeNodes)
        {
            if (nodes != null)
            {
                foreach (TreeNode node in nodes)
                {
                    if (expandedFullPaths.Contains(node.FullPath))
                    {
                        node.Expand();
                        ExpandNodesByFullPath(node.Nodes, expandedFullPaths, selectedItems, selectedTreeNodes);
                    }
                    PltTreeNode pltNode = new PltTreeNode(node);
                    if (selectedItems.Contains(pltNode.PlotLibraryItem.Feature.FID))
                    {
                        selectedTreeNodes.Put(pltNode.PlotLibraryItem.Feature.FID, pltNode);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when nothing is focused or when the focused node has no library item, such
        /// as a placeholder.
        /// </summary>
        private long? GetSelectedItemFid()
        {
            if (pltTreeView.SelectedNode != null)
            {
                PltTreeNodeTag tag = pltTreeView.SelectedNode.Tag as PltTreeNodeTag;
                if (tag != null)
                {
                    IPlotLibraryItem item = tag.NodeItem as IPlotLibraryItem;
                    if (item != null)
                    {
                        return item.Feature.FID;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Collected in a set, so a feature shown by several selected nodes is counted once.
        /// </summary>
        private ICollection<long> GetSelectedItemsFids()
        {
            Autodesk.Map.IM.Collections.Generic.HashSet<long> fids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

            foreach (PltTreeNode node in SelectedItems)
            {
                fids.Put(node.PlotLibraryItem.Feature.FID);
            }

            return fids;
        }

        private ICollection<string> GetExpandedNodesFullPath()
        {
            System.Collections.Generic.HashSet<string> expandedNodesFullPath = new System.Collections.Generic.HashSet<string>();
            FindExpandedNodesFullPath(pltTreeView.Nodes, expandedNodesFullPath);
            return expandedNodesFullPath;
        }

        /// <summary>
        /// Only recurses into expanded nodes, so an expanded node under a collapsed parent is not
        /// recorded and comes back collapsed.
        /// </summary>
        private void FindExpandedNodesFullPath(TreeNodeCollection nodes, System.Collections.Generic.HashSet<string> expandedNodes)
        {
            if (nodes != null)
            {
                foreach (TreeNode node in nodes)
                {
                    if (node.IsExpanded)
                    {
                        expandedNodes.Add(node.FullPath);
                        FindExpandedNodesFullPath(node.Nodes, expandedNodes);
                    }
                }
            }
        }

        /// <summary>
        /// Lazy-loads each node before checking it, so every level gets loaded. IsAssignableFrom
        /// lets an interface type match every item that implements it; each matching node is
        /// expanded together with all its ancestors.
        /// </summary>
        private void ExpandNodes(TreeNodeCollection nodes, Type iPlotLibraryItem)
        {
            if (nodes != null)
            {
                foreach (TreeNode node in nodes)
                {
                    if (node.RequiresLazyLoadingChildren())
                    {
                        node.LazyLoadChildren(this);
                    }

                    PltTreeNodeTag tag = node.Tag as PltTreeNodeTag;
                    if (tag != null)
                    {
                        object nodeItem = tag.NodeItem;
                        if (iPlotLibraryItem.IsAssignableFrom(nodeItem.GetType()))
                        {
                            node.Expand();
                            ExpandParent(node.Parent);
                        }
                    }
                    ExpandNodes(node.Nodes, iPlotLibraryItem);
                }
            }
        }

        /// <summary>
        /// Stops at the first ancestor that is already expanded, assuming the ancestors above it
        /// are open too.
        /// </summary>
        private void ExpandParent(TreeNode parent)
        {
            if (parent != null && !parent.IsExpanded)
            {
                parent.Expand();
                ExpandParent(parent.Parent);
            }
        }

        /// <summary>
        /// Lazy-loading protocol: a node whose item has children starts with exactly one
        /// placeholder child without a Tag, and the first expansion replaces it with the real
        /// children. Expansion is cancelled when the node does not fit this protocol.
        /// </summary>
        private void HandleBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Cancel)
            {
                // If someone else (other than me) canceled this node being expanded, I needn't do anything
                // as no lazy loading is required to be handled at this point
                return;
            }

            TreeNode node = e.Node;
            PltTreeNodeTag tag = (node == null) ? null : node.Tag as PltTreeNodeTag;
            if (node == null || tag == null)
            {
                e.Cancel = true;
                return;
            }

            IPlotLibraryItem nodeItem = node.GetLibraryItem<IPlotLibraryItem>();
            if (nodeItem == null)
            {
                e.Cancel = true;
                return;
            }

            // Children already read and nothing left to load: the normal expansion of the tree is
            // enough.
            if (tag.HasReadChildren && !tag.HasUnloadedChildItems)
            {
                // Everything seems to be OK and the node doesn't require any additional processing (besides the base
                // class logic of expanding the tree itself)
                return;
            }

            // Makes the tag read its children before the placeholder is replaced.
            if (!tag.HasReadChildren)
            {
                tag.ForceReadChildren();
            }

            TreeNodeCollection children = node.Nodes;
            // Anything other than the single placeholder means the node is not in the expected
            // unloaded state.
            if (1 != children.Count)
            {
                // Something is definitely wrong here - we expect one and only one (placeholder) node in the collection
                e.Cancel = true;
                return;
            }

            TreeNode firstChild = children[0];
            if (firstChild == null || firstChild.Tag != null)
            {
                // Something is definitely wrong (again) - the first/placeholder node must not ever get any properties
                // assigned (ever)
                e.Cancel = true;
                return;
            }

            // Replaces the placeholder with the real child nodes; it is handed this control so
            // those nodes can be built.
            node.LazyLoadChildren(this);
        }

        #region Utility Functions

        /// <summary>
        /// Order matters: IPlotTemplateSubGroup is tested before IPlotTemplateGroup, so an item
        /// that implements both gets the sub-folder icon. Any other type gets index 0.
        /// </summary>
        private int GetImageIndex(IPlotLibraryItem libraryItem)
        {
            if (libraryItem is IPlotGroup)
            {
                return TiffImageListProvider.GetImageIndex(PltComponentsConstants.PlotFolderIcon);
            }
            if (libraryItem is IPlotTemplateSubGroup)
            {
                return TiffImageListProvider.GetImageIndex(PltComponentsConstants.PlotTemplateSubFolderIcon);
            }
            if (libraryItem is IPlotTemplateGroup)
            {
                return TiffImageListProvider.GetImageIndex(PltComponentsConstants.PlotTemplateFolderIcon);
            }
            if (libraryItem is IPlotTemplate)
            {
                return TiffImageListProvider.GetImageIndex(PltComponentsConstants.PlotTemplateFileIcon);
            }
            if (libraryItem is IPlot)
            {
                return TiffImageListProvider.GetImageIndex(PltComponentsConstants.PlotFileIcon);
            }

            return 0;
        }

        internal TreeNode CreatePltTreeNode(IPlotLibraryItem nodeType)
        {
            return CreatePltTreeNode(nodeType.Name, nodeType);
        }

        /// <summary>
        /// Every node in the tree is made this way: the icon is used for both states, the item is
        /// stored in a PltTreeNodeTag, and a placeholder child is added when the item reports
        /// HasChildren.
        /// </summary>
        internal TreeNode CreatePltTreeNode(string text, IPlotLibraryItem nodeType)
        {
            TreeNode treeNode = new TreeNode(text);

            int index = GetImageIndex(nodeType);
            treeNode.ImageIndex = index;
            treeNode.SelectedImageIndex = index;

            PltTreeNodeTag treeNodeTag = new PltTreeNodeTag(nodeType);

            if (nodeType.HasChildren)
            {
                //Add a temporary node to indicate that this folder has child nodes.
                TreeNode placeholderNode = new TreeNode();
                // This untagged placeholder is exactly what HandleBeforeExpand expects to find
                // before loading.
                treeNode.Nodes.Add(placeholderNode);
            }
            // Only the real node gets a Tag; the placeholder must stay without one.
            treeNode.Tag = treeNodeTag;

            //Add the context menu only if needed.
            if (showContextMenu)
            {
                // The factory chooses the menu from the finished node, so the Tag has to be set
                // before this call.
                treeNode.ContextMenuStrip = (ContextMenuStrip)contextMenuFactory.GetMenuForNode(treeNode);
            }

            return treeNode;
        }

        #region Public properties

        /// <summary>
        /// Filters to be used when reading plot library data.
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICollection<IPltFilter> Filters
        {
            // Stored and returned as is; a value set here replaces the list created in the
            // constructor.
            get { return filters; }
            set { filters = value; }
        }

        /// <summary>
        /// Default: false. If false PltPlotLibrary will not display a context menu regardless if no context menu is defined for root node.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowContextMenu
        {
            get { return showContextMenu; }
            set
            {
                showContextMenu = value;
            }
        }

        /// <summary>
        /// Allows the developer to manage context menu by using predefined context menus.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PltContextMenuFactory ContextMenuFactory
        {
            get { return contextMenuFactory; }
        }

        /// <summary>
        /// Makes it possible to set PlotConnection.
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IPlotConnection Connection
        {
            // Order of steps: a null value first runs CleanUp, which also detaches the tree's drag
            // and selection handlers, and this setter never reattaches them. Then the old
            // connection's events are removed, the new one is stored and wired up, and the tree is
            // rebuilt, or cleared when the value is null.
            set
            {
                // Used as a component
                if (value == null)
                {
                    CleanUp();
                }

                DisconnectEvents();
                connection = value;
                ConnectEvents();

                // Initialize the plot library UI with the new connection object
                // (even if it's null)
                if (InvokeRequired)
                {
                    // The rebuild is marshalled with Invoke, so it runs synchronously on the
                    // thread that owns the control.
                    Invoke(new MethodInvoker(InitializePlotLibrary));
                }
                else
                {
                    InitializePlotLibrary();
                }
            }

            get { return connection; }
       }


        /// <summary>
        /// Grants access to the tree. This is mainly used by commands.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PltTreeView PlotTree
        {
            get { return pltTreeView; }
        }

        /// <summary>
        ///  Returns the currently selected items.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICollection<PltTreeNode> SelectedItems
        {
            // Builds a new list on every call, wrapping each selected TreeNode in a new
            // PltTreeNode, so changing the returned list does not change the selection.
            get
            {
                ICollection<TreeNode> nodes = pltTreeView.SelectedNodes;
                ICollection<PltTreeNode> pnodes = new List<PltTreeNode>(nodes.Count);
                foreach (TreeNode node in nodes)
                {
                    pnodes.Add(new PltTreeNode(node));
                }

                return pnodes;
            }
            set
            {
                // Unwraps each PltTreeNode and hands the whole set to the tree at once.
                ICollection<TreeNode> selection = new List<TreeNode>(value.Count);
                foreach (PltTreeNode node in value)
                {
                    selection.Add(node.TreeNode);
                }

                pltTreeView.SelectedNodes = selection;
            }
        }

        /// <summary>
        /// Enumerates the IPlotLibraryItems the currently selected items map to that matches the argument type.
        /// </summary>   
        public IEnumerable<T> GetSelectedLibraryItems<T>() where T : IPlotLibraryItem
        {
            // A lazy iterator: the selection is read again each time the result is enumerated, and
            // items that are not of type T are skipped.
            foreach (PltTreeNode node in SelectedItems)
            {
                if (node.PlotLibraryItem is T)
                {
                    yield return (T) node.PlotLibraryItem;
                }
            }
        }

        /// <summary>
        /// Are there any library items of type T selected?
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public bool IsSelected<T>() where T : IPlotLibraryItem
        {
            // Stops at the first matching item, so a large selection is not converted completely.
            return GetSelectedLibraryItems<T>().GetEnumerator().MoveNext();
        }

        /// <summary>
        ///  Returns the handler for clicks on context menu items.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal ToolStripItemClickedEventHandler ContextMenuHandler
        {
            // The context menu factory attaches this handler to the menus it builds; the command
            // to run travels in each menu item's Tag.
            get { return ContextMenu_ItemClicked; }
        }

        /// <summary>
        /// Is the library visible. Only intended for internal use.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsVisible
        {
            set
            {
                // Becoming visible replays a rebuild that was skipped or marked while the control
                // was hidden.
                visible = value;
                if (visible && invalid)
                {
                    Reset();
                }
            }

            get { return visible; }
        }

        /// <summary>
        /// Disables updating of the component.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RefreshLock
        {
            get
            {
                lock (refreshLockSyncObject)
                {
                    return refreshLock;
                }
            }

            // Setting the lock returns while still inside the lock. Clearing it replays a pending
            // rebuild after the lock is released; Reset checks refreshLock again itself.
            set
            {
                lock (refreshLockSyncObject)
                {
                    refreshLock = value;
                    if (value) return;
                }

                if (invalid)
                {
                    Reset();
                }
            }
        }

        /// <summary>
        /// Indicates whether this instance supports theming.
        /// </summary>
        [DefaultValue(false)]
        public bool IsThemeSupportable { get; set; }

        /// <summary>
        /// Drag and Drop in the PlotLibrary is disabled by default
        /// </summary>
        public override bool AllowDrop
        {
            // The value is forwarded to the tree, because the drops happen on the tree and not on
            // this control.
            get
            {
                return base.AllowDrop;
            }
            set
            {
                base.AllowDrop = value;
                if (pltTreeView != null)
                {
                    pltTreeView.AllowDrop = value;
                }
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Runs the IPltCommand stored in the clicked item's Tag. The menu is closed and pending
        /// messages are processed first, so the menu is gone from the screen before the command
        /// runs.
        /// </summary>
        private void ContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripItem clickedItem = e.ClickedItem;
            IPltCommand command = clickedItem.Tag as IPltCommand;

            ContextMenuStrip menu = sender as ContextMenuStrip;
            if (menu != null)
            {
                menu.Close(); // Could use ClosingReason if we need to distiguish that it wasn't us doing it.
            }

            Application.DoEvents();

            if (command != null)
            {
                command.Execute();
            }
        }

        /// <summary>
        /// Releases the resources used by the PltPlotLibrary.
        /// </summary>    
        protected override void Dispose(bool disposing)
        {
            // The context menu factory and the designer container are disposed. The image list,
            // which came from TiffImageListProvider, is only detached from the tree, not disposed.
            if (disposing)
            {
                if (contextMenuFactory != null)
                {
                    contextMenuFactory.Dispose();
                }
                pltTreeView.ImageList = null;
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PltPlotLibrary));
            this.pltTreeView = new Autodesk.Map.IM.Plot.Components.PlotLibrary.PltTreeView() { IsThemeSupportable = this.IsThemeSupportable };
            this.SuspendLayout();
            // 
            // pltTreeView
            // 
            resources.ApplyResources(this.pltTreeView, "pltTreeView");
            this.pltTreeView.DragColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.pltTreeView.DragTreeViewExpandDelay = 500;
            this.pltTreeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.pltTreeView.MultiSelect = true;
            this.pltTreeView.Name = "pltTreeView";
            this.pltTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.HandleBeforeExpand);
            this.pltTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // PltPlotLibrary
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pltTreeView);
            this.Name = "PltPlotLibrary";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
