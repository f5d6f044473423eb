/*
 * Edits a numeric scale-range cell by placing one shared InfinityComboBox over it, and paints the
 * value as text. The first Edit adds the combo to the grid and subscribes to the DataTable's
 * ColumnChanged. Each Edit records the source and row, loads the cell's double, and shows the
 * combo on the cell. Commit and EndEditing write the combo's value back only if it differs, then
 * hide the combo; Abort hides it without writing. While the combo is shown, changes made elsewhere
 * to the current cell are copied into it. The value 1e+12 is painted as localized infinity text.
 */
namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
	using System;
	using System.Windows.Forms;
    using System.Data;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Globalization;

	using Autodesk.Gis.UI.StyleEditor;
    using Autodesk.Spatial.Studio.UI;
    using Autodesk.Gis.Utility;
	using Autodesk.Spatial.Studio.UI.Forms;
    


    public class ScaleRangeColumnStyle : DataGridColumnStyle
    {
        /// <summary>
        /// Stays null until the first Edit. Edit uses it to run its one-time setup, and Dispose
        /// uses it to decide whether to unsubscribe.
        /// </summary>
        DataTable parentTable;

        InfinityComboBox comboBox;

        /// <summary>
        /// The cell being edited, remembered for EndEditing and OnCellContentsChanged, which are
        /// not passed a source or row.
        /// </summary>
        int rowNum;
        CurrencyManager source;
        //---------------------------------------------------------------------
        public event EventHandler ComboboxDropDown;
        public event EventHandler ComboboxDropDownClose;

        //---------------------------------------------------------------------
        public ScaleRangeColumnStyle()
        {
            // One hidden combo serves every row; Edit moves it over the active cell.
            comboBox = new InfinityComboBox();
            comboBox.Visible = false;
            comboBox.ComboboxDropDown += new EventHandler(ComboboxDropDownHandler);
            comboBox.ComboboxDropDownClose += new EventHandler(ComboboxDropDownCloseHandler);
        }

        //---------------------------------------------------------------------
        protected override void Abort(int rowNum)
        {
            // Discards the edit: the cell keeps its stored value.
            comboBox.Visible = false;
        }

        //---------------------------------------------------------------------
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            // A hidden combo means no edit is in progress, so nothing is written. The cast
            // requires the cell to hold a double.
            if (comboBox.Visible)
            {
                // Equal values are skipped, so an unchanged edit neither writes nor raises
                // ColumnChanged.
                if ((double)GetColumnValueAtRow(source, rowNum) != comboBox.Value)
                {
                    SetColumnValueAtRow(source, rowNum, comboBox.Value);
                }
                comboBox.Visible = false;
            }
            return true;
        }

        //---------------------------------------------------------------------
        protected override void Edit(CurrencyManager source, int rowNum,
                                     Rectangle bounds, bool readOnly,
                                     string instantText, bool cellIsVisible)
        {
            if (!DataGridTableStyle.DataGrid.ReadOnly)
            {
                if (parentTable == null)
                {
                    DataGridTableStyle.DataGrid.Controls.Add(comboBox);

                    // Requires the grid's DataSource to be a DataTable, since the next line
                    // subscribes to it.
                    parentTable = DataGridTableStyle.DataGrid.DataSource as DataTable;
                    parentTable.ColumnChanged += new DataColumnChangeEventHandler(OnCellContentsChanged);
                }
                this.source = source;
                this.rowNum = rowNum;
                comboBox.Value = (double)GetColumnValueAtRow(source, rowNum);
                // Taking the cell's bounds lays the combo exactly over the cell.
                comboBox.Bounds = bounds;
                comboBox.Visible = true;
                comboBox.Focus();
            }
        }


        //---------------------------------------------------------------------
        public void EndEditing()
        {
            // Lets code outside the grid finish an edit the same way Commit does, using the source
            // and row remembered by Edit.
            if (comboBox.Visible)
            {
                if ((double)GetColumnValueAtRow(source, rowNum) != comboBox.Value)
                {
                    SetColumnValueAtRow(source, rowNum, comboBox.Value);
                }
                comboBox.Visible = false;
            }
        }



        //---------------------------------------------------------------------
        private void OnCellContentsChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (comboBox.Visible)
            {
                // Reacts only to a change in the grid's current column and current row. The
                // row-count check keeps the Rows indexer in range when the current row index is at
                // or past the table's rows.
                if ((e.Column == parentTable.Columns[DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber]) &&
                    (DataGridTableStyle.DataGrid.CurrentRowIndex < parentTable.Rows.Count) &&
                    (e.Row == parentTable.Rows[DataGridTableStyle.DataGrid.CurrentRowIndex]))
                {
                    // Copies an outside change into the open combo so it does not show a stale
                    // value.
                    double value = (double)GetColumnValueAtRow(source, rowNum);
                    if (value != comboBox.Value)
                    {
                        comboBox.Value = value;
                    }
                }
            }
        }

        //---------------------------------------------------------------------
        protected override int GetMinimumHeight()
        {
            return 20;
        }

        //---------------------------------------------------------------------
        protected override int GetPreferredHeight(Graphics g, object o)
        {
            return 20;
        }

        //---------------------------------------------------------------------
        protected override Size GetPreferredSize(Graphics g, object o)
        {
            return new Size(104, 20);
        }

        //---------------------------------------------------------------------
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            this.Paint(g, bounds, source, rowNum, false);
        }

        //---------------------------------------------------------------------
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            DataGridCell cell = DataGridTableStyle.DataGrid.CurrentCell;

            bool inFocus = ((cell.RowNumber == rowNum) && (DataGridTableStyle.GridColumnStyles[cell.ColumnNumber] == this));
            Color back = inFocus ? Color.FromKnownColor(KnownColor.Highlight) : Color.White;
            Color fore = inFocus ? Color.FromKnownColor(KnownColor.HighlightText) : Color.Black;

            //build up the brushes
            SolidBrush foreBrush = new SolidBrush(fore);
            SolidBrush backBrush = new SolidBrush(back);

            //paint the background
            g.FillRectangle(backBrush, bounds);

            double value = (double)GetColumnValueAtRow(source, rowNum);
            // Only an exact 1e+12 shows the infinity text. Any other value uses the current
            // culture's general format, so 2500 is drawn as "2500".
            if (value == 1e+12)
            {
                g.DrawString(LocalizedStringsS.GetString("InfinityText"),
                    DataGridTableStyle.DataGrid.Font, foreBrush, (float)(bounds.X + 1), (float)(bounds.Y + 1));
            }
            else
            {
                g.DrawString(value.ToString(NumberFormatInfo.CurrentInfo),
                    DataGridTableStyle.DataGrid.Font, foreBrush, (float)(bounds.X + 1), (float)(bounds.Y + 1));
            }

            //clean ourselves up
            backBrush.Dispose();
            foreBrush.Dispose();
        }

        //---------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes only if Edit subscribed.
                if (parentTable != null)
                {
                    parentTable.ColumnChanged -= new DataColumnChangeEventHandler(OnCellContentsChanged);
                }
                DataGridTableStyle.DataGrid.Controls.Remove(comboBox);
                comboBox.Dispose();
            }
            base.Dispose(disposing);
        }

        //------------------------------------------------------------------------------
        private void ComboboxDropDownHandler(object sender, EventArgs e)
        {
            // Re-raises the combo's drop-down event to this column's subscribers, keeping the
            // combo as the sender. Nothing happens when no one is subscribed.
            if (this.ComboboxDropDown != null)
            {
                ComboboxDropDown(sender, e);
            }
        }

        //------------------------------------------------------------------------------
        private void ComboboxDropDownCloseHandler(object sender, EventArgs e)
        {
            if (this.ComboboxDropDownClose != null)
            {
                ComboboxDropDownClose(sender, e);
            }
        }
    }
}
