/*
 * Shows a FeaturePropertyItemBindingList in a DataGridView whose columns are built from the
 * property descriptors of the first supported item. It also offers a context menu filled from menu
 * attributes plus an options entry, theme colours, and dragging of the selected rows with events
 * at each stage. Assigning SupportedDynamicPropertyItems rebuilds the columns, and Items binds the
 * list as DataSource. Because columns are never generated automatically, rows show only the
 * columns that InitColumns creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Utils;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    /// <summary>
    /// The desktop grid of a feature container: shows the rows of its binding list, one column per
    /// property of the supported items (the column type that the property's
    /// DynamicPropertyColumnAttribute names, a text column otherwise).
    /// </summary>
    public class TBGridView : DataGridView, ITBGridView
    {
        /// <summary>
        /// Never null after construction: the setter replaces null with an empty list.
        /// </summary>
        private FeaturePropertyItemBindingList items;
        /// <summary>
        /// Starts as an empty array so the getter and InitColumns never see null.
        /// </summary>
        private DynamicPropertyItem[] supportedItems = new DynamicPropertyItem[0];
        /// <summary>
        /// Created on first access through ITBGridView and reused afterwards.
        /// </summary>
        private TBGridViewColumnCollection columns;

        public TBGridView()
        {
            // Without this, binding would add a column for every bindable property next to those
            // from InitColumns.
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Goes through the setter so the grid is bound to a list from the start.
            Items = new FeaturePropertyItemBindingList();
        }

        public FeaturePropertyItemBindingList Items
        {
            get { return items; }
            set
            {
                items = value ?? new FeaturePropertyItemBindingList();
                DataSource = items;
            }
        }

        ITBGridViewColumnCollection ITBGridView.Columns
        {
            // Wraps the grid's own Columns collection, so changes through either one show in both.
            get { return columns ?? (columns = new TBGridViewColumnCollection(Columns)); }
        }

        public ICollection<DynamicPropertyItem> SelectedItems
        {
            get
            {
                var result = new List<DynamicPropertyItem>();
                // Keeps the order of SelectedRows and skips rows whose bound item is not a
                // DynamicPropertyItem.
                foreach (DataGridViewRow row in SelectedRows)
                {
                    var item = row.DataBoundItem as DynamicPropertyItem;
                    if (item != null)
                    {
                        result.Add(item);
                    }
                }
                return result;
            }
        }

        public DynamicPropertyItem[] SupportedDynamicPropertyItems
        {
            get { return supportedItems; }
            set
            {
                // Every assignment clears and rebuilds all columns, even when the same array is
                // given again.
                supportedItems = value ?? new DynamicPropertyItem[0];
                InitColumns();
            }
        }

        public MenuItemAttributeExceptionHandler ExceptionHandler { private get; set; }

        /// <summary>
        /// Asks for the objects handed to a context menu item's handler (the container adds
        /// itself).
        /// </summary>
        public event EventHandler<MenuItemEventArgs> PrepareMenuItemArgs;

        /// <summary>
        /// Raised by the context menu's options entry (shown when ShowOptionDialogEntry is set).
        /// </summary>
        public event EventHandler ShowOptionDialog;

        public event DynamicPropertyItemDragCancelHandler ItemDragStarting;
        public event EventHandler ItemDragStarted;
        public event EventHandler ItemDragFinished;
        public event DynamicPropertyItemDragEventHandler ItemDragOver;
        public event DynamicPropertyItemDragEventHandler ItemDragDrop;
        public event GiveFeedbackEventHandler ItemGiveFeedback;

        public bool ShowOptionDialogEntry { get; set; }

        /// <summary>
        /// Adds the context menu items of the component's TBGridViewContextMenuItemAttributes whose
        /// grid key is this key.
        /// </summary>
        public void ExtendContextMenu(object component, string gridKey)
        {
            if (component == null)
            {
                return;
            }
            // With inherit set, attributes on base-type methods and on implemented interfaces
            // count too. The key comparison ignores case, so a grid key "Main" matches an
            // attribute key "main".
            foreach (var attribute in MenuItemAttribute.GetMenuItemAttributes<TBGridViewContextMenuItemAttribute>(component, true))
            {
                if (string.Equals(attribute.GridKey, gridKey, StringComparison.InvariantCultureIgnoreCase))
                {
                    AddMenuItem(attribute);
                }
            }
        }

        /// <summary>
        /// Adds a context menu entry for the attribute; a click calls its handler with the grid's
        /// selection and what PrepareMenuItemArgs adds. An exception the handler throws goes to
        /// ExceptionHandler, and is thrown on when that does not handle it.
        /// </summary>
        public void AddMenuItem(TBGridViewContextMenuItemAttribute attribute)
        {
            // In a newly created menu this puts the options entry first, ahead of every attribute
            // item.
            EnsureContextMenu();
            var menuItem = new ToolStripMenuItem(attribute.Caption) { Name = attribute.Key, Tag = attribute };
            menuItem.Click += delegate
            {
                // The handler is read at click time, so a handler assigned after the item was
                // added is still called.
                if (attribute.MenuItemHandler == null)
                {
                    return;
                }
                var prepare = new MenuItemEventArgs(attribute);
                // Subscribers fill prepare.Items; those objects are passed to the handler as an
                // array.
                if (PrepareMenuItemArgs != null)
                {
                    PrepareMenuItemArgs(this, prepare);
                }
                var args = new TBGridViewContextMenuItemEventArgs(this, attribute, false, prepare.Items.ToArray());
                try
                {
                    attribute.MenuItemHandler(attribute, args);
                }
                catch (System.Exception ex)
                {
                    bool handled = false;
                    if (ExceptionHandler != null)
                    {
                        ExceptionHandler(ex, ref handled);
                    }
                    if (!handled)
                    {
                        // The bare rethrow keeps the original stack and lets the exception leave
                        // the Click event.
                        throw;
                    }
                }
            };
            ContextMenuStrip.Items.Add(menuItem);
        }

        /// <summary>
        /// Repaints the grid in the current theme's colours.
        /// </summary>
        public void RefreshForTheme()
        {
            BackgroundColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ListViewBackgroundColor;
            DefaultCellStyle.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ListViewBackgroundColor;
            DefaultCellStyle.ForeColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor;
            Invalidate();
        }

        private void EnsureContextMenu()
        {
            // A menu that is already set is reused as it is, so no options entry is added to it.
            if (ContextMenuStrip != null)
            {
                return;
            }
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Opening += delegate
            {
                // The entry is looked up by name on each opening, so its visibility follows the
                // current ShowOptionDialogEntry; a reused menu without the entry is left
                // unchanged.
                var options = ContextMenuStrip.Items["ShowOptionDialog"];
                if (options != null)
                {
                    options.Visible = ShowOptionDialogEntry;
                }
            };
            var optionsItem = new ToolStripMenuItem(Properties.Resources.contextmenu_OpenDocumentOptions) { Name = "ShowOptionDialog" };
            optionsItem.Click += delegate
            {
                if (ShowOptionDialog != null)
                {
                    ShowOptionDialog(this, EventArgs.Empty);
                }
            };
            ContextMenuStrip.Items.Add(optionsItem);
        }

        #region Drag and drop of the selected rows
        private Rectangle dragBox = Rectangle.Empty;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Size dragSize = SystemInformation.DragSize;
            // The box is centred on the press point and has the system drag size. For example,
            // DragSize 4x4 and a press at (100,50) give the rectangle at (98,48) sized 4x4. A
            // press off the rows (RowIndex -1) leaves the box empty, so no drag can start.
            dragBox = HitTest(e.X, e.Y).RowIndex >= 0
                ? new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize)
                : Rectangle.Empty;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // A drag starts only while the left button is held and the mouse has left the box
            // around the press point.
            if ((e.Button & MouseButtons.Left) == 0 || dragBox == Rectangle.Empty || dragBox.Contains(e.X, e.Y))
            {
                return;
            }
            // Clearing the box first means one press starts at most one drag.
            dragBox = Rectangle.Empty;
            var starting = new DynamicPropertyItemDragCancelEventArgs();
            // ItemDragStarting subscribers may change the items or the effects, or cancel.
            starting.DynamicPropertyItems.AddRange(SelectedItems);
            starting.DragDropEffects = DragDropEffects.Copy | DragDropEffects.Move;
            if (ItemDragStarting != null)
            {
                ItemDragStarting(this, starting);
            }
            // A cancelled drag, or one with no items, raises neither ItemDragStarted nor
            // ItemDragFinished.
            if (starting.Cancel || starting.DynamicPropertyItems == null || starting.DynamicPropertyItems.Count == 0)
            {
                return;
            }
            if (ItemDragStarted != null)
            {
                ItemDragStarted(this, EventArgs.Empty);
            }
            try
            {
                // The data is stored under the full type name of List<DynamicPropertyItem>.
                // DoDragDrop returns only when the drag ends, and the finally block raises
                // ItemDragFinished even if it throws.
                DoDragDrop(new DataObject(typeof(List<DynamicPropertyItem>).FullName, starting.DynamicPropertyItems), starting.DragDropEffects);
            }
            finally
            {
                if (ItemDragFinished != null)
                {
                    ItemDragFinished(this, EventArgs.Empty);
                }
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            if (ItemDragOver != null)
            {
                ItemDragOver(this, ToItemArgs(drgevent));
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            if (ItemDragDrop != null)
            {
                ItemDragDrop(this, ToItemArgs(drgevent));
            }
        }

        protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
        {
            base.OnGiveFeedback(gfbevent);
            if (ItemGiveFeedback != null)
            {
                ItemGiveFeedback(this, gfbevent);
            }
        }

        /// <summary>
        /// The drag arguments with the row under the mouse as target.
        /// </summary>
        private DynamicPropertyItemDragEventArgs ToItemArgs(DragEventArgs drgevent)
        {
            var args = new DynamicPropertyItemDragEventArgs(drgevent);
            // Drag coordinates are screen coordinates, so they are turned into client coordinates
            // before the hit test.
            Point client = PointToClient(new Point(drgevent.X, drgevent.Y));
            int row = HitTest(client.X, client.Y).RowIndex;
            // Over a header or blank area the row is -1 and TargetFeatures stays empty.
            if (row >= 0 && row < Items.Count)
            {
                args.TargetFeatures.Add(Items[row]);
            }
            return args;
        }
        #endregion

        private void InitColumns()
        {
            // Old columns go first, so an empty array leaves the grid with no columns.
            Columns.Clear();
            if (supportedItems.Length == 0)
            {
                return;
            }
            // Columns follow only the first item's properties; later items are not consulted.
            foreach (PropertyDescriptor descriptor in supportedItems[0].GetProperties())
            {
                Type columnType = typeof(TBTextBoxColumn);
                var columnAttribute = descriptor.Attributes[typeof(DynamicPropertyColumnAttribute)] as DynamicPropertyColumnAttribute;
                if (columnAttribute != null && columnAttribute.ColumnType != null)
                {
                    columnType = columnAttribute.ColumnType;
                }
                // The column type needs a public parameterless constructor, and the cast throws
                // when the type is not a DataGridViewColumn.
                var column = (DataGridViewColumn)Activator.CreateInstance(columnType);
                // DataPropertyName binds each cell to the item property of that name.
                column.Name = column.DataPropertyName = descriptor.Name;
                // An empty display name falls back to the property name.
                column.HeaderText = string.IsNullOrEmpty(descriptor.DisplayName) ? descriptor.Name : descriptor.DisplayName;
                column.ReadOnly = descriptor.IsReadOnly;
                Columns.Add(column);
            }
        }
    }
}
