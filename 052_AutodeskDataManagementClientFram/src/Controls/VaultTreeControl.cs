using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    /// <summary>
    /// The vault tree control (in no part; written from its callers: the folder/file view
    /// synchronization, the select-folder dialog and the copy-design views): shows the nodes of
    /// an <see cref="IVaultTreeModel"/> in a tree list, loads a node's children from the model
    /// when it is first expanded, follows the model's added and removed nodes, and selects
    /// entity paths.
    /// </summary>
    public class VaultTreeControl : XtraUserControl, ICopyDesignMainViewHandler
    {
        /// <summary>Raised around a batch of model changes, with the tree list being changed.</summary>
        public delegate void TreeUpdatesEventHandler(CustomTreeList treeList);

        /// <summary>Raised when the focused node changes; the answer is not used by the control.</summary>
        public delegate bool FocusedNodeChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// The tree's column configuration (in no part; written from its callers, the select-folder
        /// dialog and the copy-design views, which build it as they build the browser's).
        /// </summary>
        public class Configuration : DynamicColumnConfiguration
        {
            public Configuration(Connection conn, string persistenceKey, PropertyDefinitionDictionary availablePropDefs)
                : base(conn, persistenceKey, availablePropDefs)
            {
            }

            /// <summary>The columns that the user can't hide.</summary>
            public IEnumerable<string> UnhiddenColumns { get; set; }
        }

        private readonly CustomTreeList m_treeList = new CustomTreeList();

        /// <summary>The colour of the text the tree shows when it has no nodes.</summary>
        protected System.Drawing.Color emptyForColor = System.Drawing.SystemColors.GrayText;

        /// <summary>
        /// Creates the tree's customization adapter for a configuration, with the grid preferences
        /// of its connection; a themed tree creates its own.
        /// </summary>
        private protected virtual Autodesk.DataManagement.Client.Framework.Forms.Internal.TreeCustomizationAdapter InitCustomizationAdapter(Configuration initialConfiguration, CustomTreeList treeList)
        {
            return new Autodesk.DataManagement.Client.Framework.Forms.Internal.TreeCustomizationAdapter(treeList,
                Library.GridPreferences.GetGridPreferences(initialConfiguration.Connection), initialConfiguration.PersistenceKey,
                initialConfiguration.InitalQuickListColumns, this);
        }
        private readonly HashSet<TreeListNode> m_unloaded = new HashSet<TreeListNode>();
        private IVaultTreeModel m_model;
        private Autodesk.DataManagement.Client.Framework.Forms.Internal.TreeCustomizationAdapter m_customizationAdapter;

        /// <summary>How the tree opens: the levels expanded and the folder path selected after loading.</summary>
        public class BehaviorOptions
        {
            public uint InitialLevelsToExpand { get; set; }
            public string InitialSelectedPath { get; set; }
            /// <summary>The initial expansion stops once the tree holds this many nodes (0: no limit).</summary>
            public int ExpandNodeThreshold { get; set; }
            /// <summary>Whether the selected nodes can be dragged out (their data is the clipboard handler's).</summary>
            public bool IsDragSource { get; set; }
            /// <summary>Whether Ctrl+click adds nodes to the selection (else a click selects one node).</summary>
            public bool MultiSelect { get; set; }
            /// <summary>Whether the focused cell is drawn apart from its row.</summary>
            public bool EnableAppearanceFocusedCell { get; set; }
        }

        /// <summary>The callers' handlers that style the nodes.</summary>
        public class CustomizationOptions
        {
            public Action<Style, IEntity> GetRowStyleHandler { get; set; }
            /// <summary>Fills the data of dragged or copied entities; false: there is nothing to hand on.</summary>
            public Func<IDataObject, IEnumerable<IEntity>, bool> CustomizeClipboardDataHandler { get; set; }
            /// <summary>Styles a cell of a column (the stand-in's tree shows the name column only).</summary>
            public Action<Style, IEntity, PropertyDefinition, object> GetCellStyleHandler { get; set; }
            /// <summary>Sets the effect of data dragged over a node (null: over no node).</summary>
            public Action<IVaultTreeNodeData, DragEventArgs> DragOverHandler { get; set; }
            /// <summary>Takes data dropped on a node (null: on no node).</summary>
            public Action<IVaultTreeNodeData, DragEventArgs> DropHandler { get; set; }
        }

        public BehaviorOptions OptionsBehavior { get; } = new BehaviorOptions();
        public CustomizationOptions OptionsCustomizations { get; } = new CustomizationOptions();

        /// <summary>Raised when a node is double-clicked, with its entity.</summary>
        public event EventHandler<EntityEventArgs> EntityDoubleClick;

        /// <summary>Raised on a right-click; the items the handlers add to its MenuContents are shown as a context menu.</summary>
        public event EventHandler<GetContextMenuArgs> GetContextMenu;

        /// <summary>Raised when the model fails to give children; unless a handler handles it, the error is shown.</summary>
        public event EventHandler<ExceptionEventArgs> Exception;

        public System.Drawing.Color TreeListBackColor
        {
            get { return m_treeList.BackColor; }
            set { m_treeList.BackColor = value; }
        }

        public VaultTreeControl()
        {
            m_treeList.Dock = DockStyle.Fill;
            m_treeList.BeforeExpand += (s, e) => loadChildren((TreeListNode)e.Node);
            m_treeList.AfterSelect += (s, e) => onFocusChanged();
            m_treeList.NodeMouseDoubleClick += (s, e) =>
            {
                var data = e.Node.Tag as IVaultTreeNodeData;
                if (data != null)
                {
                    EntityDoubleClick?.Invoke(this, new EntityEventArgs(data.Entity));
                }
            };
            m_treeList.NodeMouseClick += (s, e) =>
            {
                if (e.Button == MouseButtons.Right)
                {
                    showContextMenu((TreeListNode)e.Node, e.Location);
                }
            };
            m_treeList.ItemDrag += (s, e) => startDrag(e.Item as TreeListNode);
            m_treeList.AllowDrop = true;
            m_treeList.DragOver += (s, e) => onDrag(OptionsCustomizations.DragOverHandler, e);
            m_treeList.DragDrop += (s, e) => onDrag(OptionsCustomizations.DropHandler, e);
            Controls.Add(m_treeList);
        }

        private void onDrag(Action<IVaultTreeNodeData, DragEventArgs> handler, DragEventArgs e)
        {
            if (handler == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            TreeNode node = ((TreeView)m_treeList).GetNodeAt(m_treeList.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            handler(node == null ? null : node.Tag as IVaultTreeNodeData, e);
        }

        /// <summary>Raised when the focused column changes (the stand-in's tree has one column).</summary>
        public event Action AllowFocusColumnChanged;

        /// <summary>The entities of the selected nodes (with multi-select), else of the focused node.</summary>
        public IEnumerable<IEntity> SelectedEntities
        {
            get
            {
                if (OptionsBehavior.MultiSelect && m_treeList.Selection.Count > 0)
                {
                    return m_treeList.Selection.Select(n => n.Tag).OfType<IVaultTreeNodeData>().Select(d => d.Entity).ToList();
                }
                return FocusedEntity == null ? Enumerable.Empty<IEntity>() : new[] { FocusedEntity };
            }
        }

        /// <summary>A cell's editor opens only on a click of the focused cell, not on the first click.</summary>
        public void SetImmediateEditorToFalse()
        {
            m_treeList.OptionsBehavior.ImmediateEditor = false;
        }

        public void HideEditor()
        {
            m_treeList.HideEditor();
        }

        /// <summary>The control an export reads: the tree list.</summary>
        public Control GetExportView()
        {
            return m_treeList;
        }

        void ICopyDesignMainViewHandler.ToggleShowGridLines()
        {
            bool show = !((ICopyDesignMainViewHandler)this).GridLinesVisible();
            m_treeList.OptionsView.ShowHorzLines = show;
            m_treeList.OptionsView.ShowVertLines = show;
        }

        bool ICopyDesignMainViewHandler.GridLinesVisible()
        {
            return m_treeList.OptionsView.ShowHorzLines && m_treeList.OptionsView.ShowVertLines;
        }

        private bool m_banding;

        void ICopyDesignMainViewHandler.ToggleShowBanding()
        {
            m_banding = !m_banding;
        }

        bool ICopyDesignMainViewHandler.BandingVisible()
        {
            return m_banding;
        }

        void ICopyDesignMainViewHandler.ToggleAutomaticColumnSizing()
        {
            m_treeList.OptionsView.AutoWidth = !m_treeList.OptionsView.AutoWidth;
        }

        bool ICopyDesignMainViewHandler.IsAtomaticColumnSizingSet()
        {
            return m_treeList.OptionsView.AutoWidth;
        }

        void ICopyDesignMainViewHandler.UpdateMenuItems(DevExpress.XtraBars.BarManager barManager, bool isRootClicked)
        {
            // The tree has no bar items of its own to update.
        }

        Autodesk.DataManagement.Client.Framework.Forms.Interfaces.IFindAndReplaceProvider ICopyDesignMainViewHandler.GetFindAndReplaceProvider()
        {
            return new TreeFindProvider(this);
        }

        /// <summary>
        /// Finds nodes by their names (shown nodes, in tree order, from the focused one on);
        /// the tree's names are not replaced here.
        /// </summary>
        private class TreeFindProvider : Autodesk.DataManagement.Client.Framework.Forms.Interfaces.IFindAndReplaceProvider
        {
            private readonly VaultTreeControl m_tree;

            public TreeFindProvider(VaultTreeControl tree)
            {
                m_tree = tree;
            }

            public event EventHandler ReplaceAllStart;
            public event EventHandler ReplaceAllEnd;

            public bool IsReplaceSupported { get { return false; } }

            public IEnumerable<Autodesk.DataManagement.Client.Framework.Forms.Internal.ColumnAdapter> LookInOptions
            {
                get { return Enumerable.Empty<Autodesk.DataManagement.Client.Framework.Forms.Internal.ColumnAdapter>(); }
            }

            public IEnumerable<Autodesk.DataManagement.Client.Framework.Forms.Currency.Option> Options
            {
                get { return Enumerable.Empty<Autodesk.DataManagement.Client.Framework.Forms.Currency.Option>(); }
            }

            public void BeginFindAndReplace()
            {
            }

            public void EndFindAndReplace()
            {
            }

            public void Find(string searchTerm, IEnumerable<Autodesk.DataManagement.Client.Framework.Forms.Currency.Option> selectedOptions,
                Autodesk.DataManagement.Client.Framework.Forms.Internal.ColumnAdapter lookInOption)
            {
                focusNext(searchTerm, null);
            }

            public void FindNext(string searchTerm, IEnumerable<Autodesk.DataManagement.Client.Framework.Forms.Currency.Option> selectedOptions,
                Autodesk.DataManagement.Client.Framework.Forms.Internal.ColumnAdapter lookInOption)
            {
                focusNext(searchTerm, m_tree.m_treeList.FocusedNode);
            }

            private void focusNext(string searchTerm, TreeListNode after)
            {
                List<TreeListNode> nodes = allNodes(m_tree.Roots).ToList();
                int start = after == null ? 0 : nodes.IndexOf(after) + 1;
                TreeListNode found = nodes.Skip(start).FirstOrDefault(
                    n => ((TreeNode)n).Text.IndexOf(searchTerm ?? string.Empty, StringComparison.CurrentCultureIgnoreCase) >= 0);
                if (found != null)
                {
                    m_tree.m_treeList.FocusedNode = found;
                }
            }

            public void ClearFind()
            {
            }

            public void Replace(string searchTerm, string replaceWith, IEnumerable<Autodesk.DataManagement.Client.Framework.Forms.Currency.Option> selectedOptions,
                Autodesk.DataManagement.Client.Framework.Forms.Internal.ColumnAdapter lookInOption)
            {
                throw new NotSupportedException();
            }

            public void ReplaceAll(string searchTerm, string replaceWith, IEnumerable<Autodesk.DataManagement.Client.Framework.Forms.Currency.Option> selectedOptions,
                Autodesk.DataManagement.Client.Framework.Forms.Internal.ColumnAdapter lookInOption)
            {
                throw new NotSupportedException();
            }
        }

        private void showContextMenu(TreeListNode node, System.Drawing.Point location)
        {
            var data = node == null ? null : node.Tag as IVaultTreeNodeData;
            if (GetContextMenu == null || data == null)
            {
                return;
            }
            m_treeList.FocusedNode = node;
            var args = new GetContextMenuArgs(data.Entity, new[] { data.Entity }, null, location, false);
            args.MenuContents = new List<Autodesk.DataManagement.Client.Framework.Forms.Currency.MenuItem>();
            GetContextMenu(this, args);
            if (args.MenuContents.Count == 0)
            {
                return;
            }
            var menu = new ContextMenuStrip();
            foreach (var item in args.MenuContents)
            {
                var state = new Autodesk.DataManagement.Client.Framework.Forms.Currency.MenuItem.MenuItemState();
                item.OnUpdate?.Invoke(item, state);
                if (!state.IsVisible)
                {
                    continue;
                }
                if (item.BeginGroup && menu.Items.Count > 0)
                {
                    menu.Items.Add(new ToolStripSeparator());
                }
                var menuItem = item;
                ToolStripItem stripItem = menu.Items.Add(item.Text, item.Image, (sender, e) => menuItem.OnExecute?.Invoke(menuItem, state));
                stripItem.Enabled = state.IsEnabled;
            }
            menu.Show(m_treeList, location);
        }

        private void startDrag(TreeListNode node)
        {
            var data = node == null ? null : node.Tag as IVaultTreeNodeData;
            if (!OptionsBehavior.IsDragSource || data == null || OptionsCustomizations.CustomizeClipboardDataHandler == null)
            {
                return;
            }
            var dataObject = new DataObject();
            if (OptionsCustomizations.CustomizeClipboardDataHandler(dataObject, new[] { data.Entity }))
            {
                m_treeList.DoDragDrop(dataObject, DragDropEffects.Move | DragDropEffects.Copy);
            }
        }

        public event EventHandler SelectedNodesChanged;
        public event EventHandler BeginLoadData;
        public event EventHandler EndLoadData;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event TreeUpdatesEventHandler BeginUpdates;
        public event TreeUpdatesEventHandler EndUpdates;

        /// <summary>The node data of the focused node, or null.</summary>
        public IVaultTreeNodeData FocusedTreeNode
        {
            get { return m_treeList.FocusedNode == null ? null : m_treeList.FocusedNode.Tag as IVaultTreeNodeData; }
        }

        /// <summary>The entity of the focused node, or null.</summary>
        public IEntity FocusedEntity
        {
            get { return FocusedTreeNode == null ? null : FocusedTreeNode.Entity; }
        }

        /// <summary>
        /// Shows the model's root nodes (replacing what was shown) and follows its changes from now on.
        /// </summary>
        public void SetDataSource(IVaultTreeModel model)
        {
            if (m_model != null)
            {
                m_model.NodesAdded -= model_NodesAdded;
                m_model.EntitiesRemoved -= model_EntitiesRemoved;
                m_model.BeginUpdates -= model_BeginUpdates;
                m_model.EndUpdates -= model_EndUpdates;
                m_model.RootContentLoaded -= model_RootContentLoaded;
            }
            m_model = model;
            Roots.Clear();
            m_unloaded.Clear();
            if (model == null)
            {
                return;
            }
            model.NodesAdded += model_NodesAdded;
            model.EntitiesRemoved += model_EntitiesRemoved;
            model.BeginUpdates += model_BeginUpdates;
            model.EndUpdates += model_EndUpdates;
            model.RootContentLoaded += model_RootContentLoaded;
            BeginLoadData?.Invoke(this, EventArgs.Empty);
            addChildren(Roots, null);
            EndLoadData?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the column configuration (the tree's customization adapter is created for it) and
        /// shows the model, then expands the initial levels and selects the initial path. With
        /// no configuration the model alone is shown (none: the tree is cleared).
        /// </summary>
        public void SetDataSource(Configuration configuration, IVaultTreeModel model)
        {
            if (configuration == null)
            {
                SetDataSource(model);
                return;
            }
            m_customizationAdapter = InitCustomizationAdapter(configuration, m_treeList);
            SetDataSource(model);
            expandLevels(Roots, OptionsBehavior.InitialLevelsToExpand);
            if (!string.IsNullOrEmpty(OptionsBehavior.InitialSelectedPath))
            {
                SelectPath(OptionsBehavior.InitialSelectedPath);
            }
        }

        /// <summary>
        /// Sets the column configuration (none: the tree is cleared) and shows the model. When the
        /// model reloads its root content the tree is built anew: with keepExpandedNodes the nodes
        /// that were expanded (by their names' path) are expanded again, else the initial levels.
        /// </summary>
        public void SetDataSource(Configuration configuration, IVaultTreeModel model, bool keepExpandedNodes)
        {
            m_keepExpandedNodes = keepExpandedNodes;
            if (configuration == null)
            {
                SetDataSource(model);
                return;
            }
            SetDataSource(configuration, model);
        }

        private bool m_keepExpandedNodes;

        private void model_RootContentLoaded(object sender, EventArgs e)
        {
            var expanded = m_keepExpandedNodes
                ? new HashSet<string>(allNodes(Roots).Where(n => ((TreeNode)n).IsExpanded).Select(n => ((TreeNode)n).FullPath))
                : null;
            Roots.Clear();
            m_unloaded.Clear();
            BeginLoadData?.Invoke(this, EventArgs.Empty);
            addChildren(Roots, null);
            if (expanded == null)
            {
                expandLevels(Roots, OptionsBehavior.InitialLevelsToExpand);
            }
            else
            {
                expandPaths(Roots, expanded);
            }
            EndLoadData?.Invoke(this, EventArgs.Empty);
        }

        private void expandPaths(TreeNodeCollection nodes, HashSet<string> paths)
        {
            foreach (TreeListNode node in nodes.OfType<TreeListNode>().ToList())
            {
                if (paths.Contains(((TreeNode)node).FullPath))
                {
                    loadChildren(node);
                    ((TreeNode)node).Expand();
                    expandPaths(((TreeNode)node).Nodes, paths);
                }
            }
        }

        private void expandLevels(TreeNodeCollection nodes, uint levels)
        {
            if (levels <= 0 || OptionsBehavior.ExpandNodeThreshold > 0 && allNodes(Roots).Count() >= OptionsBehavior.ExpandNodeThreshold)
            {
                return;
            }
            foreach (TreeListNode node in nodes.OfType<TreeListNode>().ToList())
            {
                loadChildren(node);
                ((TreeNode)node).Expand();
                expandLevels(((TreeNode)node).Nodes, levels - 1);
            }
        }

        /// <summary>
        /// Expands the tree along a folder path such as "$/A/B" (its first name a root's) and
        /// focuses the deepest node found; names compare without regard to case.
        /// </summary>
        public void SelectPath(string path)
        {
            var entities = new List<IEntity>();
            TreeNodeCollection level = Roots;
            foreach (string name in (path ?? string.Empty).Split('/'))
            {
                TreeListNode node = level.OfType<TreeListNode>().FirstOrDefault(
                    n => string.Equals(((IVaultTreeNodeData)n.Tag).Entity.EntityName, name, StringComparison.OrdinalIgnoreCase));
                if (node == null)
                {
                    break;
                }
                entities.Add(((IVaultTreeNodeData)node.Tag).Entity);
                loadChildren(node);
                level = ((TreeNode)node).Nodes;
            }
            SelectPath(entities);
        }

        /// <summary>The node data of the children shown under the node (null: the roots).</summary>
        public IEnumerable<IVaultTreeNodeData> GetKnownChildren(IVaultTreeNodeData parent)
        {
            TreeNodeCollection nodes = parent == null ? Roots
                : ((TreeNode)allNodes(Roots).FirstOrDefault(n => n.Tag == parent))?.Nodes;
            if (nodes == null)
            {
                return Enumerable.Empty<IVaultTreeNodeData>();
            }
            return nodes.OfType<TreeListNode>().Select(n => (IVaultTreeNodeData)n.Tag).ToList();
        }

        /// <summary>
        /// Expands the tree along the path (its first entity a root) and focuses the deepest node
        /// found; entities compare by master id.
        /// </summary>
        public void SelectPath(IEnumerable<IEntity> entities)
        {
            TreeNodeCollection level = Roots;
            TreeListNode found = null;
            foreach (IEntity entity in entities)
            {
                TreeListNode node = level.OfType<TreeListNode>().FirstOrDefault(
                    n => ((IVaultTreeNodeData)n.Tag).Entity.EntityMasterId == entity.EntityMasterId);
                if (node == null)
                {
                    break;
                }
                found = node;
                loadChildren(node);
                level = ((TreeNode)node).Nodes;
            }
            if (found != null)
            {
                for (TreeNode parent = found.Parent; parent != null; parent = parent.Parent)
                {
                    parent.Expand();
                }
                m_treeList.FocusedNode = found;
            }
        }

        /// <summary>The node data of every node that shows the entity.</summary>
        public IEnumerable<IVaultTreeNodeData> GetEntityNodes(IEntity entity)
        {
            return allNodes(Roots).Select(n => (IVaultTreeNodeData)n.Tag)
                .Where(d => d.Entity.EntityMasterId == entity.EntityMasterId).ToList();
        }

        private TreeNodeCollection Roots
        {
            get { return ((TreeView)m_treeList).Nodes; }
        }

        private void onFocusChanged()
        {
            FocusedNodeChanged?.Invoke(this, EventArgs.Empty);
            SelectedNodesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Adds the children the model reports for parent (null: the roots) as unloaded nodes.</summary>
        private void addChildren(TreeNodeCollection target, IVaultTreeNodeData parent)
        {
            IVaultTreeNodeRelationshipReporter reporter;
            try
            {
                reporter = m_model.GetChildrenAsync(parent, 1, CancellationToken.None).GetAwaiter().GetResult();
            }
            catch (System.Exception ex)
            {
                var args = new ExceptionEventArgs(ex);
                Exception?.Invoke(this, args);
                if (!args.Handled)
                {
                    Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex);
                }
                return;
            }
            foreach (IVaultTreeNodeData child in reporter.GetChildren(parent) ?? Enumerable.Empty<IVaultTreeNodeData>())
            {
                target.Add(newNode(child));
            }
        }

        private TreeListNode newNode(IVaultTreeNodeData data)
        {
            var node = new TreeListNode { Text = data.Entity.EntityName, Tag = data };
            if (OptionsCustomizations.GetRowStyleHandler != null)
            {
                var style = new Style();
                OptionsCustomizations.GetRowStyleHandler(style, data.Entity);
                if (!style.BackColor.IsEmpty)
                {
                    ((TreeNode)node).BackColor = style.BackColor;
                }
                if (!style.ForeColor.IsEmpty)
                {
                    ((TreeNode)node).ForeColor = style.ForeColor;
                }
            }
            // Until it is expanded a node holds a placeholder, so that it shows an expander,
            // unless the model says that it has no children.
            if (m_model.CanExpand(data) != false)
            {
                m_unloaded.Add(node);
                ((TreeNode)node).Nodes.Add(new TreeNode());
            }
            return node;
        }

        private void loadChildren(TreeListNode node)
        {
            if (!m_unloaded.Remove(node))
            {
                return;
            }
            ((TreeNode)node).Nodes.Clear();
            addChildren(((TreeNode)node).Nodes, (IVaultTreeNodeData)node.Tag);
        }

        private static IEnumerable<TreeListNode> allNodes(TreeNodeCollection nodes)
        {
            foreach (TreeListNode node in nodes.OfType<TreeListNode>())
            {
                yield return node;
                foreach (TreeListNode child in allNodes(((TreeNode)node).Nodes))
                {
                    yield return child;
                }
            }
        }

        private void model_NodesAdded(object sender, TreeRelationshipEventArgs e)
        {
            foreach (Tuple<IVaultTreeNodeData, IVaultTreeNodeData> relationship in e.Relationships)
            {
                TreeListNode parent = allNodes(Roots).FirstOrDefault(n => n.Tag == relationship.Item1);
                if (parent == null)
                {
                    continue;
                }
                // An unloaded parent gets the child with the rest of its children when it is expanded.
                if (!m_unloaded.Contains(parent))
                {
                    ((TreeNode)parent).Nodes.Add(newNode(relationship.Item2));
                }
            }
        }

        private void model_EntitiesRemoved(object sender, EntitiesEventArgs e)
        {
            var ids = new HashSet<long>(e.Entities.Select(entity => entity.EntityMasterId));
            foreach (TreeListNode node in allNodes(Roots).ToList())
            {
                if (ids.Contains(((IVaultTreeNodeData)node.Tag).Entity.EntityMasterId))
                {
                    m_unloaded.Remove(node);
                    node.Remove();
                }
            }
        }

        private void model_BeginUpdates(object sender, EventArgs e)
        {
            BeginUpdates?.Invoke(m_treeList);
        }

        private void model_EndUpdates(object sender, EventArgs e)
        {
            EndUpdates?.Invoke(m_treeList);
        }
    }
}
