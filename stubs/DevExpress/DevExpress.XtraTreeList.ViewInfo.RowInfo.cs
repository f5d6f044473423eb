// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.ViewInfo.RowInfo, built on WinForms (only the members the parts call).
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

    /// <summary>The rows a hit test found.</summary>
    public partial class TreeListHitTest
    {
        public TreeListHitTest(RowInfo rowInfo)
        {
            RowInfo = rowInfo;
        }

        public RowInfo RowInfo { get; private set; }
    }
}
