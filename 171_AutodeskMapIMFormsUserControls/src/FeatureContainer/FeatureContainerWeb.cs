/*
 * Shows a grid of features with a header holding New and More menus and a footer holding a history
 * of recently used features, and ties these menus to feature container records in the document's
 * metadata. Menu attributes pass through RegisterContainer, which finds or inserts the container
 * record; items the user group may not use are then dropped and their handlers reported as
 * declined. Clicks on menu and history buttons are queued through the application's Interaction
 * mechanism to the attribute handlers or the HistoryClicked event. Grid events keep the title
 * count, menu enable states and history labels current. Document and SecurityKey must be set
 * before any non-empty set of menu items is added.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.FeatureContainers;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.ToolStripWeb;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using log4net;
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureContainer
{
    using DbFeatureContainer = Autodesk.Map.IM.Data.Doc.FeatureContainers.FeatureContainer;

    /// <summary>
    /// This user control is used to show a matrix with features and hold a container (History) where features can be added and removed as well.
    /// For each Feature class should be registered one feature container to be able to register MenuItems.
    /// </summary>
    public class FeatureContainerWeb : ContainerControl, IFeatureContainer, IComparable, IComparable<IFeatureContainer>
    {
        /// <exclude/>
        private static readonly ILog Log = LogManager.GetLogger(typeof(FeatureContainerWeb));

        #region Private Fields
        /// <summary>
        /// Document used for metadata registration, dialogs and the Interaction queue; the Document
        /// setter also hands it to the grid.
        /// </summary>
        private Document _document;
        /// <summary>
        /// Names of up to two visible grid columns whose values label history buttons, in column
        /// display order.
        /// </summary>
        private string[] _historyMenuAttributeNames;
        /// <summary>
        /// Write-once once non-empty; see the SecurityKey setter.
        /// </summary>
        private string securityKey;
        /// <summary>
        /// Explicitly assigned feature classes; null means FeatureClasses is derived from the
        /// grid's supported items on every read.
        /// </summary>
        private FeatureClass[] featureClasses;
        private string iconPath;
        private string _title;
        /// <summary>
        /// When true, AddHistory and ClearHistory leave the history menu untouched.
        /// </summary>
        private bool _historyMenuLocked;
        private int displayIndex;
        private bool _expanded;
        /// <summary>
        /// Custom action passed to Extensions.HandleException for grid, menu and history errors.
        /// </summary>
        private Forms.Extensions.CustomAction exceptionHandler;
        /// <summary>
        /// Attributes whose handlers are offered when a history entry is clicked; their count
        /// decides in AddHistory whether an entry gets one click target or a drop-down.
        /// </summary>
        private readonly List<FeatureContainerHistoryClickedHandlerAttribute> historyClickAttributes = new List<FeatureContainerHistoryClickedHandlerAttribute>(5);
        #endregion

        #region Constructor
        /// <summary>
        /// Constructs a new instance of FeatureContainer class.
        /// </summary>
        public FeatureContainerWeb()
        {
            // Child controls must exist before the grid events and menu texts below are wired.
            InitializeComponent();
            
            this.gridView.ParentFeatureContainer = this;

            // Grid row, reset and selection events all lead into UpdateTitle and the menu
            // enable-state refresh, while column display changes recompute the attributes that
            // label history entries.
            this.gridView.ColumnDisplayChanged += gridView_ColumnDisplayChanged;
            this.gridView.Matrix_RowAdded += TBGridViewWeb_RowAdded;
            this.gridView.Matrix_RowDeleted += TBGridViewWeb_RowDeleted;
            this.gridView.Matrix_Reset += TBGridViewWeb_Reset;
            this.gridView.Matrix_SelectChanged += TBGridViewWeb_SelectChanged;
            this.gridView.Matrix_RowChanged += TBGridViewWeb_RowChanged;
            
            // MenuItem texts
            this.mnuMore.Text = Resources.MenuNameMore;
            this.mnuMore.TooltipText = Resources.ToolTip_MenuItem_CommandsForThisContainer;
            this.mnuNew.Text = Resources.MenuItem_New;
            this.mnuNew.TooltipText = Resources.ToolTip_MenuItem_New;

            // MenuItems placement
            this.mnuMoreSeparator.Visible = this.mnuNewSeparator.Visible = false;
            // Both top menus stay hidden until AddNewMenuItems or AddMoreMenuItems finds at least
            // one allowed item, or until Visible is set to true.
            this.mnuMore.Visible = this.mnuNew.Visible = false;
               
            // The top-level buttons use the same handlers as their drop-down children; with no
            // Tag, as after AddNewMenuItems clears it, a click on them does nothing.
            this.mnuNew.Clicked += new EventHandler<EventArgs>(NewMenuItem_Clicked);
            this.mnuMore.Clicked += new EventHandler<EventArgs>(MoreMenuItem_Clicked);
           
        }

        /// <summary>
        /// Adapter matching the grid's exception callback; handled reports whether
        /// Extensions.HandleException took the error, using the same custom action as the rest of
        /// the container.
        /// </summary>
        private void HandleGridViewException(System.Exception ex, ref bool handled)
        {
            handled = Autodesk.Map.IM.Forms.Extensions.HandleException(ex, this._document, null, this.exceptionHandler);
        }
        #endregion

        #region Private Members

        #region Event Delegates
        /// <summary>
        /// Depth-first walk of a menu and every nested drop-down, collecting items whose Tag is a
        /// T; only ToolStripButton children are descended into, so other item kinds contribute at
        /// most their own Tag.
        /// </summary>
        private void CollectAllMenuItems<T>(ToolStripItemCollection itemCollection, List<ToolStripItem> toolStripItems)
        {
            foreach (ToolStripItem item in itemCollection)
            {
                // Collect all ToolStripItems where the MenuItemAttribute is equal to the given MenuItemAttribute Type
                if (item.Tag is T) toolStripItems.Add(item);
                // Recursive
                if (item is ToolStripButton)
                {
                    ToolStripButton button = item as ToolStripButton;
                    if (button.ChildDropDown != null)
                        CollectAllMenuItems<T>(button.ChildDropDown.Items, toolStripItems);
                }
            }
        }

        /// <summary>
        /// Gathers the MenuItemAttribute tags of all buttons in a menu tree, so existing entries
        /// can be merged with new ones before the menu is cleared and rebuilt; separators and other
        /// non-button items are skipped.
        /// </summary>
        private void CollectAllMenuItemAttributes(ToolStripItemCollection itemCollection, List<MenuItemAttribute> menuItemAttrs)
        {
            foreach (ToolStripItem item in itemCollection)
            {
                if (item is ToolStripButton)
                {
                    // Collect all ToolStripItems where the MenuItemAttribute is equal to the given MenuItemAttribute Type
                    ToolStripButton button = item as ToolStripButton;
                    if (button.Tag is MenuItemAttribute) menuItemAttrs.Add((MenuItemAttribute)item.Tag);
                    
                    // Recursive
                    if (button.ChildDropDown != null)
                        CollectAllMenuItemAttributes(button.ChildDropDown.Items, menuItemAttrs);
                }
            }
        }

        /// <summary>
        /// Creates a list of parameters that will be passed to the GridView specific menu handler.
        /// </summary>
        /// <returns>References to selected objects.</returns>
        private object[] GetMenuItemArgsParameter()
        {
            // List of args that will be returned
            List<object> argsParam = new List<object>(10);

            // Copies the selection before looping; items that aren't FeaturePropertyItem stay in
            // the item list but add nothing to the feature list.
            List<DynamicPropertyItem> items = new List<DynamicPropertyItem>(this.SelectedItems);
            List<Feature> features = new List<Feature>(items.Count);
            foreach (DynamicPropertyItem item in items)
            {
                if (item is FeaturePropertyItem)
                {
                    features.Add(((FeaturePropertyItem)(item)).Feature);
                }
            }

            // The array starts with this container; selected items and their features follow only
            // when non-empty, so two selected feature rows give [this, DynamicPropertyItem[2],
            // Feature[2]] and no selection gives just [this]. Receivers can't rely on fixed
            // positions after the first.
            argsParam.Add(this);
            if (items.Count > 0)
                argsParam.Add(items.ToArray());
            if (features.Count > 0)
                argsParam.Add(features.ToArray());

            return argsParam.ToArray();
        }

        /// <summary>
        /// Runs after every row add, delete, reset and selection change, so enable states follow
        /// the current item and selection counts.
        /// </summary>
        private void RefreshAllMenuItemEntriesEnableState()
        {
            this.gridView.RefreshContextMenuItemEntriesEnableState();
            this.RefreshMoreMenuItemEntriesEnableState();
        }

        /// <summary>
        /// Recomputes Enabled and Visible for each More entry from its attribute's state rule,
        /// using SelectedItems and Items counts at the time of the call.
        /// </summary>
        private void RefreshMoreMenuItemEntriesEnableState()
        {
            List<ToolStripItem> menuItems = new List<ToolStripItem>();
            CollectAllMenuItems<FeatureContainerMoreMenuItemAttribute>(this.mnuMore.ChildDropDown.Items, menuItems);

            foreach (ToolStripItem toolStripItem in menuItems)
            {
                FeatureContainerMoreMenuItemAttribute attribute = toolStripItem.Tag as FeatureContainerMoreMenuItemAttribute;
                if (attribute != null)
                {
                    // Defaults: a state not listed below leaves the entry disabled but visible.
                    bool enabled = false;
                    bool visible = true;
                    switch (attribute.MenuItemStateChecker)
                    {
                        // For example, with three items and one selected, EnableWhenItemsSelected
                        // and EnableWhenOneItemIsSelected enable their entries while
                        // EnableWhenMoreThanOneItemsAreSelected and EnableWhenNoItemsExists
                        // disable theirs.
                        case TBGridViewContextMenuItemState.AlwaysEnabled:
                            enabled = true;
                            break;
                        case TBGridViewContextMenuItemState.EnableWhenItemsSelected:
                            enabled = this.SelectedItems.Count > 0;
                            break;
                        case TBGridViewContextMenuItemState.EnableWhenMoreThanOneItemsAreSelected:
                            enabled = this.SelectedItems.Count > 1;
                            break;
                        case TBGridViewContextMenuItemState.EnableWhenOneItemIsSelected:
                            enabled = this.SelectedItems.Count == 1;
                            break;
                        case TBGridViewContextMenuItemState.EnableWhenItemsExists:
                            enabled = this.Items.Count > 0;
                            break;
                        case TBGridViewContextMenuItemState.EnableWhenNoItemsExists:
                            enabled = this.Items.Count == 0;
                            break;
                        // The attribute decides both enabled and visible from the same argument
                        // array that handlers receive on click; without a handler the entry stays
                        // disabled and visible.
                        case TBGridViewContextMenuItemState.DelegateToHandler:
                            MenuItemHandler handler = attribute.MenuItemHandler;
                            if (handler != null)
                            {
                                object[] argsParam = this.GetMenuItemArgsParameter();
                                Autodesk.Map.IM.Forms.UserControls.MenuAttributes.MenuItemEventArgs args = attribute.GetMenuState(argsParam);
                                enabled = args.EnableMenuItem;
                                visible = args.VisibleMenuItem;
                            }
                            break;
                    }

                    toolStripItem.Enabled = enabled;
                    toolStripItem.Visible = visible;
                }
            }
        }


        /// <summary>
        /// Column visibility or order changes alter which attributes label history entries, so the
        /// names are rebuilt and every entry relabelled.
        /// </summary>
        private void gridView_ColumnDisplayChanged()
        {
            this.ResetHistoryAttributeNames();
        }

        private void FeatureContainerWeb_Load(object sender, EventArgs e)
        {
            this.ResetHistoryAttributeNames();
        }

        /// <summary>
        /// Resize lets the hosting layout react to the height change made by the Expanded setter.
        /// </summary>
        private void SwitcherBox_Click(object sender, EventArgs e)
        {
            this.Expanded = !this.Expanded;
            if (Resize != null)
                this.Resize(this, e);
        }

        /// <summary>
        /// The grid reports its height change as Delta; the body, the whole control and the footer
        /// position all shift by the same amount so the footer stays under the grid, e.g. a Delta
        /// of 20 moves the footer from Y 132 to 152.
        /// </summary>
        private void DataGrid_Resized(object sender, Autodesk.Map.IM.Forms.UserControls.GridView.Matrix.Matrix.ResizeEventArgs e)
        {
            this.pnlBody.Height += e.Delta;
            this.Height += e.Delta;
            this.pnlFoot.Location = new System.Drawing.Point(this.pnlFoot.Location.X, this.pnlFoot.Location.Y + e.Delta);
            if (Resize != null)
                Resize(this, null);
        }

        /// <summary>
        /// The title count is updated and menu states refreshed before ItemAdded subscribers run,
        /// so they see the new count.
        /// </summary>
        private void TBGridViewWeb_RowAdded(object sender, TBGridViewWeb.RowEventArgs e)
        {
            this.UpdateTitle();
            //To update menu state
            this.RefreshAllMenuItemEntriesEnableState();
            if(this.ItemAdded != null)
            {
                FeatureContainerItemAddedEventArgs args = new FeatureContainerItemAddedEventArgs(e.Item);
                this.ItemAdded(this, args);
            }

        }

        /// <summary>
        /// A changed row is reported through ItemAdded too; list-changed notifications are switched
        /// off while subscribers run so changes they make to Items don't reset bindings, and the
        /// finally block restores them even when a subscriber throws.
        /// </summary>
        private void TBGridViewWeb_RowChanged(object sender, TBGridViewWeb.RowEventArgs e)
        {
            try
            {
                //Don't want to reset bindings.
                Items.RaiseListChangedEvents = false;

                if (this.ItemAdded != null)
                {
                    FeatureContainerItemAddedEventArgs args = new FeatureContainerItemAddedEventArgs(e.Item);
                    ItemAdded(this, args);
                }
            }
            finally
            {
                Items.RaiseListChangedEvents = true;
            }

        }

        private void TBGridViewWeb_RowDeleted(object sender, TBGridViewWeb.RowEventArgs e)
        {
            this.UpdateTitle();
            // To update menu state
            this.RefreshAllMenuItemEntriesEnableState();
        }

        private void TBGridViewWeb_Reset(object sender, TBGridViewWeb.RowsEventArgs e)
        {
            this.UpdateTitle();
            // To update menu state
            this.RefreshAllMenuItemEntriesEnableState();
        }

        /// <summary>
        /// Subscribers are notified before menu states are recomputed.
        /// </summary>
        private void TBGridViewWeb_SelectChanged(object sender, TBGridViewWeb.RowsSelectEventArgs e)
        {
            if (this.SelectionChanged != null) this.SelectionChanged(this, e);
            this.RefreshAllMenuItemEntriesEnableState();
        }

        private void HistoryLocker_Click(object sender, EventArgs e)
        {
            // Toggling goes through the property setter, which also flips the locker picture.
            this.HistoryMenuLocked = !this.HistoryMenuLocked;
        }

        private void HistoryFeatureItem_Updated(object sender, DynamicItemEventArgs e)
        {
            // Relabels only the first history entry whose FeaturePropertyItem Equals the updated
            // item.
            FeaturePropertyItem item = e.Item as FeaturePropertyItem;

            foreach (ToolStripItem historyButton in this.historyMenu.Items)
            {
                HistoryItemInfo itemInfo = historyButton.Tag as HistoryItemInfo;
                if (itemInfo != null && itemInfo.FeaturePropertyItem.Equals(item))
                {
                    this.RefreshHistory(historyButton);
                    return;
                }
            }
        }

        /// <summary>
        /// Unsubscribes from updates and stops the item raising events before its entry leaves the
        /// menu; every history entry must carry a HistoryItemInfo, otherwise this throws.
        /// </summary>
        private void HistoryFeatureItem_Deleted(object sender, DynamicItemEventArgs args)
        {
            FeaturePropertyItem item = args.Item as FeaturePropertyItem;
            if (item == null) throw new InvalidOperationException("args has not FeatureItemProperty");

            item.Updated -= new DynamicItemEventHandler(HistoryFeatureItem_Updated);
            if (item.RaiseEvents) item.RaiseEvents = false;

            // When more than one entry matches, the last one in menu order is removed; removal
            // happens after the loop has finished going through the menu.
            ToolStripItem itemToDelete = null;
            foreach (ToolStripItem historyButton in this.historyMenu.Items)
            {
                HistoryItemInfo itemInfo = historyButton.Tag as HistoryItemInfo;
                if (itemInfo == null) throw new InvalidOperationException("ToolStrip item has no HistoryItemInfo");

                if (itemInfo.FeaturePropertyItem.Equals(item))
                {
                    itemToDelete = historyButton;
                }
            }

            if (itemToDelete != null)
                this.historyMenu.Items.Remove(itemToDelete);
        }

        /// <summary>
        /// A history click can do two things, raise HistoryClicked with the feature and run the
        /// entry's attribute handler; each is queued as a separate Interaction and both run when
        /// both apply.
        /// </summary>
        private void HistoryMenuItem_Clicked(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if(item == null) throw new InvalidOperationException("sender is not a ToolStripItem");

            HistoryItemInfo itemInfo = item.Tag as HistoryItemInfo;
            if (this.HistoryClicked != null)
            {
                FeaturePropertyItem fp = itemInfo.FeaturePropertyItem;
                // Since the eventhandler can be very time consuming we do the
                // invocation in an Interaction. There is really no need to lock the UI when
                // someone wants to do a drawpoint or a print. Interactions are also
                // woking with a delayed queue so if the eventhandler open modal dialogs
                // they will not be blocking the UI...
                this._document.ApplicationObject.Interaction(DispatchHistoryMenuItemHandler_Interaction, fp.Feature);
                
            }

            // Entries built with no click attributes, and the parent button of a drop-down, carry
            // a null attribute and skip this step.
            if (itemInfo.MenuItemAttribute != null)
            {
                HistoryItem historyItem = new HistoryItem(itemInfo.FeaturePropertyItem);
                // GetMenuItemArgsParameter reads the current grid selection, not the history
                // entry; the entry itself is passed separately as HistoryItem.
                FeatureContainerHistoryMenuItemEventArgs eventArgs = new FeatureContainerHistoryMenuItemEventArgs(historyItem, this, itemInfo.MenuItemAttribute, false, GetMenuItemArgsParameter());

                // Forces the eventhandler to be invoked in an Interaction.
                this._document.ApplicationObject.Interaction(DispatchMenuItemHandler_Interaction, eventArgs);
            }
        }

        /// <summary>
        /// Runs inside the Interaction; exceptions go first to the custom handler and, if it
        /// doesn't handle them, to the exception dialog.
        /// </summary>
        private void DispatchHistoryMenuItemHandler_Interaction(object sender, Events.InteractionEventArgs args)
        {
            try
            {
                Feature feature = args.Data as Feature;
                if(feature != null)
                {
                    this.HistoryClicked(this, feature);
                }
            }
            catch (System.Exception ex)
            {
                if (!Forms.Extensions.HandleException(ex, this._document, null, this.exceptionHandler))
                {
                    ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
                }
            }
        }

        private void NewMenuItem_Clicked(object sender, EventArgs e)
        {
            // Tag is the MenuItemAttribute set by GetToolStripMenuItem; buttons with no Tag do
            // nothing.
            ToolStripItem item = sender as ToolStripItem;
            if (item != null && item.Tag != null)
            {
                // Forces the eventhandler to be invoked in an Interaction.
                this._document.ApplicationObject.Interaction(DispatchMenuItemHandler_Interaction, item.Tag);
            }
        }

        private void MoreMenuItem_Clicked(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null && item.Tag != null)
            {
                // Forces the eventhandler to be invoked in an Interaction.
                this._document.ApplicationObject.Interaction(DispatchMenuItemHandler_Interaction, item.Tag);
            }
        }

        /// <summary>
        /// Accepts two payloads: prepared MenuItemEventArgs from history clicks, passed straight to
        /// the handler, or a bare MenuItemAttribute from New and More buttons, for which event args
        /// are built here from the current selection.
        /// </summary>
        private void DispatchMenuItemHandler_Interaction(object sender, Events.InteractionEventArgs args)
        {
            try
            {
                MenuItemAttribute itemAttr = null;

                if (args.Data is Autodesk.Map.IM.Forms.UserControls.MenuAttributes.MenuItemEventArgs)
                {
                    Autodesk.Map.IM.Forms.UserControls.MenuAttributes.MenuItemEventArgs menuItemEventArgs = args.Data as Autodesk.Map.IM.Forms.UserControls.MenuAttributes.MenuItemEventArgs;
                    itemAttr = menuItemEventArgs.MenuItemAttribute;

                    if (itemAttr != null)
                    {
                        MenuItemHandler handler = itemAttr.MenuItemHandler;
                        if (handler != null)
                        {
                            handler(this, menuItemEventArgs);
                        }
                    }
                }
                else
                {
                    // Get the Attribute that is set in the ToolStripItem
                    itemAttr = args.Data as MenuItemAttribute;
                    if (itemAttr != null)
                    {
                        MenuItemHandler handler = itemAttr.MenuItemHandler;
                        if (handler != null)
                        {
                            object[] argsParam = this.GetMenuItemArgsParameter();

                            // More items carry no feature class; New items look up their feature
                            // class by name on the connection; any other attribute type with a
                            // handler raises NotSupportedException, which the catch below reports.
                            if (itemAttr is FeatureContainerMoreMenuItemAttribute)
                            {
                                FeatureContainerMoreMenuItemEventArgs eventArgs = new FeatureContainerMoreMenuItemEventArgs(this, itemAttr, false, argsParam);
                                handler(this, eventArgs);
                                return;
                            }
                            if (itemAttr is FeatureContainerNewMenuItemAttribute)
                            {
                                FeatureContainerNewMenuItemAttribute newMenuAttr = itemAttr as FeatureContainerNewMenuItemAttribute;
                                FeatureClass featureClass = this.Document.Connection.FeatureClasses[newMenuAttr.FeatureClassName];
                                FeatureContainerNewMenuItemEventArgs eventArgs = new FeatureContainerNewMenuItemEventArgs(featureClass, this, itemAttr, false, argsParam);
                                handler(this, eventArgs);
                                return;
                            }

                            throw new NotSupportedException(string.Format("{0} is not a supported menu type.", itemAttr.GetType()));
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (!Forms.Extensions.HandleException(ex, this._document, null, this.exceptionHandler))
                {
                    ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
                }
            }
        }

        /// <summary>
        /// Picks the first two visible columns in display order, skipping FID, FeatureImage and
        /// PlaceHolder in any letter case; e.g. visible columns FID(0), Type(2), Name(1),
        /// Diameter(3) give [Name, Type]. Assigning the result relabels every history entry.
        /// </summary>
        private void ResetHistoryAttributeNames()
        {
            List<string> names = new List<string>(2);
            SortedDictionary<int, ITBGridColumn> sortedColumns = new SortedDictionary<int, ITBGridColumn>();
            foreach (ITBGridColumn column in this.TBGridView.Columns)
            {
                // Ignore columns not visible
                if (!column.Visible) continue;

                // Ignore some columns
                if (column.Name.Equals("FID", StringComparison.InvariantCultureIgnoreCase)) continue;
                if (column.Name.Equals("FeatureImage", StringComparison.InvariantCultureIgnoreCase)) continue;
                if (column.Name.Equals("PlaceHolder", StringComparison.InvariantCultureIgnoreCase)) continue;

                // Visible columns must have distinct DisplayIndex values, since
                // SortedDictionary.Add throws ArgumentException on a duplicate key.
                sortedColumns.Add(column.DisplayIndex, column);
            }

            int displayIndex = 0;
            foreach (ITBGridColumn column in sortedColumns.Values)
            {
                if (displayIndex >= sortedColumns.Count) break;
                if (names.Count >= 2)
                    break;
                names.Add(column.Name);
                displayIndex++;
            }
            this.HistoryMenuAttributeNames = names.ToArray();
        }

        /// <summary>
        /// Relabels all entries; each relabel may also remove other entries that end up with the
        /// same text.
        /// </summary>
        private void RefreshHistory()
        {
            for (int index = 0; index < this.historyMenu.Items.Count; index++)
            {
                ToolStripItem historyItem = this.historyMenu.Items[index];
                this.RefreshHistory(historyItem);
            }
        }

        /// <summary>
        /// Builds an entry's label from the values of HistoryMenuAttributeNames and keeps the menu
        /// free of two entries with the same label.
        /// </summary>
        private void RefreshHistory(ToolStripItem toolStripItem)
        {
            // Check if this button is a separator
            if (toolStripItem is ToolStripSeparator) return;

            // Update history button to represent attributes
            HistoryItemInfo itemInfo = (HistoryItemInfo)toolStripItem.Tag;
            FeaturePropertyItem featurePropertyItem = itemInfo.FeaturePropertyItem;
            StringBuilder tooltip = new StringBuilder();
            foreach (string name in this.HistoryMenuAttributeNames)
            {
                System.ComponentModel.PropertyDescriptor descriptor = featurePropertyItem.GetPropertyDescriptor(name);
                if (descriptor != null)
                {
                    string value = null;
                    // Relation attributes are shown by their parent value; a value made only of
                    // whitespace becomes an empty string so it is skipped below.
                    if (descriptor is RelationAttributePropertyDescriptor)
                    {
                        value = featurePropertyItem.GetParentValue(name);
                        if (!string.IsNullOrEmpty(value) && value.Trim().Length == 0) value = string.Empty;
                    }
                    else
                    {
                        // Values that aren't strings give null through the as cast and are
                        // skipped.
                        value = descriptor.GetValue(featurePropertyItem) as string;
                    }

                    if (!string.IsNullOrEmpty(value))
                    {
                        if (tooltip.Length > 0) tooltip.Append(", ");
                        tooltip.Append(value);
                    }
                }
            }

            // With no usable attribute values the FID labels the entry, e.g. a feature with FID 42
            // shows as [42].
            if (tooltip.Length == 0)
            {
                tooltip.Append(featurePropertyItem.Feature.FID.ToString());
            }

            // The tooltip keeps the full text as "Caption (FID): values"; the button text is cut
            // when longer than 10 characters to its first 7 plus "...", e.g. "Main Street, 12"
            // becomes [Main St...] while "Pump 3" stays [Pump 3].
            string result = tooltip.ToString().Trim();
            toolStripItem.TooltipText = string.Format("{0} ({1}): {2}", featurePropertyItem.Feature.FeatureClass.Caption, featurePropertyItem.Feature.FID, result);
            if (result.Length > 10)
                result = result.Substring(0, 7) + "...";
            result = string.Format("[{0}]", result);
            toolStripItem.Text = result;

            // Remove other history entries with the same text (history may not contain features with exactly the same representation)
            for (int index = this.historyMenu.Items.Count - 1; index >= 0; index--)
            {
                // Walks backwards so RemoveAt doesn't shift entries not yet checked; the entry
                // being refreshed is kept and any other entry with the same text is removed, so
                // two different features with the same short label can't both stay.
                ToolStripItem compareItem = this.historyMenu.Items[index];
                if (!object.ReferenceEquals(compareItem, toolStripItem) && string.Equals(compareItem.Text, result))
                {
                    this.historyMenu.Items.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Shows the gridview form for the given feature class and feature fids.
        /// </summary>
        /// <param name="featureClass">Feature class that features to be shown</param>
        /// <param name="featureFIDs">Features fids</param>
        private void ShowForm(FeatureClass featureClass, List<long> featureFIDs)
        {
            // if the features are in a form then show the form in where those features are
            Dialog dialog = this.Document.Dialogs.Item(featureClass);
            // Nothing is shown when the document has no dialog for the class or the FID list is
            // empty.
            if (dialog != null && featureFIDs.Count > 0)
            {
                // Build filter string
                StringBuilder filter = new StringBuilder("fid in (");
                // For FIDs 12 and 15 this builds fid in ('12','15'); the trailing comma is trimmed
                // before the parenthesis is closed.
                foreach (long fid in featureFIDs)
                {
                    filter.AppendFormat("'{0}',", fid);
                }
                string filterString = filter.ToString().TrimEnd(',') + ")";
                dialog.Filter = filterString;
                dialog.Show();
            }
        }


        /// <summary>
        /// For Title "Valves" with 3 items the label shows "Valves (3)".
        /// </summary>
        private void UpdateTitle()
        {
            string pattern = this.Title + " ({0})";
            this.titleLabel.Text = string.Format(pattern, this.Items.Count);
        }

        #endregion

        #region Public and protected members

        #region Events
        /// <summary>
        /// Raised for new rows and also for changed rows, see TBGridViewWeb_RowChanged.
        /// </summary>
        public event FeatureContainerItemAddedEventHandler ItemAdded;

        public event EventHandler Resize;

        public event EventHandler SelectionChanged;

        public event EventHandler ShowOptionDialog;

        public event HistoryFeatureContainerFunction HistoryClicked;

        /// <summary>
        /// Subscribers receive null rather than EventArgs.Empty.
        /// </summary>
        public void RaiseShowOptionDialog()
        {
            if (ShowOptionDialog != null) ShowOptionDialog(this, null);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Setting the document doesn't register the container; that happens in the SecurityKey
        /// setter and when menu items are added.
        /// </summary>
        public Document Document
        {
            get { return this._document; }
            set
            {
                this._document = value;
                this.gridView.Document = value;
            }
        }

        /// <summary>
        /// Shows or hides the grid's feature image column, which is never used to label history
        /// entries.
        /// </summary>
        public bool HasFeatureImage
        {
            get { return this.gridView.FeatureImageColumn.Visible; }
            set { this.gridView.FeatureImageColumn.Visible = value; }
        }

        /// <summary>
        /// Header height, which is also the control's whole height when collapsed.
        /// </summary>
        public int HeaderHight
        {
             get { return this.pnlHeader.Height; }
        }

        /// <summary>
        /// Every assignment relabels all history entries.
        /// </summary>
        [DefaultValue(null)]
        private string[] HistoryMenuAttributeNames
        {
            get { return this._historyMenuAttributeNames; }
            set
            {
                this._historyMenuAttributeNames = value;
                this.RefreshHistory();
            }
        }

        public ToolStrip TopMenu
        {
            get { return this.topMenu; }
        }

        /// <summary>
        /// The top menu buttons and separators follow the control's visibility, so setting it true
        /// shows New and More even when no menu items were added.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
                this.mnuMoreSeparator.Visible = this.mnuNewSeparator.Visible = value;
                this.mnuMore.Visible = this.mnuNew.Visible = value;
            }
        }

        /// <summary>
        /// Write-once: any assignment after a non-empty key throws, while null or empty may be
        /// assigned repeatedly. Registration runs immediately, so setting Document first lets the
        /// container record be found or created at that point.
        /// </summary>
        public string SecurityKey
        {
            get
            {
                return this.securityKey;
            }
            set
            {
                if (!string.IsNullOrEmpty(this.securityKey))
                    throw new InvalidOperationException("SecurityKey can not be changed");

                this.securityKey = value;
                this.RegisterContainer();
            }
        }

        /// <summary>
        /// Reading with no explicit classes rebuilds the array from the grid's supported items on
        /// each call, taking each feature item's class; writing replaces the grid's supported items
        /// with one placeholder feature of FID -1 per class and, when Title is empty and exactly
        /// one class is given, adopts that class caption as title.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FeatureClass[] FeatureClasses
        {
            get
            {
                if (featureClasses == null)
                {
                    DynamicPropertyItem[] propertyItems = this.SupportedDynamicPropertyItems;

                    List<FeatureClass> featureClasses = new List<FeatureClass>(propertyItems.Length);
                    for (int i = 0; i < propertyItems.Length; i++)
                    {
                        FeaturePropertyItem fpi = propertyItems[i] as FeaturePropertyItem;
                        if (fpi != null)
                            featureClasses.Add(fpi.Feature.FeatureClass);
                    }
                    return featureClasses.ToArray();
                }
                else
                {
                    return featureClasses;
                }
            }
            set
            {
                this.featureClasses = value;
                Log.DebugFormat("Assigned new FeatureClasses to the FeatureContainer {0}", this.Title);
                // The assigned array must not be null, since its Length is read here.
                List<DynamicPropertyItem> items = new List<DynamicPropertyItem>(featureClasses.Length);
                Log.DebugFormat("Create FeaturePropertyItems to assign it to TBGridView");
                foreach (FeatureClass featureClass in this.featureClasses)
                {
                    DynamicPropertyItem item = new FeaturePropertyItem(new Feature(featureClass, -1));
                    items.Add(item);
                }
                Log.DebugFormat("Assign the instantiated FeaturePropertyItems to the TBGridView");
                this.TBGridView.SupportedDynamicPropertyItems = items.ToArray();
                if (string.IsNullOrEmpty(this.Title) && this.FeatureClasses.Length == 1)
                {
                    this.Title = this.FeatureClasses[0].Caption;
                }
            }
        }

        /// <summary>
        /// Stored as the image of the metadata record at registration and compared against it when
        /// the record is updated.
        /// </summary>
        [Localizable(true), DefaultValue(null)]
        public string IconPath
        {
            get
            {
                return this.iconPath;
            }
            set
            {
                this.iconPath = value;
            }
        }

        /// <summary>
        /// Controls the expand/collapse switch picture, not an icon from IconPath.
        /// </summary>
        public bool IconVisible
        {
            get
            {
                return this.switcherBox.Visible;
            }
            set
            {
                this.switcherBox.Visible = value;
            }
        }

        /// <summary>
        /// Assigning non-null items drops explicit feature classes, so FeatureClasses is derived
        /// from these items afterwards; assigning null keeps them.
        /// </summary>
        public DynamicPropertyItem[] SupportedDynamicPropertyItems
        {
            get
            {
                return this.TBGridView.SupportedDynamicPropertyItems;
            }
            set
            {
                this.TBGridView.SupportedDynamicPropertyItems = value;
                if (value != null)
                {
                    this.featureClasses = null;
                }
            }
        }

        /// <summary>
        /// Each assignment refreshes the title label with the current item count.
        /// </summary>
        public string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
                this.UpdateTitle();
            }
        }

        /// <summary>
        /// Upper bound for history entries; negative values act as 0 in AddHistory, and a new value
        /// only takes effect on the next AddHistory.
        /// </summary>
        int historyMaxCount = 5;
        [DefaultValue(5)]
        public int HistoryMaxCount
        {
            get
            {
                return this.historyMaxCount;
            }
            set
            {
                this.historyMaxCount = value;
            }
        }

        /// <summary>
        /// The locker shows its open picture when unlocked, since StatusOn is the inverse of the
        /// lock.
        /// </summary>
        public bool HistoryMenuLocked
        {
            get
            {
                return this._historyMenuLocked;
            }
            set
            {
                this._historyMenuLocked = value;
                this.historyLocker.StatusOn = !this._historyMenuLocked;
            }
        }

        /// <summary>
        /// In the code shown it is read only by CompareTo to order containers.
        /// </summary>
        [DefaultValue(0)]
        public int DisplayIndex
        {
            get
            {
                return this.displayIndex;
            }
            set
            {
                this.displayIndex = value;
            }
        }

        /// <summary>
        /// Collapsing removes body and footer from Controls and shrinks to the header; expanding
        /// re-adds them and sums the three heights plus 6, e.g. 24 + 102 + 24 + 6 = 156, the
        /// designer size.
        /// </summary>
        public bool Expanded
        {
            get
            {
                return this._expanded;
            }
            set
            {
                this._expanded = value;

                if (this._expanded)
                {
                    if (!this.Controls.Contains(this.pnlBody))
                        this.Controls.Add(this.pnlBody);
                    if (!this.Controls.Contains(this.pnlFoot))
                        this.Controls.Add(this.pnlFoot);
                    
                    this.Height = this.pnlHeader.Height + this.pnlBody.Height + this.pnlFoot.Height + 6;
                    this.switcherBox.StatusOn = true;
                }
                else
                {
                    if (this.Controls.Contains(this.pnlBody))
                        this.Controls.Remove(this.pnlBody);
                    if (this.Controls.Contains(this.pnlFoot))
                        this.Controls.Remove(this.pnlFoot);

                    this.Height = this.pnlHeader.Height;
                    this.switcherBox.StatusOn = false;
                }
                this.OnExpandStateChanged();
            }
        }

        /// <summary>
        /// Occurs when the Expand state changed
        /// </summary>
        public event EventHandler ExpandStateChanged;

        /// <summary>
        /// Raises the ExpandStateChanged event
        /// </summary>
        private void OnExpandStateChanged()
        {
            if (this.ExpandStateChanged != null)
            {
                this.ExpandStateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Live binding list owned by the grid; UpdateTitle and the menu state checks count it.
        /// </summary>
        [DefaultValue(null)]
        public FeaturePropertyItemBindingList Items
        {
            get
            {
                return this.TBGridView.Items;
            }
        }

        public ICollection<DynamicPropertyItem> SelectedItems
        {
            get
            {
                return this.TBGridView.SelectedItems;
            }
        }

        public ITBGridView TBGridView
        {
            get { return this.gridView; }
        }

        /// <summary>
        /// Write-only; the grid gets an adapter so its exceptions reach the same custom action.
        /// </summary>
        public Forms.Extensions.CustomAction ExceptionHandler
        {
            set
            {
                this.exceptionHandler = value;
                this.gridView.ExceptionHandler = new MenuItemAttributeExceptionHandler(HandleGridViewException);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Check if this FeatureContainer exists as a FeatureContainer in the meta data.
        /// If it doesn't exist and creating is allowed, this method
        /// registers the FeatureContainer in the MetaData of the Document.
        /// If it exists and updating is allowed, its caption and image are updated.
        /// </summary>
        /// <returns>Returns the registered FeatureContainer. Returns null if not registered.</returns>
        private DbFeatureContainer RegisterContainer()
        {
            // Null is returned when Document or SecurityKey is missing, or when no record with
            // this control's Name exists and inserting isn't allowed.
            DbFeatureContainer featureContainer = null;
            
            if (this.Document != null && !string.IsNullOrEmpty(this.SecurityKey))
            {
                FeatureContainerList featureContainers = this.Document.Connection.FeatureContainerBase.Containers;
                // Lookup uses the NAME index with the control's Name, so containers sharing a Name
                // share one metadata record.
                if (!featureContainers.TryGetWithIndex("NAME", this.Name, out featureContainer))
                {
                    if (featureContainers.IsDatabaseOperationAllowed(Autodesk.Map.IM.Data.Provider.PrivilegeType.Insert))
                    {
                        // A missing title is stored as "Not Defined"; IconPath becomes the
                        // record's image.
                        string caption = String.IsNullOrEmpty(this.Title) ? "Not Defined" : this.Title;
                        featureContainer = new DbFeatureContainer(this.Name, caption, this.SecurityKey);
                        featureContainer.Image = IconPath;
					    try {
						    // A unique-constraint failure means another connection inserted the
						    // same name meanwhile; the record is re-read, and only when it is
						    // still missing is the error rethrown as UserCurrentlyInUseException.
						    featureContainers.Add(featureContainer);
					    } 
					    catch (Autodesk.Map.IM.Exception.DbException.UniqueConstraintViolatedException ucve)
					    {
                            // failed to insert FeatureContainer in MetaData, let's check if the FeatureContainer actually has been added
                            // from a different connection.
						    if (!featureContainers.TryGetWithIndex("NAME", this.Name, out featureContainer))
						    {
                                throw new Exception.DbException.UserCurrentlyInUseException(Resources.ExceptionText_DocumentMetatablesHasBeenModifiedFromADiffernetConnection, ucve);
						    }
					    }
                    }
                }
                else
                {
                    featureContainer = featureContainers[this.Name];

                    if (featureContainers.IsDatabaseOperationAllowed(Autodesk.Map.IM.Data.Provider.PrivilegeType.Update))
                    {
                        // Update runs only when caption or image differ; once the caption differs
                        // the image assignment also runs.
                        bool needUpdate = false;

                        string caption = String.IsNullOrEmpty(this.Title) ? "Not Defined" : this.Title;
                        if (needUpdate = (featureContainer.Caption != caption))
                        {
                            featureContainer.Caption = caption;
                        }

                        if (needUpdate |= (featureContainer.Image != IconPath))
                        {
                            featureContainer.Image = IconPath;
                        }

                        if (needUpdate)
                            featureContainer.Update();
                    }
                }
            }

            return featureContainer;
        }

        /// <summary>
        /// Features can't be removed one by one; Clear empties the whole grid.
        /// </summary>
        public bool Remove(Feature feature)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            this.Items.Clear();
        }

        /// <summary>
        /// Every selected item must be a FeaturePropertyItem or the cast throws
        /// InvalidCastException; features are grouped by class so each class's dialog is filtered
        /// once, e.g. two pipes and a valve give two ShowForm calls.
        /// </summary>
        public void ShowSelectedFeaturesInDialog()
        {
            ICollection<Feature> features = new List<Feature>(this.SelectedItems.Count);
            foreach (DynamicPropertyItem item in this.SelectedItems)
            {
                features.Add(((FeaturePropertyItem)(object)item).Feature);
            }

            if (features.Count > 0)
            {
                Dictionary<FeatureClass, List<long>> dictionary = new Dictionary<FeatureClass, List<long>>(10);
                foreach (Feature feature in features)
                {
                    if (!dictionary.ContainsKey(feature.FeatureClass))
                    {
                        dictionary.Add(feature.FeatureClass, new List<long>(20));
                    }
                    dictionary[feature.FeatureClass].Add(feature.FID);
                }

                foreach (KeyValuePair<FeatureClass, List<long>> item in dictionary)
                {
                    ShowForm(item.Key, item.Value);
                }
            }
        }

        /// <summary>
        /// For each attribute kind, keeps the component's attributes whose FeatureContainerKey
        /// matches ignoring case and adds them to the matching menu; handlers declined by the
        /// user-group restrictions of the More, New and context menus are then kept out of the
        /// history click handlers.
        /// </summary>
        public void ExtendMenu(object component, string featureContainerKey)
        {
            List<MenuItemHandler> declinedMenyItHandlers;

            // FeatureContainerMoreMenuItemAttribute
            IList<FeatureContainerMoreMenuItemAttribute> moreMenuAttrValues = MenuItemAttribute.GetMenuItemAttributes<FeatureContainerMoreMenuItemAttribute>(component, true);
            List<MenuItemAttribute> argumentList = new List<MenuItemAttribute>(moreMenuAttrValues.Count);
            foreach (FeatureContainerMoreMenuItemAttribute attr in moreMenuAttrValues)
            {
                if (string.Equals(attr.FeatureContainerKey, featureContainerKey, StringComparison.InvariantCultureIgnoreCase))
                {
                    argumentList.Add(attr);
                }
            }
            declinedMenyItHandlers = this.AddMoreMenuItems(argumentList);

            // FeatureContainerNewMenuItemAttribute
            IList<FeatureContainerNewMenuItemAttribute> newMenuAttrValues = MenuItemAttribute.GetMenuItemAttributes<FeatureContainerNewMenuItemAttribute>(component, true);
            argumentList = new List<MenuItemAttribute>(newMenuAttrValues.Count);
            foreach (FeatureContainerNewMenuItemAttribute attr in newMenuAttrValues)
            {
                if (string.Equals(attr.FeatureContainerKey, featureContainerKey, StringComparison.InvariantCultureIgnoreCase))
                {
                    argumentList.Add(attr);
                }
            }
            declinedMenyItHandlers.AddRange(this.AddNewMenuItems(argumentList));

            // FeatureContainerContextMenuItemAttribute
            IList<FeatureContainerContextMenuItemAttribute> tbGridViewContextMenuAttrValues = MenuItemAttribute.GetMenuItemAttributes<FeatureContainerContextMenuItemAttribute>(component, true);
            argumentList = new List<MenuItemAttribute>(tbGridViewContextMenuAttrValues.Count);
            foreach (FeatureContainerContextMenuItemAttribute attr in tbGridViewContextMenuAttrValues)
            {
                if (string.Equals(attr.FeatureContainerKey, featureContainerKey, StringComparison.InvariantCultureIgnoreCase))
                {
                    argumentList.Add(attr);
                }
            }
            declinedMenyItHandlers.AddRange(this.AddContextMenuItem(argumentList));

            // FeatureContainerHistoryItemClickedHandlerAttribute
            IList<FeatureContainerHistoryClickedHandlerAttribute> historyDclickedMenuattrValues = MenuItemAttribute.GetMenuItemAttributes<FeatureContainerHistoryClickedHandlerAttribute>(component, true);
            List<FeatureContainerHistoryClickedHandlerAttribute> handlers = new List<FeatureContainerHistoryClickedHandlerAttribute>(historyDclickedMenuattrValues.Count);
            foreach (FeatureContainerHistoryClickedHandlerAttribute attr in historyDclickedMenuattrValues)
            {
                if (string.Equals(attr.FeatureContainerKey, featureContainerKey, StringComparison.InvariantCultureIgnoreCase))
                {
                    handlers.Add(attr);
                }
            }
            this.AddHistoryClickHandlers(handlers, declinedMenyItHandlers);
        }

        public FeatureList GetSelectedFeatures()
        {
            // Items that aren't feature items are skipped, unlike ShowSelectedFeaturesInDialog
            // which requires every selected item to be one.
            FeatureList features = new FeatureList();
            FeaturePropertyItem fpi = null;
            foreach (DynamicPropertyItem item in this.SelectedItems)
            {
                fpi = item as FeaturePropertyItem;
                if (fpi != null)
                    features.Add(fpi.Feature);
            }
            return features;
        }

        public void AddNewMenu(FeatureContainerNewMenuItemAttribute menuItemAttribute)
        {
            this.AddNewMenuItems(new MenuItemAttribute[] { menuItemAttribute });
        }

        /// <summary>
        /// Merges new attributes with those already in the New menu, drops those restricted for the
        /// user group and rebuilds the drop-down sorted and grouped; returns the handlers of the
        /// restricted attributes.
        /// </summary>
        private List<MenuItemHandler> AddNewMenuItems(IList<MenuItemAttribute> menuItemAttrs)
        {
            // List of declined MenuItemHandlers
            List<MenuItemHandler> declinedMenuItemHandlers = new List<MenuItemHandler>(menuItemAttrs.Count);

            // An empty call hides the New menu even if it already had items.
            if (menuItemAttrs.Count == 0)
            {
                this.mnuNew.Visible = this.mnuNewSeparator.Visible = false;
                return declinedMenuItemHandlers;
            }

            // MenuItems that will be used
            List<MenuItemAttribute> itemAttrs = new List<MenuItemAttribute>(100);
            itemAttrs.AddRange(menuItemAttrs);

            // Checked after the empty case, so an empty list needs neither Document nor
            // SecurityKey.
            if (this.Document == null || string.IsNullOrEmpty(this.SecurityKey))
                throw new InvalidOperationException("Menu item(s) can not be added, Document or SecurityKey is not set for this feature container.");

            // Register FeatureContainer
            DbFeatureContainer featureContainer = this.RegisterContainer();
            // When no container record is available, nothing is registered and no item is
            // restricted.
            if (featureContainer != null)
            {
                // Register FeatureContainerMenuItem
                for (int i = itemAttrs.Count - 1; i >= 0; i--)
                {
                    // Iterates backwards so RemoveAt(i) doesn't shift entries still to be checked.
                    // Items not yet in the metadata are registered under type NEW when insert is
                    // allowed; without that privilege they stay in the menu unchecked. Only
                    // registered items are tested with IsMenuItemRestricted.
                    MenuItemAttribute fcMenuItem = itemAttrs[i];
                    FeatureContainerMenuItem menuItem = featureContainer.MenuItems[fcMenuItem.Key, "NEW"];
                    if (this.Document.Connection.FeatureContainerBase.Containers.IsDatabaseOperationAllowed(Autodesk.Map.IM.Data.Provider.PrivilegeType.Insert) && menuItem == null)
                    {
                        Log.DebugFormat("Register the MenuItem \"{0}\"", fcMenuItem.Key);

                        menuItem = new FeatureContainerMenuItem(fcMenuItem.Key, fcMenuItem.Caption, "NEW");
                        menuItem.Tooltip = fcMenuItem.ToolTip;
                        menuItem.Image = fcMenuItem.IconName;
                        featureContainer.MenuItems.Add(menuItem);
                    }
                    else if (menuItem == null)
                        continue;
                    if (featureContainer.IsMenuItemRestricted(menuItem, this.Document.Connection.TBSysConnection))
                    {
                        Log.DebugFormat("Removed menu item \"{0}\", the menu item is not allowed for this user group", fcMenuItem.Key);
                        itemAttrs.RemoveAt(i);
                        declinedMenuItemHandlers.Add(fcMenuItem.MenuItemHandler);
                    }
                }
            }
            // Attributes already present, on the top button or in the drop-down, are merged back
            // in so each call adds to the menu rather than replacing it.
            if (this.mnuNew.Tag is MenuItemAttribute)
            {
                itemAttrs.Add((MenuItemAttribute)this.mnuNew.Tag);
            }
            this.CollectAllMenuItemAttributes(this.mnuNew.ChildDropDown.Items, itemAttrs);

            this.mnuNew.ChildDropDown.Items.Clear();
            // Sorted by the attributes' own comparison; a separator goes between neighbours whose
            // GroupName differs ignoring case, e.g. groups A, A, B give item, item, separator,
            // item.
            itemAttrs.Sort();
            this.mnuNew.Tag = null;
            if (itemAttrs.Count >= 1)
            {
                MenuItemAttribute prev = null;
                foreach (MenuItemAttribute attr in itemAttrs)
                {
                    if (prev != null)
                    {
                        if (!prev.GroupName.Equals(attr.GroupName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            this.mnuNew.ChildDropDown.Items.Add(new ToolStripSeparator());
                        }
                    }
                    this.mnuNew.ChildDropDown.Items.Add(GetToolStripMenuItem(attr));
                    prev = attr;
                }
            }
            // Visibility follows the attribute count, which includes merged existing entries.
            this.mnuNewSeparator.Visible = this.mnuNew.Visible = itemAttrs.Count > 0;

            return declinedMenuItemHandlers;
        }

        /// <summary>
        /// More items that decide their state through a handler supply their own web item from the
        /// attribute, returned without a click wired here; every other attribute becomes a button
        /// tagged with it and wired to the New or More click handler, and any other attribute type
        /// throws NotSupportedException.
        /// </summary>
        private ToolStripItem GetToolStripMenuItem(MenuItemAttribute menuItemAttr)
        {
            if (menuItemAttr is FeatureContainerMoreMenuItemAttribute)
            {
                FeatureContainerMoreMenuItemAttribute attr = menuItemAttr as FeatureContainerMoreMenuItemAttribute;

                if (attr.MenuItemStateChecker == TBGridViewContextMenuItemState.DelegateToHandler)
                {
                    MenuItemHandler handler = attr.MenuItemHandler;
                    if (handler != null)
                    {
                        return attr.GetWebToolStripItem();
                    }
                }
            }
            ToolStripButton menuItem = new ToolStripButton();
            menuItem.Text = menuItemAttr.Caption;
            if (menuItemAttr.IconName != null) menuItem.Icon = menuItemAttr.IconName;
            menuItem.TooltipText = menuItemAttr.ToolTip;
            menuItem.Tag = menuItemAttr;

            if (menuItemAttr is FeatureContainerMoreMenuItemAttribute)
            {
                menuItem.Clicked += new EventHandler<EventArgs>(MoreMenuItem_Clicked);
            }
            else if (menuItemAttr is FeatureContainerNewMenuItemAttribute)
            {
                menuItem.Clicked += new EventHandler<EventArgs>(NewMenuItem_Clicked);
            }
            else
            {
                throw new NotSupportedException(string.Format("{0} is not a supported menu type.", menuItemAttr.GetType()));
            }
            return menuItem;
        }

        public void AddMoreMenu(FeatureContainerMoreMenuItemAttribute menuItemAttribute)
        {
            this.AddMoreMenuItems(new MenuItemAttribute[] { menuItemAttribute });
        }

        /// <summary>
        /// Same registration and restriction steps as AddNewMenuItems under type MORE, but only the
        /// drop-down entries are merged, not the top button's Tag; afterwards the enable states are
        /// recomputed at once.
        /// </summary>
        private List<MenuItemHandler> AddMoreMenuItems(IList<MenuItemAttribute> menuItemAttrs)
        {
            // List of declined MenuItemHandlers
            List<MenuItemHandler> declinedMenuItemHandlers = new List<MenuItemHandler>(menuItemAttrs.Count);

            if (menuItemAttrs.Count == 0)
            {
                this.mnuMore.Visible = this.mnuMoreSeparator.Visible = false;
                return declinedMenuItemHandlers;
            }
            
            // MenuItems that will be used
            List<MenuItemAttribute> itemAttrs = new List<MenuItemAttribute>(100);
            itemAttrs.AddRange(menuItemAttrs);

            if (this.Document == null || string.IsNullOrEmpty(this.SecurityKey))
                throw new InvalidOperationException("Menu can not be added, Document or SecurityKey is not set for this feature container.");

            // Register FeatureContainer
            DbFeatureContainer featureContainer = this.RegisterContainer();

            if (featureContainer != null)
            {
                // Register FeatureContainerMenuItem
                for (int i = itemAttrs.Count - 1; i >= 0; i--)
                {
                    MenuItemAttribute fcMenuItem = itemAttrs[i];
                    FeatureContainerMenuItem menuItem = featureContainer.MenuItems[fcMenuItem.Key, "MORE"];
                    if (this.Document.Connection.FeatureContainerBase.Containers.IsDatabaseOperationAllowed(Autodesk.Map.IM.Data.Provider.PrivilegeType.Insert) && menuItem == null)
                    {
                        Log.DebugFormat("Register the MenuItem \"{0}\"", fcMenuItem.Key);

                        menuItem = new FeatureContainerMenuItem(fcMenuItem.Key, fcMenuItem.Caption, "MORE");
                        menuItem.Tooltip = fcMenuItem.ToolTip;
                        menuItem.Image = fcMenuItem.IconName;
                        featureContainer.MenuItems.Add(menuItem);
                    }
                    else if (menuItem == null)
                        continue;
                    if (featureContainer.IsMenuItemRestricted(menuItem, this.Document.Connection.TBSysConnection))
                    {
                        Log.DebugFormat("The menu item \"{0}\" is not allowed for this user group and is removed", fcMenuItem.Key);
                        itemAttrs.RemoveAt(i);
                        declinedMenuItemHandlers.Add(fcMenuItem.MenuItemHandler);
                    }
                }
            }

            this.CollectAllMenuItemAttributes(this.mnuMore.ChildDropDown.Items, itemAttrs);

            this.mnuMore.ChildDropDown.Items.Clear();
            itemAttrs.Sort();
            MenuItemAttribute prevmenuItemAttr = null;
            foreach (MenuItemAttribute menuItemAttr in itemAttrs)
            {
                if (prevmenuItemAttr != null)
                {
                    if (!prevmenuItemAttr.GroupName.Equals(menuItemAttr.GroupName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.mnuMore.ChildDropDown.Items.Add(new ToolStripSeparator());
                    }
                }
                this.mnuMore.ChildDropDown.Items.Add(GetToolStripMenuItem(menuItemAttr));
                prevmenuItemAttr = menuItemAttr;
            }

            // The menu is shown when the rebuilt drop-down has any entry.
            this.mnuMoreSeparator.Visible = this.mnuMore.Visible = this.mnuMore.ChildDropDown.Items.Count > 0;
            this.RefreshMoreMenuItemEntriesEnableState();

            return declinedMenuItemHandlers;
        }

        public void AddContextMenuItem(FeatureContainerContextMenuItemAttribute menuItemAttr)
        {
            this.AddContextMenuItem(new MenuItemAttribute[] { menuItemAttr });
        }

        /// <summary>
        /// Registers under type CONTEXT and hands the allowed attributes to the grid's context
        /// menu; nothing is merged or hidden here, and an empty list returns before any checks.
        /// </summary>
        private List<MenuItemHandler> AddContextMenuItem(IList<MenuItemAttribute> menuItemAttrs)
        {
            // List of declined MenuItemHandlers
            List<MenuItemHandler> declinedMenuItemHandlers = new List<MenuItemHandler>(menuItemAttrs.Count);

            if (menuItemAttrs.Count == 0)
            {
                return declinedMenuItemHandlers;
            }

            // MenuItems that will be used
            List<MenuItemAttribute> itemAttrs = new List<MenuItemAttribute>(menuItemAttrs.Count);
            itemAttrs.AddRange(menuItemAttrs);

            if (this.Document == null || string.IsNullOrEmpty(this.SecurityKey))
                throw new InvalidOperationException("Menu item(s) can not be added, Document or SecurityKey is not set for this feature container.");

            // Register FeatureContainer
            DbFeatureContainer featureContainer = this.RegisterContainer();
            if (featureContainer != null)
            {
                // Register FeatureContainerMenuItem
                for (int i = itemAttrs.Count - 1; i >= 0; i--)
                {
                    MenuItemAttribute fcMenuItem = itemAttrs[i];
                    FeatureContainerMenuItem menuItem = featureContainer.MenuItems[fcMenuItem.Key, "CONTEXT"];
                    if (this.Document.Connection.FeatureContainerBase.Containers.IsDatabaseOperationAllowed(Autodesk.Map.IM.Data.Provider.PrivilegeType.Insert) && menuItem == null)
                    {
                        Log.DebugFormat("Register the MenuItem \"{0}\"", fcMenuItem.Key);

                        menuItem = new FeatureContainerMenuItem(fcMenuItem.Key, fcMenuItem.Caption, "CONTEXT");
                        menuItem.Tooltip = fcMenuItem.ToolTip;
                        menuItem.Image = fcMenuItem.IconName;
                        featureContainer.MenuItems.Add(menuItem);
                    }
                    else if (menuItem == null)
                        continue;
                    if (featureContainer.IsMenuItemRestricted(menuItem, this.Document.Connection.TBSysConnection))
                    {
                        Log.DebugFormat("Removed menu item \"{0}\", the menu item is not allowed for this user group", fcMenuItem.Key);
                        itemAttrs.RemoveAt(i);
                        declinedMenuItemHandlers.Add(fcMenuItem.MenuItemHandler);
                    }
                }
            }

            // Each remaining attribute must be a TBGridViewContextMenuItemAttribute; the foreach
            // cast throws InvalidCastException otherwise.
            foreach (TBGridViewContextMenuItemAttribute item in itemAttrs)
            {
                this.gridView.AddMenuItem(item);
            }

            return declinedMenuItemHandlers;
        }

        /// <param name="feature"></param>
        public void AddHistory(Feature feature)
        {
            // A locked history ignores new features. Otherwise the feature goes to the top as
            // newest, entries whose item Equals it are dropped and unsubscribed first, and the
            // menu is trimmed to HistoryMaxCount from the oldest end.
            if (!this.HistoryMenuLocked)
            {
                FeaturePropertyItem item = new FeaturePropertyItem(feature);

                // Remove similar item
                for (int index = 0; index < this.historyMenu.Items.Count; index++)
                {
                    ToolStripItem historyItem = this.historyMenu.Items[index];
                    HistoryItemInfo itemInfo = historyItem.Tag as HistoryItemInfo;
                    if (itemInfo != null 
                        && itemInfo.FeaturePropertyItem != null 
                        && itemInfo.FeaturePropertyItem.Equals(feature))
                    {
                        FeaturePropertyItem fpi = itemInfo.FeaturePropertyItem;
                        fpi.Updated -= HistoryFeatureItem_Updated;
                        fpi.RaiseEvents = false;
                        this.historyMenu.Items.RemoveAt(index);
                    }
                }

                // Create a new item
                ToolStripButton menuItem = new ToolStripButton();
                // Zero click attributes: the button only raises HistoryClicked. One: the button
                // also runs that attribute's handler. More: the button gets a sorted drop-down
                // with one entry per attribute, each running its own handler, and the parent
                // button itself is not wired.
                if (this.historyClickAttributes.Count == 0)
                {
                    menuItem.Tag = new HistoryItemInfo(item, null);
                    menuItem.Clicked += this.HistoryMenuItem_Clicked;
                }
                else if (this.historyClickAttributes.Count == 1)
                {
                    menuItem.Tag = new HistoryItemInfo(item, this.historyClickAttributes[0]);
                    menuItem.Clicked += this.HistoryMenuItem_Clicked;
                }
                else if (this.historyClickAttributes.Count > 0)
                {
                    // Order by menu itemName
                    this.historyClickAttributes.Sort();

                    menuItem.Tag = new HistoryItemInfo(item, null);
                    menuItem.ChildDropDown = new ToolStripDropDown(menuItem);
                    foreach (FeatureContainerHistoryClickedHandlerAttribute attr in this.historyClickAttributes)
                    {
                        ToolStripButton dropDownMenuItem = new ToolStripButton();
                        dropDownMenuItem.Text = attr.Caption;
                        dropDownMenuItem.Icon = attr.IconName;
                        dropDownMenuItem.Tag = new HistoryItemInfo(item, attr);
                        dropDownMenuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                        dropDownMenuItem.Clicked += this.HistoryMenuItem_Clicked;
                        menuItem.ChildDropDown.Items.Add(dropDownMenuItem);
                    }
                }

                
                menuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
                this.historyMenu.Items.Insert(0, menuItem);
                this.RefreshHistory(menuItem);

                // With HistoryMaxCount 5 and five entries, inserting a sixth at index 0 removes
                // the one at index 5, the oldest.
                int maxCount = Math.Max(0, this.HistoryMaxCount);
                while (this.historyMenu.Items.Count != 0 && this.historyMenu.Items.Count > maxCount)
                {
                    this.historyMenu.Items.RemoveAt(this.historyMenu.Items.Count - 1);
                }
                // Subscribing here lets later edits and deletions of the feature relabel or remove
                // this entry.
                item.Updated += this.HistoryFeatureItem_Updated;
                item.Deleted += this.HistoryFeatureItem_Deleted;

                if (!item.RaiseEvents) item.RaiseEvents = true;
            }
        }

        /// <summary>
        /// Clear the histry list
        /// </summary>
        public void ClearHistory()
        {
            // A locked history keeps its entries, which also makes AddHistoryClickHandlers leave
            // existing entries as they were.
            if (!this.HistoryMenuLocked)
            {
                this.historyMenu.Items.Clear();
            }
        }

        public List<Feature> GetHistoryEntries()
        {
            // Returns features newest first, one per top-level entry that carries a
            // HistoryItemInfo.
            List<Feature> features = new List<Feature>(this.historyMenu.Items.Count);
            foreach (ToolStripItem item in this.historyMenu.Items)
            {
                HistoryItemInfo info = item.Tag as HistoryItemInfo;
                if (info != null)
                    features.Add(info.FeaturePropertyItem.Feature);
            }
            return features;
        }

        private void AddHistoryClickHandlers(IList<FeatureContainerHistoryClickedHandlerAttribute> historyHandlers, List<MenuItemHandler> declinedHandlers)
        {
            // Rebuilds the history so existing entries pick up the new click handlers: features
            // are read newest first, reversed, cleared and re-added one by one to the top,
            // restoring the order, e.g. [A, B, C] becomes [C, B, A] and re-adding C, B, A yields
            // [A, B, C].
            if (historyHandlers.Count == 0) return;

            List<Feature> features = this.GetHistoryEntries();
            features.Reverse();

            this.ClearHistory();

            Log.Debug("Add new handlers");
            foreach (var fcAttr in historyHandlers)
            {
                // An attribute is skipped when it has no handler, when its handler was declined by
                // the user-group restrictions, or when it was already added; the declined check
                // relies on delegate equality.
                if (fcAttr.MenuItemHandler != null && !declinedHandlers.Contains(fcAttr.MenuItemHandler) && !historyClickAttributes.Contains(fcAttr))
                {
                    Log.DebugFormat("Add new HistoryClickHandler \"{0}\"", fcAttr.Key);
                    this.historyClickAttributes.Add(fcAttr);
                }
                else
                {
                    Log.DebugFormat("HistoryClickHandler handler \"{0}\" was declined by the security settings, no handler defined or already added", fcAttr.Key);
                }

            }

            foreach (Feature feature in features)
            {
                this.AddHistory(feature);
            }
        }

        #endregion

        #endregion

        #region IComparable<IFeatureContainer> Members

        /// <summary>
        /// Orders containers by DisplayIndex, e.g. 2 against 5 gives -3; a null other returns -1,
        /// so this container sorts before it.
        /// </summary>
        public int CompareTo(IFeatureContainer other)
        {
            if (other == null) return -1;
            return this.DisplayIndex - other.DisplayIndex;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Any object not implementing IFeatureContainer becomes null and so compares as -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo(obj as IFeatureContainer);
        }

        #endregion

        /// <summary>
        /// The explicit interface members pass straight through to the control's own size.
        /// </summary>
        int IFeatureContainer.Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }

        int IFeatureContainer.Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        #endregion

        #region Component Designer generated code
        private Label titleLabel;
        private TBGridViewWeb gridView;
        private Panel pnlHeader;
        private Panel pnlFoot;
        private PictureBox.PictureBox switcherBox;
        private Panel pnlBody;
        private Label historyLable;
        private PictureBox.PictureBox historyLocker;
        private ToolStrip topMenu;
        private ToolStrip historyMenu;
        private ToolStripButton mnuMore;
        private ToolStripButton mnuNew;
        private ToolStripSeparator mnuMoreSeparator;
        private ToolStripSeparator mnuNewSeparator;

        /// <summary>
        /// Builds a header with the expand switch, title and top menu holding New and More, a body
        /// panel holding the grid, and a footer with the history label, lock picture and history
        /// menu; New and More each get an empty drop-down that the add methods fill later.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleLabel = new Label();
            this.gridView = new TBGridViewWeb();
            this.pnlHeader = new Panel();
            this.switcherBox = new PictureBox.PictureBox();
            this.pnlFoot = new Panel();
            this.pnlBody = new Panel();
            this.historyLable = new Label();
            this.historyLocker = new PictureBox.PictureBox();
            this.topMenu = new ToolStrip();
            this.historyMenu = new ToolStrip();
            this.mnuNew = new ToolStripButton();
            this.mnuMoreSeparator = new ToolStripSeparator();
            this.mnuMore = new ToolStripButton();
            this.mnuNewSeparator = new ToolStripSeparator();
            this.mnuNew.ChildDropDown = new ToolStripDropDown(this.mnuNew);
            this.mnuMore.ChildDropDown = new ToolStripDropDown(this.mnuMore);
            // 
            // switcherBox
            // 
            this.switcherBox.Location = new System.Drawing.Point(0, 0);
            this.switcherBox.Name = "switcherBox";
            this.switcherBox.Size = new System.Drawing.Size(16, 16);
            this.switcherBox.Text = "pictureBox1";
            this.switcherBox.PictureOn = "Collapse";
            this.switcherBox.PictureOff = "Expand";
            this.switcherBox.Click += new EventHandler(this.SwitcherBox_Click);
            // 
            // titleLabel
            // 
            this.titleLabel.Location = new System.Drawing.Point(24, 4);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(116, 16);
            this.titleLabel.Text = "label1";
            this.titleLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // topMenu
            // 
            this.topMenu.Left = 142;
            this.topMenu.Top = 0;
            this.topMenu.Width = 144;
            this.topMenu.ShowSeparatorInOverflow = true;
            this.topMenu.Items.Add(this.mnuNewSeparator);
            this.topMenu.Items.Add(this.mnuNew);
            this.topMenu.Items.Add(this.mnuMoreSeparator);
            this.topMenu.Items.Add(this.mnuMore);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.switcherBox);
            this.pnlHeader.Controls.Add(this.titleLabel);
            this.pnlHeader.Controls.Add(this.topMenu);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(0, 4);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(256, 24);
            this.pnlHeader.Text = "panel1";
            // 
            // gridView
            // 
            this.gridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridView.Location = new System.Drawing.Point(16, 0);
            this.gridView.Resized += new EventHandler<Autodesk.Map.IM.Forms.UserControls.GridView.Matrix.Matrix.ResizeEventArgs>(this.DataGrid_Resized);
            this.gridView.Name = "dataGrid";
            this.gridView.Size = new System.Drawing.Size(240, 102);
            this.gridView.Text = "dataGrid";
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.gridView);
            this.pnlBody.Location = new System.Drawing.Point(0, 28);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(256, 102);
            this.pnlBody.Text = "panel1";
            // 
            // historyLable
            // 
            this.historyLable.Location = new System.Drawing.Point(16, 4);
            this.historyLable.Name = "historyLable";
            this.historyLable.Size = new System.Drawing.Size(48, 16);
            this.historyLable.Text = Resources.Label_LastUsedFeature;
            this.historyLable.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // historyMenu
            // 
            this.historyMenu.Left = 68;
            this.historyMenu.Top = 0;
            this.historyMenu.Width = 144;
            this.historyMenu.ShowSeparatorInOverflow = false;
            // 
            // historyLocker
            // 
            this.historyLocker.Location = new System.Drawing.Point(240, 4);
            this.historyLocker.Name = "historyLocker";
            this.historyLocker.Size = new System.Drawing.Size(16, 16);
            this.historyLocker.Text = "historyLocker";
            this.historyLocker.PictureOn = "LockOpen";
            this.historyLocker.PictureOff = "LockClosed";
            this.historyLocker.Click += new EventHandler(this.HistoryLocker_Click);
            // 
            // pnlFoot
            // 
            this.pnlFoot.Controls.Add(this.historyLable);
            this.pnlFoot.Controls.Add(this.historyLocker);
            this.pnlFoot.Controls.Add(this.historyMenu);
            this.pnlFoot.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlFoot.Location = new System.Drawing.Point(0, 132);
            this.pnlFoot.Name = "pnlFoot";
            this.pnlFoot.Size = new System.Drawing.Size(256, 24);
            this.pnlFoot.Text = "panel1";
            // 
            // mnuNew
            // 
            this.mnuNew.DisplayStyle = ToolStripItemDisplayStyle.Text;
            // 
            // FeatureContainerWeb
            // 
            this.ContainerName = "picBoxTitle";
            this.Controls.Add(this.pnlFoot);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.pnlBody);
            // Load: the web controls of this version raise no load event; the history names are reset whenever the grid's columns change (gridView_ColumnDisplayChanged).
            this.Size = new System.Drawing.Size(256, 156);
        }
        #endregion

        /// <summary>
        /// Tag of each history button, pairing the feature item with the click attribute to run, or
        /// with null when the button only raises HistoryClicked.
        /// </summary>
        private class HistoryItemInfo
        {
            private readonly FeaturePropertyItem featurePropertyItem;

            private readonly MenuItemAttribute menuItemAttribute;

            public HistoryItemInfo(FeaturePropertyItem featurePropertyItem, MenuItemAttribute menuItemAttribute)
            {
                this.featurePropertyItem = featurePropertyItem;
                this.menuItemAttribute = menuItemAttribute;
            }

            public FeaturePropertyItem FeaturePropertyItem
            {
                get { return featurePropertyItem; }
            }

            public MenuItemAttribute MenuItemAttribute
            {
                get { return menuItemAttribute; }
            }
        }
    }
}
