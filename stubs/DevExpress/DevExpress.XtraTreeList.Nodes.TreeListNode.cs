// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.Nodes.TreeListNode, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node of a tree list.</summary>
    public partial class TreeListNode : TreeNode
    {
    }
}
