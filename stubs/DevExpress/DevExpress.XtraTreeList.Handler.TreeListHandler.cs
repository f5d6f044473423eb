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
                default:
                    return new TreeListControlState(this);
            }
        }

        internal void MouseDown(MouseEventArgs e)
        {
            DevExpress.XtraTreeList.TreeListHitInfo hit = TreeList.CalcHitInfo(e.Location);
            Data.DownHitTest = new DevExpress.XtraTreeList.ViewInfo.TreeListHitTest(new DevExpress.XtraTreeList.ViewInfo.RowInfo(hit.Node, hit.VisibleIndex));
            m_state = CreateState(hit.Node != null ? DevExpress.XtraTreeList.TreeListState.NodePressed : DevExpress.XtraTreeList.TreeListState.Regular);
            m_state.MouseDown(e, Data.DownHitTest);
        }

        internal void MouseUp(MouseEventArgs e)
        {
            if (m_state == null)
            {
                return;
            }
            DevExpress.XtraTreeList.TreeListHitInfo hit = TreeList.CalcHitInfo(e.Location);
            m_state.MouseUp(e, new DevExpress.XtraTreeList.ViewInfo.TreeListHitTest(new DevExpress.XtraTreeList.ViewInfo.RowInfo(hit.Node, hit.VisibleIndex)));
            m_state = null;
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

            public virtual void MouseDown(MouseEventArgs e, DevExpress.XtraTreeList.ViewInfo.TreeListHitTest ht)
            {
            }

            public virtual void MouseUp(MouseEventArgs e, DevExpress.XtraTreeList.ViewInfo.TreeListHitTest ht)
            {
            }
        }

        /// <summary>A node was pressed: it is selected (Ctrl toggles it in the selection).</summary>
        public partial class NodePressedState : TreeListControlState
        {
            public NodePressedState(TreeListHandler handler)
                : base(handler)
            {
            }

            public override void MouseDown(MouseEventArgs e, DevExpress.XtraTreeList.ViewInfo.TreeListHitTest ht)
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
        public DevExpress.XtraTreeList.ViewInfo.TreeListHitTest DownHitTest { get; set; }
    }
}
