/*
 * Edits and draws a numeric cell of a DataGrid column through one shared, normally hidden combo
 * box. A cell whose value equals the maximum scale constant is drawn as a localized infinity
 * label. On the first Edit, the combo is added to the grid and the table's ColumnChanged event is
 * hooked. Each later Edit moves the combo over the cell and loads the cell's value. Commit and
 * EndEditing write the combo value back only when it differs, while Abort just hides the combo.
 * OnCellContentsChanged keeps a visible combo in step when the edited cell changes underneath it.
 */
using System.Drawing;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Gis.Forms;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.ColumnStyles
{
    public class ScaleRangeColumnStyle : DataGridColumnStyle
    {
		/// <summary>
		/// Reports Tab key messages as already processed, so the combo's own key handling never
		/// acts on Tab; every other key goes through the base processing.
		/// </summary>
		private class NoTabComboBox : Gis.Forms.InfinityComboBox
		{
			protected override bool ProcessKeyMessage(ref System.Windows.Forms.Message m)
			{
				// For key messages, WParam carries the virtual key code, which is compared
				// directly against the Keys enumeration.
				System.Windows.Forms.Keys key = (Keys)(int)m.WParam;

					if (key == Keys.Tab)
						return true;

				return base.ProcessKeyMessage(ref m);
			}
		}

        /// <summary>
        /// Stays null until the first editable Edit, so it also marks whether the combo has been
        /// added and the ColumnChanged handler hooked.
        /// </summary>
        private DataTable parentTable;
        private NoTabComboBox comboBox;
        /// <summary>
        /// Edit records rowNum and source so that EndEditing and OnCellContentsChanged, which get
        /// no row arguments, read the same row later.
        /// </summary>
        private int rowNum;
        private CurrencyManager source;
		/// <summary>
		/// Marks an unbounded scale: the combo receives it as its Infinity value, and Paint draws
		/// the infinity text for a cell exactly equal to it.
		/// </summary>
		private const long MAX_MAP_SCALE = 1000000000000;

        public ScaleRangeColumnStyle()
        {
            this.comboBox = new NoTabComboBox();
            this.comboBox.Infinity = MAX_MAP_SCALE;
            comboBox.Visible = false;
        }

        /// <summary>
        /// Hides the combo without writing anything; the next Edit reloads the combo value from the
        /// cell, so the discarded value never leaks back.
        /// </summary>
        protected override void Abort(int rowNum)
        {
            comboBox.Visible = false;
        }

        /// <summary>
        /// Returns true in every case, so a commit is never refused; when the combo is hidden,
        /// nothing is written.
        /// </summary>
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            if (comboBox.Visible)
            {
                // Cells must hold boxed doubles, because the unboxing cast throws for any other
                // type. The write is skipped when the value is unchanged.
                if ((double)GetColumnValueAtRow(source, rowNum) != comboBox.Value)
                {
                    SetColumnValueAtRow(source, rowNum, comboBox.Value);
                }
                comboBox.Visible = false;
            }
            return true;
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // Editing is gated only on the grid's ReadOnly flag.
            if (!this.DataGridTableStyle.DataGrid.ReadOnly)
            {
                //First entry to edit mode
                if (parentTable == null)
                {
					//Add the combo
                    this.DataGridTableStyle.DataGrid.Controls.Add(comboBox);
                    // The grid's DataSource is expected to be a DataTable; the ColumnChanged
                    // subscription hangs off that table, and Dispose removes it.
                    parentTable = this.DataGridTableStyle.DataGrid.DataSource as DataTable;
					parentTable.ColumnChanged += new DataColumnChangeEventHandler(this.OnCellContentsChanged);
                }
                this.source = source;
                this.rowNum = rowNum;
                // The value is loaded before the combo is shown and focused, so it appears already
                // holding the cell's current value.
                this.comboBox.Value = (double)GetColumnValueAtRow(source, rowNum);
                this.comboBox.Bounds = bounds;
                this.comboBox.Visible = true;
                this.comboBox.Focus();
            }
        }

        /// <summary>
        /// Lets a caller close the editor from outside the grid's own commit path. Passing abort as
        /// true reloads the combo from the stored row instead of writing to it.
        /// </summary>
        public void EndEditing(bool abort)
        {
            if (comboBox.Visible)
            {
                if (abort)
                {
                    this.comboBox.Value = (double)GetColumnValueAtRow(source, rowNum);
                }
                else if ((double)GetColumnValueAtRow(source, rowNum) != comboBox.Value)
                {
                    SetColumnValueAtRow(source, rowNum, comboBox.Value);
                }
                comboBox.Visible = false;
            }
         }

        private void OnCellContentsChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Reacts only while editing, and only when the changed row and column are the grid's
            // current cell. The row-count check keeps the Rows indexer from throwing when
            // CurrentRowIndex is past the last table row.
            if (comboBox.Visible && e.Column == parentTable.Columns[
                this.DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber] &&
                this.DataGridTableStyle.DataGrid.CurrentRowIndex < parentTable.Rows.Count &&
                e.Row == parentTable.Rows[this.DataGridTableStyle.DataGrid.CurrentRowIndex])
            {
                // Re-reads the value through the stored source and row, and assigns it to the
                // combo only when it differs.
                double val = (double)GetColumnValueAtRow(source, this.rowNum);
                if (val != comboBox.Value)
                    comboBox.Value = val;
            }
            return;
        }

        /// <summary>
        /// Minimum height, preferred height and preferred size are fixed values that do not depend
        /// on the cell value.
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

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source,
            int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        /// <summary>
        /// The current cell gets a Highlight background with HighlightText text, and other cells
        /// get white with black text. Despite their names, strokeColor fills the background and
        /// fillColor colors the text.
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source,
            int rowNum, bool alignToRight)
        {
            DataGridCell cell = this.DataGridTableStyle.DataGrid.CurrentCell;
            bool isCurrentCell = cell.RowNumber == rowNum &&
                this.DataGridTableStyle.GridColumnStyles[cell.ColumnNumber] == this;

            Color strokeColor = isCurrentCell ? System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Highlight) : System.Drawing.Color.White;
            Color fillColor = isCurrentCell ? System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.HighlightText) : System.Drawing.Color.Black;
            SolidBrush lineBrush = new SolidBrush(fillColor);
            SolidBrush fillBrush = new SolidBrush(strokeColor);
            g.FillRectangle(fillBrush, bounds);
            double val = (double)GetColumnValueAtRow(source, rowNum);
            // The test is exact equality: a value of 1000000000000 shows the infinity text, while
            // 999999999999 is drawn as digits.
            if (val == MAX_MAP_SCALE)
            {
                g.DrawString(LocalizedStrings.GetString("InfinityText"),
                    this.DataGridTableStyle.DataGrid.Font, lineBrush, bounds.X+1, bounds.Y + 1);
            }
            else
            {
                // Finite values are formatted with the current culture's number format.
                g.DrawString(val.ToString(NumberFormatInfo.CurrentInfo),
                    this.DataGridTableStyle.DataGrid.Font, lineBrush, bounds.X+1, bounds.Y + 1);
            }
            // Both brushes are created anew on each paint, so they are disposed here.
            fillBrush.Dispose();
            lineBrush.Dispose();

        }

        /// <summary>
        /// Unhooks the table event first, then removes and disposes the shared combo.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.parentTable != null)
                {
                    this.parentTable.ColumnChanged -= new DataColumnChangeEventHandler(this.OnCellContentsChanged);
                }
                this.DataGridTableStyle.DataGrid.Controls.Remove(comboBox);
                comboBox.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
