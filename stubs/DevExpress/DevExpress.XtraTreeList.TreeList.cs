// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.TreeList, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList
{
    /// <summary>
    /// A tree with columns, built on a WinForms tree view. Several nodes can be selected; mouse
    /// presses on nodes go through the list's handler and its states.
    /// </summary>
    public partial class TreeList : TreeView, DevExpress.LookAndFeel.ISupportLookAndFeel
    {
        private readonly DevExpress.LookAndFeel.UserLookAndFeel m_lookAndFeel = new DevExpress.LookAndFeel.UserLookAndFeel();
        private readonly TreeListMultiSelection m_selection;
        private DevExpress.XtraTreeList.Columns.TreeListColumnCollection m_columns;
        private DevExpress.XtraTreeList.Handler.TreeListHandler m_handler;

        public TreeList()
            : this(null)
        {
        }

        protected TreeList(object ignore)
        {
            OptionsDragAndDrop = new TreeListOptionsDragAndDrop();
            HideSelection = false;
            m_selection = new TreeListMultiSelection(this);
            DrawMode = TreeViewDrawMode.OwnerDrawText;
        }

        [Browsable(false)]
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get { return m_lookAndFeel; } }

        public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; private set; }

        public DevExpress.XtraTreeList.Columns.TreeListColumnCollection Columns
        {
            get { return m_columns ?? (m_columns = CreateColumns()); }
        }

        /// <summary>The selected nodes, in the order they were selected.</summary>
        public TreeListMultiSelection Selection { get { return m_selection; } }

        protected internal DevExpress.XtraTreeList.Handler.TreeListHandler Handler
        {
            get { return m_handler ?? (m_handler = CreateHandler()); }
        }

        protected virtual DevExpress.XtraTreeList.Columns.TreeListColumnCollection CreateColumns()
        {
            return new DevExpress.XtraTreeList.Columns.TreeListColumnCollection(this);
        }

        protected virtual DevExpress.XtraTreeList.Handler.TreeListHandler CreateHandler()
        {
            return new DevExpress.XtraTreeList.Handler.TreeListHandler(this);
        }

        /// <summary>The nodes shown now (their parents expanded), top to bottom.</summary>
        protected List<DevExpress.XtraTreeList.Nodes.TreeListNode> VisibleNodes
        {
            get
            {
                var nodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
                // Nodes whose Visible is false are still collected here, so they count in
                // RowCount, FocusedRowIndex and MakeNodeVisible's index in this stub, which keeps
                // their rows; in DevExpress a hidden node takes no row in the tree list.
                AddVisible(Nodes, nodes);
                return nodes;
            }
        }

        private static void AddVisible(TreeNodeCollection source, List<DevExpress.XtraTreeList.Nodes.TreeListNode> target)
        {
            foreach (TreeNode node in source)
            {
                var listNode = node as DevExpress.XtraTreeList.Nodes.TreeListNode;
                if (listNode != null)
                {
                    target.Add(listNode);
                }
                if (node.IsExpanded)
                {
                    AddVisible(node.Nodes, target);
                }
            }
        }

        protected int RowCount { get { return VisibleNodes.Count; } }

        protected int FocusedRowIndex
        {
            get { return VisibleNodes.IndexOf(SelectedNode as DevExpress.XtraTreeList.Nodes.TreeListNode); }
            set
            {
                var nodes = VisibleNodes;
                if (value >= 0 && value < nodes.Count)
                {
                    SelectedNode = nodes[value];
                }
            }
        }

        public DevExpress.XtraTreeList.Nodes.TreeListNode FocusedNode
        {
            get { return SelectedNode as DevExpress.XtraTreeList.Nodes.TreeListNode; }
            set { SelectedNode = value; }
        }

        /// <summary>Scrolls the node into view and returns its row, or -1.</summary>
        public virtual int MakeNodeVisible(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            if (node == null || node.TreeView != this)
            {
                return -1;
            }
            node.EnsureVisible();
            return VisibleNodes.IndexOf(node);
        }

        /// <summary>Sorts the nodes by text; the focused node is brought into view afterwards.</summary>
        public new void Sort()
        {
            OnStartSorting();
            try
            {
                base.Sort();
            }
            finally
            {
                OnEndSorting(true);
            }
        }

        protected virtual void OnStartSorting()
        {
        }

        protected virtual void OnEndSorting(bool makeFocusedNodeVisible)
        {
            if (makeFocusedNodeVisible && FocusedNode != null)
            {
                MakeNodeVisible(FocusedNode);
            }
        }

        internal void SelectOnly(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            m_selection.Clear();
            if (node != null)
            {
                m_selection.Add(node);
            }
            SelectedNode = node;
        }

        internal void ToggleSelected(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            if (!m_selection.Remove(node))
            {
                m_selection.Add(node);
            }
            SelectedNode = node;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Handler.MouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Handler.MouseUp(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Handler.DoubleClick(e.Location);
        }
    }

    public enum DragNodesMode
    {
        None,
        Single,
        Multiple
    }

    public partial class TreeListOptionsDragAndDrop
    {
        public DragNodesMode DragNodesMode { get; set; }
    }

    public enum TreeListState
    {
        Regular,
        NodePressed,
        ColumnPressed,
        ColumnSizing,
        Editing
    }

    /// <summary>What lies under a point of a tree list: the kind of place, its node and column.</summary>
    public partial class TreeListHitInfo
    {
        public TreeListHitInfo(DevExpress.XtraTreeList.Nodes.TreeListNode node, int visibleIndex, HitInfoType hitInfoType, DevExpress.XtraTreeList.Columns.TreeListColumn column)
        {
            Node = node;
            VisibleIndex = visibleIndex;
            HitInfoType = hitInfoType;
            Column = column;
        }

        public DevExpress.XtraTreeList.Nodes.TreeListNode Node { get; private set; }
        public int VisibleIndex { get; private set; }
        public HitInfoType HitInfoType { get; private set; }
        public DevExpress.XtraTreeList.Columns.TreeListColumn Column { get; private set; }
    }

    /// <summary>A cell's new value: its column, its node and the value.</summary>
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(DevExpress.XtraTreeList.Columns.TreeListColumn column, DevExpress.XtraTreeList.Nodes.TreeListNode node, object value)
        {
            Column = column;
            Node = node;
            Value = value;
        }

        public DevExpress.XtraTreeList.Columns.TreeListColumn Column { get; private set; }
        public DevExpress.XtraTreeList.Nodes.TreeListNode Node { get; private set; }
        public object Value { get; private set; }
    }
}
