// Stands in for the DevExpress WinForms suite: DevExpress.XtraGrid.Views.Layout.ViewInfo.LayoutViewInfo, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Layout.ViewInfo
{
    /// <summary>The cards a layout view shows now, each with its row and column.</summary>
    public partial class LayoutViewInfo : DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo
    {
        public LayoutViewInfo(LayoutView view)
        {
            VisibleCards = new List<DevExpress.XtraGrid.Views.Layout.LayoutViewCard>();
            int columns = Math.Max(1, view.MaxCardColumns);
            int slots = columns * Math.Max(1, view.MaxCardRows);
            for (int i = 0; i < slots && view.VisibleRecordIndex + i < view.RowCount; i++)
            {
                VisibleCards.Add(new DevExpress.XtraGrid.Views.Layout.LayoutViewCard(view.VisibleRecordIndex + i, i / columns, i % columns));
            }
        }

        public List<DevExpress.XtraGrid.Views.Layout.LayoutViewCard> VisibleCards { get; private set; }
    }

}
