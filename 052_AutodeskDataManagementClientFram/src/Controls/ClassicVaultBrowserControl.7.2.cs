using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using System.ComponentModel;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    /// <summary>
    /// User Control that loads a Vault location's contents into a control with List/Thumbnail/Details views
    /// that contain user-configurable fields.
    /// </summary>
    /// <remarks>
    /// <para>
    /// VaultBrowser is the Autodesk Vault second-generation Windows Forms Control. It provides an easy-to-use, 
    /// re-usable control for:
    /// <list type="bullet">
    /// <item><description>Displaying Vault property values by property definition and search criteria</description></item>
    /// <item><description>Setting command state based upon property value combinations</description></item>
    /// <item><description>Executing tool/command behavior upon selections within the control</description></item>
    /// <item><description>Allowing users to drag and drop data in between any/all Vault Explorer or Search controls</description></item>
    /// <item><description>Rapping Vault property editing controls to allow operators to direct update display data</description></item>
    /// </list>
    /// VaultBrowser meets all standard Autodesk Data Management product look-and-feel and user experience standards.  
    /// VaultBrowser offers a lot to tool/command developers, and is the user experience entry point to numerous 
    /// Autodesk Data Management Services functions. Three views are supported for browsing Vault Data Management 
    /// repository content:
    /// <list type="bullet">
    /// <item><description>Details View</description></item>
    /// <item><description>List View</description></item>
    /// <item><description>Icon View# The data exposed in these views is determined by the property definition data used to load the VaultBrowser view. Columns are available for all properties defined in the system to ensure full customer flexibility with data views.</description></item>
    /// </list>
    /// All current features of Vault WinForms are supported including:
    /// <list type="bullet">
    /// <item><description>Data Drag &amp; Drop - users can drag and drop the data between VaultBrowser views.</description></item>
    /// <item><description>File Drag &amp; Drop - users can upload/download files between VaultBrowser and exterior Windows applications.</description></item>
    /// <item><description>Global Refresh - global refresh functionality is supported for filters and server property value caches.</description></item>
    /// <item><description>Grouping, Filtering, and Sorting - supported based upon data type and design requirements</description></item>
    /// <item><description>Save Column Widths - columns widths are persisted to a local cache. Each user's settings are maintained separately.</description></item>
    /// </list>
    /// </para>
    /// <para>
    /// For information on the VaultBrowserControl API, see the other VaultBrowserControl topics.
    /// </para>
    /// </remarks>
    public partial class ClassicVaultBrowserControl : UserControl, IGridCustomizationProvider, ICopyDesignMainViewHandler
    {
        /// <summary>
        /// VaultBrowserControl configuration is the primary mechanism by which users control what is displayed in a VaultBrowserControl.  
        /// The Configuration class provides users with the ability to customize data sources (EntityClasses in the Vault framework), views to show on the UI, available properties(columns), and the default sort order.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Use the <see cref="Configuration.Entities"/> property to define the EntityClasses you want to be able to display in this view.
        /// For example, to add folders with other entities, the folder entity ID must be included in the Entities collection. Folders are represented in the Vault API with the system entityID of "FLDR".
        /// </para>
        /// <para>
        /// Use the <see cref="Configuration.PropertyDefinitions"/> property to provide a list of what properties should be available to sort, filter, group , display properties for entities specified in the <see cref="Configuration.Entities"/> property. 
        /// Adding property definitions not listed in the FilterableColumns, UnchangeableColumns, and FixedColumns properties will allow them to be toggled for display (on initialized load).
        /// </para>
        /// <para>
        /// To insure all desired fields are available to populate the columns at runtime. Once a property is added to the gridview (as a column), the persistence key is consulted to see if the property should have a default width or allow Vault to best fit the column.
        /// </para>
        /// <para>
        /// Use the <see cref="Configuration.UnhiddenColumns "/> property to specify column fields that should never be hidden (it will not be available to be chosen when using the Vault column chooser).
        /// </para>
        /// <para>
        /// Use the <see cref="Configuration.DefaultSortPropertyId"/> property to define a property system name to be sorted by default. Leave this value null will result in no column being sorted by default during initialization.
        /// </para>
        /// </remarks>
        public class Configuration : DynamicColumnConfiguration
        {
            private List<string> m_fixedColumns = new List<string>();

            /// <summary>
            /// Constructs a new configuration object for the UnifiedVaultContentsControl
            /// </summary>
            /// <param name="conn"></param>
            /// <param name="persistenceKey"></param>
            /// <param name="availablePropDefs"></param>
            public Configuration(Connection conn, string persistenceKey, PropertyDefinitionDictionary availablePropDefs)
                : base(conn, persistenceKey, availablePropDefs)
            {
                // The initial grouping list starts empty and is only filled through
                // AddInitialGrouping, which checks each name against the property definitions.
                InitialGrouping = new List<ColumnSort>();
                // When the available property definitions contain no "Name" entry, the default
                // sort is left null, so no column is sorted on initial load.
                DefaultSortPropertyId = (PropertyDefinitions.ContainsKey("Name") ? "Name" : null);
            }

            internal List<ColumnSort> InitialGrouping { get; private set; }

            /// <summary>
            /// Gets and set the list of FieldName of columns that can't hidden in the VaultBrowserControl
            /// </summary>
            [Description("Gets and set the list of FieldName of columns that can't hidden in the VaultBrowserControl")]
            public IEnumerable<string> UnhiddenColumns
            {
                // The getter hands back the live internal list, so a caller that casts it back to
                // a list can change it without going through the setter.
                get { return m_fixedColumns; }
                set
                {
                    // The setter always replaces the list with a fresh copy, so later changes to
                    // the caller's collection are not seen here, and assigning null leaves an
                    // empty list rather than a null one.
                    m_fixedColumns = new List<string>();
                    if (value != null)
                    {
                        m_fixedColumns.AddRange(value);
                    }
                }
            }

            internal int GetEntityClassSortPriority(string eclassId)
            {
                // A missing class id is given the lowest priority number rather than being
                // rejected, so entities without a class still sort without error.
                if (String.IsNullOrEmpty(eclassId)) return 0;
                // Folders rank ahead of every other entity class when entities are ordered by
                // class: a null or empty class id gives 0, "FLDR" gives 1 and anything else gives
                // 2, so the lowest number sorts first in ascending order.
                if (eclassId.Equals("FLDR")) return 1;
                return 2;
            }

            /// <summary>
            /// Enables grouping by the given column using the sort order specified.
            /// </summary>
            /// <param name="propdefSystemName">System name field of the property definition that will have the column
            /// to apply the grouping information to.</param>
            /// <param name="sortAscending">True to sort ascending, false to sort descending.</param>
            public void AddInitialGrouping(string propdefSystemName, bool sortAscending)
            {
                // A system name that is not among the configured property definitions is ignored
                // without any error, so no grouping is recorded for a column that could never
                // exist in the grid.
                if (!PropertyDefinitions.ContainsKey(propdefSystemName)) return;

                ColumnSort sort = new ColumnSort();
                sort.PropertyDefinitionSystemName = propdefSystemName;
                sort.Ascending = sortAscending;
                // Groupings are kept in the order they are added, and duplicates are not filtered,
                // so calling this twice with the same name adds two entries.
                InitialGrouping.Add(sort);
            }

        }

        /// <summary>
        /// Special tag data that can be attached to a grid column
        /// </summary>
        private class ColumnTagData
        {
            /// <summary>
            /// PropertyDefinition for the column.  Will not always be available for columns that are
            /// not representing property data (e.g. Local Path)
            /// </summary>
            public PropertyDefinition PropDef;
            /// <summary>
            /// Info about how to display and customize a property column for the end users.
            /// </summary>
            public ColumnSettings ColumnSetting;
        }

        /// <summary>
        /// Options that determine the default behavior of the VaultBrowserControl
        /// </summary>
        [TypeConverter(typeof(BehaviorOptionsTypeConverter))]
        public class BehaviorOptions
        {
            /// <summary>
            /// View styles that can be displayed and toggled in the VaultBrowser control
            /// </summary>
            public enum ViewStyle
            {
                /// <summary>
                /// Displays the properties in a tabular column/row data view, only one column can be grouped on.
                /// </summary>
                DetailView = 0,

                /// <summary>
                /// Displays the properties defined as in a way that looks like a "list" of file/folder properties.
                /// Each file/folder block is consists of the display names of the properties followed by the 
                /// values of the properties.  The view can then group the values of two columns
                /// </summary>
                ListView = 1,

                /// <summary>
                /// Only the thumbnail image of the Vault entity is displayed using a small image size
                /// </summary>
                SmallThumbnailView = 2,

                /// <summary>
                /// Only the thumbnail image of the Vault entity is displayed using a medium image size
                /// </summary>
                MediumThumbnailView = 3,

                /// <summary>
                /// Only the thumbnail image of the Vault entity is displayed using a large image size
                /// </summary>
                LargeThumbnailView = 4
            }

            private ClassicVaultBrowserControl m_control;
            private ViewStyle m_viewStyle;

            internal BehaviorOptions(ClassicVaultBrowserControl ctl)
            {
                m_control = ctl;
                AvailableViews = new ViewStyle[]
                {
                    ViewStyle.DetailView, ViewStyle.ListView,
                    ViewStyle.LargeThumbnailView, ViewStyle.MediumThumbnailView, ViewStyle.SmallThumbnailView
                };
            }

            /// <summary>
            /// Specifies the list of potential views that a user may toggle on display,
            /// if the data source is structured so that it can display such data.
            /// </summary>
            public ViewStyle[] AvailableViews { get; set; }

            /// <summary>
            /// Gets or sets the view that the control should display
            /// </summary>
            [Description("Configures the visible view (ie. Detail View, List View, Icon View)")]
            [DefaultValue(ViewStyle.DetailView)]
            public ViewStyle View
            {
                get { return m_viewStyle; }
                set
                {
                    m_viewStyle = value;
                    // Setting the view always calls back into the control to switch the displayed
                    // grid, even when the new value equals the current one, so assigning the same
                    // view again still triggers the switch.
                    m_control.switchView(m_viewStyle);
                }
            }

            /// <summary>
            /// Gets or sets whether or not the user can toggle on/off the various displayable columns
            /// </summary>
            /// <remarks>
            /// Configuration is controlled by the user via a popup menu.  
            /// Only properties defined by the Configuration passed into the UnifiedVaultContentsControl constructor
            /// can be toggled via the user interface.
            /// </remarks>
            /// <example>
            /// <para>
            /// The following code example shows how to disable the ability to toggle column display via the popup menu
            /// </para>
            /// <code lang="cs">
            /// VaultBrowserControl control;
            /// control.Behavior.AllowColumnChooser = false;
            /// </code>
            /// </example>
            [Description("True if the runtime customization of columns is allowed")]
            [DefaultValue(true)]
            public bool AllowColumnChooser
            {
                // Only column moving is read back here, while the setter changes both moving and
                // quick-hide; the two are kept in step as long as they are only ever set through
                // this property.
                get { return m_control.detailGridView.OptionsCustomization.AllowColumnMoving; }
                set
                {
                    m_control.detailGridView.OptionsCustomization.AllowColumnMoving = value;
                    m_control.detailGridView.OptionsCustomization.AllowQuickHideColumns = value;
                }
            }

            /// <summary>
            /// Gets or sets whether or not the control should support horizontal scrolling of columns
            /// </summary>
            [Description("True is a horizontal scroll bar is present. False if all of the columns are best fit into the visible area")]
            [DefaultValue(false)]
            public bool AllowColumnScrolling
            {
                // Column scrolling is the inverse of the detail grid's automatic column width:
                // when auto width is on, all columns are squeezed into the visible area and no
                // horizontal scroll bar appears.
                get { return (!m_control.detailGridView.OptionsView.ColumnAutoWidth); }
                set { m_control.detailGridView.OptionsView.ColumnAutoWidth = !value; }
            }

            /// <summary>
            /// Gets the list of how the columns are sorted
            /// </summary>
            [Description("Gets the current sort data being used for the VaultBrowserControl")]
            public List<ColumnSortData> SortData
            {
                // Sort data is worked out fresh from the detail view's current sort info on every
                // read, so it is never a stored snapshot.
                get { return m_control.CurrentServerSortCriteria(m_control.detailGridView.SortInfo); }
            }

            /// <summary>
            /// Gets or sets whether or not the user can select multiple entities at a time
            /// </summary>
            [Description("True is the grid supports multiple selections")]
            [DefaultValue(false)]
            public bool MultiSelect
            {
                get { return m_control.detailGridView.OptionsSelection.MultiSelect; }
                set
                {
                    // Multi-selection is applied to the detail, list and thumbnail views together,
                    // so that switching views keeps the same selection mode; the getter reads the
                    // detail view only.
                    m_control.detailGridView.OptionsSelection.MultiSelect = value;
                    m_control.listView.OptionsSelection.MultiSelect = value;
                    m_control.thumbnailView.OptionsSelection.MultiSelect = value;
                }
            }

            /// <summary>
            /// Gets or sets a message to be displayed in the middle of the control when there are no items
            /// to display.
            /// </summary>
            [Description("A message that displays if the grid has no data in it")]
            public string EmptyGridMessage
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets a message to be displayed while the grid is loading
            /// </summary>
            [Description("A message that displays while the grid contents are loading")]
            public string LoadingMessage
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets whether or not a right click that is outside of the current selection scope should honor
            /// the existing selections.
            /// </summary>
            /// <remarks>
            /// If true, right clicking outside of the current selections will result in the right click being honored
            /// as the basis of the command, but the existing selections will be retained and displayed if the top-level
            /// command supports applying to multiple entities.  (This is the default behavior).
            /// If false, right clicking outside of the current selections will force the current selection to become
            /// the single item - replacing the existing selections.
            /// </remarks>
            [Description("True if right clicking temporarily overrides the existing selections.  False if right clicking completely changes the existing selection")]
            [DefaultValue(true)]
            public bool AllowOverrideSelections
            {
                get;
                set;
            }

            /// <summary>
            /// Enables or disables the ability for the control to show a fourth row in the grid that is dedicated
            /// for a single property.  One property field in the grid can be used for the preview row at a time, and it cannot
            /// be a column that is in the default Configuration object (only ad hoc columns added by the user or by
            /// default sorting/grouping).
            /// </summary>
            /// <param name="bEnable">True to enable the preview row making the bodyText visible.  False to disable it.</param>
            /// <param name="propdefSystemName">System name of the field that will have its contents displayed in the
            /// preview row.</param>
            /// <param name="previewLineCount">The number of lines to show for the preview field.</param>
            public void EnableAutoPreview(bool bEnable, string propdefSystemName, int previewLineCount)
            {
                // When enabling, only the preview field and line count are set, and the preview
                // row is not switched on here; DisplayAutoPreview has to be set to true as well to
                // show it.
                if (bEnable)
                {
                    m_control.detailGridView.PreviewFieldName = propdefSystemName;
                    m_control.detailGridView.PreviewLineCount = previewLineCount;
                }
                else
                {
                    // When disabling, the field name is cleared, so a later DisplayAutoPreview =
                    // true does nothing until EnableAutoPreview is called again with a field.
                    m_control.detailGridView.PreviewFieldName = String.Empty;
                    m_control.detailGridView.OptionsView.ShowPreview = false;
                }
            }

            /// <summary>
            /// Enables or disables the ability for the control to show a fourth row in the grid that is dedicated
            /// for a single property.  One property field in the grid can be assigned as the preview field at a time, and it cannot
            /// be a column that is in the default Configuration object (only ad hoc columns added by the user or by
            /// default sorting/grouping).
            /// </summary>
            /// <remarks>
            /// This will only subtract away vertical space available to display items if the preview row is not hidden/cannot fit
            /// into the available space.
            /// </remarks>
            [Description("True is the grid displays the auto preview rows.")]
            [DefaultValue(false)]
            public bool DisplayAutoPreview
            {
                get { return m_control.detailGridView.OptionsView.ShowPreview; }
                set 
                {
                    // The preview row is only turned on or off when a preview field has been
                    // assigned; with no field, the setting is ignored and the getter keeps its
                    // previous value.
                    if (!String.IsNullOrEmpty(m_control.detailGridView.PreviewFieldName))
                    {
                        m_control.detailGridView.OptionsView.ShowPreview = value;
                    }
                    // The control is refreshed whenever true is assigned, even if the preview
                    // could not be turned on because no field was set.
                    if (value) m_control.Refresh();
                }
            }
        }

        /// <summary>
        /// Property Grid can't resolve conversion of single underscore values to a non preferred identifier
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public class BehaviorOptionsTypeConverter : TypeConverter
        {
            /// <summary>
            /// Lets the user know that this object has neater displayed properties
            /// </summary>
            /// <param name="context"></param>
            /// <returns></returns>
            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            /// <summary>
            /// Gets a master list of the properties for the destinations object
            /// </summary>
            /// <param name="context"></param>
            /// <param name="value"></param>
            /// <param name="attributes"></param>
            /// <returns></returns>
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] attributes)
            {
                // Properties are always described from the BehaviorOptions type rather than from
                // the given value, so the property grid shows the same set of properties for any
                // instance.
                return TypeDescriptor.GetProperties(typeof(BehaviorOptions));
            }
        }

        /// <summary>
        /// Advanced features for changing the default behavior of the VaultBrowserControl
        /// </summary>
        public class CustomizationOptions
        {
            private Dictionary<string, IHotCellHandler> m_hotCellHandlers = new Dictionary<string, IHotCellHandler>();

            /// <summary>
            /// Associate a method that decides whether or not an entity can be displayed in the grid.
            /// </summary>
            public Func<IEntity, bool> CanDisplayEntityHandler
            {
                get;
                set;
            }

            /// <summary>
            /// Associate a method that will return extra tooltip information to display in the grid.
            /// The default parameter is the existing tooltip text which will be pre-appended to the tooltip. 
            /// </summary>
            public Func<IEntity, PropertyDefinition, Object, String, String> GetCustomTooltipHandler
            {
                get;
                set;
            }

            /// <summary>
            /// Certain "hot" cells (e.g. the links column in the Explorer view) need to display and absorb mouse
            /// movements differently.  A hot cell handler allows you to define custom behavior or an alternative
            /// visualization when the cell is being hovered on or clicked on.
            /// </summary>
            /// <param name="propDefSysName">System name of the property definition of the column whose cell values
            /// will have custom hot cell behavior.</param>
            /// <param name="hotCellHandler">class implementing the desired behavior.</param>
            public void RegisterHotCellHandler(string propDefSysName, IHotCellHandler hotCellHandler)
            {
                // A null system name is rejected before it can reach the dictionary, whose indexer
                // would itself throw on a null key.
                if (propDefSysName == null) throw new ArgumentException();
                // Registering a handler again for the same system name replaces the earlier
                // handler instead of throwing, and a null handler is stored just like any other
                // value.
                m_hotCellHandlers[propDefSysName] = hotCellHandler;
            }

            internal IHotCellHandler GetHotCellHandler(string propDefSysName)
            {
                IHotCellHandler handler;
                // If no handler is registered for a name, this returns null, and callers take null
                // to mean the cell has no special hot-cell behaviour.
                if (m_hotCellHandlers.TryGetValue(propDefSysName, out handler))
                {
                    return handler;
                }
                return null;
            }

            /// <summary>
            /// Method that allows clients to define styles to be applied to entire rows.
            /// Use the supplied Entity and data values to make decisions on what styling should be applied.
            /// </summary>
            /// <remarks>
            /// Style and StyleOverride provide a means to provide special handling for color, boldness, italics, etc.
            /// By default, the row styles will be based upon what is set in the UI or by this callback.
            /// If empty cells need to be styled, the cell style should be used instead.
            /// </remarks>
            /// <see cref="GetCellStyleHandler" />
            public Action<Style, IEntity> GetRowStyleHandler
            {
                get;
                set;
            }

            /// <summary>
            /// Method that allows clients to define styles to applied to specific cells.
            /// Use the supplied Entity, PropertyDefinition and property value to make decisions on what styling
            /// should be applied in the Style parameter.
            /// </summary>
            /// <remarks>
            /// Style and StyleOverride provide a means to provide special handling for color, boldness, italics, etc.
            /// By default, the row styles will be based upon what is set in the UI or by this callback.
            /// Row styles and cell styles cannot simultaneously be applied.
            /// </remarks>
            /// <see cref="GetRowStyleHandler" />
            public Action<Style, IEntity, PropertyDefinition, object> GetCellStyleHandler
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Settings relating to drag/drop behavior of items from the VaultBrowserControl
        /// </summary>
        public class DragDropOptions
        {
            private ClassicVaultBrowserControl m_control;
            private bool m_bIsDropTarget;

            internal DragDropOptions(ClassicVaultBrowserControl ctl)
            {
                m_control = ctl;
            }

            /// <summary>
            /// Gets or sets whether or not the control accepts drops.
            /// </summary>
            public bool IsDropTarget
            {
                get { return m_bIsDropTarget; }
                set
                {
                    // The flag is stored before the control is told, and enable or disable is
                    // called on every assignment, even when the value does not change.
                    m_bIsDropTarget = value;
                    if (m_bIsDropTarget)
                    {
                        m_control.EnableDropTarget();
                    }
                    else
                    {
                        m_control.DisableDropTarget();
                    }
                }
            }

            /// <summary>
            /// Callback method that supplies the drag source data for the item being dragged
            /// </summary>
            public Func<IEntity, PropertyDefinition, object, DragDropSourceArgs> DragSource { get; set; }
            
            /// <summary>
            /// Callback method that is invoked every time drag movement occurs over the grid while some
            /// draggable items are held over the control.  Allows for determination of the best way to show
            /// visual feedback for dragging and allows some context about the drag environment.
            /// </summary>
            public Action<IEntity, PropertyDefinition, object, DragEventArgs> DragOverEvent { get; set; }
            
            /// <summary>
            /// Callback method that is only invoked when draggable items are first moved into the client area of the control
            /// (that were not already in the client area of the control).  Allows for determination of if the dragging
            /// action is permissible given the source data and the target data.
            /// </summary>
            public Action<IEntity, PropertyDefinition, object, DragEventArgs> DragEnterEvent { get; set; }

            /// <summary>
            /// Callback method that is invoked only when the drag cursor leaves the client area of the grid.
            /// Allows for removal of the visual drag feedback.
            /// </summary>
            public Action<EventArgs> DragLeaveEvent { get; set; }

            /// <summary>
            /// Callback method that is invoked when the drop occurs in the client area of the grid.
            /// Allows for modification of the drop to perform an association action.
            /// </summary>
            public Action<IEntity, PropertyDefinition, object, DragEventArgs> DragDropEvent { get; set; }
        }
        
        /// <summary>
        /// Internal data structure for use in the grid load property thread
        /// </summary>
        private class LoadPropertiesThreadRequestArgs
        {
            public LoadPropertiesThreadRequestArgs(IEntity parent, IEnumerable<IEntity> entities, IEnumerable<PropertyDefinition> properties)
            {
                // The entity and property sequences are stored as given and not copied, so they
                // must not be changed while the load is running.
                Parent = parent;
                Entities = entities;
                PropDefs = properties;
            }

            public IEntity Parent { get; private set; }
            public IEnumerable<IEntity> Entities { get; private set; }
            public IEnumerable<PropertyDefinition> PropDefs { get; private set; }
        }

        /// <summary>
        /// Internal data structure for use in the grid load property thread
        /// </summary>
        private class LoadPropertiesThreadResults
        {
            /// <summary>
            /// This pairs the loaded values with the request that produced them, so the receiving
            /// side can check which parent and which entities they belong to.
            /// </summary>
            public LoadPropertiesThreadResults(PropertyValues values, LoadPropertiesThreadRequestArgs requestArgs)
            {
                Values = values;
                RequestArgs = requestArgs;
            }

            public LoadPropertiesThreadRequestArgs RequestArgs { get; private set; }
            public PropertyValues Values { get; private set; }
        }


        /// <summary>
        /// This adapter routes find-and-replace validation, editability checks and commits through
        /// the grid's cell editor manager, so replace follows the same rules as typing a value
        /// directly into a cell.
        /// </summary>
        private class FindAndReplaceProvider : DevExpressGridFindAndReplaceProvider
        {
            private GridCellEditorManager m_cellEditManager;

            public FindAndReplaceProvider(GridView gridView, GridCellEditorManager cellEditManager)
                : base(gridView)
            {
                m_cellEditManager = cellEditManager;
            }

            public override bool ValidateEdit(Int32 rowHandle, GridColumn col, string value, out object valueToPutInCell, out string errorMessage)
            {
                // Validation is delegated in full to the cell editor manager, which also produces
                // the value actually stored in the cell and any error message to show.
                return m_cellEditManager.ValidateEdit(rowHandle, col, value, out valueToPutInCell, out errorMessage);
            }

            public override bool IsPropertyInstanceEditable(int rowHandle, GridColumn col)
            {
                return m_cellEditManager.IsPropertyInstanceEditable(rowHandle, col);
            }

            public override void CommitEdit(int rowHandle, GridColumn col, object valueToPutInCell)
            {
                // The commit uses the value returned by ValidateEdit, not the raw replacement
                // text, so ValidateEdit must always be called first.
                m_cellEditManager.CommitEdit(rowHandle, col, valueToPutInCell);
            }
        }

        /// <summary>
        /// This delegate type is used to call the end-of-sort work later, passing the column view
        /// whose sort has just finished.
        /// </summary>
        private delegate void delayedEndSortDelegate(ColumnView columnView);
    }
}
