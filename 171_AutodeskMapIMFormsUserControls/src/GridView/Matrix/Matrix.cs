/*
 * Holds the model of a grid control: columns, rows of cells, selection, editing state, colours and
 * sizes. Drawing, scrolling and the context menu are handed to an IMatrix object built for it in
 * the constructor. Rows are either built from an IBindingList set through DataSource or managed
 * directly. When Columns is not empty, row 0 is a header row of MatrixColumnHeaderCell, so data
 * item i lives at Rows[i + 1]. ListChanged notifications from the bound list keep Rows in step,
 * then raise DataSynchronized and refresh which columns are sortable.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Autodesk.Map.IM.Forms.Ui.Web;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.UserControls.ToolStripWeb;
#pragma warning disable 1591

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
    public class Matrix : Control
    {
        /// <summary>
        /// Event data naming the single cell an event concerns; the parameterless constructor
        /// leaves Cell null for the caller to set.
        /// </summary>
        public class CellEventArgs : EventArgs
        {
            private MatrixCell cellField;
            public MatrixCell Cell
            {
                get { return cellField; }
                set { cellField = value; }
            }
            public CellEventArgs()
            {
            }

            public CellEventArgs(MatrixCell cell):this()
            {
                cellField = cell;
            }
        }

        public class RowEventArgs : EventArgs
        {
            private MatrixRow rowField;
            public MatrixRow Row
            {
                get { return rowField; }
                set { rowField = value; }
            }

            public RowEventArgs()
            {
            }

            public RowEventArgs(MatrixRow row):this()
            {
                rowField = row;
            }
        }

        /// <summary>
        /// Carried by RowSelectedEventArgs; this class only passes the value through and does not
        /// act on it.
        /// </summary>
        public enum RowSelectType
        {
            Exclusive,
            Appending,
            Multiple
        }

        /// <summary>
        /// Adds the select type to the row data; the parameterless constructor leaves Row null and
        /// SelectType at its default, Exclusive.
        /// </summary>
        public class RowSelectedEventArgs : RowEventArgs
        {
            private RowSelectType selectTypeField;
            public RowSelectType SelectType
            {
                get { return selectTypeField; }
                set { selectTypeField = value; }
            }

            public RowSelectedEventArgs()
            {
            }

            public RowSelectedEventArgs(MatrixRow row,RowSelectType type):base(row)
            {
                selectTypeField = type;
            }
        }

        public class ColumnEventArgs : EventArgs
        {
            private MatrixColumn columnField;
            public MatrixColumn Column
            {
                get { return columnField; }
                set { columnField = value; }
            }

            public ColumnEventArgs()
            {
            }

            public ColumnEventArgs(MatrixColumn column):this()
            {
                columnField = column;
            }
        }

        /// <summary>
        /// Carries the resized column together with whatever width the raiser passes as
        /// originalWidth.
        /// </summary>
        public class ColumnResizeEventArgs : ColumnEventArgs
        {
            private int originalWidthField;
            public int OriginalWidth
            {
                get { return originalWidthField; }
                set { originalWidthField = value; }
            }

            public ColumnResizeEventArgs()
            {
            }

            public ColumnResizeEventArgs(MatrixColumn column, int originalWidth)
                :base(column)
            {
                originalWidthField = originalWidth;
            }
        }

        /// <summary>
        /// Pairs a source and a target column for a drop of one column onto another; both stay null
        /// if the parameterless constructor is used.
        /// </summary>
        public class ColumnDragDropEventArgs : EventArgs
        {
            private MatrixColumn sourceColumnField;
            public MatrixColumn SourceColumn
            {
                get { return sourceColumnField; }
                set { sourceColumnField = value; }
            }

            private MatrixColumn targetColumnField;
            public MatrixColumn TargetColumn
            {
                get { return targetColumnField; }
                set { targetColumnField = value; }
            }

            public ColumnDragDropEventArgs()
            {
            }

            public ColumnDragDropEventArgs(MatrixColumn sourceColumn, MatrixColumn targetColumn):this()
            {
                sourceColumnField = sourceColumn;
                targetColumnField = targetColumn;
            }
        }

        /// <summary>
        /// Carries a single integer Delta chosen by whoever raises Resized.
        /// </summary>
        public class ResizeEventArgs : EventArgs
        {
            private int deltaField;
            public int Delta
            {
                get { return deltaField; }
                set { deltaField = value; }
            }

            public ResizeEventArgs()
                : base()
            {
            }
            public ResizeEventArgs(int delta)
                : this()
            {
                deltaField = delta;
            }
        }

        public enum DataErrorEnum
        {
            DataInvalid,
            Exception
        }

        /// <summary>
        /// Error data with a kind and a message; there is no parameterless constructor, so both are
        /// given when it is created.
        /// </summary>
        public class DataErrorEventArgs : EventArgs
        {
            private DataErrorEnum errorTypeField;
            private string msgField;
            public DataErrorEnum ErrorType
            {
                get { return errorTypeField; }
                set { errorTypeField = value; }
            }

            public string Message
            {
                get { return msgField; }
                set { msgField = value; }
            }
            public DataErrorEventArgs(DataErrorEnum type, string msg)
            {
                this.ErrorType = type;
                this.Message = msg;
            }
        }

        /// <summary>
        /// Reset is raised after the whole row list is rebuilt; the other values each name a change
        /// to a single row.
        /// </summary>
        public enum ChangedType
        {
            Reset,
            RowAdded,
            RowDeleted,
            RowChanged,
        }

        public class DataSynchronizedEventArgs : RowEventArgs
        {
            private ChangedType changedTypeField;
            public ChangedType ChangedType
            {
                get { return changedTypeField; }
                set { changedTypeField = value; }
            }

            public DataSynchronizedEventArgs(MatrixRow row, ChangedType type)
                : base(row)
            {
                changedTypeField = type;
            }

            /// <summary>
            /// Used for Reset, where no single row applies, so Row stays null.
            /// </summary>
            public DataSynchronizedEventArgs(ChangedType type)
            {
                changedTypeField = type;
            }

        }

        /// <summary>
        /// The drawing side of the control; ReDraw, AutoScroll and ContextMenu are forwarded to it.
        /// </summary>
        private IMatrix gui;
        private int rowHeightField;
        private int minimumColumnWidthField;
        private int minimumHeightField;
        private int splitterHeightField;
        private MatrixColumnCollection columnsField;
        private MatrixRowCollection rowsField;
        private string fontFamilyField;
        private string fontSizeField;
        private string backgroundColorField;
        private string selectedRowColorField;
        private string editingCellColorField;
        private MatrixCell editingCellField;
        private MatrixColumn selectedColumnField;
        /// <summary>
        /// Kept apart from Rows; Clear, rebinding and item deletion remove entries from it so it
        /// does not keep rows that have left the grid.
        /// </summary>
        private MatrixRowCollection selectedRowsField;
        private string rowOverColorField;
        private string disabledColorField;
        /// <summary>
        /// Only non-null lists are stored here, and the ListChanged handler is attached to
        /// whichever list is current.
        /// </summary>
        private IBindingList dataSourceField;

        /// <summary>
        /// Creates empty collections and builds the IMatrix for this instance, giving the same
        /// object to the base as its Gui. It then sets defaults: colours as hex strings, the font
        /// size as a CSS keyword, a row height and minimum column width of 20, a minimum height of
        /// 50 and a splitter height of 6.
        /// </summary>
        public Matrix()
            : base()
        {
            columnsField = new MatrixColumnCollection();
            rowsField = new MatrixRowCollection();
            gui = new MatrixWeb(this);
            this.Gui = gui as IControl;
            fontFamilyField = "Arial";
            fontSizeField = "xx-small";
            backgroundColorField = "#FFFFFF";
            this.SelectedRowColor = "#9BB5EE";
            rowOverColorField = "#E0E0E0";
            editingCellColorField = "#3165CE";
            disabledColorField = "#d3d3d3";
            selectedColumnField = null;
            selectedRowsField = new MatrixRowCollection();
            rowHeightField = 20;
            minimumColumnWidthField = 20;
            this.minimumHeightField = 50;
            this.splitterHeightField = 6;
        }

        public int MinimumColumnWidth
        {
            get { return minimumColumnWidthField; }
            set { minimumColumnWidthField = value; }
        }
        public int RowHeight
        {
            get { return rowHeightField; }
            set { rowHeightField = value; }
        }

        /// <summary>
        /// Hidden from the property browser; it only returns the base value.
        /// </summary>
        [Browsable(false)]
        public override Ui.Web.Control Web
        {
            get
            {
                return base.Web;
            }
        }

        public ContextMenuStrip ContextMenu
        {
            get
            {
                // Built on first read so a menu always exists for callers that add items to it; a
                // null set through the setter is replaced on the next read.
                if (gui.ContextMenu == null)
                {
                    gui.ContextMenu = new ContextMenuStrip(this);
                }

                return gui.ContextMenu;
            }
            set
            {
                gui.ContextMenu = value;
            }
        }

        /// <summary>
        /// Only Clear calls this; setting the properties of this class does not redraw by itself.
        /// </summary>
        private void ReDraw()
        {
            gui.ReDraw();
        }

        public bool AutoScroll
        {
            get
            {
                return gui.AutoScroll;
            }
            set
            {
                gui.AutoScroll = value;
            }
        }

        /// <summary>
        /// A plain stored reference; setting it neither checks that the column is in Columns nor
        /// redraws.
        /// </summary>
        public MatrixColumn SelectedColumn
        {
            get { return selectedColumnField; }
            set { selectedColumnField = value; }
        }
        /// <summary>
        /// There is no setter, so callers change the selection through the returned collection
        /// itself.
        /// </summary>
        public MatrixRowCollection SelectedRows
        {
            get { return selectedRowsField; }
        }

        public MatrixCell EditingCell
        {
            get { return editingCellField; }
            set { editingCellField = value; }
        }
        public string EditingCellColor
        {
            get { return editingCellColorField; }
            set { editingCellColorField = value; }
        }
        public string RowOverColor
        {
            get { return rowOverColorField; }
            set { rowOverColorField = value; }
        }
        public string DisabledColor
        {
            get { return disabledColorField; }
            set { disabledColorField = value; }
        }
        public string FontFamily
        {
            get { return fontFamilyField; }
            set { fontFamilyField = value; }
        }
        public string FontSize
        {
            get { return fontSizeField; }
            set { fontSizeField = value; }
        }
        public string BackgroundColor
        {
            get { return backgroundColorField; }
            set { backgroundColorField = value; }
        }
        public string SelectedRowColor
        {
            get { return selectedRowColorField; }
            set { selectedRowColorField = value; }
        }
        public MatrixColumnCollection Columns
        {
            get { return columnsField; }
        }
        public MatrixRowCollection Rows
        {
            get { return rowsField; }
        }

        public IBindingList DataSource
        {
            get { return dataSourceField; }
            set
            {
                // Assigning null is ignored, so a bound list can be replaced but not detached this
                // way.
                if (value == null)
                {
                    return;
                }

                if (dataSourceField != null)
                {
                    // The old list is unsubscribed before the swap so its changes no longer reach
                    // this control; removing with a new delegate works because delegates compare
                    // by target and method.
                    dataSourceField.ListChanged -= new ListChangedEventHandler(DataSource_ListChanged);
                }
                dataSourceField = value;
                dataSourceField.ListChanged += new ListChangedEventHandler(DataSource_ListChanged);
                // Rebuilds Rows from the new list straight away.
                BindData();
            }
        }

        /// <summary>
        /// Maps one list change onto Rows using the header offset, where item i of DataSource is
        /// Rows[i + 1]. For example, an item added at NewIndex 2 is inserted at Rows[3], after the
        /// header and the first two data rows.
        /// </summary>
        private void DataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            PropertyDescriptor pd = e.PropertyDescriptor;
            DataSynchronizedEventArgs evt = null;
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                MatrixRow row = new MatrixRow(this);
                row.DataBoundItem = this.DataSource[e.NewIndex];
                this.Rows.Insert(e.NewIndex + 1, row);
                evt = new DataSynchronizedEventArgs(row, ChangedType.RowAdded);
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                // The guard skips a delete whose row is not there, and no event is raised in that
                // case. The row is taken out of SelectedRows before Rows so the selection does not
                // keep it.
                if (this.Rows.Count > e.NewIndex + 1)
                {
                    MatrixRow row = this.Rows[e.NewIndex + 1];
                    this.SelectedRows.Remove(row);
                    this.Rows.Remove(row);
                    evt = new DataSynchronizedEventArgs(row, ChangedType.RowDeleted);
                }
            }
            else if (e.ListChangedType == ListChangedType.Reset)
            {
                // A reset rebuilds every data row from the list while keeping the header row.
                this.BindData();
                evt = new DataSynchronizedEventArgs(ChangedType.Reset);
            }
            else if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                // A changed item only raises RowChanged; the row's cells are not touched here.
                if (this.Rows.Count > e.NewIndex + 1)
                {
                    MatrixRow row = this.Rows[e.NewIndex + 1];
                    evt = new DataSynchronizedEventArgs(row, ChangedType.RowChanged);
                }
            }

            // evt stays null for change kinds not handled above and for indexes with no matching
            // row, so no event is raised for them.
            if (evt != null)
            {
                RaiseDataSynchronized(evt);
            }

            // Every change kind except ItemChanged refreshes the sortable flags, because those
            // kinds can change the item count.
            if (e.ListChangedType != ListChangedType.ItemChanged)
            {
                this.UpdateSortableStatus();
            }
        }

        public int MinimumHeight
        {
            get { return minimumHeightField; }
            set { minimumHeightField = value; }
        }
        public int SplitterHeight
        {
            get { return splitterHeightField; }
            set { splitterHeightField = value; }
        }

        /// <summary>
        /// Empties everything, the header row included, so the next BindData finds zero rows and
        /// builds a fresh header from Columns.
        /// </summary>
        public void Clear()
        {
            this.Rows.Clear();
            this.SelectedRows.Clear();
            this.SelectedColumn = null;
            this.EditingCell = null;
            this.ReDraw();
        }

        /// <summary>
        /// Reorders the cells within each row using the cells' own comparison, the header row
        /// included; Columns itself is left as it is.
        /// </summary>
        public void RearrangeColumn()
        {
            foreach (MatrixRow row in this.Rows)
            {
                row.Cells.Sort();
            }
        }

        /// <summary>
        /// Returns early if Rows[0] already starts with a header cell, so calling it twice adds
        /// only one header. With no columns, no header row is created.
        /// </summary>
        private void CreateColumnHeaderRow()
        {
            if (this.Rows.Count > 0 && this.Rows[0].Cells.Count > 0
                    && this.Rows[0].Cells[0] is MatrixColumnHeaderCell)
            {
                return;
            }

            if (this.Columns.Count > 0)
            {
                MatrixRow row = new MatrixRow(this);
                foreach (MatrixColumn column in Columns)
                {
                    // One header cell per column, in Columns order, each tied to the new row and
                    // to its column.
                    MatrixColumnHeaderCell cell = new MatrixColumnHeaderCell(row, column);
                    row.Cells.Add(cell);
                }
                this.Rows.Insert(0,row);
            }
        }
        /// <summary>
        /// Keeps or creates the header row, drops all data rows, then appends one MatrixRow per
        /// list item in enumeration order. Example: a header plus 3 data rows, rebound to a 5-item
        /// list, ends with 6 rows.
        /// </summary>
        private void BindData()
        {
            if (this.Rows.Count == 0)
            {
                CreateColumnHeaderRow();
            }
            else
            {
                // Rows[0] is taken to be the header. With exactly one row nothing is cleared, and
                // SelectedRows is cleared only when data rows existed.
                if (this.Rows.Count > 1)
                {
                    MatrixRow headRow = this.Rows[0];
                    this.Rows.Clear();
                    this.Rows.Add(headRow);
                    this.SelectedRows.Clear();
                }
            }

            // DataSource is non-null here, because BindData runs only from the DataSource setter
            // after assignment and from the ListChanged handler of the stored list.
            if (this.DataSource.Count > 0)
            {
                IEnumerator items = this.DataSource.GetEnumerator();
                while (items.MoveNext())
                {
                    MatrixRow row = new MatrixRow(this);
                    row.DataBoundItem = items.Current;
                    this.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// With more than one item, every column except image and placeholder columns becomes
        /// sortable, and those two kinds keep whatever flag they had. With zero or one item, all
        /// columns become unsortable, those two kinds included.
        /// </summary>
        private void UpdateSortableStatus()
        {
            if (this.DataSource.Count > 1)
            {
                foreach (MatrixColumn column in this.Columns)
                {
                    if (column is MatrixImageColumn || column is MatrixPlaceholderColumn)
                    {
                        continue;
                    }
                    column.Sortable = true;
                }
            }
            else
            {
                foreach (MatrixColumn column in this.Columns)
                {
                    column.Sortable = false;
                }
            }
        }

        /// <summary>
        /// Each event has an internal Raise method that invokes it only when it has subscribers,
        /// avoiding a call on a null delegate. Handlers run synchronously, with this control as the
        /// sender.
        /// </summary>
        public event EventHandler<ColumnResizeEventArgs> ColumnResized;
        internal void RaiseColumnResized(ColumnResizeEventArgs args)
        {
            if (ColumnResized != null)
            {
                ColumnResized(this, args);
            }
        }
        public event EventHandler<ColumnDragDropEventArgs> ColumnDragDrop;
        internal void RaiseColumnDragDrop(ColumnDragDropEventArgs args)
        {
            if (ColumnDragDrop != null)
            {
                ColumnDragDrop(this, args);
            }
        }

        public event EventHandler<RowSelectedEventArgs> RowSelected;
        internal void RaiseRowSelected(RowSelectedEventArgs args)
        {
            if (RowSelected != null)
            {
                RowSelected(this, args);
            }
        }
        public event EventHandler<ResizeEventArgs> Resized;
        internal void RaiseResized(ResizeEventArgs args)
        {
            if (Resized != null)
            {
                Resized(this, args);
            }
        }
        public event EventHandler<ColumnEventArgs> ColumnSorted;
        internal void RaiseColumnSorted(ColumnEventArgs args)
        {
            if (ColumnSorted != null)
            {
                ColumnSorted(this, args);
            }
        }
        public event EventHandler<DataErrorEventArgs> DataError;
        internal void RaiseDataError(DataErrorEventArgs args)
        {
            if (DataError != null)
            {
                DataError(this, args);
            }
        }

        /// <summary>
        /// Raised from the ListChanged handler after Rows has been updated and before the sortable
        /// flags are refreshed.
        /// </summary>
        public event EventHandler<DataSynchronizedEventArgs> DataSynchronized;
        internal void RaiseDataSynchronized(DataSynchronizedEventArgs args)
        {
            if (DataSynchronized != null)
            {
                DataSynchronized(this, args);
            }
        }
    }
}
