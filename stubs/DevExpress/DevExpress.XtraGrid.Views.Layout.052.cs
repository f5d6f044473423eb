// Stands in for the DevExpress WinForms suite: the layout (card) view's columns, fields, cards and events, built on WinForms (only the members 052's vault browser calls).
using System;
using System.ComponentModel;
using DevExpress.XtraGrid.Views.Layout;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>A column of a layout view: the grid column with the card field that shows it.</summary>
    public partial class LayoutViewColumn : GridColumn
    {
    }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    /// <summary>The field of a card that shows one column's value.</summary>
    public partial class LayoutViewField : DevExpress.XtraLayout.LayoutRepositoryItem, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>One card of a layout view: the record it shows, its place, and its fields.</summary>
    public partial class LayoutViewCard : DevExpress.XtraLayout.LayoutControlGroup, ISupportInitialize
    {
        public LayoutViewCard() { }

        public LayoutViewCard(int recordIndex, int visibleRow, int visibleColumn)
        {
            RowHandle = recordIndex;
            VisibleRow = visibleRow;
            VisibleColumn = visibleColumn;
        }

        public int RowHandle { get; private set; }
        public int VisibleRow { get; private set; }
        public int VisibleColumn { get; private set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public enum LayoutViewMode
    {
        SingleRecord,
        Row,
        Column,
        MultiRow,
        MultiColumn,
        Carousel
    }
}

namespace DevExpress.XtraGrid.Views.Layout.Events
{
    public class LayoutViewVisibleRecordIndexChangedEventArgs : EventArgs
    {
        public LayoutViewVisibleRecordIndexChangedEventArgs(int visibleRecordIndex, int prevVisibleRecordIndex)
        {
            VisibleRecordIndex = visibleRecordIndex;
            PrevVisibleRecordIndex = prevVisibleRecordIndex;
        }

        public int VisibleRecordIndex { get; private set; }
        public int PrevVisibleRecordIndex { get; private set; }
    }

    public delegate void LayoutViewVisibleRecordIndexChangedEventHandler(object sender, LayoutViewVisibleRecordIndexChangedEventArgs e);
}
