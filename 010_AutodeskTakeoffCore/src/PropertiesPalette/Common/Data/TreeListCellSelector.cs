/*
 * Maintains a selection of property cells in a PropertiesTreeList, driven by the mouse and
 * keyboard handlers that the constructor attaches to the control. The selection is an ordered list
 * of TreeListCell objects whose first entry acts as the anchor. Shift-click, drag and shift-arrow
 * extend or trim the range relative to that anchor, and AddMissedCell fills the anchor's column
 * between the anchor row and a target row. Before a cell is stored, its Node and Column are filled
 * in from the hit test or the focus, because redraw and range code locate cells through those
 * values. A remembered last drag row lets repeated mouse moves over the same row skip rebuilding
 * the range.
 */
namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Data
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList.ViewInfo;
    using Autodesk.Takeoff.Core.PropertiesPalette.Common.Control;

    /// <summary>
    /// A selector for selecting cells in TreeList control
    /// </summary>
    internal class TreeListCellSelector : ICellSelector
    {
        #region Fields

        /// <summary>
        /// The records which have been selected
        /// </summary>
        private List<TreeListCell> mSelectedCells;

        /// <summary>
        /// The TreeList control
        /// </summary>
        private PropertiesTreeList mTreeList;

        /// <summary>
        /// Using to record the last selected cell node
        /// </summary>
        private TreeListNode mLastSelectedNode;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor. Constructs a tree list cell selector.
        /// </summary>
        /// <param name="treeList">The tree list control that will handle selection</param>
        public TreeListCellSelector(PropertiesTreeList treeList)
        {
            // The list exists even when no control is given, so SelectedCells is never null;
            // handlers are attached only for a non-null control.
            this.mSelectedCells = new List<TreeListCell>();
            this.mTreeList = treeList;

            if (null != treeList)
            {
                treeList.MouseDown += new MouseEventHandler(this.TreeList_MouseDown);
                treeList.MouseMove += new MouseEventHandler(this.TreeList_MouseMove);
                treeList.KeyDown += new KeyEventHandler(this.TreeList_KeyDown);
                treeList.MouseDoubleClick += new MouseEventHandler(this.treeList_MouseDoubleClick);
            }
        }

        #endregion

        #region ICellSelector members

        /// <summary>
        /// Gets the TreeList control that the selector works for.
        /// </summary>
        public TreeList TreeListControl
        {
            get { return this.mTreeList; }
        }

        /// <summary>
        /// Gets the collection of cells that currently selected.
        /// </summary>
        public IList<TreeListCell> SelectedCells
        {
            // Returns the selector's own list, not a copy, so callers that add or remove through
            // it change the live selection.
            get { return this.mSelectedCells; }
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void ClearCellSelectSet()
        {
            // An empty selection makes this a no-op, so in that case the control's Selection, the
            // refresh and the remembered drag row are all left untouched.
            if (this.SelectedCells.Count > 0)
            {
                foreach (TreeListCell cell in this.SelectedCells)
                {
                    // Invalidating has to come before Clear, because afterwards the list no longer
                    // names the cells whose highlight must be redrawn.
                    this.TreeListControl.InvalidateCell(cell.Node, cell.Column);
                }

                this.SelectedCells.Clear();
                this.TreeListControl.Selection.Clear();
                this.TreeListControl.Refresh();
                // Forgetting the drag row lets the next drag rebuild a range even over the row it
                // last used.
                this.MouseMove_LastSelectedNode = null;
            }
        }

        /// <summary>
        /// Remove cells in the cell list from selector.
        /// </summary>
        /// <param name="cellList">The cell list that need to remove.</param>
        public void RemoveCells(IList<TreeListCell> cellList)
        {
            // Does nothing when the selection is empty. A listed cell that is not selected is not
            // found by Remove, but its node is still passed to Selection.Remove.
            if (this.SelectedCells.Count > 0)
            {
                foreach (TreeListCell cell in cellList)
                {
                    this.SelectedCells.Remove(cell);
                    this.TreeListControl.Selection.Remove(cell.Node);
                    // Clearing the drag row when it loses a cell stops the repeat guard in
                    // TreeList_MouseMove from skipping the next move over that row.
                    if (this.MouseMove_LastSelectedNode == cell.Node)
                    {
                        this.MouseMove_LastSelectedNode = null;
                    }
                }

                this.TreeListControl.Refresh();
            }
         }

        /// <summary>
        /// Gets a value indicating whether currently selected cells contain overridable cell.
        /// </summary>
        /// <returns>false if no cell has been selected.</returns>
        public bool IsOverridableCellSelected()
        {
            // Returns true at the first selected cell whose PropertyData reports IsOverridden.
            // Null cells and cells without PropertyData are skipped, so a selection made only of
            // those yields false.
            if (SelectedCells.Count > 0)
            {
                foreach (TreeListCell value in SelectedCells)
                {
                    if (value != null)
                    {
                        Property property = value.PropertyData;
                        if (property != null)
                        {
                            if (property.IsOverridden)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        #endregion

        #region UI Event Handlers

        /// <summary>
        /// Mouse down event handler.
        /// </summary>
        /// <param name="sender">The sender that raised the event.</param>
        /// <param name="e">Mouse event arguments</param>
        private void TreeList_MouseDown(object sender, MouseEventArgs e)
        {
            // Don't handle right-click.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // A right-click leaves the selection untouched.
                return;
            }

            // Only hits on a cell or on empty space are handled; clicks on headers or any other
            // part make no change.
            TreeListHitInfo hitInfo = this.TreeListControl.CalcHitInfo(e.Location);
            if (hitInfo.HitInfoType == HitInfoType.Cell)
            {
                // A node value that is not a TreeListCell cannot be selected, so the click closes
                // any editor and clears the whole selection.
                TreeListCell cell = hitInfo.Node.GetValue(hitInfo.Column) as TreeListCell;
                if (null == cell)
                {
                    this.TreeListControl.CloseEditor();
                    this.ClearCellSelectSet();
                    return;
                }

                // The hit position is written onto the cell object so that redraws, the column
                // comparison below and AddMissedCell can locate it.
                cell.Column = hitInfo.Column;
                cell.Node = hitInfo.Node;

                // Manage selection in response to keyboard modifier keys
                if (Control.ModifierKeys != Keys.Control && Control.ModifierKeys != Keys.Shift)
                {
                    // A plain click reaches this branch, and so does Ctrl+Shift, since
                    // ModifierKeys then equals neither key alone. The selection is emptied and
                    // execution falls through to add the clicked cell as the only one.
                    this.TreeListControl.CloseEditor();
                    ClearCellSelectSet();
                }
                else if (Control.ModifierKeys == Keys.Shift)
                { // extend a selection
                    // Shift with an existing selection rebuilds the range from the anchor: the
                    // list is cleared, the anchor re-added as its first entry, and AddMissedCell
                    // fills the anchor's column up to the clicked row. Shift with nothing selected
                    // falls through and selects the clicked cell as a plain click would.
                    if (this.SelectedCells.Count > 0)
                    { // handle the shift-select from one column to another
                        // move the first part of the selection
                        TreeListCell firstSelectedCell = this.SelectedCells[0];

                        ClearCellSelectSet();

                        this.SelectedCells.Add(firstSelectedCell);

                        this.AddMissedCell(firstSelectedCell, cell.Node);

                        this.TreeListControl.Refresh();
                        return;
                    }
                }
                else if (Control.ModifierKeys == Keys.Control && this.SelectedCells.Contains(cell))
                {
                    // Ctrl-click on a selected cell toggles it off. If that cell was the anchor,
                    // the next entry becomes the anchor for later range operations.
                    this.SelectedCells.Remove(cell);

                    this.TreeListControl.Refresh();

                    return;
                }

                if (!this.SelectedCells.Contains(cell))
                {
                    // While a selection exists, a cell outside the anchor's column is ignored, so
                    // Ctrl-click cannot mix columns.
                    if (this.SelectedCells.Count > 0 && this.SelectedCells[0].Column != cell.Column)
                    { // "column select" mode and this cell isn't in the selected column
                        return;
                    }

                    // The added cell also becomes the control's focused column and node.
                    this.mSelectedCells.Add(cell);
                    this.TreeListControl.FocusedColumn = cell.Column;
                    this.TreeListControl.FocusedNode = cell.Node;

                    this.TreeListControl.Refresh();
                    return;
                }
            }
            else if (hitInfo.HitInfoType == HitInfoType.Empty)
            {
                // A click on empty space ends editing, drops the selection and moves keyboard
                // focus to the control's parent.
                this.TreeListControl.CloseEditor();
                this.ClearCellSelectSet();
                this.TreeListControl.Parent.Focus();
            }
        }

        /// <summary>
        /// Handles the event of doubling click the mouse.
        /// </summary>
        /// <param name="sender">TreeList control</param>
        /// <param name="e">Parameters for the event of mouse double click</param>
        private void treeList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Show editor of the selected cell
            if (this.SelectedCells.Count == 1)
            {
                // With no cells or with several cells selected, a double-click does nothing.
                this.TreeListControl.ShowEditor();
            }
        }

        /// <summary>
        /// Raise the cell value changed event.
        /// </summary>
        private void RaiseCellValueChangedEvent()
        {
            // Trigger the value changed event to refresh the grid if the value is updated
            PropertiesTreeList treeList = this.TreeListControl as PropertiesTreeList;
            if (null != treeList)
            {
                treeList.RaiseCellValueChangedEvent();
            }
        }

        /// <summary>
        /// Mouse move event handler.
        /// </summary>
        /// <param name="sender">The sender that raised the event.</param>
        /// <param name="e">Mouse event arguments</param>
        private void TreeList_MouseMove(object sender, MouseEventArgs e)
        {
            // Behave like Excel, drag with left mouse button, extend the selection cell
            if (e.Button == MouseButtons.Left &&
                Control.ModifierKeys != Keys.Shift && Control.ModifierKeys != Keys.Control)
            {
                // A drag needs an anchor, so with nothing selected the move is ignored. A held
                // Ctrl or Shift also skips this whole block.
                if (this.SelectedCells.Count <= 0)
                {
                    return;
                }

                TreeListCell firstSelectedCell = this.mSelectedCells[0];

                Point ptFind = e.Location;
                // When the pointer lies outside the anchor column's bounds, only its X is moved to
                // that column's middle and its Y is kept. The hit test then reports the
                // anchor-column cell of the row under the pointer.
                ColumnInfo firstColInfo = this.TreeListControl.ViewInfo.ColumnsInfo[firstSelectedCell.Column];
                if (!firstColInfo.Bounds.Contains(ptFind))
                {
                    // Find same column
                    ptFind.X = firstColInfo.Bounds.Location.X + (firstColInfo.Bounds.Width / 2);
                }
                
                // Calc on MouseMove, but only interact if we get a Node or Column header back
                TreeListCell cell = null;
                TreeListNode cellNode = null;
                TreeListHitInfo hitInfo = this.TreeListControl.CalcHitInfo(ptFind);
                if (hitInfo.HitInfoType == HitInfoType.Cell)
                {
                    cell = hitInfo.Node.GetValue(hitInfo.Column) as TreeListCell;
                    if (null != cell)
                    {
                        cell.Column = hitInfo.Column;
                        cell.Node = hitInfo.Node;
                        cellNode = cell.Node;
                    }
                }
                else if (hitInfo.HitInfoType == HitInfoType.Empty)
                { // lock to bottom-most visible row
                    // cellNode then equals the remembered drag row, which the guard below treats
                    // as a repeat, so a move into empty space keeps the current range.
                    if (null != this.MouseMove_LastSelectedNode)
                    {
                        cellNode = this.MouseMove_LastSelectedNode;
                    }
                }
                else if (hitInfo.HitInfoType == HitInfoType.Column)
                {
                    // lock to top-most visible row
                    if (this.TreeListControl.TopVisibleNodeIndex > 0)
                    {
                        // Hovering a column header scrolls up one row per move until the first row
                        // is at the top. cellNode stays null, so the range does not change on that
                        // move.
                        this.TreeListControl.TopVisibleNodeIndex--;
                    }
                }
                else
                {
                    // Any other hit kind ends the move with no change.
                    return;
                }

                // Example: with the anchor at visible row 2, dragging to row 5 selects rows 2 to
                // 5. Dragging back to row 3 trims the list to the anchor and refills it, leaving
                // rows 2 and 3, so the range can shrink as well as grow.
                if (null != cellNode && cellNode != this.MouseMove_LastSelectedNode)
                {
                    // We need to protect against being called repetitively for the same row (Appears
                    // to occur any time a different column header is hit during "select all" )

                    // Remove already selected cells
                    MouseMove_LastSelectedNode = cellNode;
                    // remove all cells but the first one
                    for (int i = SelectedCells.Count - 1; i > 0; i--)
                    {
                        SelectedCells.RemoveAt(i);
                    }

                    // move the selection to the current selected cell
                    AddMissedCell(firstSelectedCell, cellNode);
                    // hitInfo.Node is the hit cell's row here, since only a cell hit that yields a
                    // TreeListCell gets past the guard above.
                    if (TreeListControl.FocusedNode != hitInfo.Node)
                    {
                        TreeListControl.FocusedNode = hitInfo.Node;
                    }

                    TreeListControl.Refresh();
                }
            }
        }

        /// <summary>
        /// Key down event handler.
        /// </summary>
        /// <param name="sender">The sender that raised event.</param>
        /// <param name="e">Key event arguments</param>
        private void TreeList_KeyDown(object sender, KeyEventArgs e)
        {
            // Left and Right replace the selection with the focused row's cell in the neighbouring
            // column; at the first or last column nothing changes. This handler itself neither
            // changes FocusedColumn nor marks the key as handled.
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                if (TreeListControl.FocusedColumn != null)
                {
                    // IndexOf returns -1 for a column not in the collection, which skips the move.
                    int index = TreeListControl.Columns.IndexOf(TreeListControl.FocusedColumn);
                    if (index >= 0)
                    {
                        if (e.KeyCode == Keys.Left)
                        {
                            index--;
                            if (index < 0)
                            {
                                return;
                            }
                        }
                        else
                        {
                            ++index;
                            if (index >= TreeListControl.Columns.Count)
                            {
                                return;
                            }
                        }

                        TreeListColumn column = TreeListControl.Columns[index];
                        if (column != null && TreeListControl.FocusedNode != null)
                        {
                            TreeListCell cell = TreeListControl.FocusedNode.GetValue(column) as TreeListCell;
                            if (null != cell)
                            {
                                // Unlike the mouse paths, the keyboard paths fill Node and Column
                                // only when they are still null, so values set earlier are kept.
                                if (null == cell.Column)
                                {
                                    cell.Column = column;
                                }
                                if (null == cell.Node)
                                {
                                    cell.Node = TreeListControl.FocusedNode;
                                }

                                ClearCellSelectSet();
                                SelectedCells.Add(cell);

                                return;
                            }
                        }
                    }
                }
            }
            else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                // Up and Down take the next or previous visible node in the focused column.
                // Without Shift the selection becomes that single cell. With Shift, a cell already
                // in the list means the range is moving back toward the anchor, so every entry
                // after it is dropped; otherwise the cell is appended. Example: with rows 2, 3 and
                // 4 selected and row 4 focused, Shift+Up finds row 3 at position 1 and removes row
                // 4.
                if (TreeListControl.FocusedNode != null && TreeListControl.FocusedColumn != null)
                {
                    TreeListColumn column = TreeListControl.FocusedColumn;
                    TreeListNode node = TreeListControl.FocusedNode;
                    TreeListNode newNode = node.NextVisibleNode;
                    if (e.KeyCode == Keys.Up)
                    {
                        newNode = node.PrevVisibleNode;
                    }
                    // At either end of the visible rows newNode is null, and the selection stays
                    // as it is.
                    if (newNode != node && newNode != null)
                    {
                        TreeListCell cell = newNode.GetValue(column) as TreeListCell;
                        if (null != cell)
                        {
                            if (null == cell.Column)
                            {
                                cell.Column = column;
                            }
                            if (null == cell.Node)
                            {
                                cell.Node = newNode;
                            }

                            if (e.Shift)
                            {
                                int index = SelectedCells.IndexOf(cell);
                                if (index >= 0)
                                {
                                    for (int i = SelectedCells.Count - 1; i > index; i--)
                                    {
                                        SelectedCells.RemoveAt(i);
                                    }
                                    return;
                                }
                                else
                                {
                                    SelectedCells.Add(cell);
                                }
                            }
                            else
                            {
                                ClearCellSelectSet();
                                SelectedCells.Add(cell);
                            }

                            return;
                        }
                    }
                }
            }
            else if (e.KeyCode == Keys.Home || e.KeyCode == Keys.End)
            {
                TreeListNode focusedNode = TreeListControl.FocusedNode;
                if (focusedNode != null)
                {
                    TreeListCell cell = null;
                    // Home and End need at least two columns. They pick the focused row's cell in
                    // the first or last column of the collection, whether or not that column is
                    // visible. The selection is cleared before the lookup, so if that position
                    // holds no TreeListCell the selection ends up empty.
                    if (TreeListControl.Columns.Count >= 2)
                    {
                        ClearCellSelectSet();

                        TreeListColumn column = TreeListControl.Columns[0];
                        if (e.KeyCode == Keys.End)
                        {
                            column = TreeListControl.Columns[TreeListControl.Columns.Count - 1];

                        }
                        cell = focusedNode.GetValue(column) as TreeListCell;
                        if (null != cell)
                        {
                            if (null == cell.Column)
                            {
                                cell.Column = column;
                            }
                            if (null == cell.Node)
                            {
                                cell.Node = focusedNode;
                            }

                            SelectedCells.Add(cell);

                            // Only the new cell is invalidated, since ClearCellSelectSet already
                            // redrew the old ones.
                            TreeListControl.InvalidateCell(cell.Node, cell.Column);

                            return;
                        }
                    }
                }
            }
            else if (e.KeyCode == Keys.Tab)
            {
                // Behaves like excel
                if (e.Modifiers == Keys.Shift)
                {
                    // Only Shift on its own reverses the direction; Tab with any other modifier
                    // moves forward.
                    MoveToPrevCell();
                }
                else
                {
                    MoveToNextCell();
                }

                // Both Tab directions mark the key event as handled.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Move the focused cell to Next cell
        /// </summary>
        private void MoveToNextCell()
        {
            // Tab needs both a focused node and a focused column; without either it does nothing.
            TreeListNode node = this.TreeListControl.FocusedNode;
            if (null == node)
            {
                return;
            }

            TreeListColumn column = this.TreeListControl.FocusedColumn;
            if (null == column)
            {
                return;
            }

            int columnCount = this.TreeListControl.Columns.Count;

            // Move to next cell
            int nextCellIndex = column.AbsoluteIndex + 1;
            // Stepping past the last column wraps to index 0, and that wrap signals a move to the
            // next row. Example: with three columns and column 2 focused, the index becomes 3,
            // wraps to 0, and the search resumes on the next visible row.
            if (nextCellIndex >= columnCount)
            {
                nextCellIndex = 0;
            }

            // New row
            if (nextCellIndex <= column.AbsoluteIndex)
            {
                // There is no other node
                if (!node.HasChildren && node.NextVisibleNode == null)
                {
                    // A row with no children and no next visible node is treated as the last row,
                    // so Tab stops there.
                    return;
                }

                node = this.TreeListControl.MoveNextVisible();
            }

            if (null == node)
            {
                return;
            }

            TreeListColumn foundColumn = null;
            TreeListCell cell = null;
            TreeListNode oldNode = null;
            bool cellFound = false;

            // Scans rightward along the current row for the first visible column whose value is a
            // TreeListCell.
            while (nextCellIndex < columnCount)
            {
                foundColumn = this.TreeListControl.Columns[nextCellIndex];
                cell = node.GetValue(foundColumn) as TreeListCell;
                if (foundColumn.Visible && null != cell)
                {
                    cellFound = true;
                    break;
                }

                ++nextCellIndex;
            }

            // Not found, navigate to next node
            while (!cellFound && oldNode != node)
            {
                // Keeps stepping to following rows, scanning each from column 0. The loop ends
                // once a cell is found, or when MoveNextVisible returns the same node it had
                // before, which means no further row exists.
                oldNode = node;
                node = this.TreeListControl.MoveNextVisible();

                // start from left 
                nextCellIndex = 0;
                if (oldNode != node)
                {
                    // Restart the search
                    while (nextCellIndex < columnCount)
                    {
                        foundColumn = this.TreeListControl.Columns[nextCellIndex];
                        cell = node.GetValue(foundColumn) as TreeListCell;
                        if (foundColumn.Visible && null != cell)
                        {
                            cellFound = true;
                            break;
                        }

                        ++nextCellIndex;
                    }
                }
            }

            if (cellFound)
            {
                // If no cell was found, the selection and focus set earlier are left as they are.
                SetFocusedCell(cell, foundColumn, node);
            }
        }

        /// <summary>
        /// Move the focused cell to Previous cell
        /// </summary>
        private void MoveToPrevCell()
        {
            // Mirrors MoveToNextCell, scanning leftward and toward earlier rows.
            TreeListNode node = this.TreeListControl.FocusedNode;
            if (null == node)
            {
                return;
            }

            TreeListColumn column = this.TreeListControl.FocusedColumn;
            if (null == column)
            {
                return;
            }

            int columnCount = this.TreeListControl.Columns.Count;

            // Move to prev cell
            int prevCellIndex = column.AbsoluteIndex - 1;
            // Stepping before column 0 wraps to the last index, and that wrap signals a move to
            // the previous row.
            if (prevCellIndex < 0)
            {
                prevCellIndex = columnCount - 1;
            }

            // New row
            if (prevCellIndex >= column.AbsoluteIndex)
            {
                // There is no other node
                if (node.ParentNode == null && node.PrevNode == null)
                {
                    // A root node with no previous sibling is treated as the first row, so
                    // Shift+Tab stops there.
                    return;
                }

                node = this.TreeListControl.MovePrevVisible();
            }

            if (null == node)
            {
                return;
            }

            TreeListColumn foundColumn = null;
            TreeListCell cell = null;
            TreeListNode oldNode = null;
            bool cellFound = false;

            while (prevCellIndex >= 0)
            {
                foundColumn = this.TreeListControl.Columns[prevCellIndex];
                cell = node.GetValue(foundColumn) as TreeListCell;
                if (foundColumn.Visible && null != cell)
                {
                    cellFound = true;
                    break;
                }

                --prevCellIndex;
            }

            // Not found, navigate to previous node
            while (!cellFound && oldNode != node)
            {
                // Each earlier row is scanned from its last column leftward, until a cell is found
                // or MovePrevVisible returns the same node as before.
                oldNode = node;
                node = this.TreeListControl.MovePrevVisible();

                // start from right 
                prevCellIndex = columnCount - 1;
                if (oldNode != node)
                {
                    // Restart the search
                    while (prevCellIndex >= 0)
                    {
                        foundColumn = this.TreeListControl.Columns[prevCellIndex];
                        cell = node.GetValue(foundColumn) as TreeListCell;
                        if (foundColumn.Visible && null != cell)
                        {
                            cellFound = true;
                            break;
                        }

                        --prevCellIndex;
                    }
                }
            }

            if (cellFound)
            {
                SetFocusedCell(cell, foundColumn, node);
            }
        }

        /// <summary>
        /// SetFocus object.
        /// </summary>
        /// <param name="focusedCell">the cell</param>
        /// <param name="focusedCol">the column</param>
        /// <param name="focusedNode">the node</param>
        private void SetFocusedCell(TreeListCell focusedCell, TreeListColumn focusedCol, TreeListNode focusedNode)
        {
            // A null cell leaves the selection and focus unchanged.
            if (focusedCell != null)
            {
                // Clearing first redraws the old cells, so afterwards only the new cell needs
                // invalidating.
                this.ClearCellSelectSet();
                this.SelectedCells.Add(focusedCell);

                focusedCell.Node = focusedNode;
                focusedCell.Column = focusedCol;

                this.TreeListControl.FocusedNode = focusedNode;
                this.TreeListControl.FocusedColumn = focusedCol;
                
                this.TreeListControl.InvalidateCell(focusedNode, focusedCol);
            }
        }

        /// <summary>
        /// Adds the cells between the first selected cell and the current node.
        /// </summary>
        /// <param name="firstSelectedCell">firstSelectedCell.</param>
        /// <param name="currentSelectedNode">currentNode.</param>
        private void AddMissedCell(TreeListCell firstSelectedCell, TreeListNode currentSelectedNode)
        {
            // Selects every row from the anchor to currentSelectedNode in the anchor's column. The
            // first pass handles the target row, then the walk moves from the anchor's visible
            // index toward it. Example: with the anchor at index 2 and the target at 5, the row 5
            // cell is added, then rows 3 and 4. The walk stops on reaching row 5 again because its
            // cell is already listed, leaving the order [2, 5, 3, 4]. With the target above the
            // anchor, the walk runs toward lower indices.
            TreeListNode currentNode = currentSelectedNode;
            TreeListColumn currentCol = firstSelectedCell.Column;

            // A target on the anchor's own node adds nothing.
            if (firstSelectedCell.Node == currentSelectedNode)
            {
                return;
            }

            bool scrollDown = true;
            int selectedVisibleIndex = this.TreeListControl.GetVisibleIndexByNode(firstSelectedCell.Node);
            int currentVisibleIndex = this.TreeListControl.GetVisibleIndexByNode(currentSelectedNode);
            int i = selectedVisibleIndex;
            if (selectedVisibleIndex > currentVisibleIndex)
            {
                scrollDown = false;
            }

            do
            {
                TreeListCell currentCell = currentNode.GetValue(currentCol) as TreeListCell;
                if (null != currentCell && !this.SelectedCells.Contains(currentCell))
                {
                    currentCell.Column = currentCol;
                    currentCell.Node = currentNode;

                    this.SelectedCells.Add(currentCell);
                }
                else if (this.SelectedCells.Contains(currentCell))
                {
                    // Meeting a cell that is already in the list ends the fill, and this is how
                    // the walk stops at the target row.
                    return;
                }

                // The walk also stops past the end of the visible rows, where no node is returned,
                // or on reaching the anchor's own node.
                if (scrollDown)
                {
                    currentNode = this.TreeListControl.GetNodeByVisibleIndex(++i);
                }
                else
                {
                    currentNode = this.TreeListControl.GetNodeByVisibleIndex(--i);
                }
            }
            while (currentNode != null && currentNode != firstSelectedCell.Node);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the field to record the last selected cell node.
        /// </summary>
        private TreeListNode MouseMove_LastSelectedNode 
        {
            // Set by TreeList_MouseMove and cleared by ClearCellSelectSet and RemoveCells.
            get
            {
                return mLastSelectedNode;
            }

            set
            {
                mLastSelectedNode = value;
            }
        }

        #endregion
    }
}
