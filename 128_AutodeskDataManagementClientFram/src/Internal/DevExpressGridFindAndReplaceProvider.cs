/*
 * Implements find and replace over a GridView by keeping a cursor on the last match, a row handle
 * and a column, and walking cells from it row by row across the searched columns. Find, FindNext
 * and Replace each refresh the term, the case option and the look-in column before moving. Replace
 * changes only the cell under the cursor, while ReplaceAll visits every row once. A replacement is
 * committed only after the derived class's editability check and validation both pass. ClearFind,
 * run at the start and end of a session, resets the cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    /// <summary>
    /// Find and replace over the cells of a grid view, row by row and, within a row, column by
    /// column. A derived class validates, permits and saves each replacement.
    /// </summary>
    public abstract class DevExpressGridFindAndReplaceProvider : FindAndReplaceProvider
    {
        protected readonly GridView m_gridView;
        /// <summary>
        /// -1 means there is no current match, and m_matchColumn is then null.
        /// </summary>
        private int m_matchRow = -1;
        private GridColumn m_matchColumn;

        protected DevExpressGridFindAndReplaceProvider(GridView gridView)
        {
            m_gridView = gridView;
        }

        public abstract bool ValidateEdit(int rowHandle, GridColumn col, string value, out object valueToPutInCell, out string errorMessage);

        public abstract bool IsPropertyInstanceEditable(int rowHandle, GridColumn col);

        public abstract void CommitEdit(int rowHandle, GridColumn col, object valueToPutInCell);

        public override bool IsReplaceSupported
        {
            get { return true; }
        }

        /// <summary>The shown columns, in their order on screen.</summary>
        public override IEnumerable<ColumnAdapter> LookInOptions
        {
            // ToList takes a snapshot of the columns as they are shown now.
            get { return visibleColumns().Select(c => new ColumnAdapter(c)).ToList(); }
        }

        public override event EventHandler ReplaceAllStart;
        public override event EventHandler ReplaceAllEnd;

        public override void BeginFindAndReplace()
        {
            ClearFind();
        }

        public override void ClearFind()
        {
            m_searchTerm = null;
            m_matchRow = -1;
            m_matchColumn = null;
        }

        public override void EndFindAndReplace()
        {
            ClearFind();
        }

        /// <summary>Starts a search and moves to the first match from the focused row on.</summary>
        public override void Find(string searchTerm, IEnumerable<Currency.Option> selectedOptions, ColumnAdapter lookInOption)
        {
            setSearch(searchTerm, selectedOptions, lookInOption);
            m_matchRow = -1;
            m_matchColumn = null;
            // Starts at column 0 of the focused row; a negative focused handle starts at row 0.
            moveToNext(Math.Max(0, m_gridView.FocusedRowHandle), null);
        }

        /// <summary>Moves to the match after the current one, wrapping to the first row.</summary>
        public override void FindNext(string searchTerm, IEnumerable<Currency.Option> selectedOptions, ColumnAdapter lookInOption)
        {
            setSearch(searchTerm, selectedOptions, lookInOption);
            // Without a previous match this acts like Find; otherwise it resumes after the last
            // matched column.
            if (m_matchRow < 0)
                moveToNext(Math.Max(0, m_gridView.FocusedRowHandle), null);
            else
                moveToNext(m_matchRow, m_matchColumn);
        }

        /// <summary>Replaces the text in the current match (when the cell may be edited and the value is valid), then moves on.</summary>
        public override void Replace(string searchTerm, string replaceWith, IEnumerable<Currency.Option> selectedOptions, ColumnAdapter lookInOption)
        {
            setSearch(searchTerm, selectedOptions, lookInOption);
            // If the cursor's cell no longer matches, for example because the term changed,
            // Replace only moves to the next match and replaces nothing.
            if (m_matchRow < 0 || !isMatch(m_matchRow, m_matchColumn))
            {
                FindNext(searchTerm, selectedOptions, lookInOption);
                return;
            }
            replaceCell(m_matchRow, m_matchColumn, replaceWith);
            // Continues from the next column. A cell whose new text still contains the term, such
            // as "a" replaced by "aa", is reached again only after the search wraps.
            moveToNext(m_matchRow, m_matchColumn);
        }

        public override void ReplaceAll(string searchTerm, string replaceWith, IEnumerable<Currency.Option> selectedOptions, ColumnAdapter lookInOption)
        {
            setSearch(searchTerm, selectedOptions, lookInOption);
            ReplaceAllStart?.Invoke(this, EventArgs.Empty);
            try
            {
                // ReplaceAll leaves the cursor and focus where they are.
                for (int row = 0; row < m_gridView.RowCount; row++)
                {
                    foreach (GridColumn column in searchColumns())
                    {
                        if (isMatch(row, column))
                            replaceCell(row, column, replaceWith);
                    }
                }
            }
            finally
            {
                // The end event always pairs with the start event, even if a commit throws.
                ReplaceAllEnd?.Invoke(this, EventArgs.Empty);
            }
        }

        private void setSearch(string searchTerm, IEnumerable<Currency.Option> selectedOptions, ColumnAdapter lookInOption)
        {
            m_searchTerm = searchTerm;
            m_matchCase = isMatchCaseOptionSelected(selectedOptions);
            m_lookInOption = lookInOption;
        }

        private IEnumerable<GridColumn> visibleColumns()
        {
            return m_gridView.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex);
        }

        /// <summary>The column picked in the look-in option, or every shown column for "*" or none.</summary>
        private IEnumerable<GridColumn> searchColumns()
        {
            if (m_lookInOption == null || m_lookInOption.FieldName == FindInAllColumns)
                return visibleColumns();
            return visibleColumns().Where(c => c.FieldName == m_lookInOption.FieldName);
        }

        private bool isMatch(int row, GridColumn column)
        {
            // An empty term or a missing column never matches, so the searches stop without a
            // result.
            if (string.IsNullOrEmpty(m_searchTerm) || column == null)
                return false;
            object value = m_gridView.GetRowCellValue(row, column);
            // A null cell never matches; the text test uses the base class's search with the state
            // stored by setSearch.
            return value != null && GetSearhIndex(value.ToString()) >= 0;
        }

        private void moveToNext(int startRow, GridColumn after)
        {
            List<GridColumn> columns = searchColumns().ToList();
            int rows = m_gridView.RowCount;
            if (rows == 0 || columns.Count == 0)
                return;
            // With columns A, B, C and after = B, the scan starts at C; a column not in the list
            // gives IndexOf -1 and so starts at 0.
            int startColumn = after == null ? 0 : columns.IndexOf(after) + 1;
            // i runs up to rows inclusive, so the last pass comes back to startRow from column 0
            // and covers the cells before startColumn; with rows = 3 and startRow = 1, the rows
            // visited are 1, 2, 0, 1.
            for (int i = 0; i <= rows; i++)
            {
                int row = (startRow + i) % rows;
                for (int c = i == 0 ? startColumn : 0; c < columns.Count; c++)
                {
                    if (isMatch(row, columns[c]))
                    {
                        m_matchRow = row;
                        m_matchColumn = columns[c];
                        // Only the focused row moves, not the focused column.
                        m_gridView.FocusedRowHandle = row;
                        return;
                    }
                }
            }
            // When no cell matches, the cursor is cleared, so the next FindNext starts again from
            // the focused row.
            m_matchRow = -1;
            m_matchColumn = null;
        }

        private void replaceCell(int row, GridColumn column, string replaceWith)
        {
            if (!IsPropertyInstanceEditable(row, column))
                return;
            // Reached only after isMatch returned true, so the cell value is not null here.
            string text = m_gridView.GetRowCellValue(row, column).ToString();
            // With match case on, string.Replace compares ordinally; otherwise the base class's
            // ReplaceIgnoreCase is used, and a null replacement counts as empty.
            string newText = m_matchCase ? text.Replace(m_searchTerm, replaceWith ?? string.Empty) : ReplaceIgnoreCase(text, m_searchTerm, replaceWith ?? string.Empty);
            object valueToPutInCell;
            string errorMessage;
            if (ValidateEdit(row, column, newText, out valueToPutInCell, out errorMessage))
                CommitEdit(row, column, valueToPutInCell);
        }
    }
}
