using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Sys.Forms;
using TreeNode = System.Windows.Forms.TreeNode;
using TreeView = System.Windows.Forms.TreeView;
using ToolBar = Autodesk.Map.IM.Data.Sys.Forms.ToolBar;

namespace Autodesk.Map.IM.GroupAdmin
{
    /// <summary>
    /// User control that lists the application toolbars and their items as a checkable tree; an
    /// unchecked item becomes a toolbar filter row that hides it for the selected user group (the
    /// application reads these rows when it builds its toolbars).
    /// </summary>
    internal class AppToolbarControl : UserControl
    {
        private readonly TreeView treeShow;
        private UserGroup mUserGroup;
        private bool mLoading;

        public AppToolbarControl()
        {
            treeShow = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true, Name = "TreeShow" };
            treeShow.AfterCheck += Tree_AfterCheck;
            Controls.Add(treeShow);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Forms.Application Application { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserGroup UserGroup
        {
            get { return mUserGroup; }
            set
            {
                // Every assignment reloads the tree from the stored filters, dropping unsaved checks.
                mUserGroup = value;
                RefreshData();
            }
        }

        internal TreeView TreeShow => treeShow;

        private void RefreshData()
        {
            if (mUserGroup == null)
            {
                treeShow.Nodes.Clear();
                return;
            }
            mLoading = true;
            treeShow.Nodes.Clear();
            var hidden = new HashSet<string>();
            foreach (ToolBarItemFilter filter in new ToolBarItemFilterList(Application.Connection))
            {
                if (filter.UserGroupId == mUserGroup.ID.ToString())
                    hidden.Add(filter.BarId + "#" + filter.Name);
            }

            var items = new List<ToolBarItem>(new ToolBarItemList(Application.Connection));
            var bars = new List<ToolBar>(new ToolBarList(Application.Connection));
            bars.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
            foreach (ToolBar bar in bars)
            {
                TreeNode node = treeShow.Nodes.Add(bar.Caption ?? bar.Name);
                node.Checked = true;
                LoadChilds(node, bar.ID, null, items, hidden);
            }
            mLoading = false;
        }

        /// <summary>
        /// The children of an item are the items of the same bar whose parent name is the item's
        /// name; the bar's first level has no parent name.
        /// </summary>
        private static void LoadChilds(TreeNode node, long barId, string parentName, List<ToolBarItem> items, HashSet<string> hidden)
        {
            foreach (ToolBarItem item in items)
            {
                if (item.BarId != barId || !string.Equals(string.IsNullOrEmpty(item.ParentName) ? null : item.ParentName, parentName))
                    continue;
                TreeNode child = node.Nodes.Add(item.Caption ?? item.Name);
                child.Tag = item;
                child.Checked = !hidden.Contains(barId + "#" + item.Name);
                LoadChilds(child, barId, item.Name, items, hidden);
            }
        }

        private void Tree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // A user's check cascades down the subtree; loading sets each node on its own.
            if (mLoading)
                return;
            foreach (TreeNode child in e.Node.Nodes)
                child.Checked = e.Node.Checked;
        }

        /// <summary>
        /// Replaces the group's stored filter rows with one row for each unchecked item.
        /// </summary>
        public void Save()
        {
            if (mUserGroup == null || Application == null)
                return;
            string groupId = mUserGroup.ID.ToString();
            var filters = new ToolBarItemFilterList(Application.Connection);
            var old = new List<ToolBarItemFilter>();
            foreach (ToolBarItemFilter filter in filters)
            {
                if (filter.UserGroupId == groupId)
                    old.Add(filter);
            }
            foreach (ToolBarItemFilter filter in old)
                filters.Delete(filter);

            var hiddenItems = new List<ToolBarItem>();
            CollectUnchecked(treeShow.Nodes, hiddenItems);
            foreach (ToolBarItem item in hiddenItems)
                filters.Insert(new ToolBarItemFilter { BarId = item.BarId, Name = item.Name, UserGroupId = groupId });
        }

        private static void CollectUnchecked(TreeNodeCollection nodes, List<ToolBarItem> result)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is ToolBarItem item && !node.Checked)
                    result.Add(item);
                CollectUnchecked(node.Nodes, result);
            }
        }
    }
}
