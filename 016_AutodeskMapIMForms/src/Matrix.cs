/*
 * Keeps a 1-based grid of text cells whose size is set by RowCount and ColCount, creating each
 * MatrixCell lazily in Cell and caching it under a key packed from its row and column. Shrinking
 * the grid runs DropCellsOutside, which forgets cells now outside it and takes their desktop text
 * box and label off their parents. On the desktop a Ui.Desktop.Matrix draws the grid and fills a
 * text-box-to-cell table, which PerformCellKeyPress reads to turn Enter into a move to the cell
 * below. Elsewhere mGui stays null, so redraws and the border and menu settings do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical grid of text cells (the COGO construction forms' matrix). Rows and columns are
    /// 1-based; a cell is made the first time it is asked for. On the desktop the grid is drawn by
    /// <see cref="Ui.Desktop.Matrix"/>.
    /// </summary>
    [ToolboxItem(true)]
    public class Matrix : Control
    {
        private readonly IMatrix mGui;
        /// <summary>
        /// Cells made so far, keyed by row in the high 32 bits and column in the low 32; a cell
        /// never asked for has no entry.
        /// </summary>
        private readonly Dictionary<long, MatrixCell> mCells = new Dictionary<long, MatrixCell>();
        /// <summary>
        /// Only columns given a width by set_ColWidth; the indexer falls back to 100 for the rest.
        /// </summary>
        private readonly Dictionary<int, int> mColWidths = new Dictionary<int, int>();
        /// <summary>
        /// The desktop half's table of placed text boxes and their cells.
        /// </summary>
        private readonly Hashtable mTextBoxes = new Hashtable();
        /// <summary>
        /// Grid size; both setters keep these at zero or more.
        /// </summary>
        private int mRowCount;
        private int mColCount;
        private int mRowHeight = 20;
        /// <summary>
        /// Set through SetSelectedItem and cleared when DropCellsOutside forgets that cell.
        /// </summary>
        private MatrixCell mSelectedCell;

        public Matrix()
        {
            // Without a desktop host no view is made and mGui stays null, which the members using
            // it check for.
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.Matrix(this);
                Gui = (IControl)mGui;
            }
        }

        [Browsable(false)]
        public new Ui.Desktop.Matrix Desktop => (Ui.Desktop.Matrix)base.Desktop;

        /// <summary>
        /// Moves to the cell below when Enter is pressed in a cell.
        /// </summary>
        [DefaultValue(true)]
        public bool EnterNavigation { get; set; } = true;

        public int RowCount
        {
            get { return mRowCount; }
            set
            {
                // A negative count becomes 0, leaving an empty grid where Cell returns null for
                // every position.
                mRowCount = System.Math.Max(0, value);
                // Forgets cells beyond the new size before the grid is redrawn.
                DropCellsOutside();
                ReDraw();
            }
        }

        public int ColCount
        {
            get { return mColCount; }
            set
            {
                mColCount = System.Math.Max(0, value);
                DropCellsOutside();
                ReDraw();
            }
        }

        public int RowHeight
        {
            get { return mRowHeight; }
            set { mRowHeight = value; }
        }

        /// <summary>
        /// The width of a column, 100 until set.
        /// </summary>
        public int this[int col]
        {
            get { return mColWidths.TryGetValue(col, out int width) ? width : 100; }
        }

        public int get_ColWidth(int col) => this[col];

        public void set_ColWidth(int col, int width)
        {
            // Any column number is stored, even one outside the grid, and the grid is redrawn at
            // once.
            mColWidths[col] = width;
            ReDraw();
        }

        public BorderStyle BorderStyle
        {
            get { return mGui?.BorderStyle ?? BorderStyle.None; }
            set { if (mGui != null) mGui.BorderStyle = value; }
        }

        public Menu ContextMenu
        {
            get { return mGui?.ContextMenu; }
            set { if (mGui != null) mGui.ContextMenu = value; }
        }

        public bool AutoScroll
        {
            get { return Desktop?.AutoScroll ?? false; }
            set { if (Desktop != null) Desktop.AutoScroll = value; }
        }

        [Browsable(false)]
        public MatrixCell SelectedCell => mSelectedCell;

        /// <summary>
        /// The cell at a 1-based row and column; null outside the grid.
        /// </summary>
        public MatrixCell Cell(int row, int col)
        {
            // Out-of-range positions, including row or column 0, give null instead of a new cell;
            // the navigation methods rely on this at the grid's edges.
            if (row < 1 || col < 1 || row > mRowCount || col > mColCount)
            {
                return null;
            }
            // Example: row 2, column 3 gives (2 << 32) | 3 = 8589934595. The uint cast widens the
            // column without sign extension, so it stays in the low half.
            long key = ((long)row << 32) | (uint)col;
            // The first request makes the cell and stores it, so later calls return the same
            // object with its text and settings.
            if (!mCells.TryGetValue(key, out MatrixCell cell))
            {
                cell = new MatrixCell(this, row, col);
                mCells.Add(key, cell);
            }
            return cell;
        }

        public void ReDraw()
        {
            mGui?.ReDraw();
        }

        public void ReLayoutUnderHiPPI()
        {
            (mGui as ILayout)?.ReLayoutUnderHiPPI();
        }

        internal Hashtable ListTextBoxMatrixColumn() => mTextBoxes;

        internal void SetSelectedItem(MatrixCell cell)
        {
            mSelectedCell = cell;
        }

        /// <summary>
        /// On row 1 (Up) or the last row (Down) Cell returns null and the focus stays where it is.
        /// </summary>
        internal void PerformCellNavigateUp(MatrixCell cell) => Cell(cell.Row - 1, cell.Col)?.Desktop?.Focus();

        internal void PerformCellNavigateDown(MatrixCell cell) => Cell(cell.Row + 1, cell.Col)?.Desktop?.Focus();

        internal void PerformCellKeyPress(object sender, KeyPressEventArgs e)
        {
            // Acts only when Enter navigation is on, the key is Return, and the sender is a text
            // box the table maps to a cell.
            if (EnterNavigation && e.KeyChar == (char)Keys.Return && sender is System.Windows.Forms.TextBox textBox
                && mTextBoxes[textBox] is MatrixCell cell)
            {
                // Marks the key handled so the text box does not process the Return itself.
                e.Handled = true;
                PerformCellNavigateDown(cell);
            }
        }

        /// <summary>
        /// Cells outside the grid after it shrank are taken off the desktop grid and forgotten.
        /// </summary>
        private void DropCellsOutside()
        {
            // Keys are collected first and removed after the loop, so the dictionary is not
            // changed while it is enumerated.
            List<long> gone = new List<long>();
            foreach (KeyValuePair<long, MatrixCell> pair in mCells)
            {
                MatrixCell cell = pair.Value;
                // A cell stays only if both its row and its column still fit; one index past the
                // new size is enough to drop it.
                if (cell.Row <= mRowCount && cell.Col <= mColCount)
                {
                    continue;
                }
                gone.Add(pair.Key);
                if (cell.Desktop != null)
                {
                    // Takes the text box out of the lookup table and both controls off their
                    // parents, so no control for a forgotten cell stays on the grid.
                    mTextBoxes.Remove(cell.Desktop.TextBox);
                    cell.Desktop.TextBox.Parent?.Controls.Remove(cell.Desktop.TextBox);
                    cell.Desktop.Label.Parent?.Controls.Remove(cell.Desktop.Label);
                }
                if (mSelectedCell == cell)
                {
                    mSelectedCell = null;
                }
            }
            foreach (long key in gone)
            {
                mCells.Remove(key);
            }
        }
    }
}
