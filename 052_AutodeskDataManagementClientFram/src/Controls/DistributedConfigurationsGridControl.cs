/*
 * A WinForms user control that shows distributed configuration items in a DevExpress grid. Rows
 * are grouped by group display name in an order the caller supplies, and a checkbox column shows
 * each row's IsDistributed flag. The constructor binds the caller's list and wires the grid
 * events, and SetResetMode switches between checkbox multi-row selection with the distributed
 * checkbox locked and single selection with it editable. Checkbox edits raise OnDistributedChanged
 * and selection changes raise OnSelectionChanged. The IsDistributedConfigModified callback decides
 * which name cells get an info image whose tooltip reports a modification.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    public class DistributedConfigurationsGridControl : UserControl
    {
        private List<DistributedConfigurationDataToDisplayBase> m_dataset;
        /// <summary>
        /// Group names in display order, read by GridView_CustomColumnSort. A name absent from the
        /// list has index -1, so it sorts before every listed name.
        /// </summary>
        private List<string> m_sortedColumnValues;
        private bool m_resetMode;
        /// <summary>
        /// Swapped in per cell by GridView_CustomRowCellEdit when the control is read-only or in
        /// reset mode.
        /// </summary>
        private readonly RepositoryItemCheckEdit m_RepositoryItemCheckEditDisabled = new RepositoryItemCheckEdit { Enabled = false };
        /// <summary>
        /// Shown only on name cells of modified rows. The tooltip handler checks whether the mouse
        /// is over this editor's context image.
        /// </summary>
        private readonly RepositoryItemTextEdit m_RepositoryItemTextEdit = new RepositoryItemTextEdit
        {
            ContextImageOptions = { Image = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.Info), Alignment = ContextImageAlignment.Far }
        };
        /// <summary>
        /// Receives a group ID and an item ID. When it is null, IsModified treats every row as
        /// unmodified.
        /// </summary>
        public Func<string, string, bool> IsDistributedConfigModified;
        private bool m_readOnlyMode;

        public DistributedConfigurationsGridControl(List<DistributedConfigurationDataToDisplayBase> displayItems, List<string> sortedColumnValues, bool readOnlyMode)
        {
            InitializeComponent();

            m_readOnlyMode = readOnlyMode;
            m_configurationsGridControl.ToolTipController = m_defaultToolTipController.DefaultController;

            m_dataset = displayItems;
            m_sortedColumnValues = sortedColumnValues;

            m_configurationsGridView.CellValueChanging += GridView_CellValueChanging;
            m_configurationsGridView.CustomRowCellEdit += GridView_CustomRowCellEdit;
            m_configurationsGridView.SelectionChanged += GridView_SelectionChanged;
            m_configurationsGridView.CustomDrawGroupRow += GridView_CustomDrawGroupRow;
            m_configurationsGridView.CustomColumnSort += GridView_CustomColumnSort;

            // Removed again on Disposed, so the controller stops calling into a disposed control.
            m_defaultToolTipController.DefaultController.GetActiveObjectInfo += DefaultController_GetActiveObjectInfo;

            Disposed += (s, e) =>
            {
                m_defaultToolTipController.DefaultController.GetActiveObjectInfo -= DefaultController_GetActiveObjectInfo;
            };

            // The grid is bound to the same list instance that GetDataset returns.
            m_configurationsGridControl.DataSource = m_dataset;
            FixDistributedColumnWidth();

            // Read-only locks the column here, and SetResetMode leaves AllowEdit untouched in
            // read-only mode, so it stays locked.
            if (m_readOnlyMode)
            {
                m_distributedGridColumn.OptionsColumn.AllowEdit = false;
            }
        }

        /// <summary>
        /// Reset mode turns on multi-row checkbox selection and locks the distributed checkbox.
        /// Leaving reset mode unlocks the checkbox unless the control is read-only.
        /// </summary>
        public void SetResetMode(bool resetMode)
        {
            m_resetMode = resetMode;
            if (m_resetMode)
            {
                m_configurationsGridView.OptionsSelection.MultiSelect = true;
                m_configurationsGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
                m_configurationsGridView.OptionsSelection.CheckBoxSelectorColumnWidth = 30;
                if (!m_readOnlyMode)
                {
                    m_distributedGridColumn.OptionsColumn.AllowEdit = false;
                }
            }
            else
            {
                m_configurationsGridView.OptionsSelection.MultiSelect = false;
                // The checkbox selector mode stays, but with MultiSelect off only one row can be
                // selected.
                m_configurationsGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
                if (!m_readOnlyMode)
                {
                    m_distributedGridColumn.OptionsColumn.AllowEdit = true;
                }
            }
        }

        public List<DistributedConfigurationDataToDisplayBase> GetDataset()
        {
            return m_dataset;
        }
        /// <summary>
        /// Wrapping the rebinding in BeginUpdate and EndUpdate makes the grid redraw once instead
        /// of on every step.
        /// </summary>
        public void SetDataset(List<DistributedConfigurationDataToDisplayBase> dataset)
        {
            m_configurationsGridControl.BeginUpdate();
            m_dataset = dataset;
            m_configurationsGridControl.DataSource = dataset;
            m_configurationsGridControl.RefreshDataSource();
            m_configurationsGridControl.EndUpdate();
        }
        /// <summary>
        /// Items come back in the order of GetSelectedRows, each row handle resolved to its bound
        /// object.
        /// </summary>
        public List<DistributedConfigurationDataToDisplayBase> GetSelectedItems()
        {
            var selectedItems = new List<DistributedConfigurationDataToDisplayBase>();
            foreach (var selectedRow in m_configurationsGridView.GetSelectedRows())
            {
                selectedItems.Add((DistributedConfigurationDataToDisplayBase)m_configurationsGridView.GetRow(selectedRow));
            }
            return selectedItems;
        }

        /// <summary>
        /// Forces a layout pass, so per-cell editors and the modified markers are worked out again.
        /// </summary>
        public void RefreshUI()
        {
            m_configurationsGridView.LayoutChanged();
        }

        /// <summary>
        /// Only changes in the distributed column are reported. Other columns raise nothing.
        /// </summary>
        private void GridView_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            if (e.Column.Equals(m_distributedGridColumn))
                OnDistributedChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Chooses an editor per cell: a locked checkbox in read-only or reset mode, and the
        /// info-image text editor for modified names. All other cells keep their column's default
        /// editor.
        /// </summary>
        private void GridView_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            if (e.Column.Equals(m_distributedGridColumn))
            {
                if (m_readOnlyMode || m_resetMode)
                {
                    e.RepositoryItem = m_RepositoryItemCheckEditDisabled;
                }
            }
            else if (e.Column.Equals(m_nameGridColumn))
            {
                if (IsModified(e.RowHandle))
                {
                    e.RepositoryItem = m_RepositoryItemTextEdit;
                }
            }
        }

        private void GridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            OnSelectionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Column headers are hidden, so the distributed column's caption is painted onto each
        /// group row, lined up with that column. The text is offset by a fifth of the row height; a
        /// 25 px group row puts it 5 px below the row top.
        /// </summary>
        private void GridView_CustomDrawGroupRow(object sender, DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs e)
        {
            var gridView = sender as GridView;
            var rowInfo = e.Info as GridGroupRowInfo;
            var viewInfo = gridView.GetViewInfo() as GridViewInfo;

            // Shows only the group value, without the column caption prefix.
            rowInfo.GroupText = rowInfo.GroupValueText;

            var columnBounds = viewInfo.ColumnsInfo[m_distributedGridColumn].Bounds;
            var columnHeaderInfo = viewInfo.ColumnsInfo[m_distributedGridColumn];
            var caption = columnHeaderInfo.Caption;

            var markBounds = new Rectangle(columnBounds.X,
                e.Bounds.Y + e.Bounds.Height / 5, columnBounds.Width,
                e.Bounds.Height);
            // The default group row is drawn first, so the caption is painted on top of it.
            e.DefaultDraw();

            using (var brush = new SolidBrush(gridView.PaintAppearance.GroupRow.GetForeColor()))
                e.Graphics.DrawString(caption,
                    gridView.PaintAppearance.GroupRow.GetFont(), brush,
                    markBounds);

            // Handled stops the grid from drawing the group row a second time over the caption.
            e.Handled = true;
        }

        /// <summary>
        /// Shows the modified tooltip only while the mouse is over the info image in a name cell.
        /// </summary>
        private void DefaultController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
                var hitInfo = m_configurationsGridView.CalcHitInfo(e.ControlMousePosition);

                if (hitInfo.HitTest != GridHitTest.RowCell || hitInfo.Column != m_nameGridColumn) return;

            var cellInfo = (m_configurationsGridView.GetViewInfo() as GridViewInfo)?.GetGridCellInfo(hitInfo);

            if (!(cellInfo?.ViewInfo is TextEditViewInfo viewInfo)) return;
            var cursorPosition = e.ControlMousePosition;
                // Context image bounds are relative to the cell, so the mouse point is shifted by
                // the cell origin. A mouse point of 120,45 in a cell at 100,40 becomes 20,5.
                cursorPosition.Offset(-cellInfo.Bounds.X, -cellInfo.Bounds.Y);

            if (viewInfo.ContextImageBounds.Contains(cursorPosition))
            {
                e.SelectedObject = m_configurationsGridControl; 
                e.Info = new DevExpress.Utils.ToolTipControlInfo(m_configurationsGridControl, Resource.DCModifiedMessage, Resource.DCModifiedTitle);
            }
        }

        /// <summary>
        /// Orders groups by their position in m_sortedColumnValues instead of alphabetically. Equal
        /// names compare as 0; otherwise the name with the higher index sorts after the other.
        /// </summary>
        private void GridView_CustomColumnSort(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e)
        {
            if (e.Column == m_distrGroupNameGridColumn)
            {
                var value1 = e.Value1.ToString();
                var value2 = e.Value2.ToString();
                if (value1 == value2)
                {
                    e.Result = 0;
                }
                else
                {
                    e.Result = m_sortedColumnValues.IndexOf(value1) > m_sortedColumnValues.IndexOf(value2) ? 1 : -1;
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sizes the distributed column to fit its bold header text and stops the user from
        /// resizing it.
        /// </summary>
        private void FixDistributedColumnWidth()
        {
            m_distributedGridColumn.AppearanceHeader.Font = new Font(m_distributedGridColumn.AppearanceHeader.Font, FontStyle.Bold);
            m_distributedGridColumn.OptionsColumn.FixedWidth = true; //in order to get the best width value of header
            var bestColumnWidth = m_distributedGridColumn.GetHeaderBestWidth();
            m_distributedGridColumn.MinWidth = bestColumnWidth;
            m_distributedGridColumn.Width = bestColumnWidth;
            m_distributedGridColumn.OptionsColumn.AllowSize = false; // necessary. otherwise it does not work
        }

        /// <summary>
        /// An item row asks the callback about its own group and item IDs. A group row counts as
        /// modified if any of its items is, and any other row is not.
        /// </summary>
        private bool IsModified(int rowHandle)
        {
            var row = m_configurationsGridView.GetRow(rowHandle);
            if (row is DistributedConfigurationItemDisplayData item)
            {
                return IsDistributedConfigModified?.Invoke(item.GroupID, item.DistributedConfigurationItemId) ?? false;
            }
            if (row is DistributedConfigurationGroupDisplayData group)
            {
                return group.ConfigurationItems.Any(x => IsDistributedConfigModified?.Invoke(x.GroupID, x.DistributedConfigurationItemId) ?? false);
            }
            return false;
        }

        public event EventHandler OnDistributedChanged;
        public event EventHandler OnSelectionChanged;

        /// <summary>
        /// Disposes the components container, which owns the tooltip controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the grid: one group level on the group name column, sorted ascending in Custom
        /// mode so GridView_CustomColumnSort sets the group order. Column headers, the group panel,
        /// menus, filtering and column rearranging are all disabled.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(DistributedConfigurationsGridControl));
            m_configurationsGridControl = new GridControl();
            m_configurationsGridView = new GridView();
            m_distrGroupNameGridColumn = new GridColumn();
            m_nameGridColumn = new GridColumn();
            m_distributedGridColumn = new GridColumn();
            m_defaultToolTipController = new DefaultToolTipController(components);
            ((ISupportInitialize)m_configurationsGridControl).BeginInit();
            ((ISupportInitialize)m_configurationsGridView).BeginInit();
            SuspendLayout();

            resources.ApplyResources(m_configurationsGridControl, "m_configurationsGridControl");
            m_configurationsGridControl.MainView = m_configurationsGridView;
            m_configurationsGridControl.Name = "m_configurationsGridControl";
            m_configurationsGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { m_configurationsGridView });

            m_configurationsGridView.Columns.AddRange(new GridColumn[] { m_distrGroupNameGridColumn, m_nameGridColumn, m_distributedGridColumn });
            m_configurationsGridView.GridControl = m_configurationsGridControl;
            m_configurationsGridView.GroupCount = 1;
            m_configurationsGridView.Name = "m_configurationsGridView";
            m_configurationsGridView.OptionsBehavior.AlignGroupSummaryInGroupRow = DefaultBoolean.False;
            m_configurationsGridView.OptionsBehavior.AllowFixedGroups = DefaultBoolean.False;
            m_configurationsGridView.OptionsBehavior.AllowGroupExpandAnimation = DefaultBoolean.False;
            m_configurationsGridView.OptionsBehavior.AutoExpandAllGroups = true;
            m_configurationsGridView.OptionsCustomization.AllowColumnMoving = false;
            m_configurationsGridView.OptionsCustomization.AllowColumnResizing = false;
            m_configurationsGridView.OptionsCustomization.AllowFilter = false;
            m_configurationsGridView.OptionsCustomization.AllowGroup = false;
            m_configurationsGridView.OptionsCustomization.AllowMergedGrouping = DefaultBoolean.False;
            m_configurationsGridView.OptionsCustomization.AllowQuickHideColumns = false;
            m_configurationsGridView.OptionsMenu.EnableColumnMenu = false;
            m_configurationsGridView.OptionsMenu.EnableFooterMenu = false;
            m_configurationsGridView.OptionsMenu.EnableGroupPanelMenu = false;
            m_configurationsGridView.OptionsMenu.ShowAutoFilterRowItem = false;
            m_configurationsGridView.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            m_configurationsGridView.OptionsMenu.ShowGroupSortSummaryItems = false;
            m_configurationsGridView.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DefaultBoolean.True;
            m_configurationsGridView.OptionsView.GroupDrawMode = GroupDrawMode.Standard;
            m_configurationsGridView.OptionsView.GroupFooterShowMode = GroupFooterShowMode.Hidden;
            m_configurationsGridView.OptionsView.ShowChildrenInGroupPanel = true;
            m_configurationsGridView.OptionsView.ShowColumnHeaders = false;
            m_configurationsGridView.OptionsView.ShowGroupPanel = false;
            m_configurationsGridView.OptionsView.ShowIndicator = false;
            m_configurationsGridView.SortInfo.AddRange(new GridColumnSortInfo[] { new GridColumnSortInfo(m_distrGroupNameGridColumn, DevExpress.Data.ColumnSortOrder.Ascending) });

            resources.ApplyResources(m_distrGroupNameGridColumn, "m_distrGroupNameGridColumn");
            m_distrGroupNameGridColumn.FieldName = "GroupDisplayName";
            m_distrGroupNameGridColumn.FieldNameSortGroup = "GroupDisplayName";
            m_distrGroupNameGridColumn.Name = "m_distrGroupNameGridColumn";
            m_distrGroupNameGridColumn.SortMode = ColumnSortMode.Custom;

            resources.ApplyResources(m_nameGridColumn, "m_nameGridColumn");
            m_nameGridColumn.FieldName = "DisplayName";
            m_nameGridColumn.Name = "m_nameGridColumn";
            m_nameGridColumn.OptionsColumn.AllowEdit = false;

            resources.ApplyResources(m_distributedGridColumn, "m_distributedGridColumn");
            m_distributedGridColumn.FieldName = "IsDistributed";
            m_distributedGridColumn.Name = "m_distributedGridColumn";

            m_defaultToolTipController.SetAllowHtmlText(this, (DefaultBoolean)resources.GetObject("$this.AllowHtmlText"));
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(m_configurationsGridControl);
            Name = "DistributedConfigurationsGridControl";
            ((ISupportInitialize)m_configurationsGridControl).EndInit();
            ((ISupportInitialize)m_configurationsGridView).EndInit();
            ResumeLayout(false);
        }

        private IContainer components;
        private GridControl m_configurationsGridControl;
        private GridView m_configurationsGridView;
        private GridColumn m_nameGridColumn;
        private GridColumn m_distributedGridColumn;
        private GridColumn m_distrGroupNameGridColumn;
        private DefaultToolTipController m_defaultToolTipController;
    }
}
