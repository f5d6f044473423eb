/*
 * Grid column for picking a band's color. Each cell holds a GisGridColorRule and paints its
 * foreground color as a swatch, with a small drop-down triangle at the right. It edits through a
 * color combo box editing control and re-raises that control's drop-down open and close events
 * through its own ComboboxDropDown and ComboboxDropDownClose events; clones carry the same
 * subscribers. The triangle offsets are pixel distances scaled once by monitor DPI in the
 * constructor. The cell registers with the idle manager on construction, unregisters on dispose,
 * and restores the arrow cursor on idle when waitCursorSet is on.
 */
using Autodesk.Gis.Map.HiPPI;
using System;
using System.Windows.Forms;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using System.Drawing;
using AcMapThemeUtilMgd;
using System.Resources;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewGisGridBandDetailColorColumn : DataGridViewColumn
    {
        public DataGridViewGisGridBandDetailColorColumn()
            : base(new DataGridViewGisGridBandDetailColorCell())
        {
        }
    }

    public class DataGridViewGisGridBandDetailColorCell : DataGridViewTextBoxCell, IdleInterface
    {
        /// <summary>
        /// The triangle's points are placed by these offsets: left, mid and right are measured
        /// leftwards from the cell's right edge, and top and bottom upwards from its bottom edge.
        /// widthIndentation is the strip reserved for the triangle.
        /// </summary>
        private int leftPointIndentation = 14;
        private int midPointIndentation = 10;
        private int rightPointIndentation = 5;
        private int topPointIndentation = 10;
        private int bottomPointIndentation = 5;
        private int widthIndentation = 16;
        private bool waitCursorSet;

        public event System.EventHandler ComboboxDropDown;
        public event System.EventHandler ComboboxDropDownClose;

        public DataGridViewGisGridBandDetailColorCell()
            : base()
        {
            // Scales are read once per cell. At 150%, left 14 becomes 21, mid 10 becomes 15, right
            // 5 becomes Convert.ToInt32(7.5) = 8, top 10 becomes 15, bottom 5 becomes 8 and width
            // 16 becomes 24.
            double xScale = HiDpi.GetMonitorDpiXScale(IntPtr.Zero);
            double yScale = HiDpi.GetMonitorDpiYScale(IntPtr.Zero);

            leftPointIndentation = Convert.ToInt32(leftPointIndentation * xScale);
            rightPointIndentation = Convert.ToInt32(rightPointIndentation * xScale);
            midPointIndentation = Convert.ToInt32(midPointIndentation * xScale);
            topPointIndentation = Convert.ToInt32(topPointIndentation * yScale);
            bottomPointIndentation = Convert.ToInt32(bottomPointIndentation * yScale);
            widthIndentation = Convert.ToInt32(widthIndentation * xScale);

            IdleManager.Instance().AddIdle(this,0);
        }

        /// <summary>
        /// Value and formatted value are both the rule object, so Paint receives the rule itself
        /// rather than text.
        /// </summary>
        public override Type ValueType
        {
            get
            {
                return typeof(GisGridColorRule);
            }
        }
        public override Type EditType
        {
            get
            {
                return typeof(DataGridViewGisGridBandDetailColorEditingControl);
            }
        }
        public override Type FormattedValueType
        {
            get
            {
                return typeof(GisGridColorRule);
            }
        }

        public override object Clone()
        {
            DataGridViewGisGridBandDetailColorCell cell = base.Clone() as DataGridViewGisGridBandDetailColorCell;
            // Copying the delegates makes cells built from the column template raise events to the
            // same subscribers as the template.
            cell.ComboboxDropDown = this.ComboboxDropDown;
            cell.ComboboxDropDownClose = this.ComboboxDropDownClose;
            return cell;
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue,
                        DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            DataGridViewGisGridBandDetailColorEditingControl ctl = DataGridView.EditingControl
                                         as DataGridViewGisGridBandDetailColorEditingControl;
            if (ctl != null)
            {
                ctl.BackColor = dataGridViewCellStyle.BackColor;
                // Handlers are removed before being added, so repeated edits of this cell do not
                // attach them twice to the editing control the grid reuses; removing a handler
                // that is not attached has no effect.
                ctl.ComboboxDropDown -= new EventHandler(ComboboxDropDownHandler);
                ctl.ComboboxDropDownClose -= new EventHandler(ComboboxDropDownCloseHandler);

                GisGridColorRule rule = this.Value as GisGridColorRule;
                // Without a rule, the combo box keeps the color it last showed.
                if (rule != null)
                {
                    ctl.Color = rule.ForegroundColor;
                }

                ctl.ComboboxDropDown += new EventHandler(ComboboxDropDownHandler);
                ctl.ComboboxDropDownClose += new EventHandler(ComboboxDropDownCloseHandler);
            }
        }

        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds,
            int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(g, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue,
                errorText, cellStyle, advancedBorderStyle, paintParts);
            #region SELECTION_AWARE
            DataGridViewCell currentCell = DataGridView.CurrentCell;
            // Without a current cell only the base paint happens: no background, triangle or
            // swatch.
            if (currentCell == null)
                return;

            Color foreColor;
            Color backColor;
            if (DataGridViewHelper.IsRowSelected(DataGridView, rowIndex) || (currentCell.RowIndex == rowIndex && currentCell.ColumnIndex == ColumnIndex))
            {
                foreColor = cellStyle.SelectionForeColor;
                backColor = cellStyle.SelectionBackColor;
            }
            else
            {
                foreColor = cellStyle.ForeColor;
                backColor = cellStyle.BackColor;
            }
            #endregion
            using (SolidBrush fBrush = new SolidBrush(foreColor))
            {
                using (SolidBrush br = new SolidBrush(backColor))
                {
                    //Background = full cellBounds
                    g.FillRectangle(br, cellBounds);
                    // The points are the triangle's upper-left corner, bottom tip and upper-right
                    // corner. At 100%, in a cell ending at right R and bottom B, they are (R−14,
                    // B−10), (R−10, B−5) and (R−5, B−10), a downward-pointing arrow.
                    Point[] pts = new Point[3] {new Point(cellBounds.X + cellBounds.Width - this.leftPointIndentation,
                                                          cellBounds.Y + cellBounds.Height - this.topPointIndentation),
                                                new Point(cellBounds.X + cellBounds.Width - this.midPointIndentation,
                                                          cellBounds.Y + cellBounds.Height - this.bottomPointIndentation),
                                                new Point(cellBounds.X + cellBounds.Width - this.rightPointIndentation,
                                                          cellBounds.Y + cellBounds.Height - this.topPointIndentation),
                                               };
                    g.FillPolygon(fBrush, pts);
                }
            }
            // The swatch spans the full height and all but the right strip: an 80 px cell at 100%
            // gets a 64 px swatch beside the 16 px arrow area.
            Rectangle colorPartRect = new Rectangle(
                cellBounds.X,
                cellBounds.Y,
                cellBounds.Width - this.widthIndentation,
                cellBounds.Height);
            // A value that is not a rule leaves only the background and the triangle.
            GisGridColorRule rule = value as GisGridColorRule;
            if (rule != null)
            {
                using (SolidBrush br = new SolidBrush(rule.ForegroundColor))
                {
                    g.FillRectangle(br, colorPartRect);
                }
            }
            // The border is painted last so the swatch does not cover it.
            base.PaintBorder(g, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IdleManager.Instance().RemoveIdle(this);
            }
            base.Dispose(disposing);
        }
        private void ComboboxDropDownHandler(object sender, EventArgs e)
        {
            // Each handler re-raises only when there are subscribers, passing the editing control
            // on as the sender.
            if (ComboboxDropDown != null)
            {
                ComboboxDropDown(sender, e);
            }
        }
        private void ComboboxDropDownCloseHandler(object sender, EventArgs e)
        {
            if (ComboboxDropDownClose != null)
            {
                ComboboxDropDownClose(sender, e);
            }
        }

        #region IdleInterface Members

        public bool IdleRequested { get; set; }

        public int Priority { get; set; }

        public void Application_Idle(object sender, EventArgs e)
        {
            if (waitCursorSet)
            {
                WaitCursorHandler.SetCursor(DataGridView, Cursors.Arrow);
                waitCursorSet = false;
            }
        }
        #endregion
    }
}
