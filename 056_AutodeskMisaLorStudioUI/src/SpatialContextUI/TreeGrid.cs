using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.SpatialContextUI
{
    /// <summary>
    /// A row of a TreeGrid: a list item with its depth in the tree, its child rows, the colour its
    /// colour cell shows and whether its check box may change.
    /// </summary>
    public class TreeGridNode : ListViewItem
    {
        private readonly List<TreeGridNode> children = new List<TreeGridNode>();

        /// <summary>The depth in the tree (0 for a root); the row is indented by it.</summary>
        public int Level { get; set; }

        public List<TreeGridNode> Children
        {
            get { return children; }
        }

        /// <summary>The colour of the row's cell in the grid's ColorColumnIndex column.</summary>
        public Color ColorSubItemValue { get; set; }

        /// <summary>True for rows (such as layer groups) whose check box cannot be changed.</summary>
        public bool IsCheckBoxDisabled { get; set; }
    }

    /// <summary>
    /// The WMS layer list as a tree: each root added is listed with its whole subtree, each row
    /// indented by its level, its colour cell painted with its colour; check boxes of disabled rows
    /// do not change.
    /// </summary>
    [ToolboxItem(false)]
    public class TreeGrid : WMSListView
    {
        private TreeGridNode root = new TreeGridNode();
        private int colorColumnIndex = -1;

        public TreeGrid()
        {
            CheckBoxes = true;
        }

        /// <summary>The root being filled (ClearRoot starts a new one; AddRoot lists it).</summary>
        [Browsable(false)]
        public TreeGridNode Root
        {
            get { return root; }
        }

        /// <summary>The column whose cells show the rows' ColorSubItemValue; -1 for none.</summary>
        [DefaultValue(-1)]
        public int ColorColumnIndex
        {
            get { return colorColumnIndex; }
            set { colorColumnIndex = value; }
        }

        [DefaultValue(null)]
        public ImageList CheckBoxImageList { get; set; }

        [DefaultValue(null)]
        public ImageList TreeImageList { get; set; }

        /// <summary>Starts a new root; the rows already listed stay.</summary>
        public void ClearRoot()
        {
            root = new TreeGridNode();
        }

        /// <summary>Lists the node and its subtree, parents before their children.</summary>
        public void AddRoot(TreeGridNode node)
        {
            BeginUpdate();
            AddNode(node);
            EndUpdate();
        }

        /// <summary>The tree images mark the rows, the check box images their state.</summary>
        public override void SetColumnImage()
        {
            if (TreeImageList != null)
                SmallImageList = TreeImageList;
            if (CheckBoxImageList != null)
                StateImageList = CheckBoxImageList;
        }

        private void AddNode(TreeGridNode node)
        {
            node.IndentCount = node.Level;
            if (colorColumnIndex >= 0)
            {
                while (node.SubItems.Count <= colorColumnIndex)
                    node.SubItems.Add(string.Empty);
                node.UseItemStyleForSubItems = false;
                node.SubItems[colorColumnIndex].BackColor = node.ColorSubItemValue;
            }
            Items.Add(node);
            foreach (TreeGridNode child in node.Children)
                AddNode(child);
        }

        protected override void OnItemCheck(ItemCheckEventArgs e)
        {
            TreeGridNode node = Items[e.Index] as TreeGridNode;
            if (node != null && node.IsCheckBoxDisabled)
                e.NewValue = e.CurrentValue;
            base.OnItemCheck(e);
        }
    }
}
