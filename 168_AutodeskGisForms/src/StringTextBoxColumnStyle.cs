/*
 * Provides a DataGrid column that shows string values and edits them in a single hidden TextBox
 * placed over the edited cell. Edit fills the box from the cell and shows it. Commit and
 * EndEditing write the text back only when it differs from the cell, and non-string values count
 * as empty. The first Edit adds the box to the grid and subscribes to the table's ColumnChanged
 * event, so outside changes to the edited cell refresh the box. Dispose removes the box and the
 * subscription.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

namespace Autodesk.Gis.Forms
{
    public class StringTextBoxColumnStyle : DataGridColumnStyle
    {
        #region NoTabTextBox
        /// <summary>
        /// TextBox that swallows Tab so the grid does not act on it while editing.
        /// </summary>
        class NoTabTextBox : TextBox
        {
            protected override bool ProcessKeyMessage(ref Message m)
            {
                Keys key = (Keys)(int)m.WParam;

                // Suppress tabs, allow all other keys through to base method
                if (key == Keys.Tab)
                {
                    // Tab key-down and character messages both carry code 9 in WParam; returning
                    // true marks them as handled, so base processing is skipped.
                    return true;
                }

                return base.ProcessKeyMessage(ref m);
            }
        }
        #endregion

        /// <summary>
        /// Null until the first Edit, which makes the control add and event subscription happen
        /// only once.
        /// </summary>
        private DataTable parentTable = null;

        /// <summary>
        /// Row and currency manager from the most recent Edit, used later by EndEditing and
        /// OnCellContentsChanged.
        /// </summary>
        private int rowNum;
        private CurrencyManager source;

        private NoTabTextBox textBox;

        public StringTextBoxColumnStyle()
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
            // The count check skips writing when the bound list has no rows; an invisible box
            // means there is no edit to commit, and success is reported either way.
            if (this.textBox.Visible == true && source.Count > 0)
            {
                // Non-string cell values, such as DBNull, compare as empty: with the box empty
                // nothing is written, and with "x" the cell gets "x".
                if (((GetColumnValueAtRow(source, rowNum) as string) ?? string.Empty) != this.textBox.Text)
                {
                    SetColumnValueAtRow(source, rowNum, this.textBox.Text);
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

                // A cell that does not hold a string, such as a null value, opens the editor empty.
                this.textBox.Text = this.GetColumnValueAtRow(source, rowNum) as string;

                this.textBox.Bounds = bounds;

                this.textBox.Visible = true;
                this.textBox.Focus();

                // Selecting all lets the first keystroke replace the shown text.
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
                    // Abort resets the box from the cell's ToString and writes nothing; for a
                    // DBNull cell this yields an empty string.
                    textBox.Text = GetColumnValueAtRow(source, rowNum).ToString();
                }
                else if (((GetColumnValueAtRow(source, rowNum) as string) ?? string.Empty) != this.textBox.Text)
                {
                    SetColumnValueAtRow(source, rowNum, this.textBox.Text);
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
                // The cell is matched by position, using the grid's current column index into the
                // table's columns and its current row index into the table's rows; the count check
                // keeps the row index within range.
                if (e.Column == parentTable.Columns[this.DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber] &&
                    this.DataGridTableStyle.DataGrid.CurrentRowIndex < parentTable.Rows.Count &&
                    e.Row == parentTable.Rows[this.DataGridTableStyle.DataGrid.CurrentRowIndex])
                {
                    // Only refresh if changed
                    string cellContents = (GetColumnValueAtRow(source, rowNum) as string) ?? string.Empty;
                    // Text is replaced only on a real difference, so an unchanged value leaves the
                    // box as the user left it.
                    if (cellContents != textBox.Text)
                    {
                        textBox.Text = cellContents;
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
            // Render if the cell is selected for string textbox column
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

            // Non-string values, DBNull included, are painted as empty text.
            string cellContents = (GetColumnValueAtRow(source, rowNum) as string) ?? string.Empty;
            // Add some padding
            g.DrawString(cellContents, 
                this.DataGridTableStyle.DataGrid.Font, 
                foreBrush, 
                bounds.X + 1, 
                bounds.Y + 1);
        }

        #endregion
    }
}
