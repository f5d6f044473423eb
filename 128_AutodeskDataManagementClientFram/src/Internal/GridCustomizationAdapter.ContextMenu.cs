using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Forms.Services;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using FormsMenuItem = Autodesk.DataManagement.Client.Framework.Forms.Currency.MenuItem;

namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    /// <summary>
    /// The grid's context menu, its saved view state (column order, width and visibility under the
    /// context key) and the columns it offers for customization.
    /// </summary>
    public partial class GridCustomizationAdapter
    {
        private const string ViewStatePrefName = "ViewState";
        private bool m_connected;

        /// <summary>
        /// What a right click on the grid hit. A handler fills the menu contents or hands back a
        /// replacement menu and sets Handled; MenuCloseUp runs when the menu closes.
        /// </summary>
        public class ShowContextMenuAdapterArgs : EventArgs
        {
            public ShowContextMenuAdapterArgs(Point mouseLocation, int clickedRowHandle, GridColumn column, bool inSelectedRow, bool inWhiteSpace, int[] selectedRowHandles)
            {
                MouseLocation = mouseLocation;
                ClickedRowHandle = clickedRowHandle;
                Column = column;
                InSelectedRow = inSelectedRow;
                InWhiteSpace = inWhiteSpace;
                SelectedRowHandles = selectedRowHandles;
                MenuContents = new List<FormsMenuItem>();
            }

            public Point MouseLocation { get; private set; }
            public int ClickedRowHandle { get; private set; }
            public GridColumn Column { get; private set; }
            public bool InSelectedRow { get; private set; }
            public bool InWhiteSpace { get; private set; }
            public int[] SelectedRowHandles { get; private set; }
            public List<FormsMenuItem> MenuContents { get; set; }
            public IContextMenu ReplacementMenu { get; set; }
            public EventHandler MenuCloseUp { get; set; }
            public bool Handled { get; set; }
        }

        public event EventHandler<ShowContextMenuAdapterArgs> ShowContextMenu;

        /// <summary>Raised when the grid is put back to its initial layout.</summary>
        public event EventHandler GridReset;

        /// <summary>The columns the user may show; the control that owns the set may add to it later.</summary>
        public IEnumerable<GridColumn> AvailableCustomizationColumns { get; set; }

        private GridView MainGridView
        {
            get { return m_gridControl == null ? null : m_gridControl.MainView as GridView; }
        }

        private void connect()
        {
            if (m_connected || m_gridControl == null)
                return;
            m_gridControl.MouseUp += gridControl_MouseUp;
            m_connected = true;
        }

        /// <summary>Stops answering the grid's events.</summary>
        public void Disconnect()
        {
            if (m_connected && m_gridControl != null)
                m_gridControl.MouseUp -= gridControl_MouseUp;
            m_connected = false;
        }

        public void UpdateMenuItems(BarManager barManager)
        {
            MenuItemUtilities.UpdateBarItems(barManager);
        }

        /// <summary>Puts the grid's columns back in their initial order and visibility.</summary>
        public void ResetGrid()
        {
            m_prefService.Set(m_contextKey, ViewStatePrefName, string.Empty);
            if (GridReset != null)
                GridReset(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stores each column of the main view as "field|visibleIndex|width|visible" under the
        /// context key.
        /// </summary>
        public void SaveViewState()
        {
            GridView view = MainGridView;
            if (view == null)
                return;
            string state = string.Join(";", view.Columns.Select(c => string.Join("|", c.FieldName, c.VisibleIndex, c.Width, c.Visible)));
            m_prefService.Set(m_contextKey, ViewStatePrefName, state);
        }

        /// <summary>
        /// The columns (field names) whose state was saved for the context key, in their saved
        /// order; empty when nothing is stored.
        /// </summary>
        public static IEnumerable<string> GetWorkingSetOfColumnIdsSavedState(IApplicationPreferencesService prefService, string contextKey)
        {
            string state = prefService == null ? null : prefService.Get(contextKey, ViewStatePrefName, string.Empty);
            if (string.IsNullOrEmpty(state))
                return new List<string>();
            return state.Split(';').Select(entry => entry.Split('|')[0]).Where(field => field.Length > 0).ToList();
        }

        /// <summary>
        /// Applies the stored column state; returns false when nothing is stored. Columns the
        /// state does not name keep their layout.
        /// </summary>
        public bool LoadViewState()
        {
            GridView view = MainGridView;
            string state = m_prefService.Get(m_contextKey, ViewStatePrefName, string.Empty);
            if (view == null || string.IsNullOrEmpty(state))
                return false;
            foreach (string entry in state.Split(';'))
            {
                string[] parts = entry.Split('|');
                GridColumn column = parts.Length == 4 ? view.Columns.ColumnByFieldName(parts[0]) : null;
                if (column == null)
                    continue;
                column.Visible = bool.Parse(parts[3]);
                column.Width = int.Parse(parts[2]);
                column.VisibleIndex = int.Parse(parts[1]);
            }
            return true;
        }

        private void gridControl_MouseUp(object sender, MouseEventArgs e)
        {
            GridView view = MainGridView;
            if (e.Button != MouseButtons.Right || view == null || ShowContextMenu == null)
                return;

            GridHitInfo hit = view.CalcHitInfo(e.Location);
            int[] selected = view.GetSelectedRows();
            bool inWhiteSpace = !hit.InRow;
            if (hit.InRow && hit.Column != null)
            {
                GridCellInfo cell = (view.GetViewInfo() as GridViewInfo)?.GetGridCellInfo(hit);
                if (cell != null)
                {
                    object value = view.GetRowCellValue(hit.RowHandle, hit.Column);
                    inWhiteSpace = isPointInCellWhiteSpace(e.Location, cell.Bounds, value, Convert.ToString(value), hit.Column.ColumnEdit, view.Appearance.GetAppearance("Row"));
                }
            }
            var args = new ShowContextMenuAdapterArgs(e.Location, hit.InRow ? hit.RowHandle : -1, hit.Column, hit.InRow && selected.Contains(hit.RowHandle), inWhiteSpace, selected);
            ShowContextMenu(this, args);
            if (!args.Handled || args.MenuContents == null || args.MenuContents.Count == 0)
                return;

            var menu = new ContextMenuStrip();
            foreach (FormsMenuItem item in args.MenuContents)
            {
                if (item.BeginGroup && menu.Items.Count > 0)
                    menu.Items.Add(new ToolStripSeparator());
                FormsMenuItem menuItem = item;
                menu.Items.Add(item.Text, item.Image, (s, a) => menuItem.OnExecute?.Invoke(menuItem, new FormsMenuItem.MenuItemState()));
            }
            EventHandler closeUp = args.MenuCloseUp;
            menu.Closed += (s, a) => closeUp?.Invoke(this, EventArgs.Empty);
            menu.Show(m_gridControl, e.Location);
        }
    }
}
