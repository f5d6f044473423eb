// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.Columns.TreeListColumn, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>A column of a tree list, bound to a field; its place among the shown columns is its visible index.</summary>
    public partial class TreeListColumn
    {
        private int m_visibleIndex = -1;
        private int m_width = 75;

        public TreeListColumn()
        {
            OptionsColumn = new TreeListOptionsColumn();
        }

        public string FieldName { get; set; }
        public virtual string Caption { get; set; }
        public string Name { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; private set; }

        /// <summary>The tree list whose columns hold this one.</summary>
        public DevExpress.XtraTreeList.TreeList TreeList { get; internal set; }

        /// <summary>The place in the tree list's columns, or -1.</summary>
        public int AbsoluteIndex
        {
            get { return TreeList == null ? -1 : TreeList.Columns.IndexOf(this); }
        }

        /// <summary>The place among the shown columns; -1 hides the column.</summary>
        public int VisibleIndex
        {
            get { return m_visibleIndex; }
            set
            {
                if (m_visibleIndex == value)
                {
                    return;
                }
                m_visibleIndex = value;
                if (TreeList != null)
                {
                    TreeList.RaiseColumnVisibleIndexChanged(this);
                }
            }
        }

        public virtual bool Visible
        {
            get { return m_visibleIndex >= 0; }
            set
            {
                if (value == Visible)
                {
                    return;
                }
                VisibleIndex = value ? (TreeList == null ? 0 : TreeList.VisibleColumns.Count) : -1;
            }
        }

        public int Width
        {
            get { return m_width; }
            set { m_width = Math.Max(value, MinWidth); if (TreeList != null) TreeList.Invalidate(); }
        }

        public int MinWidth { get; set; }
        public StringAlignment ImageAlignment { get; set; }
        public SortOrder SortOrder { get; set; }

        /// <summary>The editor that cells of this column are edited with (the tree list's text editor when null).</summary>
        public DevExpress.XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }

        /// <summary>Widens or narrows the column to its caption and the widest cell text shown.</summary>
        public void BestFit()
        {
            if (TreeList != null)
            {
                Width = TreeList.CalcBestWidth(this);
            }
        }
    }

    /// <summary>What a tree-list column allows.</summary>
    public partial class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
    }
}
