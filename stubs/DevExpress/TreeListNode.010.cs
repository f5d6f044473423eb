// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.Nodes.TreeListNode, its cells, its selection and its place among the shown nodes (members part 010 calls).
using System;
using System.Collections.Generic;
using System.Threading;

namespace DevExpress.XtraTreeList.Nodes
{
    public partial class TreeListNode
    {
        private static int s_lastId = -1;
        private readonly Dictionary<int, object> mCellValues = new Dictionary<int, object>();
        private readonly int mId = Interlocked.Increment(ref s_lastId);

        /// <summary>The node's id, rising in the order nodes are made.</summary>
        public int Id { get { return mId; } }

        /// <summary>The tree list that shows the node, or null.</summary>
        public DevExpress.XtraTreeList.TreeList TreeList { get { return TreeView as DevExpress.XtraTreeList.TreeList; } }

        /// <summary>
        /// The value shown in a column: the node's text in the first column, else the cell value.
        /// </summary>
        public object GetValue(int columnIndex)
        {
            return ReadCell(columnIndex);
        }

        /// <summary>The cell value of a column given as a column, its index or its field name.</summary>
        public object GetValue(object columnID)
        {
            if (columnID is int)
            {
                return ReadCell((int)columnID);
            }
            DevExpress.XtraTreeList.TreeList treeList = TreeList;
            if (treeList == null)
            {
                var column = columnID as DevExpress.XtraTreeList.Columns.TreeListColumn;
                return column == null ? null : ReadCell(column.AbsoluteIndex);
            }
            return treeList.Data.GetValue(Id, columnID);
        }

        public void SetValue(int columnIndex, object value)
        {
            SetValue((object)columnIndex, value);
        }

        /// <summary>Sets a cell through the tree list's data, which may keep or convert the value.</summary>
        public void SetValue(object columnID, object value)
        {
            DevExpress.XtraTreeList.TreeList treeList = TreeList;
            if (treeList != null)
            {
                treeList.Data.SetValue(Id, columnID, value);
                return;
            }
            if (columnID is int)
            {
                StoreCell((int)columnID, value);
            }
        }

        public object this[object columnID]
        {
            get { return GetValue(columnID); }
            set { SetValue(columnID, value); }
        }

        internal object ReadCell(int columnIndex)
        {
            object value;
            if (mCellValues.TryGetValue(columnIndex, out value))
            {
                return value;
            }
            return columnIndex == 0 ? Text : null;
        }

        /// <summary>Keeps a cell value; the first column's text is the node's text.</summary>
        internal void StoreCell(int columnIndex, object value)
        {
            if (columnIndex < 0)
            {
                return;
            }
            mCellValues[columnIndex] = value;
            if (columnIndex == 0)
            {
                Text = value == null ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
            }
            DevExpress.XtraTreeList.TreeList treeList = TreeList;
            if (treeList != null)
            {
                treeList.Invalidate();
            }
        }

        /// <summary>Whether the node is in its tree list's selection.</summary>
        public bool Selected
        {
            get
            {
                DevExpress.XtraTreeList.TreeList treeList = TreeView as DevExpress.XtraTreeList.TreeList;
                return treeList != null && treeList.Selection.Contains(this);
            }
            set
            {
                DevExpress.XtraTreeList.TreeList treeList = TreeView as DevExpress.XtraTreeList.TreeList;
                if (treeList == null || value == treeList.Selection.Contains(this))
                {
                    return;
                }
                if (value)
                {
                    treeList.Selection.Add(this);
                }
                else
                {
                    treeList.Selection.Remove(this);
                }
                treeList.Invalidate();
            }
        }

        public string GetDisplayText(int columnIndex)
        {
            return GetDisplayText((object)columnIndex);
        }

        public string GetDisplayText(object columnID)
        {
            object value = GetValue(columnID);
            return value == null ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>The next node shown below this one, or null.</summary>
        public new TreeListNode NextVisibleNode { get { return base.NextVisibleNode as TreeListNode; } }

        public new TreeListNode PrevVisibleNode { get { return base.PrevVisibleNode as TreeListNode; } }

        public new TreeListNode PrevNode { get { return base.PrevNode as TreeListNode; } }
    }
}
