/*
 * A DevExpress TreeList subclass that swaps in its own column collection and mouse handler. While
 * a sort runs, MakeNodeVisible does nothing: OnStartSorting clears a flag and OnEndSorting sets it
 * again, so nodes added during sorting don't scroll the tree. When node dragging is enabled or
 * IsDragSource is set, pressing a node goes through a custom pressed state. That state delays the
 * selection change on an already selected row until mouse-up, so a multi-row selection stays
 * intact while a drag begins. The handler reads and moves the focused row through the internal
 * RowCount and FocusedRowIndex wrappers.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class CustomTreeList : TreeList
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CustomTreeList()
            : base()
        {
        }

        protected CustomTreeList(Object ignore)
            : base(ignore)
        {
            // Only this constructor assigns the flag; an auto-property starts as false anyway, so
            // both constructors begin with drag-source handling off.
            this.IsDragSource = false;
        }

        /// <summary>
        /// Read by the handler when the NodePressed state is created, so a change takes effect on
        /// the next press.
        /// </summary>
        public bool IsDragSource { get; set; }

        protected override DevExpress.XtraTreeList.Columns.TreeListColumnCollection CreateColumns()
        {
            return new CustomTreeListColumnCollection(this);
        }


        /// <summary>
        /// False only between OnStartSorting and OnEndSorting.
        /// </summary>
        private bool m_AllowMakeNodeVisible = true;
        protected override void OnStartSorting()
        {
            base.OnStartSorting();
            m_AllowMakeNodeVisible = false;
        }
        protected override void OnEndSorting(bool makeFocusedNodeVisible)
        {
            base.OnEndSorting(makeFocusedNodeVisible);
            m_AllowMakeNodeVisible = true;
        }
        /// <summary>
        /// Override MakeNodeVisible so that the tree does not auto-scroll to show
        /// newly added nodes if sorting is set
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public override int MakeNodeVisible(TreeListNode node)
        {
            // Returns -1 without scrolling while a sort is in progress.
            if (!m_AllowMakeNodeVisible)
                return -1;

            return base.MakeNodeVisible(node);
        }

        protected override DevExpress.XtraTreeList.Handler.TreeListHandler CreateHandler()
        {
            return new CustomTreeListHandler(this);
        }

        internal int RowCount => base.RowCount;

        internal int FocusedRowIndex { get => base.FocusedRowIndex; set => base.FocusedRowIndex = value; }

        internal class CustomTreeListHandler : TreeListHandler
        {
            CustomTreeList m_treeList = null;
            public CustomTreeListHandler(CustomTreeList treeList) : base(treeList)
            {
                this.m_treeList = treeList;
            }

            protected override TreeListHandler.TreeListControlState CreateState(TreeListState state)
            {
                // Any DragNodesMode other than None counts here, not just multi-node modes.
                bool isMultiSelect = base.TreeList.OptionsDragAndDrop != null
                    && base.TreeList.OptionsDragAndDrop.DragNodesMode != DragNodesMode.None;

                // Only the NodePressed state is replaced, and only for trees that can drag; every
                // other state comes from the base handler.
                if (state == TreeListState.NodePressed && (isMultiSelect || this.m_treeList.IsDragSource))
                {
                    return new CustomNodePressedState(this);
                }

                return base.CreateState(state);
            }

            public class CustomNodePressedState : TreeListHandler.NodePressedState
            {
                public CustomNodePressedState(CustomTreeListHandler handler) : base(handler)
                {
                }

                protected CustomTreeList TreeList
                {
                    get
                    {
                        return base.TreeList as CustomTreeList;
                    }
                }

                /// <summary>
                /// True when the row under the press was already selected, meaning its selection
                /// work is deferred to MouseUp.
                /// </summary>
                private bool m_selectionOnHold = false;
                /// <summary>
                /// An unselected row is selected immediately as usual. A selected row is left alone
                /// for now, so pressing inside a multi-selection to drag it keeps every row
                /// selected.
                /// </summary>
                protected override void ChangeSelection(RowInfo pressRowInfo)
                {
                    if (pressRowInfo.Selected == false)
                    {
                        base.ChangeSelection(pressRowInfo);
                        this.m_selectionOnHold = false;
                    }
                    else
                        this.m_selectionOnHold = true;
                }
                public override void MouseUp(MouseEventArgs e, TreeListHitTest ht)
                {
                    if (this.m_selectionOnHold)
                    {
                        // Uses the row recorded at mouse-down rather than the row under the cursor
                        // at release.
                        var rowInfo = base.Data.DownHitTest.RowInfo;
                        // The index check keeps focus from being set to a visible index at or
                        // beyond the current row count.
                        if (this.TreeList != null && rowInfo.VisibleIndex < this.TreeList.RowCount)
                            this.TreeList.FocusedRowIndex = rowInfo.VisibleIndex;

                        MouseMultiSelectCore(rowInfo.Node);
                    }

                    base.MouseUp(e, ht);
                }

                private void MouseMultiSelectCore(TreeListNode node)
                {
                    // MouseMultiSelect is non-public in NodePressedState and is found by name, so
                    // this relies on that exact non-public instance method existing.
                    var MethodInfos = typeof(NodePressedState).GetMethod("MouseMultiSelect", BindingFlags.Instance | BindingFlags.NonPublic);
                    MethodInfos.Invoke(this, new Object[] { node });
                }
            }
        }
    }

    /// <summary>
    /// Created through CustomTreeList.CreateColumns, so every column the tree adds is a
    /// CustomTreeListColumn.
    /// </summary>
    class CustomTreeListColumnCollection : TreeListColumnCollection
    {
        public CustomTreeListColumnCollection(TreeList owner) : base(owner)
        {
        }


        protected override TreeListColumn CreateColumn()
        {
            return new CustomTreeListColumn();
        }
    }

    class CustomTreeListColumn : TreeListColumn
    {
        public CustomTreeListColumn() : base()
        {

        }

        /// <summary>
        /// Hidden serialization keeps Caption out of saved and restored layouts, so captions come
        /// from code rather than a stored layout.
        /// </summary>
        [XtraSerializableProperty(XtraSerializationVisibility.Hidden)]
        public override string Caption { get => base.Caption; set => base.Caption = value; }
    }
}
