// Stands in for the DevExpress WinForms suite: the table view of DevExpress.XtraGrid (GridView with
// its options, sorting, selection, focused cell and row (settable, with its change event, moves, row
// deletes and data updates that keep the focus), cell editing events (a check editor's value events
// among them), its empty-area drawing, hit test and view info; GridControl's repository items and data
// binding through its main view; GridColumn's sort and size settings), built on the WinForms
// DataGridView (only the members the parts call). Rows are shown in the view's sort order, one
// grid row a data row; group rows are not drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : EventArgs
    {
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>What a text editor shows in a cell; here it shows no context image.</summary>
    public class TextEditViewInfo
    {
        public Rectangle ContextImageBounds { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem
    {
        private bool m_enabled = true;

        public bool Enabled { get { return m_enabled; } set { m_enabled = value; } }
        public string Name { get; set; }
    }

    /// <summary>A check editor's settings; a cell edited through it raises its value events.</summary>
    public partial class RepositoryItemCheckEdit
    {
        public event DevExpress.XtraEditors.Controls.ChangingEventHandler EditValueChanging;
        public event EventHandler EditValueChanged;

        /// <summary>Asks EditValueChanging; false when a handler cancels the change.</summary>
        internal bool RaiseEditValueChanging(object editor, object oldValue, object newValue)
        {
            var args = new DevExpress.XtraEditors.Controls.ChangingEventArgs(oldValue, newValue);
            DevExpress.XtraEditors.Controls.ChangingEventHandler handler = EditValueChanging;
            if (handler != null)
            {
                handler(editor, args);
            }
            return !args.Cancel;
        }

        internal void RaiseEditValueChanged(object editor)
        {
            EventHandler handler = EditValueChanged;
            if (handler != null)
            {
                handler(editor, EventArgs.Empty);
            }
        }
    }

    public class RepositoryItemCollection : System.Collections.ObjectModel.Collection<RepositoryItem>
    {
        /// <summary>The item of that name, or null.</summary>
        public RepositoryItem this[string name]
        {
            get
            {
                foreach (RepositoryItem item in this)
                {
                    if (item.Name == name)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        public void AddRange(RepositoryItem[] items)
        {
            foreach (RepositoryItem item in items)
            {
                Add(item);
            }
        }
    }

    public partial class RepositoryItemTextEdit
    {
        private readonly ContextImageOptions m_contextImageOptions = new ContextImageOptions();

        public ContextImageOptions ContextImageOptions { get { return m_contextImageOptions; } }
    }

    public class ContextImageOptions
    {
        public Image Image { get; set; }
        public DevExpress.XtraEditors.ContextImageAlignment Alignment { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>An editor's value about to change; setting Cancel keeps the old value.</summary>
    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }
        public object NewValue { get; set; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);
}

namespace DevExpress.XtraEditors
{
    public enum ContextImageAlignment
    {
        Near,
        Far
    }
}

namespace DevExpress.Utils
{
    public partial class ToolTipControlInfo
    {
        public ToolTipControlInfo(object obj, string text, string title)
        {
            Object = obj;
            Text = text;
            Title = title;
        }

        public object Object { get; private set; }
        public string Text { get; private set; }
        public string Title { get; private set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point controlMousePosition)
        {
            SelectedControl = control;
            ControlMousePosition = controlMousePosition;
        }

        public Control SelectedControl { get; private set; }
        public Point ControlMousePosition { get; private set; }
        public object SelectedObject { get; set; }
        public ToolTipControlInfo Info { get; set; }
    }

    public partial class ToolTipController
    {
        /// <summary>Asked, as the pointer rests over a control, what tool tip to show.</summary>
        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        /// <summary>Shows the tool tip the handlers give for the point of the control, if any.</summary>
        public void ShowActiveObjectInfo(Control control, Point controlMousePosition)
        {
            var args = new ToolTipControllerGetActiveObjectInfoEventArgs(control, controlMousePosition);
            ToolTipControllerGetActiveObjectInfoEventHandler handler = GetActiveObjectInfo;
            if (handler != null)
            {
                handler(this, args);
            }
            // Only the info's text is shown, as a plain WinForms tool tip; its title is ignored,
            // unlike DevExpress, whose tool tips can show the title above the text.
            SetToolTip(control, args.Info == null ? null : args.Info.Text);
        }
    }

    /// <summary>The controller shared by the controls that set no own one.</summary>
    public class DefaultToolTipController : Component
    {
        private static readonly ToolTipController s_default = new ToolTipController();

        public DefaultToolTipController()
        {
        }

        public DefaultToolTipController(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public ToolTipController DefaultController { get { return s_default; } }

        /// <summary>
        /// The body is empty, so the argument changes nothing here, unlike DevExpress, where this
        /// method sets whether the tool tips of that control read HTML tags in their text.
        /// </summary>
        public void SetAllowHtmlText(Control control, DefaultBoolean value)
        {
        }
    }
}

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        private readonly ViewCollection m_viewCollection = new ViewCollection();
        private readonly DevExpress.XtraEditors.Repository.RepositoryItemCollection m_repositoryItems = new DevExpress.XtraEditors.Repository.RepositoryItemCollection();
        private object m_dataSource;
        private int m_updateCount;

        public ViewCollection ViewCollection { get { return m_viewCollection; } }
        public DevExpress.XtraEditors.Repository.RepositoryItemCollection RepositoryItems { get { return m_repositoryItems; } }

        public DevExpress.Utils.ToolTipController ToolTipController { get; set; }

        /// <summary>
        /// The rows' data. A table view with columns shows the rows in its sort order; otherwise
        /// the data grid binds the source itself.
        /// </summary>
        public new object DataSource
        {
            get { return m_dataSource; }
            set
            {
                m_dataSource = value;
                RefreshDataSource();
            }
        }

        public void BeginUpdate()
        {
            m_updateCount++;
            SuspendLayout();
        }

        public void EndUpdate()
        {
            m_updateCount = Math.Max(0, m_updateCount - 1);
            ResumeLayout();
            if (m_updateCount == 0)
            {
                Invalidate();
            }
        }

        public void RefreshDataSource()
        {
            GridView view = MainView as GridView;
            if (view != null && view.Columns.Count > 0)
            {
                // A table binds through its list (its rows' views).
                IListSource listSource = m_dataSource as IListSource;
                view.Bind(listSource != null ? listSource.GetList() : m_dataSource as IEnumerable);
            }
            else
            {
                base.DataSource = m_dataSource;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (ToolTipController != null)
            {
                ToolTipController.ShowActiveObjectInfo(this, e.Location);
            }
        }
    }

    public enum ColumnSortMode
    {
        Default,
        Value,
        DisplayText,
        Custom
    }

    public class ViewCollection : System.Collections.ObjectModel.Collection<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            foreach (BaseView view in views)
            {
                Add(view);
            }
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{

    public partial class GridColumn
    {
        private readonly AppearanceObject m_appearanceHeader = new AppearanceObject();
        private int m_width = 75;

        private bool m_visible = true;

        public string Name { get; set; }
        public DevExpress.XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }

        /// <summary>The grid column that shows this column once the view is bound.</summary>
        internal DataGridViewColumn GridViewColumn { get; set; }

        public bool Visible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                if (GridViewColumn != null)
                {
                    GridViewColumn.Visible = value;
                }
            }
        }

        /// <summary>Takes the column out of the grouping; the view draws no group rows, so its rows stay as they are.</summary>
        public void UnGroup()
        {
        }

        public string FieldNameSortGroup { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public AppearanceObject AppearanceHeader { get { return m_appearanceHeader; } }
        public int MinWidth { get; set; }

        public int Width
        {
            get { return m_width; }
            set { m_width = Math.Max(value, MinWidth); }
        }

        /// <summary>The width the caption needs in the header's font, with room for the margins.</summary>
        public int GetHeaderBestWidth()
        {
            return TextRenderer.MeasureText(Caption ?? string.Empty, AppearanceHeader.Font).Width + 12;
        }
    }

    public partial class OptionsColumn
    {
        private bool m_allowSize = true;

        public bool FixedWidth { get; set; }
        public DefaultBoolean AllowSort { get; set; }
        public bool AllowFocus { get; set; } = true;
        public bool AllowSize { get { return m_allowSize; } set { m_allowSize = value; } }
    }

    public partial class GridColumnCollection
    {
        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
            {
                Add(column);
            }
        }
    }

    public partial class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, DevExpress.Data.ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public GridColumn Column { get; private set; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; private set; }
    }

    public partial class GridColumnSortInfoCollection : System.Collections.ObjectModel.Collection<GridColumnSortInfo>
    {
        public void AddRange(GridColumnSortInfo[] infos)
        {
            foreach (GridColumnSortInfo info in infos)
            {
                Add(info);
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2)
        {
            Column = column;
            Value1 = value1;
            Value2 = value2;
        }

        public GridColumn Column { get; private set; }
        public object Value1 { get; private set; }
        public object Value2 { get; private set; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class RowObjectCustomDrawEventArgs : EventArgs
    {
        private readonly Action m_defaultDraw;

        public RowObjectCustomDrawEventArgs(Graphics graphics, Rectangle bounds, object info, Action defaultDraw)
        {
            Graphics = graphics;
            Bounds = bounds;
            Info = info;
            m_defaultDraw = defaultDraw;
        }

        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public object Info { get; private set; }
        public bool Handled { get; set; }

        public void DefaultDraw()
        {
            if (m_defaultDraw != null)
            {
                m_defaultDraw();
            }
        }
    }

    public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);

    /// <summary>What a view draws on its own: the graphics and the bounds to draw in.</summary>
    public class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(Graphics graphics, Rectangle bounds)
        {
            Graphics = graphics;
            Bounds = bounds;
        }

        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void CustomDrawEventHandler(object sender, CustomDrawEventArgs e);

    /// <summary>The row that had the focus and the row that has it now (-1 for none).</summary>
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest
    {
        None,
        Row,
        RowCell,
        Column
    }

    public partial class GridHitInfo
    {
        public GridHitTest HitTest { get; set; }
        public GridColumn Column { get; set; }
        public int RowHandle { get; set; }

        public bool InRow { get { return HitTest == GridHitTest.Row || HitTest == GridHitTest.RowCell; } }
    }

    public class GridGroupRowInfo
    {
        public string GroupText { get; set; }
        public string GroupValueText { get; set; }
    }

    public class GridColumnInfoArgs
    {
        public Rectangle Bounds { get; set; }
        public string Caption { get; set; }
    }

    public partial class GridCellInfo
    {
        public Rectangle Bounds { get; set; }
        public object ViewInfo { get; set; }
    }

    public class GridColumnsInfo
    {
        private readonly GridView m_view;

        internal GridColumnsInfo(GridView view)
        {
            m_view = view;
        }

        /// <summary>The header of a column: where the grid shows it and its caption.</summary>
        public GridColumnInfoArgs this[GridColumn column]
        {
            get
            {
                DataGridViewColumn gridColumn = m_view.FindGridColumn(column);
                Rectangle bounds = gridColumn == null || m_view.GridControl == null ? Rectangle.Empty
                    : m_view.GridControl.GetColumnDisplayRectangle(gridColumn.Index, false);
                return new GridColumnInfoArgs { Bounds = bounds, Caption = column.Caption };
            }
        }
    }

    public partial class GridViewInfo : DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo
    {
        private readonly GridView m_view;

        internal GridViewInfo(GridView view)
        {
            m_view = view;
            ColumnsInfo = new GridColumnsInfo(view);
        }

        public GridColumnsInfo ColumnsInfo { get; private set; }

        /// <summary>The cell at a hit, with a text editor's view for the text cells.</summary>
        public GridCellInfo GetGridCellInfo(GridHitInfo hitInfo)
        {
            DataGridViewColumn gridColumn = m_view.FindGridColumn(hitInfo.Column);
            if (gridColumn == null || hitInfo.RowHandle < 0 || m_view.GridControl == null)
            {
                return null;
            }
            return new GridCellInfo
            {
                Bounds = m_view.GridControl.GetCellDisplayRectangle(gridColumn.Index, hitInfo.RowHandle, false),
                ViewInfo = gridColumn is DataGridViewCheckBoxColumn ? null : new DevExpress.XtraEditors.ViewInfo.TextEditViewInfo()
            };
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode
    {
        RowSelect,
        CellSelect,
        CheckBoxRowSelect
    }

    public enum GroupDrawMode
    {
        Default,
        Standard,
        Office
    }

    public enum GroupFooterShowMode
    {
        Hidden,
        VisibleIfExpanded,
        VisibleAlways
    }

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, DevExpress.XtraEditors.Repository.RepositoryItem repositoryItem)
        {
            RowHandle = rowHandle;
            Column = column;
            RepositoryItem = repositoryItem;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public DevExpress.XtraEditors.Repository.RepositoryItem RepositoryItem { get; set; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public class GridOptionsBehavior
    {
        public DefaultBoolean AlignGroupSummaryInGroupRow { get; set; }
        public DefaultBoolean AllowFixedGroups { get; set; }
        public DefaultBoolean AllowGroupExpandAnimation { get; set; }
        public bool AutoExpandAllGroups { get; set; }
        public bool Editable { get; set; } = true;
        public DevExpress.Utils.EditorShowMode EditorShowMode { get; set; }
    }

    public class GridOptionsCustomization
    {
        /// <summary>
        /// These four default to false here, unlike DevExpress, where moving, resizing, filtering
        /// and grouping columns are allowed by default; in this stub they are only stored and
        /// change nothing in the grid.
        /// </summary>
        public bool AllowColumnMoving { get; set; }
        public bool AllowColumnResizing { get; set; }
        public bool AllowFilter { get; set; }
        public bool AllowGroup { get; set; }
        public DefaultBoolean AllowMergedGrouping { get; set; }
        public bool AllowQuickHideColumns { get; set; }
        public bool AllowSort { get; set; } = true;
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
        public bool EnableGroupPanelMenu { get; set; }
        public bool ShowAutoFilterRowItem { get; set; }
        public bool ShowDateTimeGroupIntervalItems { get; set; }
        public bool ShowGroupSortSummaryItems { get; set; }
    }

    public class GridOptionsSelection : DevExpress.XtraGrid.Views.Base.ColumnViewOptionsSelection
    {
        private readonly GridView m_view;
        private bool m_multiSelect;

        internal GridOptionsSelection(GridView view)
        {
            m_view = view;
        }

        public override bool MultiSelect
        {
            get { return m_multiSelect; }
            set { m_multiSelect = value; m_view.ApplyOptions(); }
        }

        public GridMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; }
        public int CheckBoxSelectorColumnWidth { get; set; }
        public bool InvertSelection { get; set; }
        public DefaultBoolean ShowCheckBoxSelectorInGroupRow { get; set; }
    }

    public class GridOptionsView
    {
        private readonly GridView m_view;
        private bool m_showColumnHeaders = true;
        private bool m_showIndicator = true;

        internal GridOptionsView(GridView view)
        {
            m_view = view;
        }

        public GroupDrawMode GroupDrawMode { get; set; }
        public GroupFooterShowMode GroupFooterShowMode { get; set; }
        public bool ShowChildrenInGroupPanel { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ColumnAutoWidth { get; set; } = true;
        /// <summary>
        /// These three, and ColumnAutoWidth above, are only stored: odd rows, grid lines and column
        /// widths stay as the DataGridView draws them, unlike DevExpress, where these options
        /// change how the view is drawn.
        /// </summary>
        public bool EnableAppearanceOddRow { get; set; }
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public DefaultBoolean ShowVerticalLines { get; set; }
        /// <summary>Shows the preview field's text under each row.</summary>
        public bool ShowPreview { get; set; }
        public bool ShowDetailButtons { get; set; }

        public bool ShowColumnHeaders
        {
            get { return m_showColumnHeaders; }
            set { m_showColumnHeaders = value; m_view.ApplyOptions(); }
        }

        public bool ShowIndicator
        {
            get { return m_showIndicator; }
            set { m_showIndicator = value; m_view.ApplyOptions(); }
        }
    }

    /// <summary>Master-detail, filter and find settings: the view shows no detail views, filter menus or find panel.</summary>
    public class GridOptionsDetail
    {
        public bool EnableMasterViewMode { get; set; }
    }

    public class GridOptionsFilter
    {
        public bool AllowColumnMRUFilterList { get; set; }
        public bool AllowFilterEditor { get; set; }
        public bool AllowFilterIncrementalSearch { get; set; }
        public bool AllowMRUFilterList { get; set; }
        public bool AllowMultiSelectInCheckedFilterPopup { get; set; }
    }

    public class GridOptionsFind
    {
        public bool AllowFindPanel { get; set; }
        public int FindDelay { get; set; } = 1000;
    }

    public class GridOptionsNavigation
    {
        private readonly GridView m_view;
        private bool m_useTabKey = true;

        internal GridOptionsNavigation(GridView view)
        {
            m_view = view;
        }

        /// <summary>False: the Tab key leaves the grid rather than moving between cells.</summary>
        public bool UseTabKey
        {
            get { return m_useTabKey; }
            set { m_useTabKey = value; m_view.ApplyOptions(); }
        }
    }

    public class GridViewAppearances
    {
        private readonly AppearanceObject m_groupRow = new AppearanceObject();

        public AppearanceObject GroupRow { get { return m_groupRow; } }
    }

    public partial class GridView : ISupportInitialize
    {
        private readonly List<object> m_rows = new List<object>();
        private readonly Dictionary<GridColumn, DataGridViewColumn> m_gridColumns = new Dictionary<GridColumn, DataGridViewColumn>();
        private GridControl m_attachedGrid;

        public GridView()
        {
            OptionsBehavior = new GridOptionsBehavior();
            OptionsCustomization = new GridOptionsCustomization();
            OptionsMenu = new GridOptionsMenu();
            OptionsSelection = new GridOptionsSelection(this);
            OptionsView = new GridOptionsView(this);
            PaintAppearance = new GridViewAppearances();
        }

        public string Name { get; set; }
        public int GroupCount { get; set; }
        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridOptionsCustomization OptionsCustomization { get; private set; }
        public GridOptionsMenu OptionsMenu { get; private set; }
        public new GridOptionsSelection OptionsSelection { get; private set; }
        public GridOptionsView OptionsView { get; private set; }
        public GridViewAppearances PaintAppearance { get; private set; }
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        private GridOptionsNavigation m_optionsNavigation;
        public GridOptionsNavigation OptionsNavigation { get { return m_optionsNavigation ?? (m_optionsNavigation = new GridOptionsNavigation(this)); } }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event EventHandler DoubleClick;
        public event CellValueChangedEventHandler CellValueChanging;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event DevExpress.Data.SelectionChangedEventHandler SelectionChanged;
        public event RowObjectCustomDrawEventHandler CustomDrawGroupRow;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event DevExpress.XtraGrid.Views.Base.CustomDrawEventHandler CustomDrawEmptyForeground;
        public event CancelEventHandler ShowingEditor;

        /// <summary>The column of the grid's current cell, or null.</summary>
        public GridColumn FocusedColumn
        {
            get { return GridControl == null || GridControl.CurrentCell == null ? null : FindColumn(GridControl.CurrentCell.ColumnIndex); }
        }


        /// <summary>The number of data rows.</summary>
        public int DataRowCount
        {
            get { return m_rows.Count; }
        }

        public void MoveNext()
        {
            FocusedRowHandle = FocusedRowHandle + 1;
        }

        public void MovePrev()
        {
            FocusedRowHandle = Math.Max(0, FocusedRowHandle - 1);
        }

        /// <summary>Removes the selected rows from the grid's data source list and shows the rest.</summary>
        public void DeleteSelectedRows()
        {
            // A source that is not an IList, such as a DataTable bound directly, is left as it is
            // and no row is removed, unlike DevExpress, which deletes the selected rows through
            // its data controller for any editable source.
            IList source = GridControl == null ? null : GridControl.DataSource as IList;
            if (source == null)
            {
                return;
            }
            foreach (object row in GetSelectedRows().Select(GetRow).Where(r => r != null).ToList())
            {
                source.Remove(row);
            }
            GridControl.RefreshDataSource();
        }

        /// <summary>A data reload between this and EndDataUpdate keeps the focused row handle and reports no focus changes.</summary>
        public override void BeginDataUpdate()
        {
            if (m_dataUpdateCount++ == 0)
            {
                m_dataUpdateFocus = FocusedRowHandle;
            }
        }

        /// <summary>Puts the focus back on the handle it had (or the last row), reporting it when the row changed.</summary>
        public override void EndDataUpdate()
        {
            if (m_dataUpdateCount == 0 || --m_dataUpdateCount > 0 || GridControl == null)
            {
                return;
            }
            int focus = Math.Min(m_dataUpdateFocus, GridControl.Rows.Count - 1);
            if (focus >= 0)
            {
                m_focusedRow = -2;
                FocusedRowHandle = focus;
            }
            raiseFocusedRowChanged();
        }

        private int m_dataUpdateCount;
        private int m_dataUpdateFocus = -1;
        private int m_focusedRow = -1;

        private void raiseFocusedRowChanged()
        {
            int focused = FocusedRowHandle;
            if (m_dataUpdateCount > 0 || focused == m_focusedRow)
            {
                return;
            }
            int previous = m_focusedRow;
            m_focusedRow = focused;
            FocusedRowChangedEventHandler handler = FocusedRowChanged;
            if (handler != null)
            {
                handler(this, new FocusedRowChangedEventArgs(previous, focused));
            }
        }

        /// <summary>Shows the rows' values again (the grid reads them from the bound rows).</summary>
        public override void RefreshData()
        {
            // This only repaints the control: rows are not read again from the source and not
            // sorted again, unlike DevExpress's RefreshData, which reloads the view's data; a call
            // to GridControl.RefreshDataSource is needed for that.
            if (GridControl != null)
            {
                GridControl.Refresh();
            }
        }

        /// <summary>Group rows are not drawn: every data row is shown already.</summary>
        public void ExpandAllGroups()
        {
        }

        /// <summary>
        /// BeginInit and EndInit are empty here, so nothing is deferred while the view is being set
        /// up, unlike DevExpress, which holds back layout and data updates until EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>The data row shown at a row handle (the grid row's index), or null.</summary>
        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < m_rows.Count ? m_rows[rowHandle] : null;
        }


        public void LayoutChanged()
        {
            if (GridControl != null)
            {
                GridControl.Invalidate();
            }
        }

        public GridViewInfo GetViewInfo()
        {
            return new GridViewInfo(this);
        }

        public GridHitInfo CalcHitInfo(Point point)
        {
            // Only cells and column headers are recognized, so HitTest is never Row; a click on
            // the row header or on the empty area gives None with RowHandle -1, unlike DevExpress,
            // which has hit kinds of its own for those areas.
            var hitInfo = new GridHitInfo { RowHandle = -1 };
            if (GridControl == null)
            {
                return hitInfo;
            }
            DataGridView.HitTestInfo hit = GridControl.HitTest(point.X, point.Y);
            if (hit.Type == DataGridViewHitTestType.Cell)
            {
                hitInfo.HitTest = GridHitTest.RowCell;
                hitInfo.RowHandle = hit.RowIndex;
                hitInfo.Column = FindColumn(hit.ColumnIndex);
            }
            else if (hit.Type == DataGridViewHitTestType.ColumnHeader)
            {
                hitInfo.HitTest = GridHitTest.Column;
                hitInfo.Column = FindColumn(hit.ColumnIndex);
            }
            return hitInfo;
        }

        internal DataGridViewColumn FindGridColumn(GridColumn column)
        {
            DataGridViewColumn gridColumn;
            return column != null && m_gridColumns.TryGetValue(column, out gridColumn) ? gridColumn : null;
        }

        private GridColumn FindColumn(int index)
        {
            return m_gridColumns.Where(p => p.Value.Index == index).Select(p => p.Key).FirstOrDefault();
        }

        internal void ApplyOptions()
        {
            if (GridControl == null)
            {
                return;
            }
            GridControl.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            GridControl.RowHeadersVisible = OptionsView.ShowIndicator;
            GridControl.MultiSelect = OptionsSelection.MultiSelect;
            // MultiSelectMode is ignored and selection is always by whole rows, unlike DevExpress,
            // where CellSelect selects single cells and CheckBoxRowSelect adds a column of check
            // boxes for selecting rows.
            GridControl.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            GridControl.StandardTab = !OptionsNavigation.UseTabKey;
        }

        /// <summary>
        /// Shows the rows of the source in the sort order of SortInfo (a column of the Custom sort
        /// mode asks CustomColumnSort; equal rows keep their order), with a grid column for each
        /// column of the view: a check box for a field of yes or no.
        /// </summary>
        internal void Bind(IEnumerable source)
        {
            // The grid is bound to a new BindingList copied from the sorted rows, so a later
            // change to the source list shows only after another RefreshDataSource, unlike
            // DevExpress, which follows the change notices of a bound IBindingList. Grid columns
            // are built only while the grid has none, so columns added to the view after the first
            // bind get no grid column.
            GridControl grid = GridControl;
            attach(grid);
            m_rows.Clear();
            if (source != null)
            {
                m_rows.AddRange(source.Cast<object>().Where((row, index) => isRowShown(index)));
            }
            List<object> ordered = m_rows.ToList();
            if (SortInfo.Count > 0)
            {
                StartSorting?.Invoke(this, EventArgs.Empty);
                var indexed = m_rows.Select((row, index) => new KeyValuePair<int, object>(index, row)).ToList();
                indexed.Sort((a, b) =>
                {
                    foreach (GridColumnSortInfo info in SortInfo)
                    {
                        int result = compare(info.Column, a.Value, b.Value);
                        if (info.SortOrder == DevExpress.Data.ColumnSortOrder.Descending)
                        {
                            result = -result;
                        }
                        if (result != 0)
                        {
                            return result;
                        }
                    }
                    return a.Key.CompareTo(b.Key);
                });
                ordered = indexed.Select(p => p.Value).ToList();
                EndSorting?.Invoke(this, EventArgs.Empty);
            }
            m_rows.Clear();
            m_rows.AddRange(ordered);

            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            if (grid.Columns.Count == 0)
            {
                m_gridColumns.Clear();
                PropertyDescriptorCollection rowProperties = m_rows.Count > 0 ? TypeDescriptor.GetProperties(m_rows[0]) : null;
                foreach (GridColumn column in Columns)
                {
                    var property = rowProperties == null ? null : rowProperties[column.FieldName ?? string.Empty];
                    DataGridViewColumn gridColumn = property != null && property.PropertyType == typeof(bool)
                        ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                    gridColumn.Name = column.Name;
                    gridColumn.DataPropertyName = column.FieldName;
                    gridColumn.HeaderText = column.Caption;
                    gridColumn.Width = column.Width;
                    gridColumn.MinimumWidth = Math.Max(2, column.MinWidth);
                    gridColumn.Resizable = column.OptionsColumn.AllowSize ? DataGridViewTriState.True : DataGridViewTriState.False;
                    // A click on a header never sorts here, unlike DevExpress, where it sorts by
                    // that column when sorting is allowed; the rows are ordered only by SortInfo,
                    // and only when Bind runs.
                    gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                    gridColumn.Visible = column.Visible;
                    gridColumn.DefaultCellStyle.Format = column.DisplayFormat.FormatString;
                    gridColumn.DefaultCellStyle.FormatProvider = column.DisplayFormat.Format;
                    column.GridViewColumn = gridColumn;
                    m_gridColumns[column] = gridColumn;
                    grid.Columns.Add(gridColumn);
                }
            }
            ApplyOptions();
            ((DataGridView)grid).DataSource = new BindingList<object>(m_rows.ToList());
            foreach (KeyValuePair<GridColumn, DataGridViewColumn> pair in m_gridColumns)
            {
                pair.Value.ReadOnly = !pair.Key.OptionsColumn.AllowEdit || !OptionsBehavior.Editable;
            }
        }

        private int compare(GridColumn column, object row1, object row2)
        {
            object value1 = getValue(row1, column.FieldNameSortGroup ?? column.FieldName);
            object value2 = getValue(row2, column.FieldNameSortGroup ?? column.FieldName);
            if (column.SortMode == ColumnSortMode.Custom)
            {
                var args = new CustomColumnSortEventArgs(column, value1, value2);
                CustomColumnSortEventHandler handler = CustomColumnSort;
                if (handler != null)
                {
                    handler(this, args);
                }
                if (args.Handled)
                {
                    return args.Result;
                }
            }
            return Comparer<object>.Default.Compare(value1, value2);
        }

        private static object getValue(object row, string fieldName)
        {
            // The row's descriptor also gives a table row's fields.
            PropertyDescriptor property = row == null || fieldName == null ? null : TypeDescriptor.GetProperties(row)[fieldName];
            return property == null ? null : property.GetValue(row);
        }

        private void raiseCellValueChanging(int rowHandle, int columnIndex, object value)
        {
            CellValueChangedEventHandler handler = CellValueChanging;
            if (handler != null)
            {
                handler(this, new CellValueChangedEventArgs(rowHandle, FindColumn(columnIndex), value));
            }
        }

        private void attach(GridControl grid)
        {
            if (m_attachedGrid == grid)
            {
                return;
            }
            m_attachedGrid = grid;
            // The bound list holds the rows themselves, so an edit in a cell writes to the row.
            grid.CellBeginEdit += (s, e) =>
            {
                GridColumn column = FindColumn(e.ColumnIndex);
                if (column == null)
                {
                    return;
                }
                var showing = new CancelEventArgs();
                CancelEventHandler showingHandler = ShowingEditor;
                if (showingHandler != null)
                {
                    showingHandler(this, showing);
                }
                if (showing.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                var args = new CustomRowCellEditEventArgs(e.RowIndex, column, null);
                CustomRowCellEditEventHandler handler = CustomRowCellEdit;
                if (handler != null)
                {
                    handler(this, args);
                }
                if (!column.OptionsColumn.AllowEdit || (args.RepositoryItem != null && !args.RepositoryItem.Enabled))
                {
                    e.Cancel = true;
                }
            };
            // A cell's new value is reported once an edit makes the cell dirty, or else when the
            // edit is committed. A column edited through a check editor asks its EditValueChanging
            // first (a cancelled change keeps the value the edit began with) and raises its
            // EditValueChanged once the row holds the new value.
            bool reported = false;
            object beginValue = null;
            grid.CellBeginEdit += (s, e) =>
            {
                reported = false;
                beginValue = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            };
            Func<DataGridViewCell, DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit> checkEditOf = cell =>
            {
                GridColumn column = FindColumn(cell.ColumnIndex);
                return column == null ? null : column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit;
            };
            grid.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (!grid.IsCurrentCellDirty || reported)
                {
                    return;
                }
                // Only the first change that makes the cell dirty is reported for each edit,
                // unlike DevExpress, which raises CellValueChanging on every change of the
                // editor's value, for example on each key typed.
                reported = true;
                DataGridViewCell cell = grid.CurrentCell;
                var checkEdit = checkEditOf(cell);
                if (checkEdit != null && !checkEdit.RaiseEditValueChanging(grid, beginValue, cell.EditedFormattedValue))
                {
                    grid.CancelEdit();
                    grid.EndEdit();
                    cell.Value = beginValue;
                    return;
                }
                raiseCellValueChanging(cell.RowIndex, cell.ColumnIndex, cell.EditedFormattedValue);
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                if (checkEdit != null)
                {
                    checkEdit.RaiseEditValueChanged(grid);
                }
            };
            grid.CellValueChanged += (s, e) =>
            {
                if (reported || e.RowIndex < 0)
                {
                    return;
                }
                reported = true;
                DataGridViewCell cell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                var checkEdit = checkEditOf(cell);
                if (checkEdit != null && !checkEdit.RaiseEditValueChanging(grid, beginValue, cell.Value))
                {
                    cell.Value = beginValue;
                    return;
                }
                raiseCellValueChanging(e.RowIndex, e.ColumnIndex, cell.Value);
                if (checkEdit != null)
                {
                    checkEdit.RaiseEditValueChanged(grid);
                }
            };
            // With no rows, the view lets its handlers draw on the empty area below the headers.
            grid.Paint += (s, e) =>
            {
                DevExpress.XtraGrid.Views.Base.CustomDrawEventHandler handler = CustomDrawEmptyForeground;
                if (handler == null || m_rows.Count > 0)
                {
                    return;
                }
                int top = grid.ColumnHeadersVisible ? grid.ColumnHeadersHeight : 0;
                var bounds = new Rectangle(0, top, grid.ClientSize.Width, Math.Max(0, grid.ClientSize.Height - top));
                handler(this, new DevExpress.XtraGrid.Views.Base.CustomDrawEventArgs(e.Graphics, bounds));
            };
            grid.CurrentCellChanged += (s, e) => raiseFocusedRowChanged();
            attachViewEvents(grid);
            grid.DoubleClick += (s, e) =>
            {
                EventHandler handler = DoubleClick;
                if (handler != null)
                {
                    handler(this, e);
                }
            };
            grid.SelectionChanged += (s, e) =>
            {
                DevExpress.Data.SelectionChangedEventHandler handler = SelectionChanged;
                if (handler != null)
                {
                    handler(this, new DevExpress.Data.SelectionChangedEventArgs());
                }
            };
        }
    }
}
