/*
 * Binds a WinForms TreeView to the templates of a TBConnection by building a three-level tree: a
 * document root, one node per feature class, and template nodes below those. It also turns tree
 * view events into its own selection, check, rename and clear events. LoadTemplates must run
 * before anything that uses the root; it clears the view and both lookup maps, then rebuilds from
 * the connection's template explorers and template list. The updatingUi flag silences outgoing
 * events while the controller changes the view itself, and applyingCheckState keeps check cascades
 * from re-entering the AfterCheck handler. Highlighted nodes are painted by the DrawNode handler.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Templates.Properties;

namespace Autodesk.Map.IM.Templates.Forms
{
    /// <summary>
    /// Owns no nodes until LoadTemplates runs; the TreeView's own nodes hold the wrappers through
    /// their Tag, and the two maps below index them by ID.
    /// </summary>
    public class TemplateTreeController : IDisposable
    {
        #region Fields

        /// <summary>
        /// Set by Dispose(true); checked by the deferred focus callback queued after a rename so it
        /// does not touch the tree view once the controller is disposed.
        /// </summary>
        private bool disposed;

        private TreeView treeView;
        private TBConnection tbConnection;

        private DocumentNode root;

        /// <summary>
        /// Holds one node per feature class ID; CreateOrGetFeatureClassNode consults it so that a
        /// feature class reached through several templates still gets a single node.
        /// </summary>
        private IDictionary<long, FeatureClassNode> featureClassNodes = new Dictionary<long, FeatureClassNode>();
        /// <summary>
        /// Maps a template ID to every TemplateNode showing that template. One template can appear
        /// under several feature classes, so each key collects a list; CheckedTemplates and
        /// GetTemplateNodes use it to turn templates into nodes.
        /// </summary>
        private MultiHashMap<long, TemplateNode, List<TemplateNode>> templateNodes = new MultiHashMap<long, TemplateNode, List<TemplateNode>>(ContainerManipulators.CollectingListManipulator<TemplateNode>.Instance);

        /// <summary>
        /// Keys are compared by reference, so two distinct TreeNode objects with equal text are
        /// different keys. TreeViewDrawNode reads this map on every paint.
        /// </summary>
        private HashMap<TreeNode, TemplateTreeNode> highlightedNodes = new HashMap<TreeNode, TemplateTreeNode>(EqualityComparers.ReferenceEqualityComparer<TreeNode>.Instance);

        /// <summary>
        /// While true, the On... raisers return without raising, so changes the controller makes
        /// itself (clearing, loading, enabling) do not reach subscribers.
        /// </summary>
        private bool updatingUi;
        /// <summary>
        /// True while check states are applied in code; AfterCheck events fired by those changes
        /// are ignored, which stops each child's change from cascading again. Busy also reports it.
        /// </summary>
        private bool applyingCheckState;
        /// <summary>
        /// Set in TreeViewBeforeLabelEdit when an edit starts on a template node and reset at the
        /// start of TreeViewAfterLabelEdit.
        /// </summary>
        private bool isLabelEditing;

        #endregion

        #region Constructor & Events

        /// <summary>
        /// Validates both arguments, then subscribes to the tree view events and turns on label
        /// editing; the tree stays empty until LoadTemplates is called.
        /// </summary>
        internal TemplateTreeController(TBConnection tbConnection, TreeView treeView)
        {
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }

            if (treeView == null)
            {
                throw new ArgumentNullException("treeView");
            }

            this.tbConnection = tbConnection;
            this.treeView = treeView;

            // Initialize the TreeView
            this.treeView.Disposed += new EventHandler(this.TreeViewDisposed);

            this.treeView.BeforeSelect += new TreeViewCancelEventHandler(this.TreeViewBeforeSelect);
            this.treeView.AfterCheck += new TreeViewEventHandler(this.TreeNodeAfterCheck);
            this.treeView.AfterSelect += new TreeViewEventHandler(TreeNodeAfterSelect);

            this.treeView.BeforeLabelEdit += new NodeLabelEditEventHandler(TreeViewBeforeLabelEdit);
            this.treeView.AfterLabelEdit += new NodeLabelEditEventHandler(TreeViewAfterLabelEdit);
            // Label editing is turned on for the whole control, but TreeViewBeforeLabelEdit
            // cancels it for any node that is not a TemplateNode.
            this.treeView.LabelEdit = true;

            this.treeView.KeyUp += new KeyEventHandler(TreeViewKeyUp);

            // WinForms raises DrawNode only when the TreeView's DrawMode is an owner-draw mode;
            // that mode is not set here.
            this.treeView.DrawNode += new DrawTreeNodeEventHandler(this.TreeViewDrawNode);
        }

        #endregion

        #region Public Events

        public event TemplateNodeRenamingEventHandler TemplateNodeRenaming;
        public event TemplateTreeNodeSelectingEventHandler TemplateTreeNodeSelecting;
        public event TemplateTreeNodeSelectedEventHandler TemplateTreeNodeSelected;
        public event EventHandler<EventArgs> TemplateTreeNodesCheckedChanged;
        public event EventHandler<EventArgs> Cleared;

        #endregion

        /// <summary>
        /// This raiser and the four below return silently while updatingUi is set, so subscribers
        /// only hear of changes made by the user or by public setters outside an update block.
        /// </summary>
        private void OnTemplateNodeRenaming(TemplateNodeRenamingEventArgs cancelEventArgs)
        {
            if (this.updatingUi)
            {
                return;
            }

            if (this.TemplateNodeRenaming != null)
            {
                this.TemplateNodeRenaming(this, cancelEventArgs);
            }
        }

        private void OnTemplateTreeNodeSelecting(TemplateTreeNodeSelectingEventArgs cancelEventArgs)
        {
            if (this.updatingUi)
            {
                return;
            }

            if (this.TemplateTreeNodeSelecting != null)
            {
                this.TemplateTreeNodeSelecting(this, cancelEventArgs);
            }
        }

        private void OnTemplateTreeNodeSelected(TemplateTreeNodeSelectedEventArgs eventArgs)
        {
            if (this.updatingUi)
            {
                return;
            }

            if (this.TemplateTreeNodeSelected != null)
            {
                this.TemplateTreeNodeSelected(this, eventArgs);
            }
        }

        private void OnTemplateTreeNodesCheckedChanged(EventArgs eventArgs)
        {
            if (this.updatingUi)
            {
                return;
            }

            if (this.TemplateTreeNodesCheckedChanged != null)
            {
                this.TemplateTreeNodesCheckedChanged(this, eventArgs);
            }
        }

        private void OnCleared(EventArgs eventArgs)
        {
            if (this.updatingUi)
            {
                return;
            }

            if (this.Cleared != null)
            {
                this.Cleared(this, eventArgs);
            }
        }


        #region Public Properties

        public TreeView TreeView
        {
            get { return this.treeView; }
        }

        /// <summary>
        /// Maps through the TreeNode Tag, which every node constructor sets to its wrapper; a
        /// selected TreeNode whose Tag is not a TemplateTreeNode yields null.
        /// </summary>
        public TemplateTreeNode SelectedNode
        {
            get
            {
                TreeNode node = this.treeView.SelectedNode;

                if (node != null)
                {
                    return node.Tag as TemplateTreeNode;
                }

                return null;
            }
            set
            {
                this.treeView.SelectedNode = (value == null ? null : value.TreeViewNode);
            }
        }

        public ICollection<TemplateTreeNode> HighlightedNodes
        {
            get
            {
                return this.highlightedNodes.Values;
            }
            // Replaces the whole set; null just clears it. Keys are the underlying TreeNodes so
            // the draw handler can look them up directly.
            set
            {
                this.highlightedNodes.Clear();

                if (value == null)
                {
                    return;
                }

                foreach (var templateTreeNode in value)
                {
                    this.highlightedNodes.Put(templateTreeNode.treeNode, templateTreeNode);
                }
            }
        }

        public ICollection<Template> CheckedTemplates
        {
            // Collects checked nodes whose exact type is TemplateNode and returns each template
            // once, in traversal order, skipping templates without an ID. For example, a template
            // shown under two feature classes with both nodes checked is returned once.
            get
            {
                CheckedVisitor checkedVisitor = new CheckedVisitor(typeof(TemplateNode));
                var checkedNodes = checkedVisitor.GetNodes(this.root, true);

                Autodesk.Map.IM.Collections.Generic.HashSet<long> checkedTemplateIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

                List<Template> result = new List<Template>();
                foreach (var checkedNode in checkedNodes)
                {
                    Template checkedTemplate = ((TemplateNode)checkedNode).Template;

                    if (checkedTemplate.ID.HasValue)
                    {
                        // The template is added only when Put reports the ID as newly stored,
                        // which drops the second and later nodes for the same template.
                        if (checkedTemplateIds.Put(checkedTemplate.ID.Value))
                        {
                            result.Add(checkedTemplate);
                        }
                    }
                }

                return result;
            }
            // Expands each template into all its nodes through the ID map and checks those nodes;
            // null or empty unchecks everything. Templates without an ID or without a node
            // contribute nothing.
            set
            {
                if (value == null || value.Count == 0)
                {
                    this.CheckedNodes = null;
                    return;
                }

                List<TemplateTreeNode> templateNodes = new List<TemplateTreeNode>();
                foreach (var template in value)
                {
                    ICollection<TemplateNode> nodes;
                    if (template.ID != null && this.templateNodes.TryGetValue(template.ID.Value, out nodes))
                    {
                        foreach (var node in nodes)
                        {
                            templateNodes.Add(node);
                        }
                    }
                }

                // If none of the given templates has a node, this list is empty, and the
                // CheckedNodes setter then unchecks the whole tree.
                this.CheckedNodes = templateNodes;
            }
        }

        public ICollection<TemplateTreeNode> UncheckedNodes
        {
            get
            {
                return this.GetCheckedNodes(false);
            }
        }

        public ICollection<TemplateTreeNode> CheckedNodes
        {
            get
            {
                return this.GetCheckedNodes(true);
            }
            // With null or empty, unchecks the root and every descendant. Otherwise only nodes
            // under the root that are contained in value are checked, and all other nodes keep
            // their current state.
            set
            {
                try
                {
                    // Set before touching any check so TreeNodeAfterCheck ignores each change made
                    // here.
                    this.applyingCheckState = true;
                    CheckedVisitor checkedVisitor = new CheckedVisitor();
                    if (value == null || value.Count == 0)
                    {
                        checkedVisitor.SetCheck(this.root, false, true);
                    }
                    else
                    {
                        checkedVisitor.SetCheck(this.root, true, value);
                    }
                }
                finally
                {
                    this.applyingCheckState = false;
                }

                // Raised once, after the flag is cleared, so subscribers see the final state
                // rather than one event per node.
                this.OnTemplateTreeNodesCheckedChanged(new EventArgs());
            }
        }

        public DocumentNode Root
        {
            get { return this.root; }
        }

        public bool EnableControl
        {
            get { return treeView.Enabled; }
            set
            {
                try
                {
                    // Wrapping the change in updatingUi suppresses any of this controller's events
                    // that changing Enabled might trigger.
                    this.updatingUi = true;

                    treeView.Enabled = value;
                }
                finally
                {
                    this.updatingUi = false;
                }
            }
        }

        public bool Busy
        {
            get
            {
                return this.isLabelEditing || this.applyingCheckState;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Walks down from the root, matching each path segment exactly and case-sensitively
        /// against child node text; the first matching child wins. For example, with separator "\"
        /// the path "Doc\Pipes\T1" needs a root text "Doc", then a child "Pipes", then its child
        /// "T1"; any mismatch returns null. Throws when no root has been built yet.
        /// </summary>
        public TemplateTreeNode GetTreeNode(string fullPath)
        {
            if (fullPath == null)
            {
                throw new ArgumentNullException("fullPath");
            }

            if (fullPath.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "fullPath");
            }

            if (this.root == null)
            {
                throw new InvalidOperationException();
            }

            // Empty segments are dropped, so "Doc\\Pipes" behaves like "Doc\Pipes", and a path
            // made only of separators returns null below.
            string[] fullPathElements = fullPath.Split(new[] { this.treeView.PathSeparator }, StringSplitOptions.RemoveEmptyEntries);
            if (fullPathElements.Length == 0)
            {
                return null;
            }

            TemplateTreeNode node = this.root;
            if (!node.TreeViewNode.Text.Equals(fullPathElements[0]))
            {
                return null;
            }

            for (int i = 1; i < fullPathElements.Length; i++)
            {
                bool elementFound = false;
                foreach (var childNode in node.Children)
                {
                    if (childNode.TreeViewNode.Text.Equals(fullPathElements[i]))
                    {
                        node = childNode;
                        elementFound = true;
                        break;
                    }
                }

                if (!elementFound)
                {
                    return null;
                }
            }

            return node;
        }

        /// <summary>
        /// Rejects TreeNodes that belong to another control; returns null for nodes whose Tag is
        /// not a TemplateTreeNode.
        /// </summary>
        public TemplateTreeNode GetTreeNode(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            if (treeNode.TreeView != this.treeView)
            {
                throw new ArgumentException("The TreeNode passed is not accociated with this TemplateTree's TreeView component", "treeNode");
            }

            return treeNode.Tag as TemplateTreeNode;
        }

        /// <summary>
        /// Returns the stored list for a known ID, or a new empty list when the template has no ID
        /// or no node in the tree.
        /// </summary>
        public ICollection<TemplateNode> GetTemplateNodes(Template template)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }

            if (template.ID == null)
            {
                return new List<TemplateNode>();
            }

            ICollection<TemplateNode> nodes;
            if (this.templateNodes.TryGetValue(template.ID.Value, out nodes))
            {
                return nodes;
            }

            return new List<TemplateNode>();
        }

        /// <summary>
        /// ClearState runs first, outside the update block, so Cleared is raised; the rebuild then
        /// happens with events suppressed. If the connection has no template list, the tree holds
        /// only the root.
        /// </summary>
        public void LoadTemplates()
        {
            this.ClearState();

            try
            {
                this.updatingUi = true;

                // The DocumentNode constructor requires an empty TreeView and adds the root node
                // itself, which is why ClearState has to come first.
                DocumentNode rootNode = new DocumentNode(this.tbConnection, this);

                this.root = rootNode;

                TemplateList definitions = this.tbConnection.Templates;
                if (definitions == null)
                {
                    return;
                }

                this.BuildSubTree(rootNode);

                this.root.treeNode.Expand();
            }
            finally
            {
                this.updatingUi = false;
            }
        }

        /// <summary>
        /// Expands the parent of every checked node of any type so checked items become visible;
        /// the root has no parent and is skipped.
        /// </summary>
        public void ExpandParentsOfSelected()
        {
            CheckedVisitor visitor = new CheckedVisitor();
            ICollection<TemplateTreeNode> selectedNodes = visitor.GetNodes(this.root, true);
            foreach (var node in selectedNodes)
            {
                TemplateTreeNode parent = node.Parent;
                if (parent != null)
                {
                    parent.TreeViewNode.Expand();
                }
            }
        }

        /// <summary>
        /// Searches the whole tree for the feature class node. If none exists, it either throws or,
        /// with addFeatureClassNode, creates one under the root. The new temporary node is then
        /// built below it with events suppressed.
        /// </summary>
        public TemporaryNewTemplateNode CreateTemporaryTemplateNode(FeatureClass parentFeatureClass, bool addFeatureClassNode)
        {
            if (parentFeatureClass == null)
            {
                throw new ArgumentNullException("parentFeatureClass");
            }

            FeatureClassNode parentFeatureClassNode = null;

            // The filter records the match as a side effect; if several nodes match, the last one
            // visited wins.
            SpiderVisitor<FeatureClassNode> searcher = new SpiderVisitor<FeatureClassNode>(this.root, new IncludeNodeFilter<FeatureClassNode>(node =>
            {
                if (node.FeatureClass.Equals(parentFeatureClass))
                {
                    parentFeatureClassNode = node;
                    return true;
                }

                return false;
            }));
            // Reading CollectedNodes performs the traversal and so runs the filter that sets
            // parentFeatureClassNode; without this read the search never happens.
            var hits = searcher.CollectedNodes;

            try
            {
                this.updatingUi = true;

                if (parentFeatureClassNode == null)
                {
                    if (!addFeatureClassNode)
                    {
                        throw new ArgumentException(string.Format("The current tree doesn't contain a node for the feature class {0}", parentFeatureClass), "parentFeatureClass");
                    }

                    parentFeatureClassNode = this.CreateOrGetFeatureClassNode(parentFeatureClass.ID, this.root);
                }

                return new TemporaryNewTemplateNode(parentFeatureClassNode);
            }
            finally
            {
                this.updatingUi = false;
            }
        }

        /// <summary>
        /// Only temporary template nodes can be removed, and other types throw. When the removed
        /// node was the last child of its feature class node, that node leaves the view and the ID
        /// map too, so a later CreateOrGetFeatureClassNode builds a fresh one.
        /// </summary>
        public void RemoveNode(TemplateTreeNode toRemove)
        {
            if (toRemove == null)
            {
                throw new ArgumentNullException("toRemove");
            }

            TemporaryNewTemplateNode tempTemplateNode = toRemove as TemporaryNewTemplateNode;
            if (tempTemplateNode != null)
            {
                FeatureClassNode parentFeatureClassNode = toRemove.Parent as FeatureClassNode;

                toRemove.TreeViewNode.Remove();
                if (parentFeatureClassNode != null && !parentFeatureClassNode.HasChildren)
                {
                    parentFeatureClassNode.TreeViewNode.Remove();
                    this.featureClassNodes.Remove(parentFeatureClassNode.FeatureClass.ID);
                }
            }
            else
            {
                throw new NotSupportedException(string.Format("Cannot remove a node of type {0}", toRemove.GetType().Name));
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Clears the view and both maps with events suppressed, then raises Cleared once the flag
        /// is reset.
        /// </summary>
        private void ClearState()
        {
            try
            {
                this.updatingUi = true;

                this.treeView.Nodes.Clear();
                this.featureClassNodes.Clear();
                this.templateNodes.Clear();
            }
            finally
            {
                this.updatingUi = false;
            }
            this.OnCleared(new EventArgs());
        }

        /// <summary>
        /// Builds the tree view structure -> FeatureClass - ModelObject
        /// </summary>
        /// <param name="currentParent">The parent TreeNode.</param>
        private void BuildSubTree(TemplateTreeNode currentParent)
        {
            TemplateList templates = this.tbConnection.Templates;

            // First pass: each explorer entry places its template under its feature class,
            // creating the feature class node under currentParent the first time that class
            // appears.
            foreach (var templateExplorer in this.tbConnection.TemplateExplorers)
            {
                long featureClassId = templateExplorer.FeatureClassId;
                FeatureClassNode featureClassNode = this.CreateOrGetFeatureClassNode(featureClassId, currentParent);

                long templateId = templateExplorer.TemplateId;
                Template template = templates[templateId];

                TemplateNode templateNode = this.CreateOrGetTemplateNode(template, featureClassNode);
            }

            // Second pass handles only templates that received no node in the first pass.
            foreach (var template in templates)
            {
                if (!this.templateNodes.ContainsKey(template.ID.Value))
                {
                    foreach (var templateFeature in template.Features)
                    {
                        // Templates not listed by the explorers are added under the feature class of each of their template features.
                        FeatureClassNode featureClassNode = this.CreateOrGetFeatureClassNode(templateFeature.FeatureClassID, currentParent);
                        this.CreateOrGetTemplateNode(template, featureClassNode);
                    }
                }
            }
        }

        /// <summary>
        /// Constructs a new TemplateNode on each call and appends it to the list stored under the
        /// template's ID.
        /// </summary>
        private TemplateNode CreateOrGetTemplateNode(Template template, FeatureClassNode parentFeatureClassNode)
        {
            TemplateNode result = new TemplateNode(template, parentFeatureClassNode);

            this.templateNodes.AddValue(template.ID.Value, result);

            return result;
        }

        /// <summary>
        /// Returns the cached node for the ID; otherwise builds it under parentNode and caches it,
        /// so parentNode only matters on first creation. An ID the connection does not know makes
        /// the FeatureClassNode constructor throw.
        /// </summary>
        private FeatureClassNode CreateOrGetFeatureClassNode(long featureClassId, TemplateTreeNode parentNode)
        {
            FeatureClassNode node;

            if (!this.featureClassNodes.TryGetValue(featureClassId, out node))
            {
                node = new FeatureClassNode(featureClassId, this.tbConnection, parentNode);
                this.featureClassNodes.Add(featureClassId, node);
            }

            return node;
        }

        /// <summary>
        /// Copies the visitor's result into a new list, detaching it from the visitor's internal
        /// list, which its next call clears.
        /// </summary>
        private List<TemplateTreeNode> GetCheckedNodes(bool returnChecked)
        {
            CheckedVisitor checkedVisitor = new CheckedVisitor();
            var checkedNodes = checkedVisitor.GetNodes(this.root, returnChecked);

            List<TemplateTreeNode> result = new List<TemplateTreeNode>();

            // Copy
            foreach (var checkedNode in checkedNodes)
            {
                result.Add(checkedNode);
            }

            return result;
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Disposing the TreeView also disposes the controller.
        /// </summary>
        private void TreeViewDisposed(object sender, EventArgs e)
        {
            this.Dispose();
        }

        /// <summary>
        /// A user's check change cascades to all descendants but not to ancestors. The flag blocks
        /// re-entry from the AfterCheck events the cascade itself fires, and one changed event
        /// follows.
        /// </summary>
        private void TreeNodeAfterCheck(object sender, TreeViewEventArgs e)
        {
            if (this.applyingCheckState)
            {
                return;
            }

            try
            {
                this.applyingCheckState = true;

                TemplateTreeNode node = this.GetTreeNode(e.Node);

                CheckedVisitor checkedVisitor = new CheckedVisitor();
                checkedVisitor.SetCheckChildren(node, e.Node.Checked);
            }
            finally
            {
                this.applyingCheckState = false;
            }

            this.OnTemplateTreeNodesCheckedChanged(new EventArgs());
        }

        /// <summary>
        /// Lets subscribers veto a selection by setting Cancel; while updatingUi is set no event is
        /// raised and the selection goes ahead.
        /// </summary>
        private void TreeViewBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            TemplateTreeNode node = this.GetTreeNode(e.Node);

            if (node != null)
            {
                TemplateTreeNodeSelectingEventArgs eventArgs = new TemplateTreeNodeSelectingEventArgs(node);
                this.OnTemplateTreeNodeSelecting(eventArgs);

                e.Cancel = eventArgs.Cancel;
            }
        }

        private void TreeNodeAfterSelect(object sender, TreeViewEventArgs e)
        {
            TemplateTreeNode node = this.GetTreeNode(e.Node);

            if (node != null)
            {
                TemplateTreeNodeSelectedEventArgs eventArgs = new TemplateTreeNodeSelectedEventArgs(node);

                this.OnTemplateTreeNodeSelected(eventArgs);
            }
        }

        /// <summary>
        /// F2 starts renaming, and only for a selected template node that is not already being
        /// edited.
        /// </summary>
        private void TreeViewKeyUp(object sender, KeyEventArgs e)
        {
            TemplateNode node = this.SelectedNode as TemplateNode;

            if (node != null && !node.TreeViewNode.IsEditing)
            {
                if (Keys.F2 == e.KeyCode)
                {
                    node.TreeViewNode.BeginEdit();
                }
            }
        }

        /// <summary>
        /// Leaves an edit that is already cancelled alone; otherwise allows editing only on
        /// template nodes and records the edit in isLabelEditing.
        /// </summary>
        private void TreeViewBeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.CancelEdit)
            {
                return;
            }

            TemplateNode templateNode = this.GetTreeNode(e.Node) as TemplateNode;

            var isEditing = templateNode != null;

            e.CancelEdit = !isEditing;
            this.isLabelEditing = isEditing;
        }

        private void TreeViewAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            this.isLabelEditing = false;
            if (e.CancelEdit)
            {
                return;
            }

            TemplateNode templateNode = this.GetTreeNode(e.Node) as TemplateNode;

            if (templateNode == null)
            {
                e.Node.Text = templateNode.Template.Name;
                e.CancelEdit = true;
                return;
            }

            // WinForms passes a null label when the user cancels or leaves the text unchanged; the
            // template name is restored.
            string newText = e.Label;

            if (newText == null)
            {
                e.Node.Text = templateNode.Template.Name;
                e.CancelEdit = true;
                return;
            }

            // Empty text is refused: the old name is restored and editing starts again.
            if (newText.Length == 0)
            {
                e.CancelEdit = false;
                e.Node.Text = templateNode.Template.Name;

                e.Node.BeginEdit();
                return;
            }

            TemplateNodeRenamingEventArgs eventArgs = new TemplateNodeRenamingEventArgs(newText, templateNode);
            this.OnTemplateNodeRenaming(eventArgs);

            // When subscribers accept, the edit is cancelled and the whole tree is reloaded, so
            // the new label comes from the renamed template. The parent's path is captured before
            // the reload because LoadTemplates replaces every node; the renamed node is then found
            // again by path and new name.
            if (!eventArgs.Cancel)
            {
                e.CancelEdit = true;

                string parentNodePath = templateNode.Parent.TreeViewNode.FullPath;

                this.LoadTemplates();

                TemplateTreeNode parentNode = this.GetTreeNode(parentNodePath);

                if (parentNode != null)
                {
                    TemplateNode node = parentNode.GetChildNode(newText) as TemplateNode;
                    if (node != null)
                    {
                        node.Parent.TreeViewNode.Expand();
                        // Focus is deferred through BeginInvoke so it runs after the label edit
                        // has finished; the disposed check covers a controller disposed in the
                        // meantime.
                        this.treeView.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (!this.disposed)
                            {
                                this.treeView.Focus();
                            }
                        }));
                    }
                }
            }
            else
            {
                // When a subscriber cancels the rename, the editor reopens on the same node.
                e.Node.BeginEdit();
            }
        }
        
        /// <summary>
        /// Nodes that are not highlighted are drawn by the system. Highlighted nodes get their
        /// whole row filled with the highlight colour and outlined, then the resource text is drawn
        /// in bold over the node's label area in place of the node's own text.
        /// </summary>
        private void TreeViewDrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            var node = e.Node;

             if (!this.highlightedNodes.ContainsKey(node))
            {
                e.DrawDefault = true;
                return;
            }

            string newTemplateText = Resources.NodeTextNewTemplate;

            e.DrawDefault = false;

            // Highlight the whole line (and not just the node display text).
            Rectangle highlightRectangle = e.Bounds;
            // Narrowing the width by two keeps the outline's right edge inside the row bounds.
            highlightRectangle.Width -= 2;

            e.Graphics.FillRectangle(SystemBrushes.Highlight, highlightRectangle);
            e.Graphics.DrawRectangle(SystemPens.HighlightText, highlightRectangle);

            Rectangle rectangle = node.Bounds;

            // Calculate needed width of rectangle that holds the additional info text
            using (Font font = new Font(SystemFonts.DefaultFont, FontStyle.Bold))
            {
                // Sized to the measured text width plus one pixel so the string fits its
                // rectangle.
                rectangle.Width = (int)e.Graphics.MeasureString(newTemplateText, font).Width + 1;

                e.Graphics.DrawString(newTemplateText, font, SystemBrushes.HighlightText, rectangle);
            }
        }

        #endregion

        #region Internal Properties

        internal bool TreeStructureValid
        {
            get { return true; }
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Dispose finalizer.
        /// </summary>
        ~TemplateTreeController()
        {
            // The finalizer passes false, for which Dispose(bool) does nothing.
            this.Dispose(false);
        }

        /// <summary>
        /// Standard implementation of IDisposable.Dispose()
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Encapsulate the actual cleanup.
        /// This method must be called by all public Dispose() methods.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            // Ensure this code is executed only once no matter what
            if (disposing && !this.disposed)
            {
                // Releases the controller's references to the maps and the tree view and marks it
                // disposed; the deferred focus callback after a rename checks that mark.
                this.featureClassNodes = null;
                this.templateNodes = null;

                this.treeView = null;

                this.disposed = true;
            }
        }

        #endregion
    }
}
