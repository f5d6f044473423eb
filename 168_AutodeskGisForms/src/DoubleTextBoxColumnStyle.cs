/*
 * Provides a DataGrid column that shows double values and edits them in a single hidden TextBox
 * that is placed over the cell being edited. Edit formats the cell value with the current culture
 * and shows the box. Commit and EndEditing parse the text back with the same culture and write it
 * only when parsing succeeds and the value differs. The first Edit adds the box to the grid and
 * subscribes to the table's ColumnChanged event, so outside changes to the edited cell refresh the
 * box. Dispose undoes both.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

namespace Autodesk.Gis.Forms
{
    public class DoubleTextBoxColumnStyle : DataGridColumnStyle
    {
        #region NoTabTextBox
        /// <summary>
        /// TextBox that swallows Tab so the key never reaches the grid's own handling while
        /// editing.
        /// </summary>
        class NoTabTextBox : TextBox
        {
            protected override bool ProcessKeyMessage(ref Message m)
            {
                // Key-down and character messages for Tab both carry code 9 in WParam, so both are
                // caught here.
                Keys key = (Keys)(int)m.WParam;

                // Suppress tabs, allow all other keys through to base method
                if (key == Keys.Tab)
                {
                    // Returning true marks the message as handled, so base processing is skipped.
                    return true;
                }

                return base.ProcessKeyMessage(ref m);
            }
        }
        #endregion

        /// <summary>
        /// Stays null until the first Edit, which makes the control add and event subscription
        /// happen only once.
        /// </summary>
        private DataTable parentTable = null;

        /// <summary>
        /// Row and currency manager from the most recent Edit, used by EndEditing and
        /// OnCellContentsChanged, which get no row of their own.
        /// </summary>
        private int rowNum;
        private CurrencyManager source;

        private NoTabTextBox textBox;

        public DoubleTextBoxColumnStyle()
            : base()
        {
            textBox = new NoTabTextBox();
            textBox.Visible = false;
        }

        #region Edit Support Functions

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (parentTable != null)
                {
                    parentTable.ColumnChanged -= 
                        new DataColumnChangeEventHandler(OnCellContentsChanged);
                }

                DataGridTableStyle.DataGrid.Controls.Remove(textBox);
                textBox.Dispose();
            }

            base.Dispose(disposing);
        }

        // We don't support aborting edits
        protected override void Abort(int rowNum)
        {
        }

        // Called when we should commit our changes back to the model
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            // A visible box means an edit is in progress; otherwise there is nothing to write and
            // the commit still reports success.
            if (this.textBox.Visible == true)
            {
                double actual;
                bool roText = double.TryParse(
                    this.textBox.Text,
                    NumberStyles.Float,
                    NumberFormatInfo.CurrentInfo,
                    out actual);

                // Text that does not parse leaves the cell unchanged: for "abc", TryParse fails
                // and sets actual to 0, so a cell holding 2.5 differs but is not written, and the
                // box is still hidden.
                if ((double)GetColumnValueAtRow(source, rowNum) != actual)
                {
                    if (roText == true)
                    {
                        SetColumnValueAtRow(source, rowNum, actual);
                    }
                }

                this.textBox.Visible = false;
            }
            return true;
        }

        // Request a text editing box with initial text
        protected override void Edit(
                CurrencyManager source, int rowNum, 
                Rectangle bounds, 
                bool readOnly, 
                string instantText, bool cellIsVisible)
        {
            // Editing is refused for a read-only grid or when the readOnly argument is set.
            if (this.DataGridTableStyle.DataGrid.ReadOnly != true && !readOnly)
            {
                // Add the control to the DataGrid while editing
                if (parentTable == null)
                {
                    DataGridTableStyle.DataGrid.Controls.Add(textBox);
                    DataView view = source.List as DataView;
                    // The table comes from the DataView behind the currency manager when there is
                    // one, otherwise from the grid's DataSource.
                    parentTable = view != null ? view.Table : DataGridTableStyle.DataGrid.DataSource as DataTable;
                    parentTable.ColumnChanged +=
                        new DataColumnChangeEventHandler(OnCellContentsChanged);
                }

                this.source = source;
                this.rowNum = rowNum;

                // Formatting with the current culture matches the parse in Commit, so in a culture
                // with a comma separator 2.5 shows as "2,5" and reads back as 2.5.
                this.textBox.Text = ((double)GetColumnValueAtRow(source, rowNum)).ToString(
                    NumberFormatInfo.CurrentInfo);

                this.textBox.Bounds = bounds;

                this.textBox.Visible = true;
                this.textBox.Focus();

                // Selecting all lets the first keystroke replace the shown value.
                this.textBox.SelectAll();
            }
        }

        // Ends the edit
        public void EndEditing(bool abort)
        {
            if (this.textBox.Visible == true)
            {
                if (abort == true)
                {
                    // Abort restores the box text from the cell and writes nothing.
                    textBox.Text = GetColumnValueAtRow(source, rowNum).ToString();
                }
                else
                {
                    double actual;
                    bool roText = double.TryParse(
                        this.textBox.Text,
                        NumberStyles.Float,
                        NumberFormatInfo.CurrentInfo,
                        out actual);

                    // Same rule as Commit: only text that parses and differs from the cell is
                    // written.
                    if (roText == true && (double)GetColumnValueAtRow(source, rowNum) != actual)
                    {
                        SetColumnValueAtRow(source, rowNum, actual);
                    }
                }

                this.textBox.Visible = false;
            }
        }

        /// <summary>
        /// Keeps an open editor in step when the underlying table changes the cell being edited.
        /// </summary>
        private void OnCellContentsChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (textBox.Visible)
            {
                // The changed cell is matched by position, using the grid's current column index
                // into the table's columns and its current row index into the table's rows; the
                // count check keeps the row index within range.
                if (e.Column == parentTable.Columns[this.DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber] &&
                    this.DataGridTableStyle.DataGrid.CurrentRowIndex < parentTable.Rows.Count &&
                    e.Row == parentTable.Rows[this.DataGridTableStyle.DataGrid.CurrentRowIndex])
                {
                    // Only refresh if changed
                    double cellContents = (double)GetColumnValueAtRow(source, rowNum);
                    // Formatted strings are compared so that the text is rewritten only when it
                    // actually differs.
                    if (cellContents.ToString(
                        NumberFormatInfo.CurrentInfo) != textBox.Text)
                    {
                        textBox.Text = cellContents.ToString(
                        NumberFormatInfo.CurrentInfo);
                    }
                }
            }
        }

        #endregion

        #region Appearance and Sizing Functions

        /// <summary>
        /// Fixed sizes: every row is 20 pixels high and the preferred cell is 104 by 20.
        /// </summary>
        protected override int GetMinimumHeight()
        {
            return 20;
        }

        protected override int GetPreferredHeight(Graphics g, object o)
        {
            return 20;
        }

        protected override Size GetPreferredSize(Graphics g, object o)
        {
            return new Size(104, 20);
        }

        protected override void Paint(
            Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            // Call the overloaded version
            Paint(g, bounds, source, rowNum, false);
        }

        // Any formatting of the text field goes on here
        protected override void Paint(
                            Graphics g, Rectangle bounds, 
                            CurrencyManager source, int rowNum, 
                            bool alignToRight)
        {
            // Render if the cell is selected for double textbox column
            DataGridCell currentCell = this.DataGridTableStyle.DataGrid.CurrentCell;
            // A cell is drawn as selected when it is on the current row and the grid's current
            // column uses this style instance.
            bool selected = currentCell.RowNumber == rowNum && 
                           this.DataGridTableStyle.GridColumnStyles[currentCell.ColumnNumber] == this;

            // Selected cell has different background
            Color backColor = selected ? Color.FromKnownColor(KnownColor.Highlight) : Color.White;
            Color foreColor = selected ? Color.FromKnownColor(KnownColor.HighlightText) : Color.Black;

            SolidBrush foreBrush = new SolidBrush(foreColor);
            SolidBrush backBrush = new SolidBrush(backColor);

            g.FillRectangle(backBrush, bounds);

            // The value is cast directly to double and drawn with the current culture, in the same
            // format the editor uses.
            double cellContents = (double)GetColumnValueAtRow(source, rowNum);
            // Add some padding
            g.DrawString(cellContents.ToString(
                NumberFormatInfo.CurrentInfo),
                this.DataGridTableStyle.DataGrid.Font,
                foreBrush,
                bounds.X + 1,
                bounds.Y + 1);
        }

        #endregion
    }
}
