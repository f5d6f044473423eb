using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
    /// <summary>
    /// Grid column that edits a rule's filter text in a hidden text box laid over the cell, and
    /// paints an empty filter as a localized default label.
    /// </summary>
    public class GisGridFilterColumnStyle : DataGridColumnStyle
    {
        private Forms.CustomDataGridTextBox textBox;

        private DataTable parentTable;
        private int rowNum;
        private CurrencyManager source;

        /// <summary>
        /// These are pixel offsets from the bottom-right corner for the drop-down arrow and the
        /// text inset; they are scaled once in the constructor for high DPI.
        /// </summary>
        private readonly int leftPointIndentation = 14;
        private readonly int midPointIndentation = 10;
        private readonly int rightPointIndentation = 5;
        private readonly int topPointIndentation = 10;
        private readonly int bottomPointIndentation = 5;
        private readonly int textIndentation = 2;
        private readonly int textWidthIndentation = 20;
        private readonly int textHeightIndentation = 4;

        #region Constructor
        public GisGridFilterColumnStyle()
            : base()
        {
            //support hippi
            if (Autodesk.Gis.Map.HiPPI.HiDpi.IsHiPPIMode())
            {
                double xscale = Autodesk.Gis.Map.HiPPI.HiDpi.GetMonitorDpiXScale(IntPtr.Zero);
                double yscale = Autodesk.Gis.Map.HiPPI.HiDpi.GetMonitorDpiYScale(IntPtr.Zero);

                // The scaled values are rounded to whole pixels; horizontal offsets use the X
                // scale and vertical offsets use the Y scale.
                leftPointIndentation = Convert.ToInt32(leftPointIndentation * xscale);
                rightPointIndentation = Convert.ToInt32(rightPointIndentation * xscale);
                midPointIndentation = Convert.ToInt32(midPointIndentation * xscale);
                topPointIndentation = Convert.ToInt32(topPointIndentation * yscale);
                bottomPointIndentation = Convert.ToInt32(bottomPointIndentation * yscale);
                textIndentation = Convert.ToInt32(textIndentation * xscale);
                textWidthIndentation = Convert.ToInt32(textWidthIndentation * xscale);
                textHeightIndentation = Convert.ToInt32(textHeightIndentation * yscale);
            }

            textBox = new Forms.CustomDataGridTextBox();
            textBox.Visible = false;
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (parentTable != null)
                {
                    // Unhooks the handler added in Edit so the table does not keep this column
                    // alive or call it after disposal.
                    parentTable.ColumnChanged -= new DataColumnChangeEventHandler(OnCellContentsChanged);
                }

                // Assumes the column is still attached to a grid; a detached column would throw
                // here.
                DataGridTableStyle.DataGrid.Controls.Remove(textBox);
                textBox.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region GisGridFilterColumnStyle processing functions

        protected override void Abort(int rowNum)
        {
        }

        /// <summary>
        /// Commits any pending data to a DataColumn in the DataGridTableStyle when the edit process is complete.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <returns>A value indicating whether all processing completed successfully and the input box was hidden.</returns>
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            if (textBox.Visible)
            {
                try
                {
                    // Only writes back when the text differs, so an edit that changes nothing
                    // raises no column change.
                    string oldString = GetColumnValueAtRow(source, rowNum) as string;

                    if (oldString != null || textBox.Text.Length > 0)
                    {
                        if (String.Compare(textBox.Text, oldString) != 0)
                        {
                            SetColumnValueAtRow(source, rowNum, textBox.Text);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Errors are reported and the box hidden, yet true is still returned so the
                    // grid leaves edit mode.
                    StyleUIUtil.HandleError(exception);
                    textBox.Visible = false;
                    return true;
                }
                textBox.Visible = false;

            }
            return true;
        }

        /// <summary>
        /// Prepares the cell for editing a value.
        /// 
        /// Sets the location and boundaries for the input box control and makes it visible.
        /// Enables keyboard events for the control and gives it focus.
        /// Wires an OnCellContentsChanged event handler to the parent DataTable so that the input box will be updated
        /// whenever it's contents do not match the current value for the selected cell.
        /// </summary>
        /// <param name="source">A CurrencyManager for resources for controlling the binding and interaction between the DataGridColumnStyle and the column data.</param>
        /// <param name="rowNum">The row number of the cell being edited.</param>
        /// <param name="bounds">A Rectangle specifying the boundaries of the grid within which to edit the cell contents.</param>
        /// <param name="readOnly">A value indicating whether the contents of the cell can be modified.</param>
        /// <param name="instantText">The text to display when editing is started.</param>
        /// <param name="cellIsVisible">A value indicating whether any part of the cell is currently visible.</param>
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly,
            string instantText, bool cellIsVisible)
        {
            try
            {
                if (!DataGridTableStyle.DataGrid.ReadOnly)
                {
                    // On the first edit the text box is added to the grid and the table's change
                    // event hooked; both happen once, guarded by parentTable.
                    if (parentTable == null)
                    {
                        DataGridTableStyle.DataGrid.Controls.Add(textBox);
                        parentTable = DataGridTableStyle.DataGrid.DataSource as DataTable;
                        parentTable.ColumnChanged += new DataColumnChangeEventHandler(OnCellContentsChanged);
                    }

                    // Keeps the source and row so EndEditing and OnCellContentsChanged can read
                    // and write the same cell later.
                    this.source = source;
                    this.rowNum = rowNum;
                    string oldString = GetColumnValueAtRow(source, rowNum) as string;
                    textBox.Text = oldString;
                    textBox.Bounds = bounds;
                    textBox.Visible = true;
                    textBox.Focus();
                    textBox.SelectAll();
                }
            }
            catch (Exception /*exception*/)
            {
            }
        }

        /// <summary>
        /// Public path to commit the box text from outside the grid's own edit cycle, for example
        /// before the dialog closes.
        /// </summary>
        public void EndEditing()
        {
            if (textBox.Visible)
            {
                string oldString = GetColumnValueAtRow(source, rowNum) as string;

                if (String.Compare(textBox.Text, oldString) != 0)
                {
                    try
                    {
                        SetColumnValueAtRow(source, rowNum, textBox.Text);
                    }
                    catch (Exception exception)
                    {
                        StyleUIUtil.HandleError(exception);
                        textBox.Visible = false;
                        return;
                    }
                }

                textBox.Visible = false;

            }

            return;
        }
        /// <summary>
        /// Updates the contents of the input box control whenever the contents of the cell change
        /// but the different contents are not being managed by the input box.
        /// </summary>
        /// <param name="sender">The object which raised the event.  In this case, this is the DataGrid object on the form.</param>
        /// <param name="e">A DataColumnChangeEventArgs object that contains the event data.</param>
        private void OnCellContentsChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (textBox.Visible)
            {
                // Refreshes the box only when the changed cell is the one being edited and the
                // current row index is still within the table.
                if (e.Column == parentTable.Columns[DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber])
                {
                    if (DataGridTableStyle.DataGrid.CurrentRowIndex < parentTable.Rows.Count)
                    {
                        if (e.Row == parentTable.Rows[DataGridTableStyle.DataGrid.CurrentRowIndex])
                        {
                            string columnValue = GetColumnValueAtRow(source, rowNum) as string;
                            if (columnValue != textBox.Text)
                            {
                                textBox.Text = GetColumnValueAtRow(source, rowNum) as string;
                            }
                        }
                    }
                }
            }
        }
        #endregion GisGridFilterColumnStyle processing functions

        #region DataGridColumnStyle overrides
        /// <summary>
        /// Gets the height of a row.
        /// </summary>
        /// <returns>The height of a row.</returns>
        protected override int GetMinimumHeight()
        {
            return 16;
        }

        /// <summary>
        /// Gets the height used when resizing columns.
        /// </summary>
        /// <param name="g">A Graphics object representing the graphics resource used when resizing columns.</param>
        /// <param name="o">An Object representing the value of a cell used when resizing columns.</param>
        /// <returns>An integer specifying the height, in pixels.</returns>
        protected override int GetPreferredHeight(Graphics g, object o)
        {
            return 16;
        }

        /// <summary>
        /// Gets the width used when resizing columns.
        /// </summary>
        /// <param name="g">A Graphics object representing the graphics resource used when resizing columns.</param>
        /// <param name="o">An Object representing the value of a cell used when resizing columns.</param>
        /// <returns>A Size specifying the preferred width, in pixels.</returns>
        protected override Size GetPreferredSize(Graphics g, object o)
        {
            return new Size(16 + 88, 16);
        }

        /// <summary>
        /// Paints the content of a cell, using the specified DataGridCell.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics drawing context.</param>
        /// <param name="bounds">The System.Drawing.Rectangle that specifies the bounds of the cell entry.</param>
        /// <param name="source">The System.Windows.Forms.CurrencyManager used to manage the table.</param>
        /// <param name="rowNum">The row of data to paint.</param>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        /// <summary>
        /// Paints a System.Windows.Forms.DataGridTextBoxColumn with the specified System.Drawing.Graphics
        /// object, System.Drawing.Rectangle object, System.Windows.Forms.CurrencyManager and two Boolean values.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics drawing context.</param>
        /// <param name="bounds">The System.Drawing.Rectangle that specifies the bounds of the cell entry.</param>
        /// <param name="source">The System.Windows.Forms.CurrencyManager used to manage the table.</param>
        /// <param name="rowNum">The row of data to detemine which color to paint the background.</param>
        /// <param name="alignToRight">A System.Boolean value that indicates whether this column is right-aligned.</param>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum,
            bool alignToRight)
        {
            SolidBrush foreBrush;
            SolidBrush backBrush;
            DataGridCell cell = DataGridTableStyle.DataGrid.CurrentCell;
            // The current cell is drawn with system highlight colours, other cells black on white.
            if (cell.RowNumber == rowNum && (DataGridColumnStyle)(DataGridTableStyle.GridColumnStyles[cell.ColumnNumber]) == this)
            {
                foreBrush = new SolidBrush(Color.FromKnownColor(KnownColor.HighlightText));
                backBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Highlight));
            }
            else
            {
                foreBrush = new SolidBrush(Color.Black);
                backBrush = new SolidBrush(Color.White);
            }
            g.FillRectangle(backBrush, bounds);
            Point[] points = new Point[] {
                new Point(bounds.X + bounds.Width - leftPointIndentation, bounds.Y + bounds.Height - topPointIndentation),
                new Point(bounds.X + bounds.Width - midPointIndentation, bounds.Y + bounds.Height - bottomPointIndentation),
                new Point(bounds.X + bounds.Width - rightPointIndentation, bounds.Y + bounds.Height - topPointIndentation)
            };
            g.FillPolygon(foreBrush, points);
            var font = new Font("microsoft sans serif", 8);
            string columnValue = GetColumnValueAtRow(source, rowNum) as string;
            var textArea = new Rectangle(bounds.X + textIndentation, bounds.Y + textIndentation, bounds.Width - textWidthIndentation, bounds.Height - textHeightIndentation);
            // An empty filter is shown as the localized default text; a null value is passed to
            // DrawString as it is.
            if (columnValue == "")
            {
                g.DrawString(LocalizedStringsS.GetString("GisGridFilterColumnStyle.Default"), font, foreBrush, textArea);
            }
            else
            {
                g.DrawString(columnValue, font, foreBrush, textArea);
            }
            foreBrush.Dispose();
            backBrush.Dispose();
            font.Dispose();
        }
        #endregion DataGridColumnStyle overrides
    }
}
