// Stands in for the DevExpress WinForms suite: DevExpress.XtraGrid.Views.Layout.LayoutView, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Layout
{
    /// <summary>
    /// The card view of a grid: cards are laid out in up to <see cref="MaxCardColumns"/> columns and
    /// <see cref="MaxCardRows"/> rows, starting at the record <see cref="VisibleRecordIndex"/>.
    /// </summary>
    public partial class LayoutView : DevExpress.XtraGrid.Views.Base.ColumnView
    {
        private int m_visibleRecordIndex;

        public LayoutView()
        {
            MaxCardColumns = 1;
            MaxCardRows = 1;
        }

        public int MaxCardColumns { get; set; }
        public int MaxCardRows { get; set; }

        public int VisibleRecordIndex
        {
            get { return m_visibleRecordIndex; }
            set { m_visibleRecordIndex = Math.Max(0, Math.Min(value, Math.Max(0, RowCount - 1))); }
        }

        public DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo GetViewInfo()
        {
            return new DevExpress.XtraGrid.Views.Layout.ViewInfo.LayoutViewInfo(this);
        }
    }
}
