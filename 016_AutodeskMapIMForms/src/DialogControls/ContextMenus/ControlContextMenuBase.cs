/*
 * Builds and runs the right-click menu that dialog controls share: a Filter submenu, a Sort
 * submenu, a related-value item and, on desktop, Copy and Paste. Init builds the menu once, on the
 * first read of ContextMenu, ContextMenuWin or Guid. Each item's click is wired through a property
 * setter to a virtual *Click method, so a subclass can change the action. Most actions read the
 * control that is active at click time from the shared Controls collection and write the owning
 * Dialog's Filter or Record.OrderBy, with a requery after each sort change. Refresh, which acts
 * only while IsInitialized is true, enables or disables the Filter, Sort and Copy items for the
 * dialog's mode. PostRefresh then applies the state of the toolbar filter button and copies each
 * parent's Enabled flag to its children.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls.ContextMenus
{
    /// <summary>
    /// There are multiple implementations (win.app and winforms), so the common implementation is delegated to this class.
    /// </summary>
    public class ControlContextMenuBase : IContextMenu
    {
        /// <summary>
        /// The shared Menu tree; it is null until Init runs, and Init checks this null state so
        /// that it builds the tree only once.
        /// </summary>
        private Menu mContextMenu;
        /// <summary>
        /// WinForms strip that is filled from mContextMenu on desktop; the constructor decides
        /// whether it exists at all.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip mContextMenuWin;
        /// <summary>
        /// Parent of the filter submenu; it has no click action of its own, so it is a plain field
        /// rather than a wiring property.
        /// </summary>
        private MenuItem mMenuItemFilter;
        private MenuItem _mMenuItemFilterSelectionBased;

        /// <summary>
        /// Assigning this property moves the click handler: it is removed from the previous item,
        /// if any, and added to the new one. Replacing an item therefore never leaves a discarded
        /// item still calling in, or the handler attached twice. Removal works because a new
        /// delegate for the same instance method compares equal to the one added earlier.
        /// Synchronized makes the setter lock on this instance, so two assignments cannot
        /// interleave. The other wired item properties below follow the same pattern, each with its
        /// own handler.
        /// </summary>
        private MenuItem mMenuItemFilterSelectionBased
        {
            get => _mMenuItemFilterSelectionBased;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.mnuFilterSelectionBased_Click);
                var item = _mMenuItemFilterSelectionBased;
                if (item is not null)
                {
                    item.Click -= handler;
                }

                _mMenuItemFilterSelectionBased = value;
                item = _mMenuItemFilterSelectionBased;
                if (item is not null)
                {
                    item.Click += handler;
                }
            }
        }

        private MenuItem _mMenuItemFilterIsNull;

        private MenuItem mMenuItemFilterIsNull
        {
            get => _mMenuItemFilterIsNull;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.mMenuItemFilterIsNull_Click);
                var item = _mMenuItemFilterIsNull;
                if (item is not null)
                {
                    item.Click -= handler;
                }

                _mMenuItemFilterIsNull = value;
                item = _mMenuItemFilterIsNull;
                if (item is not null)
                {
                    item.Click += handler;
                }
            }
        }

        private MenuItem _mMenuItemFilterIsNotNull;

        private MenuItem mMenuItemFilterIsNotNull
        {
            get => _mMenuItemFilterIsNotNull;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.mMenuItemFilterIsNotNull_Click);
                var item = _mMenuItemFilterIsNotNull;
                if (item is not null)
                {
                    item.Click -= handler;
                }

                _mMenuItemFilterIsNotNull = value;
                item = _mMenuItemFilterIsNotNull;
                if (item is not null)
                {
                    item.Click += handler;
                }
            }
        }

        private MenuItem _mMenuItemFilterRemove;

        private MenuItem mMenuItemFilterRemove
        {
            get => _mMenuItemFilterRemove;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.mMenuItemFilterRemove_Click);
                var item = _mMenuItemFilterRemove;
                if (item is not null)
                {
                    item.Click -= handler;
                }

                _mMenuItemFilterRemove = value;
                item = _mMenuItemFilterRemove;
                if (item is not null)
                {
                    item.Click += handler;
                }
            }
        }

        /// <summary>
        /// The separator and the Sort parent are plain fields for the same reason as
        /// mMenuItemFilter: they only hold or divide other items and trigger no action.
        /// </summary>
        private MenuItem mMenuSeparatorFilterSort;
        private MenuItem mMenuItemSort;
        private MenuItem _mMenuItemSortAsc;

        private MenuItem mMenuItemSortAsc
        {
            get => _mMenuItemSortAsc;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.mMenuItemSortAsc_Click);
                var item = _mMenuItemSortAsc;
                if (item is not null)
                {
                    item.Click -= handler;
                }

                _mMenuItemSortAsc = value;
                item = _mMenuItemSortAsc;
                if (item is not null)
                {
                    item.Click += handler;
                }
            }
        }

        private MenuItem _mMenuItemSortDesc;

        private MenuItem mMenuItemSortDesc
        {
            get => _mMenuItemSortDesc;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.mMenuItemSortDesc_Click);
                var item = _mMenuItemSortDesc;
                if (item is not null)
                {
                    item.Click -= handler;
                }

                _mMenuItemSortDesc = value;
                item = _mMenuItemSortDesc;
                if (item is not null)
                {
                    item.Click += handler;
                }
            }
        }

        private MenuItem _mMenuItemAddSort;

        private MenuItem mMenuItemAddSort
        {
            get => _mMenuItemAddSort;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.mMenuItemAddSort_Click);
                var item = _mMenuItemAddSort;
                if (item is not null)
                {
                    item.Click -= handler;
                }

                _mMenuItemAddSort = value;
                item = _mMenuItemAddSort;
                if (item is not null)
                {
                    item.Click += handler;
                }
            }
        }

        private MenuItem _mMenuItemAddSortDesc;

        private MenuItem mMenuItemAddSortDesc
        {
            get => _mMenuItemAddSortDesc;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.mMenuItemAddSortDesc_Click);
                var item = _mMenuItemAddSortDesc;
                if (item is not null)
                {
                    item.Click -= handler;
                }

                _mMenuItemAddSortDesc = value;
                item = _mMenuItemAddSortDesc;
                if (item is not null)
                {
                    item.Click += handler;
                }
            }
        }

        private MenuItem _mMenuItemClearSort;

        private MenuItem mMenuItemClearSort
        {
            get => _mMenuItemClearSort;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.mMenuItemClearSort_Click);
                var item = _mMenuItemClearSort;
                if (item is not null)
                {
                    item.Click -= handler;
                }

                _mMenuItemClearSort = value;
                item = _mMenuItemClearSort;
                if (item is not null)
                {
                    item.Click += handler;
                }
            }
        }

        private MenuItem mMenuSeparatorSortGetRelatedValue;
        private MenuItem _mMenuItemGetRelatedValue;

        private MenuItem mMenuItemGetRelatedValue
        {
            get => _mMenuItemGetRelatedValue;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.mMenuItemGetRelatedValue_Click);
                var item = _mMenuItemGetRelatedValue;
                if (item is not null)
                {
                    item.Click -= handler;
                }

                _mMenuItemGetRelatedValue = value;
                item = _mMenuItemGetRelatedValue;
                if (item is not null)
                {
                    item.Click += handler;
                }
            }
        }

        /// <summary>
        /// Added to the menu only on desktop, between the related-value item and Copy.
        /// </summary>
        private MenuItem mMenuSeparatorGetRelatedValueCopy;
        private MenuItem _mMenuItemCopy;

        private MenuItem mMenuItemCopy
        {
            get => _mMenuItemCopy;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.mMenuItemCopy_Click);
                var item = _mMenuItemCopy;
                if (item is not null)
                {
                    item.Click -= handler;
                }

                _mMenuItemCopy = value;
                item = _mMenuItemCopy;
                if (item is not null)
                {
                    item.Click += handler;
                }
            }
        }

        private MenuItem _mMenuItemPaste;

        private MenuItem mMenuItemPaste
        {
            get => _mMenuItemPaste;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.mMenuItemPaste_Click);
                var item = _mMenuItemPaste;
                if (item is not null)
                {
                    item.Click -= handler;
                }

                _mMenuItemPaste = value;
                item = _mMenuItemPaste;
                if (item is not null)
                {
                    item.Click += handler;
                }
            }
        }

        /// <summary>
        /// Source of both the active control and the dialog; every action reads through it at click
        /// time rather than caching a control.
        /// </summary>
        private Controls mControls;
        /// <summary>
        /// Backing flag for IsInitialized. It starts false and changes only through the public
        /// setter, and Refresh does nothing while it is false.
        /// </summary>
        private bool mIsInitialized;

        /// <summary>
        /// Internal, so instances are created inside this assembly together with the Controls
        /// collection they serve; the menu items are not built until Init runs.
        /// </summary>
        internal ControlContextMenuBase(Controls controls)
        {
            mIsInitialized = false;
            mControls = controls;
            // Under ProvisioningSetup no WinForms strip is created, so mContextMenuWin stays null
            // and ContextMenuWin returns null there.
            if (ProductInfo.CurrentlyRunning != Product.ProvisioningSetup)
            {
                mContextMenuWin = new System.Windows.Forms.ContextMenuStrip();
            }
        }

        /// <summary>
        /// Builds the menu tree once. ContextMenu and ContextMenuWin call Init on every read, and
        /// the null check on mContextMenu makes every call after the first return at once.
        /// </summary>
        public virtual void Init()
        {
            if (mContextMenu == null)
            {
                mContextMenu = new Menu() { };
                // Each wired item is created through its property, so the setter attaches its
                // click handler the moment the item exists.
                mMenuItemFilterSelectionBased = new MenuItem();
                mMenuItemSort = new MenuItem();
                mMenuItemSortAsc = new MenuItem();
                mMenuItemSortDesc = new MenuItem();
                mMenuItemAddSort = new MenuItem();
                mMenuItemAddSortDesc = new MenuItem();
                mMenuItemClearSort = new MenuItem();
                mMenuItemFilter = new MenuItem();
                mMenuItemFilterIsNull = new MenuItem();
                mMenuItemFilterIsNotNull = new MenuItem();
                mMenuItemFilterRemove = new MenuItem();
                mMenuItemGetRelatedValue = new MenuItem();
                mMenuItemCopy = new MenuItem();
                mMenuItemPaste = new MenuItem();
                mMenuSeparatorFilterSort = new MenuItem();
                mMenuSeparatorGetRelatedValueCopy = new MenuItem();
                mMenuSeparatorSortGetRelatedValue = new MenuItem();

                // Resulting order: Filter (Selection based, Is null, Is not null, Remove),
                // separator, Sort (Asc, Desc, Add asc, Add desc, Clear), Get related value, then
                // on desktop a separator, Copy and Paste.
                mContextMenu.MenuItems.Add(mMenuItemFilter, Autodesk.Map.IM.Forms.My.Resources.Resources.sFilter);
                mMenuItemFilter.MenuItems.Add(mMenuItemFilterSelectionBased, Autodesk.Map.IM.Forms.My.Resources.Resources.sSelectionbasedFilter);
                mMenuItemFilter.MenuItems.Add(mMenuItemFilterIsNull, Autodesk.Map.IM.Forms.My.Resources.Resources.sIsNull);
                mMenuItemFilter.MenuItems.Add(mMenuItemFilterIsNotNull, Autodesk.Map.IM.Forms.My.Resources.Resources.sIsNotNull);
                mMenuItemFilter.MenuItems.Add(mMenuItemFilterRemove, Autodesk.Map.IM.Forms.My.Resources.Resources.sRemoveFilter);
                mContextMenu.MenuItems.Add(mMenuSeparatorFilterSort, "-");
                mContextMenu.MenuItems.Add(mMenuItemSort, Autodesk.Map.IM.Forms.My.Resources.Resources.sSort);
                mMenuItemSort.MenuItems.Add(mMenuItemSortAsc, Autodesk.Map.IM.Forms.My.Resources.Resources.sSortASC);
                mMenuItemSort.MenuItems.Add(mMenuItemSortDesc, Autodesk.Map.IM.Forms.My.Resources.Resources.sSortDESC);
                mMenuItemSort.MenuItems.Add(mMenuItemAddSort, Autodesk.Map.IM.Forms.My.Resources.Resources.sAddToSortASC);
                mMenuItemSort.MenuItems.Add(mMenuItemAddSortDesc, Autodesk.Map.IM.Forms.My.Resources.Resources.sAddToSortDESC);
                mMenuItemSort.MenuItems.Add(mMenuItemClearSort, Autodesk.Map.IM.Forms.My.Resources.Resources.sClearSort);
                mContextMenu.MenuItems.Add(mMenuItemGetRelatedValue, Autodesk.Map.IM.Forms.My.Resources.Resources.sGetRelatedValue);
                // Copy and Paste are added only on desktop. Elsewhere those items still exist
                // outside the menu, and Refresh still sets MenuItemCopy.Enabled.
                if (Dialog.IsDesktop)
                {
                    mContextMenu.MenuItems.Add(mMenuSeparatorGetRelatedValueCopy, "-");
                    mContextMenu.MenuItems.Add(mMenuItemCopy, Autodesk.Map.IM.Forms.My.Resources.Resources.sCopy);
                    mContextMenu.MenuItems.Add(mMenuItemPaste, Autodesk.Map.IM.Forms.My.Resources.Resources.sPaste);
                }

                // Refresh runs once the tree is complete and before the desktop strip is filled
                // from it. While IsInitialized is still false, it leaves every item's state
                // unchanged.
                Refresh();
                if (Dialog.IsDesktop)
                {
                    mContextMenu.FillContextMenuStrip(mContextMenuWin);
                }
            }
        }

        /// <summary>
        /// Sets the enabled state of the Filter, Sort and Copy items from the dialog's mode. View
        /// turns all three on. Edit, AddNew, Filter, GlobalUpdate and NoRecord turn Filter and Sort
        /// off but keep Copy on. ReferenceRecord turns all three off. Any other mode keeps the
        /// previous states, and Paste and the related-value item are never touched here.
        /// </summary>
        public virtual void Refresh()
        {
            if (IsInitialized)
            {
                switch (Dialog.Mode)
                {
                    case Forms.DialogMode.View:
                        {
                            MenuItemFilter.Enabled = true;
                            MenuItemSort.Enabled = true;
                            MenuItemCopy.Enabled = true;
                            break;
                        }

                    case Forms.DialogMode.Edit:
                    case Forms.DialogMode.AddNew:
                        {
                            MenuItemFilter.Enabled = false;
                            MenuItemSort.Enabled = false;
                            MenuItemCopy.Enabled = true;
                            break;
                        }

                    case Forms.DialogMode.Filter:
                    case Forms.DialogMode.GlobalUpdate:
                    case Forms.DialogMode.NoRecord:
                        {
                            MenuItemFilter.Enabled = false;
                            MenuItemSort.Enabled = false;
                            MenuItemCopy.Enabled = true;
                            break;
                        }

                    case Forms.DialogMode.ReferenceRecord:
                        {
                            MenuItemFilter.Enabled = false;
                            MenuItemSort.Enabled = false;
                            MenuItemCopy.Enabled = false;
                            break;
                        }
                }

                // PostRefresh must come after the switch: it may disable Filter further, and it
                // then pushes each parent's final state down to the items of its submenu.
                PostRefresh();
            }
        }

        /// <summary>
        /// Can only narrow the Filter item. If the dialog's filter toolbar button exists and is
        /// disabled or hidden, Filter is turned off even in View mode; if the button is missing,
        /// Filter keeps the state Refresh gave it. This method is public and skips the
        /// IsInitialized check, so it relies on Init having created mMenuItemFilter before the
        /// button is found disabled or hidden.
        /// </summary>
        public void PostRefresh()
        {
            var toolbarButton = Dialog.ToolBar.Buttons.GetItemByKey("Autodesk.Map.IM.Forms.Basis.BasisDialog.ToolBarButton_FilterKey");
            if (toolbarButton != null)
            {
                // The non-short-circuit | evaluates both flags; with booleans it gives the same
                // result as ||.
                if (!toolbarButton.Enabled | !toolbarButton.Visible)
                {
                    mMenuItemFilter.Enabled = false;
                }
            }

            EnableChildMenus(MenuItemFilter);
            EnableChildMenus(MenuItemSort);
        }

        /// <summary>
        /// Copies the parent's Enabled flag to its direct children only, and ignores a null parent,
        /// as happens before Init. Any Enabled value set on a child elsewhere is therefore
        /// overwritten on every refresh.
        /// </summary>
        private void EnableChildMenus(MenuItem menuitem)
        {
            if (menuitem != null)
            {
                foreach (MenuItem item in menuitem.MenuItems)
                    item.Enabled = menuitem.Enabled;
            }
        }

        /// <summary>
        /// Replaces the whole ordering with this column ascending, then requeries; a control
        /// without database support does nothing.
        /// </summary>
        public virtual void SortAscClick()
        {
            if (ActiveControl.SupportsDatabase)
            {
                Dialog.Record.OrderBy = ActiveControl.ColumnName;
                // The class name is compared without regard to case. Only a ComboBox passes its
                // detail table, column, display list and id field to the record, together with
                // whether it can order by display value.
                var IsComboBox = string.Equals(ActiveControl.ClassName, "ComboBox", StringComparison.CurrentCultureIgnoreCase);
                if (IsComboBox)
                {
                    var cbox = (Forms.DialogControls.ComboBox)ActiveControl;
                    Dialog.Record.IsOrderByComboboxDisplayValue = IsComboBox && cbox.CanOrderByDisplayValue;
                    Dialog.Record.ComboboxDetailTable = cbox.DetailTableSql;
                    Dialog.Record.ComboboxColumnName = cbox.ColumnName;
                    Dialog.Record.ComboboxDisplayValue = cbox.DetailList;
                    Dialog.Record.ComboboxDisplayID = cbox.DetailFieldName;
                }

                Dialog.Requery();
            }
        }

        /// <summary>
        /// Same steps as SortAscClick but with " DESC" appended, so column NAME gives OrderBy "NAME
        /// DESC".
        /// </summary>
        public virtual void SortDescClick()
        {
            if (ActiveControl.SupportsDatabase)
            {
                Dialog.Record.OrderBy = ActiveControl.ColumnName + " DESC";
                var IsComboBox = string.Equals(ActiveControl.ClassName, "ComboBox", StringComparison.CurrentCultureIgnoreCase);
                if (IsComboBox)
                {
                    var cbox = (Forms.DialogControls.ComboBox)ActiveControl;
                    Dialog.Record.IsOrderByComboboxDisplayValue = IsComboBox && cbox.CanOrderByDisplayValue;
                    Dialog.Record.ComboboxDetailTable = cbox.DetailTableSql;
                    Dialog.Record.ComboboxColumnName = cbox.ColumnName;
                    Dialog.Record.ComboboxDisplayValue = cbox.DetailList;
                    Dialog.Record.ComboboxDisplayID = cbox.DetailFieldName;
                }

                Dialog.Requery();
            }
        }

        /// <summary>
        /// Adds this column ascending as the last sort key. Any existing entry for the column,
        /// ascending or descending, is removed first so the column is never listed twice. With
        /// OrderBy "A DESC,B" and column A, RemoveColumn gives "B" and the result is "B,A".
        /// </summary>
        public virtual void AddSortAscClick()
        {
            if (ActiveControl.SupportsDatabase)
            {
                if (Dialog.Record.OrderBy == "")
                {
                    Dialog.Record.OrderBy = ActiveControl.ColumnName;
                }
                else
                {
                    string txt = RemoveColumn(Dialog.Record.OrderBy, ActiveControl.ColumnName);
                    // If the column was the only key, RemoveColumn returns "" and no comma is
                    // added, so "A" stays "A" instead of becoming ",A".
                    if (txt != "")
                    {
                        txt += ",";
                    }

                    Dialog.Record.OrderBy = txt + ActiveControl.ColumnName;
                }

                Dialog.Requery();
            }
        }

        /// <summary>
        /// Descending counterpart of AddSortAscClick: with OrderBy "A,B" and column A, RemoveColumn
        /// gives "B" and the result is "B,A DESC".
        /// </summary>
        public virtual void AddSortDescClick()
        {
            if (ActiveControl.SupportsDatabase)
            {
                if (Dialog.Record.OrderBy == "")
                {
                    Dialog.Record.OrderBy = ActiveControl.ColumnName + " DESC";
                }
                else
                {
                    string txt = RemoveColumn(Dialog.Record.OrderBy, ActiveControl.ColumnName);
                    if (txt != "")
                    {
                        txt += ",";
                    }

                    Dialog.Record.OrderBy = txt + ActiveControl.ColumnName + " DESC";
                }

                Dialog.Requery();
            }
        }

        /// <summary>
        /// Returns orderText with every entry for columnname taken out and the other entries kept
        /// in their order. Trace for "A,B DESC,C" and column B: the padded text ",A ,B DESC ,C "
        /// loses ",B DESC " and is rejoined as ",A,C ". Trimming gives ",A,C", and dropping the
        /// leading comma gives "A,C".
        /// </summary>
        private string RemoveColumn(string orderText, string columnname)
        {
            // The leading comma, a space before each inner comma and the trailing space make every
            // entry, including the first and last, read as ",Col " or ",Col DESC ". This lets a
            // column that is only a prefix of another, such as "A" against "AB", stay unmatched.
            orderText = "," + orderText.Replace(",", " ,") + " ";
            // The DESC form must be removed first. ",B " is also a substring of ",B DESC ", so
            // removing it first would leave a stray "DESC " behind.
            orderText = orderText.Replace("," + columnname + " DESC ", "");
            orderText = orderText.Replace("," + columnname + " ", "");
            // Undoes the space that was put before each comma, so the remaining entries are joined
            // by plain commas again.
            orderText = orderText.Replace(" ,", ",");
            // Trim removes the trailing padding space, plus any space left at the front.
            orderText = orderText.Trim();
            // Removing the only column leaves "", which must stay empty. Otherwise Mid, which
            // counts from 1, starts at character 2 and so drops only the leading comma.
            if (orderText != "")
            {
                orderText = Strings.Mid(orderText, 2);
            }

            return orderText;
        }

        /// <summary>
        /// An empty OrderBy is the state that AddSortAscClick and AddSortDescClick treat as having
        /// no sort yet.
        /// </summary>
        public virtual void ClearSortClick()
        {
            if (ActiveControl.SupportsDatabase)
            {
                Dialog.Record.OrderBy = "";
                Dialog.Requery();
            }
        }

        /// <summary>
        /// Builds a filter that matches the active control's current value. Unlike the other filter
        /// actions, it checks IsValid instead of SupportsDatabase.
        /// </summary>
        public virtual void FilterSelectionBasedClick()
        {
            if (ActiveControl.IsValid)
            {
                string columnValue;
                // A null value, or one that turns into blank or whitespace text after
                // concatenation with "", leads to a "column is null" filter.
                if (ActiveControl.ColumnValue == null)
                {
                    columnValue = "";
                }
                else
                {
                    columnValue = Conversions.ToString(Operators.ConcatenateObject(ActiveControl.ColumnValue, ""));
                }

                if (columnValue.Trim() == "")
                {
                    Dialog.Filter = ActiveControl.ColumnName + " is null";
                }
                else
                {
                    // Only some types set a filter. For Number, DateTime, Time and any type not
                    // listed, Dialog.Filter keeps its previous value.
                    switch (ActiveControl.ColumnDefinition.Type)
                    {
                        case DataType.Number:
                        case DataType.DateTime:
                        case DataType.Time:
                            {
                                // does not work with Date for all providers.
                                break;
                            }

                        case DataType.Date:
                        case DataType.Double:
                        case DataType.Int:
                        case DataType.Long:
                        case DataType.Short:
                        case DataType.Integer64:
                            {
                                // Compares upper-cased text: the value is upper-cased and passed
                                // through Forms.Tools.ToSQLValue before it is quoted, and the
                                // column is wrapped in UPPER.
                                Dialog.Filter = "UPPER(" + ActiveControl.ColumnName + ")='" + Forms.Tools.ToSQLValue(columnValue.ToUpper()) + "'";
                                break;
                            }

                        case DataType.Float:
                            {
                                // Float values go in unquoted, with a comma decimal separator
                                // replaced by a dot, so WIDTH with "3,5" gives "WIDTH=3.5".
                                Dialog.Filter = ActiveControl.ColumnName + "=" + columnValue.Replace(",", ".");
                                break;
                            }

                        case DataType.Boolean:
                            {
                                // A Boolean takes the control's own FilterValue with its first
                                // four characters cut off.
                                Dialog.Filter = ActiveControl.FilterValue.Substring(4);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Filters for rows where the column has no value; a null or empty column name leaves the
        /// filter unchanged, so no bare " is null" is ever written.
        /// </summary>
        public virtual void FilterIsNullClick()
        {
            if (ActiveControl.SupportsDatabase)
            {
                string colname = ActiveControl.ColumnName;
                if (!string.IsNullOrEmpty(colname))
                {
                    Dialog.Filter = colname + " is null";
                }
            }
        }

        /// <summary>
        /// Counterpart of FilterIsNullClick that writes " is not null" under the same checks.
        /// </summary>
        public virtual void FilterIsNotNullClick()
        {
            if (ActiveControl.SupportsDatabase)
            {
                string colname = ActiveControl.ColumnName;
                if (!string.IsNullOrEmpty(colname))
                {
                    Dialog.Filter = colname + " is not null";
                }
            }
        }

        /// <summary>
        /// Assigns an empty filter string without any database check, so it works whichever control
        /// is active.
        /// </summary>
        public virtual void FilterRemoveClick()
        {
            Dialog.Filter = "";
        }

        /// <summary>
        /// The base class gives this item no action; a subclass can override this virtual method to
        /// supply one.
        /// </summary>
        public virtual void GetRelatedValueClick()
        {
        }

        /// <summary>
        /// Copy and Paste work on whichever control is active when the item is clicked.
        /// </summary>
        public virtual void CopyClick()
        {
            ActiveControl.CopyValue();
        }

        public virtual void PasteClick()
        {
            ActiveControl.PasteValue();
        }

        /// <summary>
        /// Reading it builds the menu through ContextMenu if needed, then returns that menu's Guid.
        /// </summary>
        public string Guid
        {
            get
            {
                var ret = ContextMenu.Guid;
                return ret;
            }
        }

        /// <summary>
        /// Read from mControls on each access, so it returns the control that is active at that
        /// moment.
        /// </summary>
        public Control ActiveControl
        {
            get
            {
                var ret = mControls.ActiveControl;
                return ret;
            }
        }

        /// <summary>
        /// Calls Init on every read so callers always receive a built menu; after the first build,
        /// Init returns at once.
        /// </summary>
        public Autodesk.Map.IM.Forms.Menu ContextMenu
        {
            get
            {
                Init();
                return mContextMenu;
            }
        }

        /// <summary>
        /// Refresh acts only while this is true; Init does not change it.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return mIsInitialized;
            }

            set
            {
                mIsInitialized = value;
            }
        }

        /// <summary>
        /// Also triggers Init first; returns null when running under ProvisioningSetup.
        /// </summary>
        public System.Windows.Forms.ContextMenuStrip ContextMenuWin
        {
            get
            {
                Init();
                return mContextMenuWin;
            }
        }

        /// <summary>
        /// The dialog that owns the controls; the filter and sort actions write their results to
        /// it.
        /// </summary>
        public Dialog Dialog
        {
            get
            {
                return mControls.Dialog;
            }
        }

        /// <summary>
        /// These getters give callers and subclasses access to the items, for instance to change
        /// enabled states; they return null until Init has run.
        /// </summary>
        public MenuItem MenuItemFilter
        {
            get
            {
                return mMenuItemFilter;
            }
        }

        public MenuItem MenuItemFilterSelectionBased
        {
            get
            {
                return mMenuItemFilterSelectionBased;
            }
        }

        public MenuItem MenuItemFilterIsNull
        {
            get
            {
                return mMenuItemFilterIsNull;
            }
        }

        public MenuItem MenuItemFilterIsNotNull
        {
            get
            {
                return mMenuItemFilterIsNotNull;
            }
        }

        public MenuItem MenuItemFilterRemove
        {
            get
            {
                return mMenuItemFilterRemove;
            }
        }

        public MenuItem MenuSeparatorFilterSort
        {
            get
            {
                return mMenuSeparatorFilterSort;
            }
        }

        public MenuItem MenuItemSort
        {
            get
            {
                return mMenuItemSort;
            }
        }

        public MenuItem MenuItemSortAsc
        {
            get
            {
                return mMenuItemSortAsc;
            }
        }

        public MenuItem MenuItemSortDesc
        {
            get
            {
                return mMenuItemSortDesc;
            }
        }

        public MenuItem MenuItemAddSort
        {
            get
            {
                return mMenuItemAddSort;
            }
        }

        public MenuItem MenuItemAddSortDesc
        {
            get
            {
                return mMenuItemAddSortDesc;
            }
        }

        public MenuItem MenuItemClearSort
        {
            get
            {
                return mMenuItemClearSort;
            }
        }

        public MenuItem MenuSeparatorSortGetRelatedValue
        {
            get
            {
                return mMenuSeparatorSortGetRelatedValue;
            }
        }

        public MenuItem MenuItemGetRelatedValue
        {
            get
            {
                return mMenuItemGetRelatedValue;
            }
        }

        public MenuItem MenuSeparatorGetRelatedValueCopy
        {
            get
            {
                return mMenuSeparatorGetRelatedValueCopy;
            }
        }

        public MenuItem MenuItemCopy
        {
            get
            {
                return mMenuItemCopy;
            }
        }

        public MenuItem MenuItemPaste
        {
            get
            {
                return mMenuItemPaste;
            }
        }

        /// <summary>
        /// Each private handler only forwards to its matching virtual method, so overriding that
        /// method in a subclass changes what the click does.
        /// </summary>
        private void mnuFilterSelectionBased_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            FilterSelectionBasedClick();
        }

        private void mMenuItemAddSort_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            AddSortAscClick();
        }

        private void mMenuItemAddSortDesc_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            AddSortDescClick();
        }

        private void mMenuItemSortAsc_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            SortAscClick();
        }

        private void mMenuItemSortDesc_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            SortDescClick();
        }

        private void mMenuItemClearSort_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            ClearSortClick();
        }

        private void mMenuItemCopy_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            CopyClick();
        }

        private void mMenuItemFilterIsNotNull_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            FilterIsNotNullClick();
        }

        private void mMenuItemFilterIsNull_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            FilterIsNullClick();
        }

        private void mMenuItemFilterRemove_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            FilterRemoveClick();
        }

        private void mMenuItemGetRelatedValue_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            GetRelatedValueClick();
        }

        private void mMenuItemPaste_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            PasteClick();
        }
    }
}
