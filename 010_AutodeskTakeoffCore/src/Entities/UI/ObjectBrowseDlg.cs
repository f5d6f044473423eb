using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Entities.UI.ObjectBrowseDlgHelper;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.Entities.UI
{
    /// <summary>
    /// Lets the user tick takeoff items in a tree of entities. The helper fills the tree through
    /// Populate and decides which items may be ticked; OK hands the ticked items out in
    /// SelectedItems, in tree order.
    /// </summary>
    internal class ObjectBrowseDlg : BaseDlg
    {
        private IObjectBrowseDlgHelper mHelper;
        private TreeView mTree;
        private List<ITakeoffItem> mSelectedItems = new List<ITakeoffItem>();

        public ObjectBrowseDlg(IObjectBrowseDlgHelper helper)
        {
            mHelper = helper;
            ClientSize = new Size(320, 360);
            mTree = new TreeView { CheckBoxes = true, Location = new Point(12, 12), Size = new Size(296, 300) };
            mTree.BeforeCheck += new TreeViewCancelEventHandler(Tree_BeforeCheck);
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 325) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 325) };
            okButton.Click += (sender, e) => CollectSelectedItems(mTree.Nodes);
            Controls.AddRange(new Control[] { mTree, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;

            if (mHelper != null)
            {
                mHelper.Populate(this);
            }
            mTree.ExpandAll();
        }

        /// <summary>
        /// The items ticked when OK was pressed.
        /// </summary>
        public IList<ITakeoffItem> SelectedItems
        {
            get { return mSelectedItems; }
        }

        /// <summary>
        /// Adds the entity under the parent node (at the top for null), and its children below it.
        /// Objects are not listed; an item is listed when the helper can add it.
        /// </summary>
        public void Populate(ITakeoffEntity entity, TreeNode parentNode)
        {
            if (entity == null || entity is ITakeoffObject)
            {
                return;
            }
            ITakeoffItem item = entity as ITakeoffItem;
            if (item != null && !mHelper.CanAddItem(item))
            {
                return;
            }

            TreeNode node = new TreeNode(entity.Name) { Tag = entity };
            if (parentNode == null)
            {
                mTree.Nodes.Add(node);
            }
            else
            {
                parentNode.Nodes.Add(node);
            }
            foreach (ITakeoffEntity child in entity.Children)
            {
                Populate(child, node);
            }
        }

        private void Tree_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // Only items can be ticked, and not those the helper keeps unselectable.
            ITakeoffItem item = e.Node.Tag as ITakeoffItem;
            e.Cancel = item == null || mHelper.IsUnselectable(item);
        }

        private void CollectSelectedItems(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked)
                {
                    mSelectedItems.Add((ITakeoffItem)node.Tag);
                }
                CollectSelectedItems(node.Nodes);
            }
        }
    }
}
