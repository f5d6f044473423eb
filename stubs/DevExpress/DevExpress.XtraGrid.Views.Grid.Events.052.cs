// Stands in for the DevExpress WinForms suite: the grid views' row, cell, column, filter and mouse event arguments, built on WinForms (only the members 052's vault browser calls).
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.Utils
{
    /// <summary>A mouse event that a handler can mark as handled, so the view skips its own reaction.</summary>
    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta)
            : base(button, clicks, x, y, delta)
        {
        }

        public bool Handled { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(int rowHandle)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; private set; }
    }

    public delegate void RowEventHandler(object sender, RowEventArgs e);

    public class ColumnEventArgs : EventArgs
    {
        public ColumnEventArgs(GridColumn column)
        {
            Column = column;
        }

        public GridColumn Column { get; private set; }
    }

    public delegate void ColumnEventHandler(object sender, ColumnEventArgs e);

    /// <summary>Asks whether a data source row is shown; a handler that decides sets Handled.</summary>
    public class RowFilterEventArgs : EventArgs
    {
        public RowFilterEventArgs(int listSourceRow, bool visible)
        {
            ListSourceRow = listSourceRow;
            Visible = visible;
        }

        public int ListSourceRow { get; private set; }
        public bool Visible { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);

    /// <summary>One cell to draw: its row, column, value, text, bounds and appearance.</summary>
    public class RowCellCustomDrawEventArgs : CustomDrawEventArgs
    {
        public RowCellCustomDrawEventArgs(Graphics graphics, Rectangle bounds, int rowHandle, GridColumn column, object cellValue, string displayText, AppearanceObject appearance, object cell)
            : base(graphics, bounds)
        {
            RowHandle = rowHandle;
            Column = column;
            CellValue = cellValue;
            DisplayText = displayText;
            Appearance = appearance;
            Cell = cell;
            Cache = new GraphicsCache(graphics);
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; private set; }
        public string DisplayText { get; set; }
        public AppearanceObject Appearance { get; private set; }
        public object Cell { get; private set; }
        public GraphicsCache Cache { get; private set; }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Appearance = appearance;
        }

        public int RowHandle { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public bool HighPriority { get; set; }
    }

    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, object cellValue, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            CellValue = cellValue;
            Appearance = appearance;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    /// <summary>A column header to draw; the painter draws the default header for its info.</summary>
    public class ColumnHeaderCustomDrawEventArgs : DevExpress.XtraGrid.Views.Base.CustomDrawEventArgs
    {
        public ColumnHeaderCustomDrawEventArgs(Graphics graphics, Rectangle bounds, GridColumn column, DevExpress.XtraGrid.Views.Grid.ViewInfo.GridColumnInfoArgs info)
            : base(graphics, bounds)
        {
            Column = column;
            Info = info;
            Painter = new HeaderPainter(graphics);
        }

        public GridColumn Column { get; private set; }
        public DevExpress.XtraGrid.Views.Grid.ViewInfo.GridColumnInfoArgs Info { get; private set; }
        public HeaderPainter Painter { get; private set; }
    }

    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);

    /// <summary>Draws a plain column header: its background, border and caption.</summary>
    public class HeaderPainter
    {
        private readonly Graphics m_graphics;

        public HeaderPainter(Graphics graphics)
        {
            m_graphics = graphics;
        }

        public void DrawObject(DevExpress.XtraGrid.Views.Grid.ViewInfo.GridColumnInfoArgs info)
        {
            if (info == null)
                return;
            // Only a flat button face is drawn in the header bounds, with no caption text or sort
            // glyph, unlike DevExpress, whose header painter draws the whole header from its info,
            // caption included.
            ControlPaint.DrawButton(m_graphics, info.Bounds, ButtonState.Flat);
        }
    }
}
