// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.Handler.TreeListHandler, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Handler
{
    /// <summary>
    /// Turns mouse input of a tree list into selection changes through states: a press on a node
    /// enters the node-pressed state, which selects on press and ends on release.
    /// </summary>
    public partial class TreeListHandler
    {
        private TreeListControlState m_state;

        public TreeListHandler(DevExpress.XtraTreeList.TreeList treeList)
        {
            TreeList = treeList;
            Data = new TreeListHandlerData();
        }

        public DevExpress.XtraTreeList.TreeList TreeList { get; private set; }
        public TreeListHandlerData Data { get; private set; }
        public TreeListControlState State { get { return m_state; } }

        protected virtual TreeListControlState CreateState(DevExpress.XtraTreeList.TreeListState state)
        {
            switch (state)
            {
                case DevExpress.XtraTreeList.TreeListState.NodePressed:
                    return new NodePressedState(this);
                case DevExpress.XtraTreeList.TreeListState.ColumnPressed:
                    return new ColumnPressedState(this);
                case DevExpress.XtraTreeList.TreeListState.ColumnSizing:
                    return new ColumnSizingState(this);
                default:
                    return new TreeListControlState(this);
            }
        }

        internal void MouseDown(MouseEventArgs e)
        {
            Data.DownHitTest = GetHitTest(e.Location);
            DevExpress.XtraTreeList.HitInfoType hitType = Data.DownHitTest.HitInfoType;
            // CalcHitInfo in this stub reports only Empty, Cell and Row, never Column or
            // ColumnEdge, so a press here only ever enters the node-pressed or regular state. In
            // DevExpress, a press on a column header or on its edge starts the column-pressed or
            // column-sizing state.
            m_state = CreateState(hitType == DevExpress.XtraTreeList.HitInfoType.Column ? DevExpress.XtraTreeList.TreeListState.ColumnPressed
                : hitType == DevExpress.XtraTreeList.HitInfoType.ColumnEdge ? DevExpress.XtraTreeList.TreeListState.ColumnSizing
                : Data.DownHitTest.RowInfo.Node != null ? DevExpress.XtraTreeList.TreeListState.NodePressed : DevExpress.XtraTreeList.TreeListState.Regular);
            m_state.MouseDown(e, Data.DownHitTest);
        }

        internal void MouseUp(MouseEventArgs e)
        {
            if (m_state == null)
            {
                return;
            }
            m_state.MouseUp(e, GetHitTest(e.Location));
            m_state = null;
        }

        internal void DoubleClick(Point pt)
        {
            TreeListControlState state = m_state ?? CreateState(DevExpress.XtraTreeList.TreeListState.Regular);
            state.DoubleClick(pt, GetHitTest(pt));
        }

        /// <summary>What lies under the point, as the handler's states see it.</summary>
        public DevExpress.XtraTreeList.TreeListHitTest GetHitTest(Point pt)
        {
            DevExpress.XtraTreeList.TreeListHitInfo hit = TreeList.CalcHitInfo(pt);
            return new DevExpress.XtraTreeList.TreeListHitTest(new DevExpress.XtraTreeList.ViewInfo.RowInfo(hit.Node, hit.VisibleIndex), hit.HitInfoType, hit.Column);
        }

        internal void SetState(DevExpress.XtraTreeList.TreeListState state)
        {
            m_state = state == DevExpress.XtraTreeList.TreeListState.Regular ? null : CreateState(state);
        }

        /// <summary>A state of the handler; the regular state does nothing.</summary>
        public partial class TreeListControlState
        {
            public TreeListControlState(TreeListHandler handler)
            {
                Handler = handler;
            }

            public TreeListHandler Handler { get; private set; }
            protected DevExpress.XtraTreeList.TreeList TreeList { get { return Handler.TreeList; } }
            protected TreeListHandlerData Data { get { return Handler.Data; } }

            public virtual void MouseDown(MouseEventArgs e, DevExpress.XtraTreeList.TreeListHitTest ht)
            {
            }

            public virtual void MouseUp(MouseEventArgs e, DevExpress.XtraTreeList.TreeListHitTest ht)
            {
            }

            public virtual void DoubleClick(Point pt, DevExpress.XtraTreeList.TreeListHitTest ht)
            {
            }

            protected const DevExpress.XtraTreeList.TreeListState Regular = DevExpress.XtraTreeList.TreeListState.Regular;

            protected void SetState(DevExpress.XtraTreeList.TreeListState state)
            {
                Handler.SetState(state);
            }
        }

        /// <summary>A column header was pressed: releasing it over the header sorts by the column.</summary>
        public partial class ColumnPressedState : TreeListControlState
        {
            public ColumnPressedState(TreeListHandler handler)
                : base(handler)
            {
            }

            public override void MouseUp(MouseEventArgs e, DevExpress.XtraTreeList.TreeListHitTest ht)
            {
                if (ht != null && ht.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Column && ht.Column != null)
                {
                    SetSortOrder(ht.Column);
                }
                SetState(Regular);
            }

            /// <summary>Sorts by the column: ascending first, then the other way round on each press.</summary>
            protected void SetSortOrder(DevExpress.XtraTreeList.Columns.TreeListColumn column)
            {
                if (column == null || !column.OptionsColumn.AllowSort)
                {
                    return;
                }
                SortOrder order = column.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                TreeList.ClearSorting();
                column.SortOrder = order;
                TreeList.SortByColumn(column);
            }
        }

        /// <summary>A column edge was pressed: a double click there fits the column to its content.</summary>
        public partial class ColumnSizingState : TreeListControlState
        {
            public ColumnSizingState(TreeListHandler handler)
                : base(handler)
            {
            }

            public override void DoubleClick(Point pt, DevExpress.XtraTreeList.TreeListHitTest ht)
            {
                if (ht != null && ht.HitInfoType == DevExpress.XtraTreeList.HitInfoType.ColumnEdge && ht.Column != null && ht.Column.OptionsColumn.AllowSize)
                {
                    ht.Column.BestFit();
                }
            }
        }

        /// <summary>A node was pressed: it is selected (Ctrl toggles it in the selection).</summary>
        public partial class NodePressedState : TreeListControlState
        {
            public NodePressedState(TreeListHandler handler)
                : base(handler)
            {
            }

            public override void MouseDown(MouseEventArgs e, DevExpress.XtraTreeList.TreeListHitTest ht)
            {
                if (ht != null && ht.RowInfo != null && ht.RowInfo.Node != null)
                {
                    ChangeSelection(ht.RowInfo);
                }
            }

            protected virtual void ChangeSelection(DevExpress.XtraTreeList.ViewInfo.RowInfo pressRowInfo)
            {
                MouseMultiSelect(pressRowInfo.Node);
            }

            private void MouseMultiSelect(DevExpress.XtraTreeList.Nodes.TreeListNode node)
            {
                // Ctrl toggles the node whatever OptionsSelection.MultiSelect says. In DevExpress,
                // Ctrl-click keeps several nodes selected only when MultiSelect is on.
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    TreeList.ToggleSelected(node);
                }
                else
                {
                    TreeList.SelectOnly(node);
                }
            }
        }
    }

    /// <summary>What the handler saw when the mouse went down.</summary>
    public partial class TreeListHandlerData
    {
        public DevExpress.XtraTreeList.TreeListHitTest DownHitTest { get; set; }
    }
}
