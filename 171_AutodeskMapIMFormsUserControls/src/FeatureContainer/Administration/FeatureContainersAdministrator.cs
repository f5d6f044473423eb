/*
 * A user control that shows, for one user group, which feature container menu items the group may
 * use, and applies each change directly to the menu items. The tree has four levels: a group node
 * per container TargetKey, a node per container tagged with the container, the "new", "more" and
 * "context" menu nodes, and a node per menu item tagged with the item. A checked item means the
 * item holds no restriction for the group's ID. Document must be set before UserGroup, because
 * setting UserGroup reloads the tree from Document.Connection. The flags _initTree and _initData
 * mute the check handlers while code sets checks itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.FeatureContainers;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.ImageResources.Tiff;
using Product=Autodesk.Map.IM.Config.Product;
using ProductInfo=Autodesk.Map.IM.Config.ProductInfo;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureContainer.Administration
{
    using FeatureContainer = Autodesk.Map.IM.Data.Doc.FeatureContainers.FeatureContainer;
    using TreeView = System.Windows.Forms.TreeView;
    using TreeNode = System.Windows.Forms.TreeNode;
    using GroupBox = System.Windows.Forms.GroupBox;
    using Label = System.Windows.Forms.Label;
    using TextBox = System.Windows.Forms.TextBox;
    using Control = System.Windows.Forms.Control;

    /// <summary>
    /// Represents the Feature Container Administration component for defining Feature Containers within a Connection Document.
    /// </summary>
    public class FeatureContainersAdministrator : UserControl
    {
        /// <summary>
        /// _initTree mutes BeforeCheck and the cascading half of AfterCheck, and the handlers also
        /// set it to stop recursion. _initData, set only during refreshes, mutes the restriction
        /// updates in AfterCheck.
        /// </summary>
        private bool _initTree;
        private bool _initData;
        private Document _document;
        private UserGroup _userGroup;

        private IContainer components;
        private ToolTip toolTip1;
        private GroupBox grpContainers;
        private TreeView treeView;
        private Label lblNoContainerDefined;
        private TextBox txtMissingFCInformation;

        /// <summary>
        /// Ctor
        /// </summary>
        public FeatureContainersAdministrator()
        {
            InitializeComponent();

            // The image list comes from TiffImageListProvider rather than being created here, and
            // Dispose detaches it instead of disposing it.
            treeView.ImageList = TiffImageListProvider.GetImageList(false);
        }

        /// <summary>
        /// Gets or sets the document.
        /// </summary>
        /// <value>The document.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Document Document
        {
            get => _document;
            set
            {
                _document = value;
                // Emptying the tree makes the next check refresh rebuild it from the new document.
                treeView.Nodes.Clear();
            }
        }

        /// <summary>
        /// Gets the app.
        /// </summary>
        /// <value>The app.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Application Application => Document.ApplicationObject;

        /// <summary>
        /// Gets or sets the user group.
        /// </summary>
        /// <value>The user group.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserGroup UserGroup
        {
            get => _userGroup;
            set
            {
                _userGroup = value;
                // Refreshing reads UserGroup.ID for every menu item, so this must run after
                // Document is assigned.
                RefreshData();
            }
        }

        private void RefreshTreeView()
        {
            try
            {
                // Both flags stay set while nodes are built, so the Checked assignments neither
                // change restrictions nor cascade.
                _initData = _initTree = true;
                treeView.BeginUpdate();
                treeView.Nodes.Clear();
                var containers = new List<FeatureContainer>(Document.Connection.FeatureContainerBase.Containers);
                containers.Sort();

                foreach (var featureContainer in containers)
                {
                    //Add a node using the target layertype as the key that can be use to group the feature containers in the tree.
                    var findNodeWithTargetKey = treeView.Nodes[featureContainer.TargetKey];

                    // The first container with a given TargetKey creates the group node, keyed and
                    // labeled by that key, and later containers with the same key reuse it. Group
                    // and container nodes are always checked.
                    if (findNodeWithTargetKey == null)
                    {
                        findNodeWithTargetKey =
                            treeView.Nodes.Add(featureContainer.TargetKey, featureContainer.TargetKey);
                        findNodeWithTargetKey.Checked = true;
                    }

                    var gfcNode = new TreeNode();
                    gfcNode.Text = featureContainer.Caption;
                    gfcNode.ImageIndex =
                        gfcNode.SelectedImageIndex = TiffImageListProvider.GetImageIndex(featureContainer.Image);
                    gfcNode.Tag = featureContainer;
                    gfcNode.Checked = true;

                    findNodeWithTargetKey.Nodes.Add(gfcNode);

                    var newFeatureMenuNode = new TreeNode();
                    newFeatureMenuNode.Text = Properties.Resources.MenuItem_NewMenu;
                    gfcNode.Nodes.Add(newFeatureMenuNode);

                    newFeatureMenuNode.ImageIndex =
                        newFeatureMenuNode.SelectedImageIndex =
                            TiffImageListProvider.GetImageIndex("CreateFeature_16x16_x24"); // 24 = NewFeature Icon

                    // The menu node is checked when at least one of its items is unrestricted, so
                    // a menu with no items stays unchecked.
                    newFeatureMenuNode.Checked = AddMenuItems(newFeatureMenuNode.Nodes, featureContainer, "NEW");

                    var moreMenuNode = new TreeNode();
                    moreMenuNode.Text = Properties.Resources.MenuItem_MoreMenu;
                    moreMenuNode.ImageIndex =
                        moreMenuNode.SelectedImageIndex =
                            TiffImageListProvider.GetImageIndex("NavigateMore_16x16_x24"); // 289 = More Icon

                    gfcNode.Nodes.Add(moreMenuNode);

                    moreMenuNode.Checked = AddMenuItems(moreMenuNode.Nodes, featureContainer, "MORE");

                    var contextMenuNode = new TreeNode();
                    contextMenuNode.Text = Properties.Resources.MenuItem_ContextMenu;
                    contextMenuNode.ImageIndex =
                        contextMenuNode.SelectedImageIndex =
                            TiffImageListProvider.GetImageIndex("SelectRecord_16x16_x24"); // 151 = ContextMenu Icon

                    gfcNode.Nodes.Add(contextMenuNode);
                    contextMenuNode.Checked = AddMenuItems(contextMenuNode.Nodes, featureContainer, "CONTEXT");
                }
            }
            finally
            {
                treeView.EndUpdate();
                // The flags are cleared even if building throws, so the handlers are not left
                // muted.
                _initData = _initTree = false;
            }
        }

        /// <summary>
        /// Updates check states in place for the current user group, without rebuilding the tree.
        /// An empty tree triggers a full build instead. Every container-level node must carry a
        /// FeatureContainer and every item-level node a FeatureContainerMenuItem, or
        /// InvalidOperationException is thrown.
        /// </summary>
        private void RefreshTreeViewCheckState()
        {
            const string treeFailText = "TreeNode does not hold the container information";

            try
            {
                if (treeView.Nodes.Count == 0)
                {
                    RefreshTreeView();
                    return;
                }

                _initData = _initTree = true;

                treeView.BeginUpdate();

                foreach (TreeNode layerNode in treeView.Nodes)
                {
                    foreach (TreeNode containerNode in layerNode.Nodes)
                    {
                        var container = containerNode.Tag as FeatureContainer;

                        if (container == null)
                        {
                            throw new InvalidOperationException(treeFailText);
                        }

                        foreach (TreeNode menuNode in containerNode.Nodes)
                        {
                            const string failText = "TreeNode does not hold the container menu item information";
                            var checkState = false;

                            foreach (TreeNode itemNode in menuNode.Nodes)
                            {
                                var menuItem = itemNode.Tag as FeatureContainerMenuItem;

                                if (menuItem == null)
                                {
                                    throw new InvalidOperationException(failText);
                                }

                                // The check is recomputed from the item's restriction list for the
                                // current group.
                                itemNode.Checked = !(menuItem.ContainsRestriction(UserGroup.ID));

                                if (itemNode.Checked && !checkState)
                                {
                                    checkState = true;
                                }
                            }

                            // This uses the same any-item-checked rule as AddMenuItems. Group and
                            // container nodes are left unchanged.
                            menuNode.Checked = checkState;
                        }
                    }
                }
            }
            finally
            {
                treeView.EndUpdate();
                _initTree = _initData = false;
            }
        }

        /// <summary>
        /// Adds one node per menu item of the given type, after sorting, and returns whether any
        /// item is unrestricted for the group. Example: A restricted and B free gives A unchecked
        /// and B checked, and the method returns true.
        /// </summary>
        private bool AddMenuItems(TreeNodeCollection nodes,
            FeatureContainer container,
            string type)
        {
            var menuChecked = false;

            var menuItems = container.MenuItems.GetMenuItems(type);
            var items = new List<FeatureContainerMenuItem>(menuItems);
            items.Sort();

            foreach (var temp in items)
            {
                var menuItem = temp;

                var node = nodes.Add(menuItem.Caption);
                node.Tag = menuItem;
                node.Checked = !(menuItem.ContainsRestriction(UserGroup.ID));
                node.ImageIndex = node.SelectedImageIndex = TiffImageListProvider.GetImageIndex(menuItem.Image);

                // Once an item is checked, menuChecked stays true for the remaining items.
                menuChecked = menuChecked ? menuChecked : node.Checked;
            }

            return menuChecked;
        }

        private void RefreshData()
        {
            // For every product except the web client, the reload runs inside a marquee status form that
            // cannot be cancelled. It still runs on the GUI thread because it touches the
            // controls.
            if (Product.Web != ProductInfo.CurrentlyRunning)
            {
                using (var job = new StatusForm<ObjectContainer>(RefreshDataBackgroundJob))
                {
                    job.Type = ProgressBarType.ContinuousProgressBar;
                    job.CancelButtonEnabled = false;
                    job.CancelButtonVisible = false;
                    job.DoJobInGuiThread = true;
                    // The job runs RefreshDataBackgroundJob, which ignores its parameters and
                    // calls DoRefreshData with the form as the status display.
                    job.ShowAndStartJobInGuiThread();
                }
            }
            else
            {
                // The web product refreshes directly, with no status display.
                DoRefreshData(null);
            }
        }

        private void RefreshDataBackgroundJob(IStatusDisplay status, params ObjectContainer[] parameters)
        {
            DoRefreshData(status);
        }

        private void DoRefreshData(IStatusDisplay display)
        {
            // With no containers, only the information text box is shown and the tree is never
            // built or refreshed.
            var hasContainers = Document.Connection.FeatureContainerBase.Containers.Count != 0;
            treeView.Visible = hasContainers;
            txtMissingFCInformation.Visible = !hasContainers;

            if (!hasContainers)
            {
                return;
            }

            if (display != null)
            {
                display.Status = "Loading";
            }

            RefreshTreeViewCheckState();
        }

        public void Save()
        {
        }

        /// <summary>
        /// Stops the user from unchecking group nodes (no Tag and no parent) and container nodes,
        /// and shows a message instead. Menu nodes (no Tag but a parent) and item nodes may be
        /// toggled. The handler is skipped while _initTree is set, so checks set by code always
        /// pass.
        /// </summary>
        private void treeView_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (_initTree)
                return;

            try
            {
                _initTree = true;

                if (e.Node.Tag == null && e.Node.Parent == null)
                {
                    e.Cancel = true;

                    MessageBox.Show(this, "You can not disable a Group of Feature Containers", "Info",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                if (e.Node.Tag is FeatureContainer)
                {
                    e.Cancel = true;

                    MessageBox.Show(this, "You can not disable a Feature Container", "Info",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                _initTree = false;
            }
        }

        private void treeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Outside refreshes, toggling an item node updates its restriction for the group,
            // whose container is two levels up. A restriction is added only if missing and removed
            // only if present, so repeated events never duplicate it.
            if (!_initData)
            {
                if (e.Node.Tag is FeatureContainerMenuItem)
                {
                    var node = e.Node.Parent.Parent.Tag as FeatureContainer;
                    var menuItem = e.Node.Tag as FeatureContainerMenuItem;

                    if (node != null && menuItem != null)
                    {
                        var contains = menuItem.ContainsRestriction(_userGroup.ID);
                        if (e.Node.Checked && contains)
                            menuItem.RemoveRestriction(_userGroup.ID);
                        else if (!e.Node.Checked && !contains)
                            menuItem.AddRestriction(_userGroup.ID);
                    }
                }
            }

            // Cascade rules: checking an item checks its menu node, and unchecking the last
            // checked item unchecks it. Toggling a menu node sets all its items, and each item's
            // own AfterCheck then updates restrictions but does not cascade further. Setting the
            // menu node from an item does not touch that menu node's other items.
            if (_initTree)
                return;

            try
            {
                _initTree = true;

                if (e.Node.Tag is FeatureContainerMenuItem && e.Node.Checked)
                    e.Node.Parent.Checked = true;
                else if (e.Node.Tag is FeatureContainerMenuItem && !e.Node.Checked)
                {
                    foreach (TreeNode node in e.Node.Parent.Nodes)
                        if (node.Checked)
                            return;

                    e.Node.Parent.Checked = false;
                }
                else
                {
                    foreach (TreeNode node in e.Node.Nodes)
                        node.Checked = e.Node.Checked;
                }
            }
            finally
            {
                _initTree = false;
            }
        }

        private void treeView_MouseMove(object sender, MouseEventArgs e)
        {
            TreeViewHitTestInfo hit = treeView.HitTest(e.X, e.Y);
            if (hit.Node != null && hit.Node.Tag is FeatureContainerMenuItem)
            {
                var item = hit.Node.Tag as FeatureContainerMenuItem;

                // The tooltip is set only when its text changes, so mouse moves over the same item
                // do not reset it. Any other position clears it.
                if (!string.Equals(toolTip1.GetToolTip(treeView), item.Tooltip))
                {
                    toolTip1.SetToolTip(treeView, item.Tooltip);
                }
            }
            else
            {
                toolTip1.SetToolTip(treeView, null);
            }
        }

        private void treeView_KeyUp(object sender, KeyEventArgs e)
        {
            // F5 rebuilds the whole tree from the document, picking up containers and items added
            // since the last build.
            if (e.KeyCode == Keys.F5)
                RefreshTreeView();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The shared image list is detached here, not disposed.
                treeView.ImageList = null;

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and texts come from the resource file. The four tree handlers are attached here,
        /// and CheckBoxes enables the check states the rest of the control relies on.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(FeatureContainersAdministrator));
            toolTip1 = new ToolTip(components);
            grpContainers = new GroupBox();
            txtMissingFCInformation = new TextBox();
            lblNoContainerDefined = new Label();
            treeView = new TreeView();
            grpContainers.SuspendLayout();
            SuspendLayout();
            // 
            // grpContainers
            // 
            grpContainers.Controls.Add(txtMissingFCInformation);
            grpContainers.Controls.Add(lblNoContainerDefined);
            grpContainers.Controls.Add(treeView);
            resources.ApplyResources(grpContainers, "grpContainers");
            grpContainers.Name = "grpContainers";
            grpContainers.TabStop = false;
            // 
            // txtMissingFCInformation
            // 
            resources.ApplyResources(txtMissingFCInformation, "txtMissingFCInformation");
            txtMissingFCInformation.Name = "txtMissingFCInformation";
            // 
            // lblNoContainerDefined
            // 
            resources.ApplyResources(lblNoContainerDefined, "lblNoContainerDefined");
            lblNoContainerDefined.Name = "lblNoContainerDefined";
            // 
            // treeView
            // 
            treeView.CheckBoxes = true;
            resources.ApplyResources(treeView, "treeView");
            treeView.Name = "treeView";
            treeView.AfterCheck += treeView_AfterCheck;
            treeView.MouseMove += treeView_MouseMove;
            treeView.KeyUp += treeView_KeyUp;
            treeView.BeforeCheck += treeView_BeforeCheck;
            // 
            // FeatureContainersAdministrator
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(grpContainers);
            Name = "FeatureContainersAdministrator";
            grpContainers.ResumeLayout(false);
            grpContainers.PerformLayout();
            ResumeLayout(false);
        }
    }
}
