// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.Nodes.TreeListNode, the text a node shows per column (members part 010 calls).
using System;
using System.Collections.Generic;

namespace DevExpress.XtraTreeList.Nodes
{
    public partial class TreeListNode
    {
        private readonly Dictionary<int, object> mCellValues = new Dictionary<int, object>();

        /// <summary>
        /// The value shown in a column: the node's text in the first column, else the cell value.
        /// </summary>
        public object GetValue(int columnIndex)
        {
            object value;
            if (mCellValues.TryGetValue(columnIndex, out value))
            {
                return value;
            }
            return columnIndex == 0 ? Text : null;
        }

        public void SetValue(int columnIndex, object value)
        {
            mCellValues[columnIndex] = value;
        }

        /// <summary>Whether the node is in its tree list's selection.</summary>
        public bool Selected
        {
            get
            {
                DevExpress.XtraTreeList.TreeList treeList = TreeView as DevExpress.XtraTreeList.TreeList;
                return treeList != null && treeList.Selection.Contains(this);
            }
        }

        public string GetDisplayText(int columnIndex)
        {
            object value = GetValue(columnIndex);
            return value == null ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
        }
    }
}
