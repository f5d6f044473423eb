/*
 * Binds a list of dynamic property items to a web matrix grid. It builds columns from the column
 * attributes found on the items' property descriptors, and turns the grid's sort, selection,
 * data-synchronization and error events into row-level events. Assigning
 * SupportedDynamicPropertyItems clears the grid, rebuilds its columns, appends a placeholder
 * column and renumbers the display order; Items supplies the binding list that becomes the data
 * source. Selection is held both in the matrix rows and in SelectedItems, which is ordered by each
 * item's selection time, and the synchronization handler keeps the two in step. Context menu
 * entries come from menu item attributes, are grouped by separators, enabled by selection count or
 * a handler, and run through the document's application interaction when clicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using Autodesk.Map.IM.Forms.UserControls.GridView.Matrix;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    // the grid's own cells, not 016's logical Forms.MatrixCell (COGO grid), which the enclosing namespace finds first
    using MatrixCell = Autodesk.Map.IM.Forms.UserControls.GridView.Matrix.MatrixCell;

    /// <summary>
    /// Grid control implementing ITBGridView on the matrix base. The base raises ColumnSorted,
    /// RowSelected, DataSynchronized and DataError, and the constructor routes each of these to a
    /// handler below.
    /// </summary>
    public class TBGridViewWeb : Matrix.Matrix, ITBGridView
    {
        #region private

        /// <summary>
        /// Name given to the trailing placeholder column that InitColumns appends after all
        /// attribute-driven columns.
        /// </summary>
        private const string PLACEHOLDER_COLUMN_NAME = "PlaceHolder";

        /// <summary>
        /// Document whose application object runs context menu clicks; ContextMenuStripItem_Clicked
        /// dereferences it, so it must be set before any menu item is clicked.
        /// </summary>
        private Document _document;
        #endregion

        #region Properties

        public Document Document
        {
            get { return _document; }
            set { _document = value; }
            
        }

        /// <summary>
        /// Builds a new list on each read from SelectedItems and keeps only FeaturePropertyItem
        /// entries. Other dynamic items are skipped, so the count can be smaller than
        /// SelectedItems.Count.
        /// </summary>
        public List<Feature> SelectedFeatures
        {
            get
            {
                List<Feature> featureList = new List<Feature>();
                foreach (DynamicPropertyItem item in SelectedItems)
                {
                    FeaturePropertyItem featureItem = item as FeaturePropertyItem;
                    if (featureItem != null)
                    {
                        featureList.Add(featureItem.Feature);
                    }
                }
                return featureList;
            }
        }

        /// <summary>
        /// Reads the item-level selection list, not the Selected flags of the matrix rows.
        /// </summary>
        public bool HasRowSelected
        {
            get { return (SelectedItems.Count != 0); }
        }

        #endregion

        #region Define

        #region Memeber

        /// <summary>
        /// Both columns are cached lazily; see FeatureImageColumn and PlaceHolderColumn.
        /// </summary>
        private MatrixImageColumn _imageColumn = null;
        private MatrixPlaceholderColumn _placeHolderColumn = null;
        private MenuItemAttributeExceptionHandler exceptionHandler;
        private IFeatureContainer parentFeatureContainer;

        #endregion

        #region Column

        /// <summary>
        /// Scans Columns and caches the match. The loop does not stop at the first hit, so with
        /// several image columns the last one wins. When there is none it returns null and scans
        /// again on every later read.
        /// </summary>
        internal MatrixImageColumn FeatureImageColumn
        {
            get
            {
                if (_imageColumn == null)
                {
                    foreach (ITBGridColumn column in Columns)
                    {
                        if (column is MatrixImageColumn)
                        {
                            _imageColumn = column as MatrixImageColumn;
                        }
                    }
                }
                return _imageColumn;
            }
        }

        /// <summary>
        /// Created once and reused, so the same instance is added again each time InitColumns runs.
        /// The DisplayIndex of 1 set here is provisional, because ResetColumns later moves the
        /// column past every other column.
        /// </summary>
        private MatrixPlaceholderColumn PlaceHolderColumn
        {
            get
            {
                if (_placeHolderColumn == null)
                {
                    _placeHolderColumn = new MatrixPlaceholderColumn(this);
                    _placeHolderColumn.Visible = true;
                    _placeHolderColumn.Resizable = false;
                    _placeHolderColumn.DisplayIndex = 1;
                    _placeHolderColumn.Name = PLACEHOLDER_COLUMN_NAME;
                }
                return _placeHolderColumn;
            }
        }

        #endregion

        #region Event

        #region matrix event defination

        /// <summary>
        /// Write-only hook consulted when a context menu handler throws. If the hook leaves handled
        /// false, the standard exception dialog is still shown.
        /// </summary>
        public MenuItemAttributeExceptionHandler ExceptionHandler { set => exceptionHandler = value; }
        /// <summary>
        /// Container placed as the first element of the data array in every MenuItemEventArgs that
        /// GetMenuItemArgs builds, even when it is null.
        /// </summary>
        public IFeatureContainer ParentFeatureContainer { 
            get => parentFeatureContainer; 
            set => parentFeatureContainer = value; 
        }

        /// <summary>
        /// Raised from OnRowSelected with the rows whose Selected flag differs from their item's
        /// Selected flag, each paired with the row's state.
        /// </summary>
        public event EventHandler<RowsSelectEventArgs> Matrix_SelectChanged;
        internal void RaiseSelectChanged(RowsSelectEventArgs args)
        {
            if (Matrix_SelectChanged != null)
            {
                Matrix_SelectChanged(this, args);
            }
        }

        /// <summary>
        /// Raised after a Reset synchronization with every row's bound value, including null
        /// entries for rows not bound to a DynamicPropertyItem.
        /// </summary>
        public event EventHandler<RowsEventArgs> Matrix_Reset;
        internal void RaiseReset(RowsEventArgs args)
        {
            if (Matrix_Reset != null)
            {
                Matrix_Reset(this, args);
            }
        }

        /// <summary>
        /// Raised for each added row bound to a DynamicPropertyItem, after its combo box cells have
        /// been refreshed when several item types are supported.
        /// </summary>
        public event EventHandler<RowEventArgs> Matrix_RowAdded;
        internal void RaiseRowAdded(RowEventArgs args)
        {
            if (Matrix_RowAdded != null)
            {
                Matrix_RowAdded(this, args);
            }
        }
        /// <summary>
        /// Raised only for row changes that did not move item selection. Changes that select or
        /// deselect an item are absorbed in OnDataSynchronized and do not reach this event.
        /// </summary>
        public event EventHandler<RowEventArgs> Matrix_RowChanged;
        internal void RaiseRowChanged(RowEventArgs args)
        {
            if (Matrix_RowChanged != null)
            {
                Matrix_RowChanged(this, args);
            }
        }

        /// <summary>
        /// Raised after the deleted item has already been removed from SelectedItems.
        /// </summary>
        public event EventHandler<RowEventArgs> Matrix_RowDeleted;
        internal void RaiseRowDeleted(RowEventArgs args)
        {
            if (Matrix_RowDeleted != null)
            {
                Matrix_RowDeleted(this, args);
            }
        }

        /// <summary>
        /// Raised at the end of ResetColumns, after display indexes are renumbered and
        /// RearrangeColumn has run.
        /// </summary>
        public event ColumnDisplayChangedDelegate ColumnDisplayChanged;
        internal void RaiseColumnDisplayChanged()
        {
            if (ColumnDisplayChanged != null)
            {
                ColumnDisplayChanged();
            }
        }

        #endregion

        /// <summary>
        /// Carries one bound item. For RowChanged the item can be null when the row is not bound to
        /// a DynamicPropertyItem.
        /// </summary>
        public class RowEventArgs : EventArgs
        {
            private DynamicPropertyItem _item;

            public DynamicPropertyItem Item
            {
                get { return _item; }
                set { _item = value; }
            }

            public RowEventArgs(DynamicPropertyItem item)
            {
                _item = item;
            }
        }

        public class RowsEventArgs : EventArgs
        {
            private ICollection<DynamicPropertyItem> _items;

            public ICollection<DynamicPropertyItem> Items
            {
                get { return _items; }
                set { _items = value; }
            }

            public RowsEventArgs(ICollection<DynamicPropertyItem> items)
            {
                _items = items;
            }
        }

        /// <summary>
        /// Each entry pairs an item with the row's new Selected state. The list is created on first
        /// access when the type-only constructor was used.
        /// </summary>
        public class RowsSelectEventArgs : EventArgs
        {
            private Matrix.Matrix.RowSelectType _selectType;
            private List<KeyValuePair<DynamicPropertyItem, bool>> _selectChangeList;

            public Matrix.Matrix.RowSelectType SelectType
            {
                get { return _selectType; }
            }

            public List<KeyValuePair<DynamicPropertyItem, bool>> SelectChangeList
            {
                get
                {
                    if (_selectChangeList == null)
                    {
                        _selectChangeList = new List<KeyValuePair<DynamicPropertyItem, bool>>();
                    }
                    return _selectChangeList;
                }
            }

            public RowsSelectEventArgs(
                List<KeyValuePair<DynamicPropertyItem, bool>> changeList,
                Matrix.Matrix.RowSelectType type)
            {
                _selectType = type;
                _selectChangeList = changeList;
            }

            public RowsSelectEventArgs(Matrix.Matrix.RowSelectType type)
            {
                _selectType = type;
            }

            /// <summary>
            /// Adds through SelectChangeList, so the lazily created list is used when none was
            /// passed to the constructor.
            /// </summary>
            public void AddChangeItem(DynamicPropertyItem item, bool isSelected)
            {
                SelectChangeList.Add(new KeyValuePair<DynamicPropertyItem, bool>(item, isSelected));
            }
        }
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Handlers are attached once here. Columns are not built until
        /// SupportedDynamicPropertyItems is assigned.
        /// </summary>
        public TBGridViewWeb()
        {
            this.ColumnSorted += new EventHandler<ColumnEventArgs>(OnColumnSorted);
            this.RowSelected += new EventHandler<RowSelectedEventArgs>(OnRowSelected);
            this.DataSynchronized += new EventHandler<DataSynchronizedEventArgs>(OnDataSynchronized);
            this.DataError += new EventHandler<DataErrorEventArgs>(OnDataError);
        }

        /// <summary>
        /// Rebuilds the columns from the attribute-tagged properties of the supported items and
        /// throws on a null or empty array. Properties are merged by name across items, so the
        /// first item that declares a name decides that column's type and caption. Properties
        /// without a DynamicPropertyColumnAttribute get no column.
        /// </summary>
        private void InitColumns()
        {
            if (SupportedDynamicPropertyItems == null || SupportedDynamicPropertyItems.Length == 0)
            {
                throw new ArgumentException("SupportingDynamicDescriptor is not set");
            }

            // Rows are dropped together with the columns; the data source is assigned again below.
            Rows.Clear();
            base.Columns.Clear();

            MatrixColumnCollection columns = new MatrixColumnCollection();

            foreach (DynamicPropertyItem item in SupportedDynamicPropertyItems)
            {
                PropertyDescriptorCollection properties = item.GetProperties();

                foreach (PropertyDescriptor propertyDescriptor in properties)
                {
                    // Example: two items that both expose Name yield a single Name column, built
                    // from the first item's descriptor.
                    if (!columns.Contains(propertyDescriptor.Name))
                    {
                        DynamicPropertyColumnAttribute columnAttr = null;

                        foreach (System.Attribute attr in propertyDescriptor.Attributes)
                        {
                            if (attr is DynamicPropertyColumnAttribute)
                            {
                                columnAttr = attr as DynamicPropertyColumnAttribute;
                                break;
                            }
                        }

                        if (columnAttr != null)
                        {
                            // The column type comes from the attribute's ColumnType, with a text
                            // box column as the fallback.
                            MatrixColumn column = GetMatrixColumn(columnAttr);

                            column.DataPropertyName = propertyDescriptor.Name;
                            column.Name = propertyDescriptor.Name;

                            // A null attribute caption falls back to the descriptor's DisplayName.
                            // An empty string is kept as given.
                            if (columnAttr.Caption == null)
                            {
                                column.Caption = propertyDescriptor.DisplayName;
                            }
                            else
                            {
                                column.Caption = columnAttr.Caption;
                            }
                            columns.Add(column);
                        }
                    }
                }
            }
            // The placeholder goes last in the collection; its display position is settled by
            // ResetColumns.
            columns.Add(this.PlaceHolderColumn);
            foreach (ITBGridColumn col in columns)
            {
                base.Columns.Add(col);
            }

            // Setting the data source to null and then back to the same list makes the matrix take
            // the list up again after the Rows.Clear above.
            IBindingList dataSource = this.DataSource;
            this.DataSource = null;
            this.DataSource = dataSource;

            this.ResetColumns();
        }

        public delegate void ColumnDisplayChangedDelegate();

        /// <summary>
        /// Renumbers DisplayIndex as 0, 1, 2 and so on in the current display order, and image
        /// columns are forced to the front with a key of -2. Example: image at 3, A at 0, B at 2
        /// and the placeholder at 1 get keys -2, 0, 2, 1. Sorting gives image, A, placeholder, B,
        /// which are numbered 0 to 3. The placeholder is then set to 4, one past the last number
        /// handed out.
        /// </summary>
        public void ResetColumns()
        {
            List<KeyValuePair<int, ITBGridColumn>> list =
                new List<KeyValuePair<int, ITBGridColumn>>();

            foreach (ITBGridColumn col in Columns)
            {
                if (col is MatrixImageColumn)
                {
                    list.Add(new KeyValuePair<int, ITBGridColumn>(-2, col));
                }
                else
                {
                    list.Add(new KeyValuePair<int, ITBGridColumn>(col.DisplayIndex, col));
                }
            }

            // List.Sort is not stable, so columns with equal keys keep no guaranteed relative
            // order.
            list.Sort(new CompareDisplayIndex());

            int index = 0;
            foreach (KeyValuePair<int, ITBGridColumn> pair in list)
            {
                pair.Value.DisplayIndex = index++;
            }

            // index now equals the column count, so the placeholder always ends after every other
            // column. The slot it held in the loop is left unused.
            this.PlaceHolderColumn.DisplayIndex = index;
            RearrangeColumn();
            RaiseColumnDisplayChanged();
        }


        #endregion

        #region Events

        #region Matrix Event

        /// <summary>
        /// Sorts the bound list rather than the rows. It takes the property descriptor for the
        /// sorted column's name from the first item that exposes it and applies it through
        /// IBindingList.ApplySort. With zero or one item, or when no item has that property,
        /// nothing is sorted. Any SortDirection other than Desc sorts ascending.
        /// </summary>
        private void OnColumnSorted(object sender, ColumnEventArgs e)
        {
            if (this.Items.Count > 1)
            {
                PropertyDescriptor pd = null;
                foreach (DynamicPropertyItem item in this.Items)
                {
                    pd = item.GetPropertyDescriptor(e.Column.Name);
                    if (pd != null)
                    {
                        break;
                    }
                }
                if (pd != null)
                {
                    ListSortDirection direction = ListSortDirection.Ascending;
                    if (e.Column.SortDirection == Autodesk.Map.IM.Forms.UserControls.GridView.Matrix.SortDirection.Desc)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    ((IBindingList)Items).ApplySort(pd, direction);
                }
            }
        }

        /// <summary>
        /// Ignores rows not bound to a DynamicPropertyItem. Otherwise it compares every row's
        /// Selected flag with its item's Selected flag and reports only the differences, so rows
        /// whose item already matches are left out. The items themselves are not updated here.
        /// </summary>
        private void OnRowSelected(object sender, RowSelectedEventArgs e)
        {
            DynamicPropertyItem item = e.Row.DataBoundItem as DynamicPropertyItem;

            if (item == null)
            {
                return;
            }

            RowsSelectEventArgs args = new RowsSelectEventArgs(e.SelectType);

            foreach (MatrixRow row in this.Rows)
            {
                DynamicPropertyItem rowItem = row.DataBoundItem as DynamicPropertyItem;
                if (rowItem != null && row.Selected != rowItem.Selected)
                {
                    args.AddChangeItem(rowItem, row.Selected);
                }
            }

            RaiseSelectChanged(args);
        }

        /// <summary>
        /// Shows the error message through the active application's message box and does not
        /// rethrow.
        /// </summary>
        private void OnDataError(object sender, DataErrorEventArgs e)
        {
            Forms.Application.Active.MessageBox(e.Message);
        }

        /// <summary>
        /// Makes each combo box cell in the row reset its data source. Layout stays suspended for
        /// the loop when a desktop exists, and the finally keeps the resume paired with the suspend
        /// if a reset throws.
        /// </summary>
        void UpdateCellsToRowFeatureClass(MatrixRow row)
        {
            try
            {
                this.Desktop?.SuspendLayout();
                foreach (MatrixCell cell in row.Cells)
                {
                    if (cell is MatrixComboBoxCell)
                    {
                        ((MatrixComboBoxCell)cell).ResetDataSource();
                    }
                }
            }
            finally
            {
                this.Desktop?.ResumeLayout();
            }
        }

        /// <summary>
        /// Keeps the item-level and row-level selection in step with each data change, then
        /// forwards the change as the matching row event.
        /// </summary>
        private void OnDataSynchronized(object sender, DataSynchronizedEventArgs e)
        {
            if (e.ChangedType == Matrix.Matrix.ChangedType.Reset)
            {
                // On Reset it walks every row, refreshes combo cells where needed, and reselects
                // rows whose item was already in SelectedItems. SelectedItems is then rebuilt from
                // those items only, so selected items without a row are dropped, and the list is
                // resorted by selection time.
                List<DynamicPropertyItem> oldSelected = new List<DynamicPropertyItem>();
                List<DynamicPropertyItem> allItem = new List<DynamicPropertyItem>();

                foreach (MatrixRow row in this.Rows)
                {
                    DynamicPropertyItem rowItem = row.DataBoundItem as DynamicPropertyItem;
                    // Null is added as well, so Reset listeners can receive null entries.
                    allItem.Add(rowItem);
                    if (rowItem != null)
                    {
                        if (this.Items.Count > 0)
                        {
                            // Combo cells are refreshed only when the item list is not empty and
                            // more than one supported item type exists.
                            if (SupportedDynamicPropertyItems.Length > 1)
                            {
                                UpdateCellsToRowFeatureClass(row);
                            }
                        }
                    }
                    // A row whose item is selected is marked selected and appended to
                    // SelectedRows. Other rows keep whatever state they had.
                    foreach (DynamicPropertyItem selectedItem in this.SelectedItems)
                    {
                        if (rowItem == selectedItem)
                        {
                            oldSelected.Add(rowItem);
                            row.Selected = true;
                            this.SelectedRows.Add(row);
                        }
                    }
                }

                // Clearing and re-adding keeps only the items that still have a row.
                this.SelectedItems.Clear();
                foreach (DynamicPropertyItem oldItem in oldSelected)
                {
                    this.SelectedItems.Add(oldItem);
                }

                // Oldest selection first, because DateTime.Compare orders by selectedChangedTime
                // ascending.
                this._selectedItems.Sort(delegate(DynamicPropertyItem x, DynamicPropertyItem y)
                {
                    return DateTime.Compare(x.selectedChangedTime, y.selectedChangedTime);
                });

                RowsEventArgs args = new RowsEventArgs(allItem);
                RaiseReset(args);
            }
            else if (e.ChangedType == Matrix.Matrix.ChangedType.RowAdded)
            {
                // Added rows not bound to a DynamicPropertyItem raise no event.
                DynamicPropertyItem rowItem = e.Row.DataBoundItem as DynamicPropertyItem;
                if (rowItem != null)
                {
                    if (SupportedDynamicPropertyItems.Length > 1)
                    {
                        UpdateCellsToRowFeatureClass(e.Row);
                    }
                    RowEventArgs args = new RowEventArgs(rowItem);
                    RaiseRowAdded(args);
                }
            }
            else if (e.ChangedType == Matrix.Matrix.ChangedType.RowDeleted)
            {
                // The deleted item leaves SelectedItems before listeners hear of it; the matrix
                // rows are not touched here.
                DynamicPropertyItem rowItem = e.Row.DataBoundItem as DynamicPropertyItem;
                if (rowItem != null)
                {
                    if (SelectedItems.Contains(rowItem))
                    {
                        SelectedItems.Remove(rowItem);
                    }
                    RowEventArgs args = new RowEventArgs(rowItem);
                    RaiseRowDeleted(args);
                }
            }
            else if (e.ChangedType == Matrix.Matrix.ChangedType.RowChanged)
            {
                // The item's Selected flag decides. If the item became selected and is not yet
                // listed, the row is selected and the item appended. If it was deselected and is
                // still listed, the row is deselected and the item removed. Either case suppresses
                // RowChanged, and any other change raises it.
                DynamicPropertyItem rowItem = e.Row.DataBoundItem as DynamicPropertyItem;

                bool triggerRowChangedFlag = false;
                if (rowItem != null)
                {
                    if (rowItem.Selected && !SelectedItems.Contains(rowItem))
                    {
                        if (!e.Row.Selected)
                        {
                            e.Row.Selected = true;
                            SelectedRows.Add(e.Row);
                        }
                        SelectedItems.Add(rowItem);
                        triggerRowChangedFlag = true;
                    }
                    else if (!rowItem.Selected && SelectedItems.Contains(rowItem))
                    {
                        if (e.Row.Selected)
                        {
                            e.Row.Selected = false;
                            SelectedRows.Remove(e.Row);
                        }
                        SelectedItems.Remove(rowItem);
                        triggerRowChangedFlag = true;
                    }
                }

                // Resorted by selection time after every row change, whether or not the selection
                // moved.
                if (this._selectedItems != null)
                {
                    this._selectedItems.Sort(delegate(DynamicPropertyItem x, DynamicPropertyItem y)
                        {
                            return DateTime.Compare(x.selectedChangedTime, y.selectedChangedTime);
                        });
                }

                // Example: editing a cell on an unselected row leaves the flag false, so
                // RowChanged is raised with that row's item.
                if (!triggerRowChangedFlag)
                {
                    RowEventArgs args = new RowEventArgs(rowItem);
                    RaiseRowChanged(args);
                }
            }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Only items that are still selected are written to. Layout is suspended across the loop
        /// and resumed even if a setter throws. Rows and SelectedItems are not changed directly
        /// here.
        /// </summary>
        public void ClearSelection()
        {
            try
            {
                this.Desktop?.SuspendLayout();
                foreach (DynamicPropertyItem item in this.Items)
                {
                    if (item.Selected)
                    {
                        item.Selected = false;
                    }
                }
            }
            finally
            {
                this.Desktop?.ResumeLayout();
            }
        }

        /// <summary>
        /// Mirror of ClearSelection: only unselected items are set, within the same layout suspend
        /// and resume.
        /// </summary>
        public void SelectAll()
        {
            try
            {
                this.Desktop?.SuspendLayout();
                foreach (DynamicPropertyItem item in this.Items)
                {
                    if (!item.Selected)
                    {
                        item.Selected = true;
                    }
                }
            }
            finally
            {
                this.Desktop?.ResumeLayout();
            }
        }

        #endregion

        #region interface implement class

        #region ITBGridView Members

        /// <summary>
        /// Exposes the base column collection as the interface type that ResetColumns and
        /// FeatureImageColumn iterate.
        /// </summary>
        public ITBGridViewColumnCollection Columns
        {
            get { return base.Columns; }
        }

        /// <summary>
        /// The first read creates an empty binding list and makes it the data source. The setter
        /// stores the value and then reads the property back, so assigning null produces a new
        /// empty list that becomes the data source.
        /// </summary>
        public FeaturePropertyItemBindingList Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new FeaturePropertyItemBindingList();
                    this.DataSource = this._items;
                }
                return _items;
            }
            set
            {
                _items = value;
                this.DataSource = this.Items;
            }
        }

        public bool Remove(Feature feature)
        {
            return false;
        }

        private FeaturePropertyItemBindingList _items = null;

        /// <summary>
        /// Item-level selection, kept ordered by selectedChangedTime after resets and row changes,
        /// and created on first access.
        /// </summary>
        private List<DynamicPropertyItem> _selectedItems = null;
        public ICollection<DynamicPropertyItem> SelectedItems
        {
            get
            {
                if (_selectedItems == null)
                {
                    _selectedItems = new List<DynamicPropertyItem>();
                }
                return _selectedItems;
            }
        }

        private DynamicPropertyItem[] supportedDynamicPropertyItems;
        /// <summary>
        /// Assigning clears the grid, stores the array and rebuilds the columns. Because of this, a
        /// null or empty array throws from InitColumns after the grid has already been cleared.
        /// </summary>
        public DynamicPropertyItem[] SupportedDynamicPropertyItems
        {
            get { return supportedDynamicPropertyItems; }
            set
            {
                this.Clear();
                supportedDynamicPropertyItems = value;
                InitColumns();
            }
        }

        /// <summary>
        /// Collects TBGridViewContextMenuItemAttribute instances from the component, with true
        /// passed to the lookup, and keeps those whose GridKey equals gridKey ignoring case. The
        /// capacity of 100 is only a size hint.
        /// </summary>
        public void ExtendContextMenu(object component, string gridKey)
        {
            IList<TBGridViewContextMenuItemAttribute> menuItemAttrs =
                MenuAttributes.MenuItemAttribute.GetMenuItemAttributes<TBGridViewContextMenuItemAttribute>(
                component, true);

            List<MenuAttributes.MenuItemAttribute> filterdMenuItemAttrs = new List<MenuAttributes.MenuItemAttribute>(100);
            foreach (TBGridViewContextMenuItemAttribute attr in menuItemAttrs)
            {
                if (string.Equals(attr.GridKey, gridKey, StringComparison.InvariantCultureIgnoreCase))
                {
                    filterdMenuItemAttrs.Add(attr);
                }
            }

            this.AddMenuItems(filterdMenuItemAttrs);
        }

        /// <summary>
        /// Single-attribute form that goes through the same merge and rebuild in AddMenuItems.
        /// </summary>
        public void AddMenuItem(TBGridViewContextMenuItemAttribute menuItemAttr)
        {
            this.AddMenuItems(new MenuAttributes.MenuItemAttribute[] { menuItemAttr });
        }

        /// <summary>
        /// An empty list returns early and leaves the menu as it is. Otherwise the new attributes
        /// are merged with those already in the menu, and the whole menu is cleared and rebuilt in
        /// sorted order. Entries that sat in submenus come back as top-level buttons.
        /// </summary>
        private void AddMenuItems(IList<MenuAttributes.MenuItemAttribute> menuItemAttrs)
        {
            if (menuItemAttrs.Count == 0)
            {
                return;
            }

            List<MenuAttributes.MenuItemAttribute> menuItemAttributes = new List<Autodesk.Map.IM.Forms.UserControls.MenuAttributes.MenuItemAttribute>(ContextMenu.Items.Count + menuItemAttrs.Count);
            menuItemAttributes.AddRange(menuItemAttrs);
            CollectAllMenuItemAttributes(ContextMenu.Items, menuItemAttributes);
            ContextMenu.Items.Clear();

            // Uses the default ordering of the attribute type.
            menuItemAttributes.Sort();

            MenuAttributes.MenuItemAttribute previousMenuItem = null;

            foreach (MenuAttributes.MenuItemAttribute attr in menuItemAttributes)
            {
                // A separator goes between consecutive entries whose GroupName differs ignoring
                // case. Example: groups A, A, B give item, item, separator, item.
                if ((previousMenuItem != null) && !previousMenuItem.GroupName.Equals(attr.GroupName, StringComparison.InvariantCultureIgnoreCase))
                {
                    ContextMenu.Items.Add(new Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripSeparator());

                }
                Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripItem toolStripItem = GetToolStripMenuItem(attr);

                ContextMenu.Items.Add(toolStripItem);

                // Each new entry takes its enabled and visible state at once from the current
                // selection.
                RefreshToolStripItemEnableState(toolStripItem);

                previousMenuItem = attr;
            }
        }

        /// <summary>
        /// Example: a ColumnType of TBCheckBoxColumn gives a MatrixCheckBoxColumn, and any type not
        /// listed gives a MatrixTextBoxColumn. The chosen type is created with this grid as its
        /// only constructor argument.
        /// </summary>
        private MatrixColumn GetMatrixColumn(DynamicPropertyColumnAttribute colAttr)
        {
            Type colType = typeof(MatrixTextBoxColumn);

            if (colAttr.ColumnType == typeof(TBImageColumn))
            {
                colType = typeof(MatrixImageColumn);
            }

            if (colAttr.ColumnType == typeof(TBCheckBoxColumn))
            {
                colType = typeof(MatrixCheckBoxColumn);
            }

            if (colAttr.ColumnType == typeof(TBComboBoxColumn))
            {
                colType = typeof(MatrixLookupInputBoxColumn);
            }

            return (MatrixColumn)Activator.CreateInstance(colType, this);
        }

        /// <summary>
        /// Every entry is a flat button. The attribute stored in Tag is what the click handler
        /// forwards and what later rebuilds read back. A null IconName leaves the button's icon
        /// unchanged.
        /// </summary>
        private Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripItem GetToolStripMenuItem(MenuAttributes.MenuItemAttribute menuItemAttr)
        {
            Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripButton menuItem = new Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripButton();
            menuItem.Text = menuItemAttr.Caption;
            if (menuItemAttr.IconName != null)
            {
                menuItem.Icon = menuItemAttr.IconName;
            }
            menuItem.TooltipText = menuItemAttr.ToolTip;
            menuItem.Tag = menuItemAttr;
            menuItem.Clicked += this.ContextMenuStripItem_Clicked;

            return menuItem;
        }

        /// <summary>
        /// Recursive walk that collects items whose Tag is a T and descends into each button's
        /// child drop-down. Items that are not buttons are collected when tagged, but nothing below
        /// them is searched.
        /// </summary>
        private void CollectAllMenuItems<T>(Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripItemCollection itemCollection, List<Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripItem> toolStripItems)
        {
            foreach (Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripItem item in itemCollection)
            {
                if (item.Tag is T)
                {
                    toolStripItems.Add(item);
                }
                if (item is Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripButton)
                {
                    Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripButton button = item as Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripButton;
                    if (button.ChildDropDown != null)
                    {
                        CollectAllMenuItems<T>(button.ChildDropDown.Items, toolStripItems);
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as CollectAllMenuItems, but it gathers the Tag attributes themselves and only
        /// from buttons, so separators and other items are skipped.
        /// </summary>
        private void CollectAllMenuItemAttributes(Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripItemCollection itemCollection, List<MenuAttributes.MenuItemAttribute> menuItemAttrs)
        {
            foreach (Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripItem item in itemCollection)
            {
                if (item is Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripButton)
                {
                    Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripButton button = item as Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripButton;
                    if (button.Tag is MenuAttributes.MenuItemAttribute)
                    {
                        menuItemAttrs.Add((MenuAttributes.MenuItemAttribute)item.Tag);
                    }

                    if (button.ChildDropDown != null)
                    {
                        CollectAllMenuItemAttributes(button.ChildDropDown.Items, menuItemAttrs);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the attribute's MenuItemHandler with arguments built from the current selection. An
        /// exception goes first to the ExceptionHandler hook. The exception dialog is shown when no
        /// hook is set or when the hook leaves handled false.
        /// </summary>
        private void ContextMenuItemHandler_Interaction(object sender, Forms.Events.InteractionEventArgs args)
        {

            try
            {
                MenuAttributes.MenuItemAttribute menuItemAttr = args.Data as MenuAttributes.MenuItemAttribute;

                if (menuItemAttr.MenuItemHandler != null)
                {
                    menuItemAttr.MenuItemHandler(this, GetMenuItemArgs(menuItemAttr));
                }
            }
            catch (System.Exception ex)
            {
                if (exceptionHandler != null)
                {
                    bool handled = false;
                    exceptionHandler(ex, ref handled);

                    if (!handled)
                    {
                        ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
                    }
                }
                else
                {
                    ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
                }
            }
        }

        /// <summary>
        /// Passes the clicked item's attribute to the document's application Interaction together
        /// with the handler above, which reads it from args.Data.
        /// </summary>
        private void ContextMenuStripItem_Clicked(object sender, EventArgs e)
        {
            Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripItem handle = sender as Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripItem;
            if (handle != null && handle.Tag != null)
            {
                _document.ApplicationObject.Interaction(ContextMenuItemHandler_Interaction, handle.Tag);
            }
        }

        /// <summary>
        /// Returns at once when there is no context menu. Otherwise it recomputes enabled and
        /// visible state for every entry tagged with a TBGridViewContextMenuItemAttribute, submenu
        /// entries included.
        /// </summary>
        public void RefreshContextMenuItemEntriesEnableState()
        {
            if (this.ContextMenu == null)
            {
                return;
            }

            List<Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripItem> toolStripItems = new List<Forms.UserControls.ToolStripWeb.ToolStripItem>(ContextMenu.Items.Count);
            CollectAllMenuItems<TBGridViewContextMenuItemAttribute>(ContextMenu.Items, toolStripItems);


            foreach (Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripItem item in toolStripItems)
            {
                RefreshToolStripItemEnableState(item);
            }
        }

        /// <summary>
        /// Defaults are disabled and visible, so an unrecognized state value disables the item.
        /// DelegateToHandler builds arguments with declareEnableState true and lets GetMenuState
        /// set both flags. Example: with two items selected, EnableWhenOneItemIsSelected disables
        /// and EnableWhenMoreThanOneItemsAreSelected enables.
        /// </summary>
        private void RefreshToolStripItemEnableState(Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStripItem toolStripItem)
        {
            if (toolStripItem == null)
            {
                return;
            }

            TBGridViewContextMenuItemAttribute menuItemAttr = (TBGridViewContextMenuItemAttribute)toolStripItem.Tag;

            if (menuItemAttr == null)
            {
                return;
            }

            bool enableMenuItem = false;
            bool showMenuItem = true;

            switch (menuItemAttr.MenuItemStateChecker)
            {
                case TBGridViewContextMenuItemState.AlwaysEnabled:
                    enableMenuItem = true;
                    break;
                case TBGridViewContextMenuItemState.EnableWhenItemsSelected:
                    enableMenuItem = SelectedItems.Count > 0;
                    break;
                case TBGridViewContextMenuItemState.EnableWhenMoreThanOneItemsAreSelected:
                    enableMenuItem = SelectedItems.Count > 1;
                    break;
                case TBGridViewContextMenuItemState.EnableWhenOneItemIsSelected:
                    enableMenuItem = SelectedItems.Count == 1;
                    break;
                case TBGridViewContextMenuItemState.EnableWhenItemsExists:
                    enableMenuItem = Items.Count > 0;
                    break;
                case TBGridViewContextMenuItemState.EnableWhenNoItemsExists:
                    enableMenuItem = Items.Count == 0;
                    break;
                case TBGridViewContextMenuItemState.DelegateToHandler:
                    MenuAttributes.MenuItemEventArgs args = GetMenuItemArgs(menuItemAttr, true);
                    menuItemAttr.GetMenuState(args);
                    enableMenuItem = args.EnableMenuItem;
                    showMenuItem = args.VisibleMenuItem;
                    break;
                default:
                    break;
            }

            toolStripItem.Enabled = enableMenuItem;
            toolStripItem.Visible = showMenuItem;
        }

        private MenuAttributes.MenuItemEventArgs GetMenuItemArgs(MenuAttributes.MenuItemAttribute menuItemAttr)
        {
            return GetMenuItemArgs(menuItemAttr, false);
        }

        /// <summary>
        /// Copies SelectedItems, then builds the data array in a fixed order: the parent container,
        /// the selected items array if any, then the features array if any FeaturePropertyItem is
        /// selected. Example: one plain DynamicPropertyItem selected gives two elements, container
        /// and items, while nothing selected gives only the container.
        /// </summary>
        private MenuAttributes.MenuItemEventArgs GetMenuItemArgs(MenuAttributes.MenuItemAttribute menuItemAttr, bool declareEnableState)
        {
            List<DynamicPropertyItem> selectedItems = new List<DynamicPropertyItem>(this.SelectedItems);
            List<Feature> features = new List<Feature>(selectedItems.Count);
            foreach (DynamicPropertyItem item in selectedItems)
            {
                if (item is FeaturePropertyItem)
                {
                    features.Add(((FeaturePropertyItem)item).Feature);
                }
            }

           var data = new List<object>(2);

            data.Add(parentFeatureContainer);
            if (selectedItems.Count > 0)
            {
                data.Add(selectedItems.ToArray());
            }
            if (features.Count > 0)
            {
                data.Add(features.ToArray());
            }
            TBGridViewContextMenuItemEventArgs args =
                new TBGridViewContextMenuItemEventArgs(this, menuItemAttr, declareEnableState,data.ToArray());

            // Subscribers to PrepareMenuItemArgs can adjust the arguments before they reach the
            // handler or GetMenuState.
            OnPrepareMenuItemArgs(args);
            return args;
        }

        public event MenuAttributes.MenuItemHandler PrepareMenuItemArgs;

        private void OnPrepareMenuItemArgs(MenuAttributes.MenuItemEventArgs args)
        {
            if (PrepareMenuItemArgs != null)
            {
                PrepareMenuItemArgs(this, args);
            }
        }

        #endregion

        /// <summary>
        /// Orders pairs by their integer key in ascending order, so the -2 given to image columns
        /// puts them before every column with a non-negative index.
        /// </summary>
        private class CompareDisplayIndex : Comparer<KeyValuePair<int, ITBGridColumn>>
        {
            //small value in front
            public override int Compare(KeyValuePair<int, ITBGridColumn> x, KeyValuePair<int, ITBGridColumn> y)
            {
                return (x.Key - y.Key);
            }
        }
        #endregion


    }
}
