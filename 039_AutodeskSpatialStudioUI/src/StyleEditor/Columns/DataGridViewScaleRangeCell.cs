/*
 * Grid column and cell for a scale range value held as a double. The cell shows a localized
 * infinity text when the value is infinite or equals the editing control's maximum scale, and
 * otherwise the number in the current culture. Editing happens in a
 * DataGridViewScaleRangeEditingControl combo box, which the cell fills with two items and whose
 * drop-down open and close events it raises again as its own events. The cell registers itself
 * with IdleManager when created and removes itself on dispose. Its idle callback restores the
 * arrow cursor after a wait cursor was flagged.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewScaleRangeColumn : DataGridViewColumn
    {
        public DataGridViewScaleRangeColumn()
            : base(new DataGridViewScaleRangeCell())
        {
        }
    }

    /// <summary>
    /// show "Infinity" if scale range value is the maximum scale (1E12) or infinite
    /// </summary>
    public class DataGridViewScaleRangeCell : DataGridViewTextBoxCell, IdleInterface
    {
        public event EventHandler ComboboxDropDown;
        public event EventHandler ComboboxDropDownClose;

        private bool waitCursorSet;
        public object[] DropdownItems;

        public DataGridViewScaleRangeCell()
        {
            // Paired with RemoveIdle in Dispose.
            IdleManager.Instance().AddIdle(this, 0);
        }

        public override Type ValueType => typeof(double);

        public override Type EditType => typeof(DataGridViewScaleRangeEditingControl);

        public override object Clone()
        {
            DataGridViewScaleRangeCell cell = (DataGridViewScaleRangeCell)base.Clone();
            // Only the drop-down event subscribers are passed to the clone.
            cell.ComboboxDropDown = ComboboxDropDown;
            cell.ComboboxDropDownClose = ComboboxDropDownClose;
            return cell;
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            if (base.DataGridView.EditingControl is DataGridViewScaleRangeEditingControl scaleRangeEditingControl)
            {
                scaleRangeEditingControl.BackColor = dataGridViewCellStyle.BackColor;
                scaleRangeEditingControl.ForeColor = dataGridViewCellStyle.ForeColor;
                // The list is rebuilt on each edit. Item 0 is always the infinity text, and item 1
                // is either empty (max scale) or the current value. The editing control's
                // formatted value setter relies on this layout when it writes Items[1] and picks
                // index 0 or 1. Example: 5000 gives [infinity text, "5000"] and shows "5000"; 1E12
                // gives [infinity text, ""] and shows the infinity text.
                scaleRangeEditingControl.Items.Clear();
                scaleRangeEditingControl.Items.Add(LocalizedStringsS.GetString("InfinityText"));
                if (DataGridViewScaleRangeEditingControl.IsMaxScale((double)base.Value))
                {
                    scaleRangeEditingControl.Items.Add("");
                    scaleRangeEditingControl.Text = scaleRangeEditingControl.Items[0].ToString();
                }
                else
                {
                    scaleRangeEditingControl.Items.Add(base.Value.ToString());
                    scaleRangeEditingControl.Text = scaleRangeEditingControl.Items[1].ToString();
                }

                // Detaching before attaching keeps a reused editing control from calling the
                // handlers more than once per event.
                scaleRangeEditingControl.DropDown -= ComboboxDropDownHandler;
                scaleRangeEditingControl.DropDown += ComboboxDropDownHandler;

                scaleRangeEditingControl.DropDownClosed -= ComboboxDropDownCloseHandler;
                scaleRangeEditingControl.DropDownClosed += ComboboxDropDownCloseHandler;
            }
        }

        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value,
            object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            base.Paint(g, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            DataGridViewCell currentCell = base.DataGridView.CurrentCell;
            // A cell counts as selected when its row is selected or it is the grid's current cell,
            // and that choice picks the selection colours.
            bool isSelected = DataGridViewHelper.IsRowSelected(DataGridView, rowIndex) || ((currentCell != null) && (currentCell.RowIndex == rowIndex) && (currentCell.ColumnIndex == ColumnIndex));
            Color cellBackColor = isSelected ? cellStyle.SelectionBackColor : cellStyle.BackColor;
            Color cellForeColor = isSelected ? cellStyle.SelectionForeColor : cellStyle.ForeColor;

            using (SolidBrush cellForeBrush = new SolidBrush(cellForeColor))
            using (SolidBrush cellBackBrush = new SolidBrush(cellBackColor))
            {
                // Fills the whole cell over what the base painted, then redraws the border and the
                // cell's own text.
                g.FillRectangle(cellBackBrush, cellBounds);

                PaintBorder(g, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

                double doubleValue = (double)value;
                string valueToDraw = DataGridViewScaleRangeEditingControl.IsMaxScale(doubleValue) ? LocalizedStringsS.GetString("InfinityText") : doubleValue.ToString(NumberFormatInfo.CurrentInfo);
                // The text starts 1 px in and is centred vertically: a 22 px cell with 14 px text
                // height draws at Y + 4.
                g.DrawString(valueToDraw, cellStyle.Font, cellForeBrush, cellBounds.X + 1, cellBounds.Y + (cellBounds.Height - g.MeasureString(valueToDraw, cellStyle.Font).Height) / 2);
            }
        }

        public override void PositionEditingControl(bool setLocation, bool setSize, Rectangle cellBounds, Rectangle cellClip, DataGridViewCellStyle cellStyle,
            bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
        {
            base.PositionEditingControl(setLocation, setSize, cellBounds, cellClip, cellStyle, singleVerticalBorderAdded, singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);

            // Centres the control vertically after base placement: a 30 px cell with a 21 px
            // control moves it down 4 px, from the integer division of 9 by 2.
            base.DataGridView.EditingControl.Location = new Point(base.DataGridView.EditingControl.Location.X, base.DataGridView.EditingControl.Location.Y + (cellBounds.Height - base.DataGridView.EditingControl.Height) / 2);
        }

        /// <summary>
        /// Overrides the dispose.
        /// </summary>
        /// <param name="disposing"></param>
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
            // Raises the combo box event again, with the combo box as sender.
            ComboboxDropDown?.Invoke(sender, e);
        }

        private void ComboboxDropDownCloseHandler(object sender, EventArgs e)
        {
            ComboboxDropDownClose?.Invoke(sender, e);
        }

        public bool IdleRequested { get; set; }

        public int Priority { get; set; }

        /// <summary>
        /// Restores the arrow cursor once on idle after a wait cursor was flagged, then clears the
        /// flag.
        /// </summary>
        public void Application_Idle(object sender, EventArgs e)
        {
            if (waitCursorSet)
            {
                WaitCursorHandler.SetCursor(DataGridView, Cursors.Arrow);
                waitCursorSet = false;
            }
        }
    }
}
