// Stands in for the DevExpress WinForms suite: grid column and column view members that 052's vault browser and 128's grid adapters call, built on WinForms.
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System;
using System.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Columns
{
    public partial class GridColumn
    {
        /// <summary>The column's place among the shown columns, or -1 when it is hidden; setting -1 hides it.</summary>
        public int VisibleIndex
        {
            get
            {
                if (!Visible)
                    return -1;
                return GridViewColumn == null ? m_visibleIndex : GridViewColumn.DisplayIndex;
            }
            set
            {
                Visible = value >= 0;
                if (value < 0)
                    return;
                m_visibleIndex = value;
                if (GridViewColumn != null && GridViewColumn.DataGridView != null)
                    GridViewColumn.DisplayIndex = System.Math.Min(value, GridViewColumn.DataGridView.Columns.Count - 1);
            }
        }

        private int m_visibleIndex;
    }

    public partial class GridColumnCollection
    {
        /// <summary>The column bound to that field, or null.</summary>
        public GridColumn ColumnByFieldName(string fieldName)
        {
            return this.FirstOrDefault(c => c.FieldName == fieldName);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class ColumnView
    {
        private readonly DevExpress.XtraGrid.Columns.GridColumnSortInfoCollection m_sortInfo = new DevExpress.XtraGrid.Columns.GridColumnSortInfoCollection();

        public DevExpress.XtraGrid.Columns.GridColumnSortInfoCollection SortInfo { get { return m_sortInfo; } }

        /// <summary>The row handle of the grid's current cell, or -1; set, it moves the current cell to that row (a handle past the rows is ignored).</summary>
        public int FocusedRowHandle
        {
            // With no current cell this stub gives -1 rather than the suite's
            // GridControl.InvalidRowHandle, and the setter drops every negative handle, which the
            // suite uses for group rows and its new-item row.
            get { return GridControl == null || GridControl.CurrentCell == null ? -1 : GridControl.CurrentCell.RowIndex; }
            set
            {
                if (GridControl == null || value < 0 || value >= GridControl.Rows.Count || value == FocusedRowHandle)
                {
                    return;
                }
                DataGridViewCell cell = GridControl.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                if (cell != null)
                {
                    GridControl.CurrentCell = cell;
                }
            }
        }

        /// <summary>The handles of the selected rows, in their order on screen.</summary>
        public int[] GetSelectedRows()
        {
            if (GridControl == null)
            {
                return new int[0];
            }
            return GridControl.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
        }

        public void SelectRow(int rowHandle)
        {
            if (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count)
            {
                GridControl.Rows[rowHandle].Selected = true;
            }
        }

        /// <summary>The number of selected rows.</summary>
        public int SelectedRowsCount
        {
            get { return GetSelectedRows().Length; }
        }

        public bool IsRowSelected(int rowHandle)
        {
            return GetSelectedRows().Contains(rowHandle);
        }

        public void ClearSelection()
        {
            if (GridControl != null)
                GridControl.ClearSelection();
        }

        /// <summary>Selection changes between this and EndSelection are reported once, at the end.</summary>
        public void BeginSelection()
        {
            if (GridControl != null)
                GridControl.BeginUpdate();
        }

        public void EndSelection()
        {
            if (GridControl != null)
                GridControl.EndUpdate();
        }

        /// <summary>The row handle shown at a visible index; every data row is shown, so the two are the same.</summary>
        public int GetVisibleRowHandle(int visibleIndex)
        {
            return visibleIndex >= 0 && visibleIndex < RowCount ? visibleIndex : DevExpress.XtraGrid.GridControl.InvalidRowHandle;
        }

        /// <summary>Draws the row again.</summary>
        public void RefreshRow(int rowHandle)
        {
            if (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count)
                GridControl.InvalidateRow(rowHandle);
        }

        /// <summary>The data row a row handle shows when the grid is bound to a table, or null.</summary>
        public DataRow GetDataRow(int rowHandle)
        {
            if (GridControl == null || rowHandle < 0 || rowHandle >= GridControl.Rows.Count)
                return null;
            DataRowView rowView = GridControl.Rows[rowHandle].DataBoundItem as DataRowView;
            return rowView == null ? null : rowView.Row;
        }

        public DataRow GetFocusedDataRow()
        {
            return GetDataRow(FocusedRowHandle);
        }

        /// <summary>The text a cell shows: its value formatted as the grid formats it.</summary>
        public string GetRowCellDisplayText(int rowHandle, DevExpress.XtraGrid.Columns.GridColumn column)
        {
            object value = GetRowCellValue(rowHandle, column);
            // This stub ignores the column's DisplayFormat and editor and uses Convert.ToString,
            // while the suite gives the text formatted the way the cell shows it.
            return value == null || value is System.DBNull ? string.Empty : System.Convert.ToString(value);
        }

        /// <summary>The shown columns, in their order on screen.</summary>
        public System.Collections.Generic.List<DevExpress.XtraGrid.Columns.GridColumn> VisibleColumns
        {
            get { return Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList(); }
        }

        /// <summary>The selection settings of the view.</summary>
        public ColumnViewOptionsSelection OptionsSelection
        {
            get { return ViewOptionsSelection; }
        }

        protected virtual ColumnViewOptionsSelection ViewOptionsSelection
        {
            // On a plain ColumnView this stub gives null, so OptionsSelection is null unless a
            // subclass overrides it, as GridView and LayoutView do below; in the suite every view
            // has its own selection settings object.
            get { return null; }
        }

        /// <summary>Puts a value in a row's cell: a table row's field, or a bound object's property.</summary>
        public void SetRowCellValue(int rowHandle, DevExpress.XtraGrid.Columns.GridColumn column, object value)
        {
            if (GridControl == null || column == null || rowHandle < 0 || rowHandle >= GridControl.Rows.Count)
                return;
            object item = GridControl.Rows[rowHandle].DataBoundItem;
            DataRowView rowView = item as DataRowView;
            if (rowView != null)
            {
                rowView.Row[column.FieldName] = value ?? System.DBNull.Value;
            }
            else
            {
                PropertyDescriptor property = item == null ? null : TypeDescriptor.GetProperties(item)[column.FieldName ?? string.Empty];
                if (property != null && !property.IsReadOnly)
                    property.SetValue(item, value);
            }
            GridControl.InvalidateRow(rowHandle);
        }

        /// <summary>Ends an open cell edit, dropping its value.</summary>
        public void HideEditor()
        {
            if (GridControl != null && GridControl.IsCurrentCellInEditMode)
                GridControl.CancelEdit();
        }
        /// <summary>The value a row shows in a column: a data row's field, or a bound object's property.</summary>
        public object GetRowCellValue(int rowHandle, DevExpress.XtraGrid.Columns.GridColumn column)
        {
            if (GridControl == null || column == null || rowHandle < 0 || rowHandle >= GridControl.Rows.Count)
                return null;
            object item = GridControl.Rows[rowHandle].DataBoundItem;
            DataRowView rowView = item as DataRowView;
            if (rowView != null)
                return rowView.Row.Table.Columns.Contains(column.FieldName) ? rowView[column.FieldName] : null;
            PropertyDescriptor property = item == null ? null : TypeDescriptor.GetProperties(item)[column.FieldName ?? string.Empty];
            return property == null ? null : property.GetValue(item);
        }
    }
}

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        /// <summary>The handle of no row.</summary>
        public const int InvalidRowHandle = int.MinValue;
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>A cell editor for text of several lines.</summary>
    public partial class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public int LinesCount { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        /// <summary>
        /// Pastes the clipboard's text into the focused cell and the cells right and below it: one
        /// line a row, tab-separated values a column.
        /// </summary>
        public virtual void PasteFromClipboard()
        {
            // This stub ignores OptionsClipboard, never adds rows and stores each value as a
            // string; lines past the last row and values past the last column are dropped, and
            // read-only cells are skipped, while the suite's paste follows PasteMode, where Append
            // adds new rows.
            if (GridControl == null || !Clipboard.ContainsText() || GridControl.CurrentCell == null)
                return;
            int startRow = GridControl.CurrentCell.RowIndex;
            int startColumn = GridControl.CurrentCell.ColumnIndex;
            string[] lines = Clipboard.GetText().Split(new[] { "\r\n", "\n" }, System.StringSplitOptions.None);
            for (int i = 0; i < lines.Length && startRow + i < GridControl.Rows.Count; i++)
            {
                string[] values = lines[i].Split('\t');
                for (int j = 0; j < values.Length && startColumn + j < GridControl.Columns.Count; j++)
                {
                    DataGridViewCell cell = GridControl.Rows[startRow + i].Cells[startColumn + j];
                    if (!cell.ReadOnly)
                        cell.Value = values[j];
                }
            }
        }
    }
}

namespace DevExpress.Utils
{
    public enum EditorShowMode
    {
        Default,
        MouseDown,
        MouseUp,
        Click,
        MouseDownFocused
    }

    public enum VertAlignment
    {
        Default,
        Top,
        Center,
        Bottom
    }

    public enum GroupElementLocation
    {
        Default,
        BeforeText,
        AfterText
    }

    public partial class TextOptions
    {
        public VertAlignment VAlignment { get; set; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum FixedStyle
    {
        None,
        Left,
        Right
    }

    public enum ShowButtonModeEnum
    {
        Default,
        ShowAlways,
        ShowForFocusedRow,
        ShowForFocusedCell,
        ShowOnlyInEditor
    }

    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
    }

    /// <summary>How a column formats its values for display: the format string and the provider that applies it.</summary>
    public class ColumnFormatInfo : DevExpress.Utils.FormatInfo
    {
        public new System.IFormatProvider Format { get; set; }
    }

    public partial class OptionsColumn
    {
        public DevExpress.Utils.DefaultBoolean AllowGroup { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public bool ShowCaption { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool TabStop { get; set; } = true;
    }

    public partial class GridColumn
    {
        private readonly DevExpress.Utils.AppearanceObject m_appearanceCell = new DevExpress.Utils.AppearanceObject();
        private readonly OptionsColumnFilter m_optionsFilter = new OptionsColumnFilter();
        private DevExpress.Data.ColumnSortOrder m_sortOrder;
        private int m_sortIndex = -1;
        private int m_maxWidth;

        /// <summary>The view whose column collection holds this column.</summary>
        public DevExpress.XtraGrid.Views.Base.ColumnView View { get; internal set; }

        public DevExpress.Utils.AppearanceObject AppearanceCell { get { return m_appearanceCell; } }
        public ColumnFormatInfo DisplayFormat { get; } = new ColumnFormatInfo();
        public OptionsColumnFilter OptionsFilter { get { return m_optionsFilter; } }
        public object Tag { get; set; }
        public FixedStyle Fixed { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public DevExpress.XtraGrid.Views.Base.ColumnFilterInfo FilterInfo { get; private set; } = DevExpress.XtraGrid.Views.Base.ColumnFilterInfo.Empty;

        /// <summary>The header's tool tip; shown by the grid column once the view is bound.</summary>
        public string ToolTip
        {
            get { return GridViewColumn == null ? m_toolTip : GridViewColumn.ToolTipText; }
            set
            {
                m_toolTip = value;
                if (GridViewColumn != null)
                    GridViewColumn.ToolTipText = value ?? string.Empty;
            }
        }

        private string m_toolTip;

        /// <summary>The widest the column may be made; 0 for no limit.</summary>
        public int MaxWidth
        {
            get { return m_maxWidth; }
            set
            {
                m_maxWidth = value;
                if (value > 0 && Width > value)
                    Width = value;
            }
        }

        /// <summary>The width the column takes on screen: 0 when it is hidden.</summary>
        public int VisibleWidth
        {
            get { return !Visible ? 0 : GridViewColumn == null ? Width : GridViewColumn.Width; }
        }

        /// <summary>The editor the column's cells use: its own, or the view's default text editor.</summary>
        public DevExpress.XtraEditors.Repository.RepositoryItem RealColumnEdit
        {
            // Without a ColumnEdit this stub always falls back to a text editor, while the suite
            // picks the default editor by the column's data type, such as a check editor for
            // booleans.
            get { return ColumnEdit ?? (m_defaultEdit ?? (m_defaultEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit())); }
        }

        private DevExpress.XtraEditors.Repository.RepositoryItem m_defaultEdit;

        /// <summary>The column's place in the grouping, or -1 when the view is not grouped by it.</summary>
        public int GroupIndex { get; set; } = -1;

        /// <summary>Sorting by the column: set, the view's sort list takes the column (or drops it for None).</summary>
        public DevExpress.Data.ColumnSortOrder SortOrder
        {
            get { return m_sortOrder; }
            set
            {
                m_sortOrder = value;
                updateSortInfo();
            }
        }

        /// <summary>The column's place among the sorted columns, or -1.</summary>
        public int SortIndex
        {
            get { return View == null ? m_sortIndex : View.SortInfo.Select(i => i.Column).ToList().IndexOf(this); }
            set
            {
                // Setting -1 here keeps any SortOrder already set and moves the column to the end
                // of the sort list, whereas in the suite a SortIndex of -1 takes the column out of
                // sorting.
                m_sortIndex = value;
                if (value >= 0 && m_sortOrder == DevExpress.Data.ColumnSortOrder.None)
                    m_sortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                updateSortInfo();
            }
        }

        private void updateSortInfo()
        {
            if (View == null)
                return;
            DevExpress.XtraGrid.Columns.GridColumnSortInfo current = View.SortInfo.FirstOrDefault(i => i.Column == this);
            if (current != null)
                View.SortInfo.Remove(current);
            if (m_sortOrder == DevExpress.Data.ColumnSortOrder.None)
                return;
            int index = m_sortIndex < 0 ? View.SortInfo.Count : System.Math.Min(m_sortIndex, View.SortInfo.Count);
            View.SortInfo.Insert(index, new GridColumnSortInfo(this, m_sortOrder));
        }

        public void ClearFilter()
        {
            FilterInfo = DevExpress.XtraGrid.Views.Base.ColumnFilterInfo.Empty;
        }
    }

    public partial class GridColumnCollection
    {
        /// <summary>The view that owns the collection; each added column is given it.</summary>
        public DevExpress.XtraGrid.Views.Base.ColumnView View { get; internal set; }

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            item.View = View;
        }

        /// <summary>The column of that name, or else the one bound to that field; null when there is none.</summary>
        public GridColumn this[string name]
        {
            get { return this.FirstOrDefault(c => c.Name == name) ?? ColumnByFieldName(name); }
        }

        /// <summary>Adds a column bound to the field, named after it.</summary>
        public GridColumn AddField(string fieldName)
        {
            var column = new GridColumn { FieldName = fieldName, Name = "col" + fieldName, Caption = fieldName };
            Add(column);
            return column;
        }
    }

    public partial class GridColumnSortInfoCollection
    {
        /// <summary>The sort entry of a column, or null.</summary>
        public GridColumnSortInfo this[GridColumn column]
        {
            get { return this.FirstOrDefault(i => i.Column == column); }
        }

        /// <summary>The number of leading entries whose columns group the view.</summary>
        public int GroupCount
        {
            // Only columns already in SortInfo are counted, and setting GroupIndex alone does not
            // put a column there in this stub; in the suite, grouping by a column places it at the
            // front of the sort list.
            get { return this.TakeWhile(i => i.IsGrouped).Count(); }
        }
    }

    public partial class GridColumnSortInfo
    {
        /// <summary>Whether the view is grouped by the column.</summary>
        public bool IsGrouped
        {
            get { return Column != null && Column.GroupIndex >= 0; }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ColumnFilterType
    {
        None,
        Value,
        Custom
    }

    /// <summary>The filter set on a column; the empty filter keeps every row.</summary>
    public class ColumnFilterInfo
    {
        public static readonly ColumnFilterInfo Empty = new ColumnFilterInfo(ColumnFilterType.None, null);

        public ColumnFilterInfo(ColumnFilterType type, object value)
        {
            Type = type;
            Value = value;
        }

        public ColumnFilterType Type { get; private set; }
        public object Value { get; private set; }
    }

    public enum ScrollVisibility
    {
        Never,
        Always,
        Auto
    }

    public enum ShowFilterPanelMode
    {
        Default,
        ShowAlways,
        Never
    }

    /// <summary>The selection settings every column view has.</summary>
    public class ColumnViewOptionsSelection
    {
        public virtual bool MultiSelect { get; set; }
    }

    public partial class ColumnView
    {
        /// <summary>The columns the view is grouped by, in their grouping order.</summary>
        public System.Collections.Generic.List<DevExpress.XtraGrid.Columns.GridColumn> GroupedColumns
        {
            get { return Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList(); }
        }

        /// <summary>Takes every column's filter off.</summary>
        public void ClearColumnsFilter()
        {
            foreach (DevExpress.XtraGrid.Columns.GridColumn column in Columns)
                column.ClearFilter();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class BaseView
    {
        /// <summary>A reload between this and EndDataUpdate is shown once, at the end.</summary>
        public virtual void BeginDataUpdate()
        {
            if (GridControl != null)
                GridControl.BeginUpdate();
        }

        public virtual void EndDataUpdate()
        {
            if (GridControl != null)
                GridControl.EndUpdate();
        }

        /// <summary>Shows the rows' values again.</summary>
        public virtual void RefreshData()
        {
            if (GridControl != null)
                GridControl.Refresh();
        }

        /// <summary>Opens the editor of the focused cell.</summary>
        public void ShowEditor()
        {
            if (GridControl != null && GridControl.CurrentCell != null)
                GridControl.BeginEdit(true);
        }
    }
}

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        private DevExpress.XtraGrid.Views.Base.ColumnView m_focusedView;
        private readonly GridLevelTree m_levelTree = new GridLevelTree();

        /// <summary>The view that has the focus: the one set, or else the main view.</summary>
        public DevExpress.XtraGrid.Views.Base.ColumnView FocusedView
        {
            get { return m_focusedView ?? MainView as DevExpress.XtraGrid.Views.Base.ColumnView; }
            set { m_focusedView = value; }
        }

        public bool IsFocused
        {
            get { return ContainsFocus; }
        }

        /// <summary>The detail levels of the grid (the views shown under a master row).</summary>
        public GridLevelTree LevelTree
        {
            get { return m_levelTree; }
        }

        /// <summary>How much the control is scaled from 96 dots an inch.</summary>
        public System.Drawing.SizeF ScaleFactor
        {
            get
            {
                using (System.Drawing.Graphics graphics = CreateGraphics())
                    return new System.Drawing.SizeF(graphics.DpiX / 96f, graphics.DpiY / 96f);
            }
        }
    }

    public class GridLevelNode
    {
        public string RelationName { get; set; }
        public DevExpress.XtraGrid.Views.Base.BaseView LevelTemplate { get; set; }
    }

    public class GridLevelNodeCollection : System.Collections.ObjectModel.Collection<GridLevelNode>
    {
        public void AddRange(GridLevelNode[] nodes)
        {
            foreach (GridLevelNode node in nodes)
                Add(node);
        }
    }

    public class GridLevelTree
    {
        private readonly GridLevelNodeCollection m_nodes = new GridLevelNodeCollection();

        public GridLevelNodeCollection Nodes { get { return m_nodes; } }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle
    {
        None,
        CellFocus,
        RowFocus,
        RowFullFocus
    }

    public class GridOptionsClipboard
    {
        public DevExpress.Utils.DefaultBoolean AllowCopy { get; set; }
        public DevExpress.Utils.DefaultBoolean CopyCollapsedData { get; set; }
        public DevExpress.Export.ClipboardMode ClipboardMode { get; set; }
        public DevExpress.Export.PasteMode PasteMode { get; set; }
    }

    public partial class GridView
    {
        private readonly GridOptionsClipboard m_optionsClipboard = new GridOptionsClipboard();

        public event DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler CellValueChanged;
        public event EventHandler ColumnPositionChanged;
        public event DevExpress.XtraGrid.Views.Base.ColumnEventHandler ColumnWidthChanged;
        public event DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler CustomDrawCell;
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
        public event DevExpress.XtraGrid.Views.Base.RowFilterEventHandler CustomRowFilter;
        public event EventHandler StartSorting;
        public event EventHandler EndSorting;
        /// <summary>Raised for group rows; the view shows no group rows, so never.</summary>
        public event DevExpress.XtraGrid.Views.Base.RowEventHandler GroupRowCollapsed;
        public event DevExpress.XtraGrid.Views.Base.RowEventHandler GroupRowExpanded;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseWheel;
        public event EventHandler RowCountChanged;
        public event RowStyleEventHandler RowStyle;
        public event RowCellStyleEventHandler RowCellStyle;
        public event EventHandler ShownEditor;
        public event DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event EventHandler TopRowChanged;

        public GridOptionsClipboard OptionsClipboard { get { return m_optionsClipboard; } }

        protected override DevExpress.XtraGrid.Views.Base.ColumnViewOptionsSelection ViewOptionsSelection { get { return OptionsSelection; } }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public string PreviewFieldName { get; set; }
        public int PreviewLineCount { get; set; }

        public bool IsMultiSelect
        {
            get { return OptionsSelection.MultiSelect; }
        }

        /// <summary>The editor open in the focused cell, or null.</summary>
        public DevExpress.XtraEditors.BaseEdit ActiveEditor { get; private set; }

        /// <summary>The height of the rows.</summary>
        public int RowHeight
        {
            get { return GridControl == null ? m_rowHeight : GridControl.RowTemplate.Height; }
            set
            {
                m_rowHeight = value;
                if (GridControl == null || value <= 0)
                    return;
                GridControl.RowTemplate.Height = value;
                foreach (DataGridViewRow row in GridControl.Rows)
                    row.Height = value;
            }
        }

        private int m_rowHeight = -1;

        /// <summary>The first row shown at the top of the grid.</summary>
        public int TopRowIndex
        {
            get { return GridControl == null ? 0 : Math.Max(0, GridControl.FirstDisplayedScrollingRowIndex); }
            set
            {
                if (GridControl != null && GridControl.Rows.Count > 0)
                    GridControl.FirstDisplayedScrollingRowIndex = Math.Max(0, Math.Min(value, GridControl.Rows.Count - 1));
            }
        }

        /// <summary>The view shows no group rows: a handle is never one.</summary>
        public bool IsGroupRow(int rowHandle)
        {
            return false;
        }

        public int GetParentRowHandle(int rowHandle)
        {
            return DevExpress.XtraGrid.GridControl.InvalidRowHandle;
        }

        public string GetGroupRowDisplayText(int rowHandle)
        {
            return string.Empty;
        }

        public void ExpandGroupRow(int rowHandle)
        {
        }

        public GridHitInfo CalcHitInfo(int x, int y)
        {
            return CalcHitInfo(new Point(x, y));
        }

        /// <summary>Puts a value in the focused cell.</summary>
        public void SetFocusedValue(object value)
        {
            if (GridControl != null && GridControl.CurrentCell != null)
                GridControl.CurrentCell.Value = value;
        }

        /// <summary>Writes the open editor's value to its cell.</summary>
        public void PostEditor()
        {
            if (GridControl != null && GridControl.IsCurrentCellInEditMode)
                GridControl.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>Ends the edit of the focused row.</summary>
        public void UpdateCurrentRow()
        {
            if (GridControl != null)
                GridControl.EndEdit();
        }

        private bool isRowShown(int listSourceRow)
        {
            var handler = CustomRowFilter;
            if (handler == null)
                return true;
            var args = new DevExpress.XtraGrid.Views.Base.RowFilterEventArgs(listSourceRow, true);
            handler(this, args);
            return !args.Handled || args.Visible;
        }

        private DevExpress.Utils.DXMouseEventArgs dxArgs(MouseEventArgs e)
        {
            return new DevExpress.Utils.DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
        }

        /// <summary>Hands the grid's mouse, size, scroll, paint and edit events on as the view's own.</summary>
        private void attachViewEvents(GridControl grid)
        {
            grid.MouseDown += (s, e) => MouseDown?.Invoke(this, dxArgs(e));
            grid.MouseUp += (s, e) => MouseUp?.Invoke(this, dxArgs(e));
            grid.MouseWheel += (s, e) => MouseWheel?.Invoke(this, dxArgs(e));
            grid.ColumnDisplayIndexChanged += (s, e) => ColumnPositionChanged?.Invoke(this, EventArgs.Empty);
            grid.ColumnWidthChanged += (s, e) =>
            {
                GridColumn column = FindColumn(e.Column.Index);
                if (column != null)
                    ColumnWidthChanged?.Invoke(this, new DevExpress.XtraGrid.Views.Base.ColumnEventArgs(column));
            };
            grid.RowsAdded += (s, e) => RowCountChanged?.Invoke(this, EventArgs.Empty);
            grid.RowsRemoved += (s, e) => RowCountChanged?.Invoke(this, EventArgs.Empty);
            grid.Scroll += (s, e) =>
            {
                if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
                    TopRowChanged?.Invoke(this, EventArgs.Empty);
            };
            grid.CellValueChanged += (s, e) =>
            {
                if (e.RowIndex >= 0)
                    CellValueChanged?.Invoke(this, new DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs(e.RowIndex, FindColumn(e.ColumnIndex), grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
            };
            grid.EditingControlShowing += (s, e) => ShownEditor?.Invoke(this, EventArgs.Empty);
            grid.CellValidating += (s, e) =>
            {
                var handler = ValidatingEditor;
                if (handler == null || !grid.IsCurrentCellInEditMode)
                    return;
                var args = new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs(e.FormattedValue);
                handler(this, args);
                e.Cancel = !args.Valid;
                grid.Rows[e.RowIndex].ErrorText = args.Valid ? string.Empty : args.ErrorText;
            };
            // A row's and a cell's appearance are asked for as the cell is formatted.
            grid.CellFormatting += (s, e) =>
            {
                if (e.RowIndex < 0 || (RowStyle == null && RowCellStyle == null))
                    return;
                var appearance = new DevExpress.Utils.AppearanceObject();
                RowStyle?.Invoke(this, new RowStyleEventArgs(e.RowIndex, appearance));
                GridColumn column = FindColumn(e.ColumnIndex);
                if (column != null)
                    RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(e.RowIndex, column, e.Value, appearance));
                if (appearance.Options.UseBackColor || !appearance.BackColor.IsEmpty)
                    e.CellStyle.BackColor = appearance.BackColor;
                if (appearance.Options.UseForeColor || !appearance.ForeColor.IsEmpty)
                    e.CellStyle.ForeColor = appearance.ForeColor;
                if (appearance.Options.UseFont)
                    e.CellStyle.Font = appearance.Font;
            };
            grid.CellPainting += (s, e) =>
            {
                GridColumn column = e.ColumnIndex < 0 ? null : FindColumn(e.ColumnIndex);
                if (column == null)
                    return;
                if (e.RowIndex < 0)
                {
                    var handler = CustomDrawColumnHeader;
                    if (handler == null)
                        return;
                    var args = new ColumnHeaderCustomDrawEventArgs(e.Graphics, e.CellBounds, column, new GridColumnInfoArgs { Bounds = e.CellBounds, Caption = column.Caption });
                    handler(this, args);
                    e.Handled = args.Handled;
                }
                else
                {
                    var handler = CustomDrawCell;
                    if (handler == null)
                        return;
                    var appearance = new DevExpress.Utils.AppearanceObject { BackColor = e.CellStyle.BackColor, ForeColor = e.CellStyle.ForeColor, Font = e.CellStyle.Font };
                    var cell = new GridCellInfo { Bounds = e.CellBounds, CellValueRect = e.CellBounds, Editor = column.RealColumnEdit, CellValue = e.Value, ViewInfo = new DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo(e.Value) };
                    var args = new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs(e.Graphics, e.CellBounds, e.RowIndex, column, e.Value, Convert.ToString(e.FormattedValue), appearance, cell);
                    handler(this, args);
                    e.Handled = args.Handled;
                }
            };
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public partial class GridHitInfo
    {
        public bool InColumn
        {
            get { return HitTest == GridHitTest.Column; }
        }

        public bool InRowCell
        {
            get { return HitTest == GridHitTest.RowCell || (HitTest == GridHitTest.Row && Column != null); }
        }
    }

    public partial class GridCellInfo
    {
        public Rectangle CellValueRect { get; set; }
        public DevExpress.XtraEditors.Repository.RepositoryItem Editor { get; set; }
    }

    /// <summary>A row the view shows now.</summary>
    public class GridRowInfo
    {
        public int RowHandle { get; set; }
        public Rectangle Bounds { get; set; }
    }

    public partial class GridViewInfo
    {
        /// <summary>The rows shown on screen now.</summary>
        public System.Collections.Generic.List<GridRowInfo> RowsInfo
        {
            get
            {
                var rows = new System.Collections.Generic.List<GridRowInfo>();
                GridControl grid = m_view.GridControl;
                if (grid == null)
                    return rows;
                int first = Math.Max(0, grid.FirstDisplayedScrollingRowIndex);
                for (int i = first; i < first + grid.DisplayedRowCount(true) && i < grid.Rows.Count; i++)
                    rows.Add(new GridRowInfo { RowHandle = i, Bounds = grid.GetRowDisplayRectangle(i, false) });
                return rows;
            }
        }
    }
}

namespace DevExpress.Export
{
    public enum PasteMode
    {
        Default,
        None,
        Append,
        Update
    }

    public enum ClipboardMode
    {
        Default,
        PlainText,
        Formatted
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class BaseView
    {
        /// <summary>Runs once the view has become its grid's main view.</summary>
        internal virtual void OnAttached()
        {
        }
    }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    public enum ScrollBarOrientation
    {
        Default,
        Horizontal,
        Vertical
    }

    public class LayoutViewOptionsBehavior
    {
        public bool AllowExpandCollapse { get; set; } = true;
        public bool AllowRuntimeCustomization { get; set; } = true;
        public bool AutoPopulateColumns { get; set; } = true;
        public bool Editable { get; set; } = true;
        public DevExpress.XtraGrid.Views.Base.ScrollVisibility ScrollVisibility { get; set; } = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
    }

    public class LayoutViewOptionsCustomization
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool ShowGroupCardCaptions { get; set; } = true;
        public bool ShowGroupCardIndents { get; set; } = true;
        public bool ShowGroupCards { get; set; } = true;
        public bool ShowGroupFields { get; set; } = true;
        public bool ShowGroupHiddenItems { get; set; } = true;
        public bool ShowGroupLayout { get; set; } = true;
        public bool ShowGroupLayoutTreeView { get; set; } = true;
        public bool ShowGroupView { get; set; } = true;
        public bool ShowResetShrinkButtons { get; set; } = true;
        public bool ShowSaveLoadLayoutButtons { get; set; } = true;
    }

    public class LayoutViewOptionsView
    {
        public bool AllowHotTrackFields { get; set; } = true;
        public System.Drawing.ContentAlignment ContentAlignment { get; set; }
        public bool ShowCardBorderIfCaptionHidden { get; set; } = true;
        public bool ShowCardCaption { get; set; } = true;
        public bool ShowCardExpandButton { get; set; } = true;
        public bool ShowCardLines { get; set; } = true;
        public DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowHeaderPanel { get; set; } = true;
        public LayoutViewMode ViewMode { get; set; }
    }

    public class LayoutViewOptionsMultiRecordMode
    {
        public ScrollBarOrientation MultiColumnScrollBarOrientation { get; set; }
        public ScrollBarOrientation MultiRowScrollBarOrientation { get; set; }
    }

    public class LayoutViewOptionsItemText
    {
        public int TextToControlDistance { get; set; }
    }

    /// <summary>What a point of a layout view hits: the card of a row, and its field's column.</summary>
    public class LayoutViewHitInfo
    {
        public int RowHandle { get; set; }
        public DevExpress.XtraGrid.Columns.GridColumn Column { get; set; }
        public bool InCard { get { return RowHandle >= 0; } }
        public bool InField { get { return Column != null; } }
    }

    public partial class LayoutViewField
    {
        /// <summary>The column the field shows.</summary>
        public DevExpress.XtraGrid.Columns.LayoutViewColumn Column { get; internal set; }

        /// <summary>The width the field gives its editor: its own, less the text's when the text is shown; set, the field is sized to it.</summary>
        public int EditorPreferredWidth
        {
            get { return Math.Max(0, Width - (TextVisible ? TextSize.Width : 0)); }
            set { Size = new Size(value + (TextVisible ? TextSize.Width : 0), Height); }
        }
    }

    public partial class LayoutViewCard
    {
        private readonly LayoutViewOptionsItemText m_optionsItemText = new LayoutViewOptionsItemText();

        public DevExpress.Utils.GroupElementLocation HeaderButtonsLocation { get; set; }
        public new LayoutViewOptionsItemText OptionsItemText { get { return m_optionsItemText; } }
    }

    /// <summary>
    /// The card view's settings and events. The grid shows its rows in the plain table the grid
    /// control draws, so the events come from that table while this view is the main view.
    /// </summary>
    public partial class LayoutView
    {
        private readonly LayoutViewOptionsBehavior m_optionsBehavior = new LayoutViewOptionsBehavior();
        private readonly LayoutViewOptionsCustomization m_optionsCustomization = new LayoutViewOptionsCustomization();
        private readonly LayoutViewOptionsView m_optionsView = new LayoutViewOptionsView();
        private readonly LayoutViewOptionsMultiRecordMode m_optionsMultiRecordMode = new LayoutViewOptionsMultiRecordMode();
        private readonly LayoutViewOptionsItemText m_optionsItemText = new LayoutViewOptionsItemText();
        private readonly DevExpress.XtraGrid.Views.Base.ColumnViewOptionsSelection m_optionsSelection = new DevExpress.XtraGrid.Views.Base.ColumnViewOptionsSelection();
        private readonly System.Collections.Generic.List<DevExpress.XtraLayout.BaseLayoutItem> m_hiddenItems = new System.Collections.Generic.List<DevExpress.XtraLayout.BaseLayoutItem>();
        private GridControl m_hookedGrid;
        private int m_updateCount;

        public string Name { get; set; }
        public LayoutViewOptionsBehavior OptionsBehavior { get { return m_optionsBehavior; } }
        public LayoutViewOptionsCustomization OptionsCustomization { get { return m_optionsCustomization; } }
        public LayoutViewOptionsView OptionsView { get { return m_optionsView; } }
        public LayoutViewOptionsMultiRecordMode OptionsMultiRecordMode { get { return m_optionsMultiRecordMode; } }
        public LayoutViewOptionsItemText OptionsItemText { get { return m_optionsItemText; } }
        public new DevExpress.XtraGrid.Views.Base.ColumnViewOptionsSelection OptionsSelection { get { return m_optionsSelection; } }

        protected override DevExpress.XtraGrid.Views.Base.ColumnViewOptionsSelection ViewOptionsSelection { get { return m_optionsSelection; } }
        public System.Collections.Generic.List<DevExpress.XtraLayout.BaseLayoutItem> HiddenItems { get { return m_hiddenItems; } }
        public LayoutViewCard TemplateCard { get; set; }
        public Size CardMinSize { get; set; }
        public int CardHorzInterval { get; set; }
        public int CardVertInterval { get; set; }
        public int DetailHeight { get; set; }

        public event DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler CustomColumnSort;
        public event DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler CustomDrawCardFieldValue;
        public event DevExpress.XtraGrid.Views.Base.CustomDrawEventHandler CustomDrawEmptyForeground;
        public event DevExpress.XtraGrid.Views.Base.RowFilterEventHandler CustomRowFilter;
        public event EventHandler StartSorting;
        public event EventHandler EndSorting;
        public event DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler FocusedRowChanged;
        public event DevExpress.Data.SelectionChangedEventHandler SelectionChanged;
        public event KeyEventHandler KeyDown;
        public event MouseEventHandler MouseWheel;
        public event EventHandler RowCountChanged;
        public event DevExpress.XtraGrid.Views.Layout.Events.LayoutViewVisibleRecordIndexChangedEventHandler VisibleRecordIndexChanged;

        public void BeginUpdate()
        {
            if (m_updateCount++ == 0 && GridControl != null)
                GridControl.BeginUpdate();
        }

        public void EndUpdate()
        {
            if (m_updateCount == 0 || --m_updateCount > 0)
                return;
            if (GridControl != null)
                GridControl.EndUpdate();
        }

        /// <summary>Draws the view again.</summary>
        public void Refresh()
        {
            if (GridControl != null)
                GridControl.Invalidate();
        }

        /// <summary>The row of the table line under a point; the field's column when the line's cell shows one.</summary>
        public LayoutViewHitInfo CalcHitInfo(int x, int y)
        {
            var hitInfo = new LayoutViewHitInfo { RowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle };
            if (GridControl == null)
                return hitInfo;
            DataGridView.HitTestInfo hit = GridControl.HitTest(x, y);
            if (hit.Type == DataGridViewHitTestType.Cell)
            {
                hitInfo.RowHandle = hit.RowIndex;
                string property = GridControl.Columns[hit.ColumnIndex].DataPropertyName;
                hitInfo.Column = Columns.ColumnByFieldName(property);
            }
            return hitInfo;
        }

        private bool isMain
        {
            get { return GridControl != null && GridControl.MainView == this; }
        }

        internal override void OnAttached()
        {
            if (m_hookedGrid == GridControl)
                return;
            m_hookedGrid = GridControl;
            int focused = -1;
            m_hookedGrid.CurrentCellChanged += (s, e) =>
            {
                int row = m_hookedGrid.CurrentCell == null ? -1 : m_hookedGrid.CurrentCell.RowIndex;
                if (!isMain || row == focused)
                    return;
                int previous = focused;
                focused = row;
                FocusedRowChanged?.Invoke(this, new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(previous, row));
                int oldIndex = VisibleRecordIndex;
                VisibleRecordIndex = Math.Max(0, row);
                if (VisibleRecordIndex != oldIndex)
                    VisibleRecordIndexChanged?.Invoke(this, new DevExpress.XtraGrid.Views.Layout.Events.LayoutViewVisibleRecordIndexChangedEventArgs(VisibleRecordIndex, oldIndex));
            };
            m_hookedGrid.SelectionChanged += (s, e) =>
            {
                if (isMain)
                    SelectionChanged?.Invoke(this, new DevExpress.Data.SelectionChangedEventArgs());
            };
            m_hookedGrid.KeyDown += (s, e) =>
            {
                if (isMain)
                    KeyDown?.Invoke(this, e);
            };
            m_hookedGrid.MouseWheel += (s, e) =>
            {
                if (isMain)
                    MouseWheel?.Invoke(this, new DevExpress.Utils.DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
            };
            m_hookedGrid.RowsAdded += (s, e) =>
            {
                if (isMain)
                    RowCountChanged?.Invoke(this, EventArgs.Empty);
            };
            m_hookedGrid.RowsRemoved += (s, e) =>
            {
                if (isMain)
                    RowCountChanged?.Invoke(this, EventArgs.Empty);
            };
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class LayoutViewColumn
    {
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField m_field;

        /// <summary>The card field that shows the column; the field is given the column back.</summary>
        public DevExpress.XtraGrid.Views.Layout.LayoutViewField LayoutViewField
        {
            get { return m_field; }
            set
            {
                m_field = value;
                if (value != null)
                    value.Column = this;
            }
        }
    }
}

namespace DevExpress.Utils
{
    public partial class AppearanceObject
    {
        /// <summary>A brush of the fore color.</summary>
        public Brush GetForeBrush(GraphicsCache cache)
        {
            // This stub ignores the cache and makes a new brush on each call, while the suite
            // hands out a brush that the cache keeps and releases.
            return new SolidBrush(ForeColor);
        }

        /// <summary>Fills the rectangle with the back color.</summary>
        public void FillRectangle(GraphicsCache cache, Rectangle rectangle, bool useZeroOffset)
        {
            cache.FillRectangle(BackColor, rectangle);
        }
    }

    public partial class BaseAppearanceCollection
    {
        public AppearanceObject FocusedRow
        {
            get { return GetAppearance("FocusedRow"); }
        }
    }

    public partial class ToolTipControlInfo
    {
        public ToolTipControlInfo(object obj, string text)
            : this(obj, text, null)
        {
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>Names one cell of a grid for a tool tip: its row, column and part.</summary>
    public class CellToolTipInfo
    {
        public CellToolTipInfo(int rowHandle, DevExpress.XtraGrid.Columns.GridColumn column, object obj)
        {
            RowHandle = rowHandle;
            Column = column;
            Object = obj;
        }

        public int RowHandle { get; private set; }
        public DevExpress.XtraGrid.Columns.GridColumn Column { get; private set; }
        public object Object { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as CellToolTipInfo;
            return other != null && other.RowHandle == RowHandle && other.Column == Column && Equals(other.Object, Object);
        }

        public override int GetHashCode()
        {
            return RowHandle.GetHashCode() ^ (Column == null ? 0 : Column.GetHashCode());
        }
    }
}

namespace DevExpress.XtraGrid.Controls
{
    /// <summary>The grid's find panel: a box for the text and a button that starts the search.</summary>
    public class FindControl : UserControl
    {
        public FindControl()
        {
            FindButton = new Button { Text = "Find", Dock = DockStyle.Right };
            Controls.Add(FindButton);
        }

        public Button FindButton { get; private set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public enum PictureStoreMode
    {
        Default,
        Image,
        ByteArray
    }

    public partial class RepositoryItemPictureEdit
    {
        /// <summary>A picture editor whose settings go to a picture box of its own.</summary>
        public RepositoryItemPictureEdit()
            : this(new PictureBox())
        {
        }

        public System.Drawing.Drawing2D.InterpolationMode PictureInterpolationMode { get; set; }
        public PictureStoreMode PictureStoreMode { get; set; }
        public string NullText { get; set; }
        public int CustomHeight { get; set; }
        public Padding Padding { get; set; }
        public ContentAlignment PictureAlignment { get; set; }
        public double ZoomAccelerationFactor { get; set; } = 1d;
    }

    public partial class RepositoryItemButtonEdit
    {
        public DevExpress.XtraEditors.Controls.TextEditStyles TextEditStyle { get; set; }

        /// <summary>Raised when a button of the editor is clicked.</summary>
        public event DevExpress.XtraEditors.Controls.ButtonPressedEventHandler ButtonClick;
    }

    public partial class RepositoryItemCheckEdit
    {
        public bool AutoHeight { get; set; } = true;
    }
}

namespace DevExpress.Utils.Drawing
{
    public enum ObjectState
    {
        Normal,
        Hot,
        Pressed,
        Disabled,
        Selected
    }

    /// <summary>Draws an element from its view info: its bounds' border and its text.</summary>
    public class ObjectPainter
    {
        public virtual void DrawObject(DevExpress.Utils.GraphicsCache cache, object viewInfo)
        {
            var itemInfo = viewInfo as DevExpress.XtraLayout.ViewInfo.LayoutControlItemViewInfo;
            if (itemInfo == null)
                return;
            // This stub draws only a layout item's text, in the system font, and draws nothing for
            // other view infos, while the suite's painters draw the element as its skin shows it.
            TextRenderer.DrawText(cache.Graphics, itemInfo.Text ?? string.Empty, SystemFonts.DefaultFont, itemInfo.BoundsRelativeToControl, SystemColors.ControlText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }

        public static void DrawObject(DevExpress.Utils.GraphicsCache cache, ObjectPainter painter, object viewInfo)
        {
            if (painter != null)
                painter.DrawObject(cache, viewInfo);
        }
    }
}

namespace DevExpress.XtraLayout.ViewInfo
{
    /// <summary>Where an item of a layout is and the text it shows.</summary>
    public class LayoutControlItemViewInfo : BaseLayoutItemViewInfo
    {
        public LayoutControlItemViewInfo(Rectangle bounds, string text)
            : base(bounds)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}

namespace DevExpress.XtraLayout.Registrator
{
    /// <summary>The painters a layout draws its items with.</summary>
    public class LayoutPaintStyle
    {
        private readonly DevExpress.Utils.Drawing.ObjectPainter m_itemPainter = new DevExpress.Utils.Drawing.ObjectPainter();

        public object GetPainter(BaseLayoutItem item)
        {
            // Every item gets the same text painter here, whatever its kind, whereas the suite's
            // paint style gives a painter that fits the item's type.
            return m_itemPainter;
        }
    }
}

namespace DevExpress.XtraLayout
{
    /// <summary>A layout that draws its items.</summary>
    public interface ILayoutControl
    {
        DevExpress.XtraLayout.Registrator.LayoutPaintStyle PaintStyle { get; }
    }

    /// <summary>An item of a layout that shows an editor's value.</summary>
    public partial class LayoutRepositoryItem : LayoutControlItem
    {
        public DevExpress.XtraLayout.ViewInfo.LayoutControlItemViewInfo ViewInfo
        {
            get { return new DevExpress.XtraLayout.ViewInfo.LayoutControlItemViewInfo(new Rectangle(Location, Size), Text); }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    public partial class LayoutView : DevExpress.XtraLayout.ILayoutControl, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private readonly DevExpress.XtraLayout.Registrator.LayoutPaintStyle m_paintStyle = new DevExpress.XtraLayout.Registrator.LayoutPaintStyle();

        DevExpress.XtraLayout.Registrator.LayoutPaintStyle DevExpress.XtraLayout.ILayoutControl.PaintStyle
        {
            get { return m_paintStyle; }
        }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>What an editor draws in a cell: its value and the appearance of a disabled editor.</summary>
    public class BaseEditViewInfo
    {
        public BaseEditViewInfo(object editValue)
        {
            EditValue = editValue;
            AppearanceDisabled = new DevExpress.Utils.AppearanceObject { ForeColor = SystemColors.GrayText };
        }

        public object EditValue { get; private set; }
        public DevExpress.Utils.AppearanceObject AppearanceDisabled { get; private set; }
    }

    public class CheckObjectInfoArgs
    {
        public DevExpress.Utils.Drawing.ObjectState State { get; set; }
    }

    /// <summary>A check editor's view: its value and the check box's state.</summary>
    public class CheckEditViewInfo : BaseEditViewInfo
    {
        public CheckEditViewInfo(object editValue)
            : base(editValue)
        {
            CheckInfo = new CheckObjectInfoArgs();
        }

        public CheckObjectInfoArgs CheckInfo { get; private set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.Drawing
{
    public class GridViewDrawArgs
    {
        public GridViewDrawArgs(DevExpress.Utils.GraphicsCache cache, DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo viewInfo, Rectangle bounds)
        {
            Cache = cache;
            ViewInfo = viewInfo;
            Bounds = bounds;
        }

        public DevExpress.Utils.GraphicsCache Cache { get; private set; }
        public DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo ViewInfo { get; private set; }
        public Rectangle Bounds { get; private set; }
    }
}

namespace DevExpress.XtraGrid
{
    /// <summary>Draws a cell's editor: a check box for a check editor, else the value's text.</summary>
    public class GridEditorContainerHelper
    {
        private readonly GridControl m_grid;

        public GridEditorContainerHelper(GridControl grid)
        {
            m_grid = grid;
        }

        public void DrawCellEdit(DevExpress.XtraGrid.Views.Grid.Drawing.GridViewDrawArgs args, DevExpress.XtraEditors.Repository.RepositoryItem item, object viewInfo, DevExpress.Utils.AppearanceObject appearance, Point location)
        {
            // The item argument is not read here: the cell is drawn as a classic WinForms check
            // box or as plain text, while the suite draws the editor with the item's own painter
            // and settings.
            var checkInfo = viewInfo as DevExpress.XtraEditors.ViewInfo.CheckEditViewInfo;
            if (checkInfo != null)
            {
                ButtonState state = (Equals(checkInfo.EditValue, true) ? ButtonState.Checked : ButtonState.Normal)
                    | (checkInfo.CheckInfo.State == DevExpress.Utils.Drawing.ObjectState.Disabled ? ButtonState.Inactive : ButtonState.Normal);
                int size = Math.Min(13, args.Bounds.Height);
                ControlPaint.DrawCheckBox(args.Cache.Graphics, args.Bounds.X + (args.Bounds.Width - size) / 2, args.Bounds.Y + (args.Bounds.Height - size) / 2, size, size, state);
                return;
            }
            var editInfo = viewInfo as DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo;
            string text = editInfo == null || editInfo.EditValue == null ? string.Empty : Convert.ToString(editInfo.EditValue);
            var bounds = new Rectangle(location, new Size(args.Bounds.Right - location.X, args.Bounds.Bottom - location.Y));
            TextRenderer.DrawText(args.Cache.Graphics, text, appearance.Font ?? m_grid.Font, bounds, appearance.ForeColor.IsEmpty ? m_grid.ForeColor : appearance.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }

    public partial class GridControl
    {
        private GridEditorContainerHelper m_editorHelper;

        /// <summary>The helper that draws the cells' editors.</summary>
        internal GridEditorContainerHelper EditorHelper
        {
            get { return m_editorHelper ?? (m_editorHelper = new GridEditorContainerHelper(this)); }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public partial class GridCellInfo
    {
        public object CellValue { get; set; }
    }

    public partial class GridViewInfo
    {
        /// <summary>The view a cell's editor draws: a check editor's for a check column, else a plain one; both hold the cell's value.</summary>
        public DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo RequestCellEditViewInfo(GridCellInfo cell)
        {
            if (cell.Editor is DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)
                return new DevExpress.XtraEditors.ViewInfo.CheckEditViewInfo(cell.CellValue);
            return new DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo(cell.CellValue);
        }
    }
}
