// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.ViewInfo.RowInfo and DevExpress.XtraTreeList.TreeListHitTest, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.ViewInfo
{
    /// <summary>A shown row of a tree list.</summary>
    public partial class RowInfo
    {
        public RowInfo(DevExpress.XtraTreeList.Nodes.TreeListNode node, int visibleIndex)
        {
            Node = node;
            VisibleIndex = visibleIndex;
        }

        public DevExpress.XtraTreeList.Nodes.TreeListNode Node { get; private set; }
        public int VisibleIndex { get; private set; }

        public bool Selected
        {
            get
            {
                var treeList = Node == null ? null : Node.TreeView as DevExpress.XtraTreeList.TreeList;
                return treeList != null && treeList.Selection.Contains(Node);
            }
        }
    }
}

namespace DevExpress.XtraTreeList
{
    /// <summary>What a hit test found: the row, the kind of place and the column.</summary>
    public partial class TreeListHitTest
    {
        public TreeListHitTest(DevExpress.XtraTreeList.ViewInfo.RowInfo rowInfo, DevExpress.XtraTreeList.HitInfoType hitInfoType, DevExpress.XtraTreeList.Columns.TreeListColumn column)
        {
            RowInfo = rowInfo;
            HitInfoType = hitInfoType;
            Column = column;
        }

        public DevExpress.XtraTreeList.ViewInfo.RowInfo RowInfo { get; private set; }
        public DevExpress.XtraTreeList.Nodes.TreeListNode Node { get { return RowInfo == null ? null : RowInfo.Node; } }

        /// <summary>Whether the other hit test found the same kind of place, node and column.</summary>
        public bool IsEqual(TreeListHitTest other)
        {
            return other != null && other.HitInfoType == HitInfoType && other.Node == Node && other.Column == Column;
        }
        public DevExpress.XtraTreeList.HitInfoType HitInfoType { get; private set; }
        public DevExpress.XtraTreeList.Columns.TreeListColumn Column { get; private set; }
    }
}
