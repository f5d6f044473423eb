/*
 * Adapts a UniversalController to a web tree view. InitActions turns each universal action into a
 * web Action wired through an ActionProxy and remembers it by key in actions. InitTree rebuilds
 * the tree from controller.Nodes, keeping the expanded branches and the selection, which it
 * matches by node keys. Deletions go through a confirmation dialog whose callback deletes the
 * features per feature class and then drops the node; zooming and highlighting go straight to the
 * document's map. Selecting a node can run the zoom action looked up in actions, so InitActions
 * must run before zoom-on-click has any effect.
 */
using System.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DelegationMethodAttribute = Autodesk.Map.IM.Exception.DelegationMethodAttribute;
using Path = System.IO.Path;
using GenericDelegate = Autodesk.Map.IM.Data.Util.GenericDelegate<Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller.INodeInformation, System.Collections.Generic.IList<Autodesk.Map.IM.Data.FcFidPair>>;
using IEqualityComparer = System.Collections.Generic.IEqualityComparer<string>;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
    /// <summary>
    /// It implements the IFeatureExplorerController interface for the web interface
    /// and handles the communication between the WebFeatureExplorer class and the
    /// UniversalController class.
    /// 
    /// </summary>
    internal class WebFeatureExplorerController : Web.AbstractWebFeatureExplorerController, IFeatureExplorerController
    {

        /// <summary>
        /// Source of the actions and nodes this class shows on the web tree; actions are executed
        /// against it.
        /// </summary>
        private readonly UniversalController controller;
        /// <summary>
        /// Tree view whose SelectedNodeSet event is already subscribed, so InitTree subscribes once
        /// per tree view instance.
        /// </summary>
        private TreeView lastTreeView;
        /// <summary>
        /// Actions from the last InitActions call, by key; read when a node is selected to find the
        /// zoom action.
        /// </summary>
        private readonly HashMap<String, UniversalAction> actions;

        internal WebFeatureExplorerController(UniversalController controller, Document document)
            : base(document, null, null)
        {
            this.controller = controller;
            actions = new HashMap<string, UniversalAction>(EqualityComparers.StringEqualityComparer.Instance);
        }

        protected override TreeNode RootNode
        {
            get { throw new NotSupportedException(); }
        }

        public override void RemoveTreeNode(TreeNode treeNode)
        {
            if (treeNode == null) throw new ArgumentNullException("treeNode");
            // Node tags are expected to hold INodeInformation. Removal searches the tree for that
            // tag reference, not for the TreeNode itself.
            RemoveNodeFromTree((INodeInformation)(((TreeNode)treeNode).Tag));
        }

        protected override void ConfirmDelete(TreeNode treeNode)
        {
            if (treeNode == null) throw new ArgumentNullException("treeNode");
            INodeInformation info = (INodeInformation)treeNode.Tag;
            List<FcFidPair> features = new List<FcFidPair>();
            info.GetFcFidPairs(features);
            ConfirmDelete(info, features, delegate(INodeInformation node, IList<FcFidPair> confirmedFeatures)
            {
                // Groups the confirmed FIDs into a dictionary keyed by feature class, so each
                // class deletes its features in one call; the node then leaves the tree.
                IDictionary<FeatureClass, ICollection<Int64>> map = confirmedFeatures.ToFcFidMap();
                foreach (KeyValuePair<FeatureClass, ICollection<Int64>> entry in map)
                {
                    entry.Key.DeleteFeatures(entry.Value);
                }
                RemoveNodeFromTree(node);
            });
        }

        protected override void AssignContextMenu()
        {
            // Menus are assigned starting from each top-level node. The selected node is stored
            // first and set again after the loop.
            TreeNode node = TreeView.SelectedNode;
            foreach (TreeNode treeNode in TreeView.Nodes)
            {
                AssignContextMenu(treeNode);
            }
            TreeView.SelectedNode = node;
        }

        #region IFeatureExplorerController Members

        #region Implementation of IFeatureExplorerController
        public override ICollection<Action> InitActions()
        {
            // Clears earlier entries so repeated calls rebuild the lookup from scratch.
            actions.Clear();
            IList<UniversalAction> universalActions = controller.CreateActions();
            List<Action> myActions = new List<Action>();
            // Groups are matched by reference. Two distinct group objects with the same text give
            // two ActionGroups, while actions sharing one group object share one ActionGroup.
            HashMap<UniversalActionGroup, ActionGroup> groups = new HashMap<UniversalActionGroup, ActionGroup>(EqualityComparers.ReferenceEqualityComparer<UniversalActionGroup>.Instance);
            foreach (UniversalAction universalAction in universalActions)
            {
                // Actions keyed "|" get no web Action and are not stored in actions.
                if ("|".Equals(universalAction.Key)) continue;
                actions.Add(universalAction.Key, universalAction);
                string imageName = GetImageName(universalAction.ToolbarImageName);
                Action wa = new Action(universalAction.Key, imageName, universalAction.ContextMenuCaption, universalAction.TooltipText, true, true, true);
                // A null image name hides the action from the toolbar; a null caption hides it
                // from the context menu.
                wa.VisibleInToolbar = universalAction.ToolbarImageName != null;
                wa.VisibleInContextMenu = universalAction.ContextMenuCaption != null;
                if (universalAction.Group != null)
                {
                    ActionGroup potentialGroup;
                    if (!groups.TryGetValue(universalAction.Group, out potentialGroup))
                    {
                        potentialGroup = new ActionGroup(universalAction.Group.Text);
                        groups.Add(universalAction.Group, potentialGroup);
                    }
                    wa.Group = potentialGroup;
                }
                // The proxy subscribes to wa's events, so those handlers keep it reachable as long
                // as wa is; no other reference is needed.
                ActionProxy proxy = new ActionProxy(this, wa, universalAction);
                myActions.Add(wa);
            }
            return myActions;
        }

        /// <summary>
        /// This method creates the underlying data structure for the FeatureExplorer,
        /// especially the Tree. Everything else is expected to call this method,
        /// if the Presentation Object Tree ever changes.
        /// </summary>
        public override void InitTree()
        {
            // Subscribing only when the tree view instance changes keeps the handler from being
            // added again on every rebuild.
            if (!ReferenceEquals(lastTreeView, TreeView))
            {
                lastTreeView = TreeView;
                TreeView.SelectedNodeSet += TreeView_SelectedNodeSet;
            }
            object[] selected = null;
            List<object[]> expanded = new List<object[]>();
            // save nodes keys to restore the current expanded state and the selected node
            if (TreeView.Nodes.Count != 0)
            {
                TreeNode sel = TreeView.SelectedNode;
                List<object> path = new List<object>();
                Stack<IEnumerator> enumers = new Stack<IEnumerator>();
                TreeNodes nodes = TreeView.Nodes;
                IEnumerator enumer = nodes.GetEnumerator();
                // Depth-first walk without recursion: a stack holds the parent levels'
                // enumerators, and path holds the keys from the root down to the current level.
                // Only expanded nodes are entered, so a selected node inside a collapsed branch is
                // not recorded and selected stays null. Example: expanded root A with expanded
                // child B and selected grandchild C gives expanded paths [A] and [A,B] and
                // selected [A,B,C].
                while (true)
                {
                    while (enumer.MoveNext())
                    {
                        TreeNode node = (TreeNode)enumer.Current;
                        if (ReferenceEquals(node, sel))
                        {
                            path.Add(((INodeInformation)node.Tag).Key);
                            selected = path.ToArray();
                            path.RemoveAt(path.Count - 1);
                        }
                        if (node.Expanded)
                        {
                            path.Add(((INodeInformation)node.Tag).Key);
                            expanded.Add(path.ToArray());
                            enumers.Push(enumer);
                            nodes = node.Nodes;
                            enumer = nodes.GetEnumerator();
                        }
                    }

                    // Leaving a level drops its key from path and resumes the parent's enumerator
                    // where it stopped.
                    if (enumers.Count == 0) break;
                    path.RemoveAt(path.Count - 1);
                    enumer = enumers.Pop();
                }
            }
            // Records, for each key in the selected path, the node's position among its siblings
            // in the old tree. InitTree later uses these to pick a nearby node when the selected
            // one is gone. Example: if C was B's third child, the last entry is 2. A key not found
            // at its level leaves its entry at 0.
            int[] selectedIndexes;
            if (selected == null) selectedIndexes = null;
            else
            {
                selectedIndexes = new int[selected.Length];
                TreeNodes nodes = TreeView.Nodes;
                for (int j = 0; j < selected.Length; j++)
                {
                    object key = selected[j];
                    int index = 0;
                    foreach (TreeNode node in nodes)
                    {
                        object nodeKey = ((INodeInformation)node.Tag).Key;
                        if (key == null ? nodeKey == null : key.Equals(nodeKey))
                        {
                            selectedIndexes[j] = index;
                            nodes = node.Nodes;
                            break;
                        }
                        index++;
                    }
                }
            }

            // create tree
            try
            {
                // The rebuild walks controller.Nodes depth-first with a stack of (parent
                // collection, enumerator) pairs. It adds each info as a clickable TreeNode and
                // descends into GetSubnodes when HasSubnodes is true.
                TreeView.Nodes.Clear();
                Stack<KeyValuePair<TreeNodes, IEnumerator<INodeInformation>>> enumers = new Stack<KeyValuePair<TreeNodes, IEnumerator<INodeInformation>>>();
                IList<INodeInformation> rootNodes = controller.Nodes;
                if (rootNodes.Count != 0)
                {
                    TreeNodes nodes = TreeView.Nodes;
                    IEnumerator<INodeInformation> enumer = rootNodes.GetEnumerator();
                    while (true)
                    {
                        while (enumer.MoveNext())
                        {
                            INodeInformation info = enumer.Current;
                            TreeNode node = new TreeNode();
                            node.PictureFile = GetImageName(info.ImageName);
                            node.Text = info.Text;
                            node.Tag = info;
                            node.ToolTipText = info.ToolTipText;
                            node.Clickable = true;
                            nodes.Add(node);
                            if (info.HasSubnodes)
                            {
                                enumers.Push(new KeyValuePair<TreeNodes, IEnumerator<INodeInformation>>(nodes, enumer));
                                nodes = node.Nodes;
                                enumer = info.GetSubnodes().GetEnumerator();
                            }
                        }
                        // Each enumerator is disposed once exhausted, including resumed parent
                        // enumerators when they finish.
                        enumer.Dispose();

                        if (enumers.Count == 0) break;
                        KeyValuePair<TreeNodes, IEnumerator<INodeInformation>> entry = enumers.Pop();
                        nodes = entry.Key;
                        enumer = entry.Value;
                    }
                }

                // restore expanded state
                foreach (object[] path in expanded)
                {
                    // Paths whose nodes no longer exist find nothing and are skipped.
                    TreeNode node = FindNode(path, null, false);
                    if (node != null) node.Expanded = true;
                }

                if (selected != null)
                {
                    // Selection fallback: first the same key path; else the child at the recorded
                    // position or the deepest surviving ancestor; else the first top-level node.
                    TreeNode node = FindNode(selected, null, false);
                    if (node != null)
                    {
                        TreeView.SelectedNode = node;
                    }
                    else
                    {
                        node = FindNode(selected, selectedIndexes, true);
                        if (node != null)
                        {
                            TreeView.SelectedNode = node;
                        }
                        else if (TreeView.Nodes.Count > 0)
                        {
                            foreach (TreeNode n in TreeView.Nodes)
                            {
                                TreeView.SelectedNode = n;
                                break;
                            }
                        }
                    }
                }
                else if (TreeView.Nodes.Count > 0)
                {
                    foreach (TreeNode n in TreeView.Nodes)
                    {
                        TreeView.SelectedNode = n;
                        break;
                    }
                }

                // expand nodes if only one rootnode exists
                if (TreeView.Nodes.Count == 1)
                {
                    foreach (TreeNode rootNode in TreeView.Nodes)
                    {
                        rootNode.Expanded = true;
                    }
                }
            }
            finally
            {
                // Runs even if building the tree throws, so the nodes already added still get
                // context menus.
                AssignContextMenu();
            }
        }

        public void RefreshExplorer()
        {
            InitTree();
        }

        public bool RemoveNodeFromTree(INodeInformation info)
        {
            TreeNode parent;
            // parent comes back null for a top-level node, which is why that case removes from
            // TreeView.Nodes instead.
            TreeNode remove = FindNode(info, out parent);
            if (remove == null) return false;
            if (remove.ParentNode == null)
            {
                try
                {
                    TreeView.Nodes.Remove(remove);
                }
                finally
                {
                    // The refresh runs whether or not the removal throws.
                    TreeView.Refresh();
                }
                return true;
            }
            try
            {
                parent.Nodes.Remove(remove);
            }
            finally
            {
                TreeView.Refresh();
            }
            return true;
        }

        public INodeInformation Selected
        {
            get
            {
                TreeNode node = TreeView.SelectedNode;
                if (node == null) return null;
                return (INodeInformation)node.Tag;
            }
            set
            {
                // A value not found in the tree throws ArgumentOutOfRangeException and leaves the
                // selection unchanged.
                TreeNode node = FindNode(value, out _);
                TreeView.SelectedNode = node ?? throw new ArgumentOutOfRangeException("value");
            }
        }

        public void ShowErrorMessage(string caption, string text)
        {
            Document.ApplicationObject.MessageBox(text, caption);
        }

        public void ConfirmDelete(INodeInformation node, IList<FcFidPair> features, GenericDelegate deleteConfirmed)
        {
            Web.WebDeleteConfirmDialog dialog = new Web.WebDeleteConfirmDialog(Document, features);
            // The proxy subscribes to the dialog's Confirmed event, which keeps it alive with the
            // dialog. The delete callback runs only from that handler.
            DeleteConfirmationProxy proxy = new DeleteConfirmationProxy(dialog, node, features, deleteConfirmed);
            dialog.Show();
        }

        public void ZoomTo(Graphic.BoundingCube bounds)
        {
            // The box's minimum and maximum corners become the two points of the zoom.
            Document.Map.ZoomGoTo(
                new Graphic.Point(bounds.MinX, bounds.MinY, bounds.MinZ),
                new Graphic.Point(bounds.MaxX, bounds.MaxY, bounds.MaxZ));
        }

        public void ZoomTo(IList<FcFidPair> features)
        {
            Map.MapFeatureClassFIDs map = new Map.MapFeatureClassFIDs();
            map.Add(features);
            Document.Map.ZoomGoTo(map);
        }

        public void Highlight(IList<FcFidPair> features)
        {
            Map.MapFeatureClassFIDs map = new Map.MapFeatureClassFIDs();
            map.Add(features);
            Document.Map.HighlightFeatures(map, Map.MapLogic.HighlightModes.Highlight, false);
        }

        public void Unhighlight()
        {
            Document.Map.UnhighlightFeatures();
        }

        public void BringToFront()
        {
        }

        public event EventHandler AfterSelect;

        #endregion

        private void TreeView_SelectedNodeSet(object sender, EventArgs e)
        {
            // Zoom-on-click works only after InitActions has stored the zoom action, and only
            // while that action is enabled. AfterSelect fires either way.
            if (ZoomOnClick && actions.TryGetValue(ZoomToAction, out UniversalAction zoom) && zoom.Enabled)
            {
                zoom.Execute(controller);
            }
            if (AfterSelect != null) AfterSelect(this, new EventArgs());
        }

        #endregion

        private string GetImageName(String imageName)
        {
            // Null or empty names give an empty string.
            if (string.IsNullOrEmpty(imageName)) return string.Empty;
            if (!imageName.Contains(Path.PathSeparator.ToString()))
                imageName = imageName.Substring(imageName.LastIndexOf(Path.PathSeparator) + 1);
            // A name without a dot gets ".gif" appended: "folder" becomes "folder.gif", while
            // "folder.png" is kept.
            if (!imageName.Contains("."))
                imageName += ".gif";
            return imageName;
        }

        /// <summary>
        /// Walks path one key per level, starting at the top-level nodes, and returns the node
        /// matched by the last key; an empty path returns null. When a key is missing and
        /// returnPredecessor is false, the result is null. Otherwise pathIndexes must be given, and
        /// the child at the recorded index on that level is returned if it exists; failing that,
        /// the last matched node is returned, which is null at the top level. Example: path [A,B,C]
        /// with C deleted and index 2 returns B's third child if B has at least three children,
        /// else B.
        /// </summary>
        private TreeNode FindNode(object[] path, int[] pathIndexes, bool returnPredecessor)
        {
            TreeNodes children = TreeView.Nodes;
            TreeNode parent = null;
            TreeNode node = null;
            for (int depth = 0; depth < path.Length; depth++)
            {
                int index = 0;
                foreach (TreeNode n in children)
                {
                    object nodeKey = ((INodeInformation)n.Tag).Key;
                    if (nodeKey == null ? path[depth] == null : nodeKey.Equals(path[depth]))
                    {
                        node = n;
                        break;
                    }
                    index++;
                }
                if (node == null)
                {
                    if (returnPredecessor)
                    {
                        int childIndex = pathIndexes[depth];
                        if (childIndex < children.Count)
                        {
                            foreach (TreeNode n in children)
                            {
                                if (childIndex-- == 0)
                                {
                                    return n;
                                }
                            }
                        }
                        return parent;
                    }
                    return null;
                }
                parent = node;
                children = node.Nodes;
                node = null;
            }
            return parent;
        }

        /// <summary>
        /// Depth-first search over all nodes, expanded or not, for the node whose Tag is info by
        /// reference. parent is the node holding the match, or null at top level. The stack saves
        /// the outer parent with its enumerator, so parent is restored on the way back up.
        /// </summary>
        private TreeNode FindNode(INodeInformation info, out TreeNode parent)
        {
            Stack<KeyValuePair<TreeNode, IEnumerator>> stack = new Stack<KeyValuePair<TreeNode, IEnumerator>>();
            parent = null;
            TreeNodes nodes = TreeView.Nodes;
            IEnumerator enumer = nodes.GetEnumerator();
            while (true)
            {
                while (enumer.MoveNext())
                {
                    TreeNode node = (TreeNode)enumer.Current;
                    if (ReferenceEquals(node.Tag, info))
                    {
                        return node;
                    }
                    if (node.Nodes.Count > 0)
                    {
                        stack.Push(new KeyValuePair<TreeNode, IEnumerator>(parent, enumer));
                        parent = node;
                        nodes = node.Nodes;
                        enumer = nodes.GetEnumerator();
                    }
                }
                if (stack.Count == 0) return null;
                KeyValuePair<TreeNode, IEnumerator> tuple = stack.Pop();
                parent = tuple.Key;
                enumer = tuple.Value;
            }
        }

        /// <summary>
        /// Links one web Action to its UniversalAction. Both the adapt and execute events run the
        /// universal action against the controller, then copy its caption, image, tooltip, enabled
        /// and visible state back to the web Action.
        /// </summary>
        private class ActionProxy
        {
            private readonly UniversalAction action;
            private readonly Action toForward;
            private readonly WebFeatureExplorerController webController;

            public ActionProxy(WebFeatureExplorerController webController, Action toForward, UniversalAction action)
            {
                this.webController = webController;
                this.toForward = toForward;
                this.action = action;
                toForward.AdaptActionToSelection += AdaptActionToSelection;
                toForward.Execute += Execute;
            }

            void AdaptActionToSelection(object sender, SelectionEventArgs e)
            {
                action.Adapt(webController.controller);
                UpdateAction();
            }

            void Execute(object sender, SelectionEventArgs e)
            {
                action.Execute(webController.controller);
                UpdateAction();
            }

            private void UpdateAction()
            {
                toForward.Caption = action.ContextMenuCaption;
                // Toolbar and context menu visibility follow the same null rules as in
                // InitActions.
                toForward.VisibleInContextMenu = action.ContextMenuCaption != null;
                toForward.ImagePath = webController.GetImageName(action.ToolbarImageName);
                toForward.VisibleInToolbar = action.ToolbarImageName != null;
                toForward.Tooltip = action.TooltipText;
                toForward.Enabled = action.Enabled;
                toForward.Visible = action.Visible;
            }
        }

        /// <summary>
        /// Holds the node, the features and the delete callback for one confirmation dialog.
        /// </summary>
        private class DeleteConfirmationProxy
        {
            private readonly INodeInformation node;
            private readonly IList<FcFidPair> features;
            private readonly GenericDelegate confirmed;

            public DeleteConfirmationProxy(Web.WebDeleteConfirmDialog dialog, INodeInformation node, IList<FcFidPair> features, GenericDelegate confirmed)
            {
                this.node = node;
                this.features = features;
                this.confirmed = confirmed;
                dialog.Confirmed += Dialog_Confirmed;
            }

            void Dialog_Confirmed(object sender, Events.ConfirmedEventArgs e)
            {
                Web.WebDeleteConfirmDialog senderDialog = sender as Web.WebDeleteConfirmDialog;
                // The callback runs only when the result is OK and the sender is a
                // WebDeleteConfirmDialog that is not disposed. Any other result leaves the tree
                // and the data unchanged.
                if (e.Result == DialogResult.OK && senderDialog != null && !senderDialog.IsDisposed)
                {
                    confirmed(node, features);
                }
            }
        }        
    }
}
