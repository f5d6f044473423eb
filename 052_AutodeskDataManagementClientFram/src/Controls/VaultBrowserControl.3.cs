/*
 * Nested helper types for a grid-based vault browser control. Configuration adds initial grouping,
 * a default sort on "Name" and columns that can't be hidden to the dynamic column configuration.
 * BehaviorOptions, DragDropOptions and CustomizationOptions are façades or handler holders;
 * BehaviorOptions and DragDropOptions write straight into the control's detail, list and thumbnail
 * views or call its methods. ClipboardGridView pastes tab-separated clipboard text cell by cell
 * from the focused cell, skipping header lines and asking subscribers to validate each value. The
 * remaining private classes carry background property-load requests and their results, and route
 * find-and-replace edits through the grid's cell edit manager.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using static Autodesk.DataManagement.Client.Framework.Vault.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Library.Dialog;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinitionFilters;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Delegates;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.UI.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings.PredefinedViews;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AC = Autodesk.Connectivity.WebServices;
using System.ComponentModel;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using DevExpress.Utils.Menu;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Tile;
using ACW = Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.Connectivity.WebServices;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils;
using Autodesk.DataManagement.Client.Framework.Internal.GridView;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Properties;
using DevExpress.LookAndFeel;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    public partial class VaultBrowserControl : DevExpress.XtraEditors.XtraUserControl, IGridCustomizationProvider, ICopyDesignMainViewHandler
    {
        /// <summary>
        /// Pairs a property definition with its column settings so both can be handled as one
        /// object.
        /// </summary>
        private class ColumnTagData
        {
            public Vault.Currency.Properties.PropertyDefinition PropDef;
            public Forms.Currency.ColumnSettings ColumnSetting;
        }

        /// <summary>
        /// The constructor passes its arguments to the base configuration, then starts with no
        /// grouping and picks the default sort column.
        /// </summary>
        public class Configuration : Forms.Currency.DynamicColumnConfiguration
        {

            /// <summary>
            /// Backing list for UnhiddenColumns; the setter replaces it rather than modifying it.
            /// </summary>
            List<string> m_fixedColumns = new List<string>();
            public Configuration(Connection conn, String persistenceKey, PropertyDefinitionDictionary availablePropDefs)
                : base(conn, persistenceKey, availablePropDefs)
            {
                //Empty initial grouping
                InitialGrouping = new List<ColumnSort>();
                // Checks the PropertyDefinitions collection after the base constructor has run: if
                // a "Name" key is present it becomes the default sort, otherwise no default sort
                // is set.
                DefaultSortPropertyId = PropertyDefinitions.ContainsKey("Name") ? "Name" : null;
            }

            /// <summary>
            /// Starts empty and grows only through AddInitialGrouping, since the setter is private.
            /// </summary>
            internal List<ColumnSort> InitialGrouping
            {
                get;
                private set;
            }

            [Description("Gets and set the list of FieldName of columns that can't hidden in the VaultBrowserControl")]
            public IEnumerable<string> UnhiddenColumns
            {
                get
                {
                    // Returns the internal list itself, typed as IEnumerable so callers see it
                    // read-only.
                    return m_fixedColumns;
                }
                set
                {
                    // A fresh list is built on every assignment, so later changes to the caller's
                    // collection don't reach it; assigning null leaves an empty list rather than
                    // null.
                    m_fixedColumns = new List<string>();
                    if (value != null)
                    {
                        m_fixedColumns.AddRange(value);
                    }
                }
            }

            /// <summary>
            /// Ranks entity classes for sorting: null or empty gives 0, exactly "FLDR"
            /// (case-sensitive) gives 1, anything else gives 2. For example, "FLDR" sorts as 1 and
            /// "FILE" as 2.
            /// </summary>
            internal int GetEntityClassSortPriority(String eclassId)
            {
                if (String.IsNullOrEmpty(eclassId))
                {
                    return 0;
                }
                else if (eclassId.Equals("FLDR"))
                {
                    return 1;
                }
                return 2;
            }

            /// <summary>
            /// Names not found in PropertyDefinitions are ignored without error; valid names are
            /// appended in call order, and the same name can be added more than once.
            /// </summary>
            public void AddInitialGrouping(String propdefSystemName, Boolean sortAscending)
            {
                if (!PropertyDefinitions.ContainsKey(propdefSystemName))
                    return;

                ColumnSort cs = new ColumnSort()
                {
                    PropertyDefinitionSystemName = propdefSystemName,
                    Ascending = sortAscending
                };
                InitialGrouping.Add(cs);
            }
        }

        /// <summary>
        /// Returns BehaviorOptions' own properties and reports that properties are supported, so a
        /// property grid can expand a BehaviorOptions value; the attributes hide the converter
        /// itself from the editor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public class BehaviorOptionsTypeConverter : TypeConverter
        {
            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] attributes)
            {
                return TypeDescriptor.GetProperties(typeof(BehaviorOptions));
            }
        }
        /// <summary>
        /// Most properties keep no state of their own and read or write the owning control's grid
        /// views directly.
        /// </summary>
        [TypeConverter(typeof(BehaviorOptionsTypeConverter))]
        public class BehaviorOptions
        {
            /// <summary>
            /// Values are explicit (0 to 5), so stored or persisted integers keep their meaning if
            /// members are reordered.
            /// </summary>
            public enum ViewStyle
            {
                DetailView = 0,
                ListView = 1,
                SmallThumbnailView = 2,
                MediumThumbnailView = 3,
                LargeThumbnailView = 4,
                ExtraLargeThumbnailView = 5,
            }
            VaultBrowserControl m_control;
            /// <summary>
            /// Defaults to DetailView (0), matching the DefaultValue attribute on View.
            /// </summary>
            ViewStyle m_viewStyle;

            internal BehaviorOptions(VaultBrowserControl ctl)
            {
                m_control = ctl;
                // Defaults to all six styles, in an order that differs from the enum's numeric
                // order.
                AvailableViews = new ViewStyle[]
                                            {
                                                ViewStyle.DetailView,
                                                ViewStyle.ListView,
                                                ViewStyle.LargeThumbnailView,
                                                ViewStyle.ExtraLargeThumbnailView,
                                                ViewStyle.MediumThumbnailView,
                                                ViewStyle.SmallThumbnailView
                                            };

            }
            public ViewStyle[] AvailableViews
            {
                get;
                set;
            }

            [DefaultValue(ViewStyle.DetailView)]
            [Description("Configures the visible view (ie. Detail View, List View, Icon View)")]
            public ViewStyle View
            {
                get
                {
                    return m_viewStyle;
                }
                set
                {
                    // Assigning the current style is a no-op, so switchView runs only on a real
                    // change; setting DetailView on a fresh instance does nothing.
                    if (m_viewStyle == value)
                        return;

                    m_viewStyle = value;
                    m_control.switchView(m_viewStyle);
                }
            }

            [Description("True if the runtime customization of columns is allowed")]
            [DefaultValue(true)]
            public bool AllowColumnChooser
            {
                get
                {
                    // Reads only AllowColumnMoving, while the setter writes both moving and
                    // quick-hide; the two flags stay in step only when changed through this
                    // property.
                    return m_control.detailGridView.OptionsCustomization.AllowColumnMoving;
                }
                set
                {
                    m_control.detailGridView.OptionsCustomization.AllowColumnMoving = value;
                    m_control.detailGridView.OptionsCustomization.AllowQuickHideColumns = value;
                }
            }

            [DefaultValue(false)]
            [Description("True is a horizontal scroll bar is present. False if all of the columns are best fit into the visible area")]
            public bool AllowColumnScrolling
            {
                get
                {
                    // Inverted mapping: allowing scrolling turns off ColumnAutoWidth, which would
                    // otherwise squeeze all columns into the visible width.
                    return !m_control.detailGridView.OptionsView.ColumnAutoWidth;
                }
                set
                {
                    m_control.detailGridView.OptionsView.ColumnAutoWidth = !value;
                }
            }

            [Description("Gets the current sort data being used for the VaultBrowserControl")]
            public List<ColumnSortData> SortData
            {
                get
                {
                    // Computed on every read from the detail view's sort info only; list and
                    // thumbnail views play no part.
                    return m_control.CurrentServerSortCriteria(m_control.detailGridView.SortInfo);
                }
            }

            [DefaultValue(false)]
            [Description("True is the grid supports multiple selections")]
            public bool MultiSelect
            {
                get
                {
                    // Reads the detail view's flag, but the setter writes the same value to all
                    // three views so the selection mode stays the same after switching views.
                    return m_control.detailGridView.OptionsSelection.MultiSelect;
                }
                set
                {
                    m_control.detailGridView.OptionsSelection.MultiSelect = value;
                    m_control.listView.OptionsSelection.MultiSelect = value;
                    m_control.thumbnailView.OptionsSelection.MultiSelect = value;
                }
            }

            [Description("A message that displays if the grid has no data in it")]
            public String EmptyGridMessage
            {
                // Plain auto-property; the shown code stores the text but does not read it.
                get;
                set;
            }

            [Description("A message that displays while the grid contents are loading")]
            public String LoadingMessage
            {
                // Plain auto-property with no behavior in the shown code.
                get;
                set;
            }

            [DefaultValue(true)]
            [Description("True if right clicking temporarily overrides the existing selections.  False if right clicking completely changes the existing selection")]
            public bool AllowOverrideSelections
            {
                get;
                set;
            }

            /// <summary>
            /// Enabling only sets the preview field and line count and does not turn the preview
            /// on; DisplayAutoPreview does that. Disabling clears the field and hides the preview
            /// in one step.
            /// </summary>
            public void EnableAutoPreview(bool bEnable, String propdefSystemName, int previewLineCount)
            {
                if (bEnable)
                {
                    this.m_control.detailGridView.PreviewFieldName = propdefSystemName;
                    this.m_control.detailGridView.PreviewLineCount = previewLineCount;
                }
                else
                {
                    this.m_control.detailGridView.PreviewFieldName = String.Empty;
                    this.m_control.detailGridView.OptionsView.ShowPreview = false;
                }
            }

            [DefaultValue(false)]
            [Description("True is the grid displays the auto preview rows.")]
            public bool DisplayAutoPreview
            {
                get
                {
                    return this.m_control.detailGridView.OptionsView.ShowPreview;
                }
                set
                {
                    // A refresh runs only when the preview is being shown; setting false changes
                    // ShowPreview without refreshing.
                    bool doRefresh = value;
                    // ShowPreview is changed only while a preview field is set, so
                    // EnableAutoPreview(true, ...) must come before DisplayAutoPreview = true, or
                    // the assignment has no effect on the view.
                    if (!string.IsNullOrEmpty(this.m_control.detailGridView.PreviewFieldName))
                    {
                        this.m_control.detailGridView.OptionsView.ShowPreview = value;
                    }
                    if (doRefresh)
                    {
                        this.m_control.Refresh();
                    }
                }
            }


        }

        public class ClipboardGridView : GridView
        {
            internal event EventHandler StartPasteFromClipboard;
            internal event EventHandler EndPasteFromClipboard;
            public event EventHandler<ValidatePasteValueEventArgs> ValidatePasteValue;


            /// <summary>
            /// Non-text clipboard content goes to the base paste, and in that case neither the
            /// start nor the end event is raised. Text is split into lines on CRLF and into cells
            /// on tabs, then written from the focused row and the focused column's visible index.
            /// </summary>
            public override void PasteFromClipboard()
            {
                if (!Clipboard.ContainsText())
                {
                    base.PasteFromClipboard();
                    return;
                }

                // Raise start event
                if (StartPasteFromClipboard != null)
                {
                    StartPasteFromClipboard(this, EventArgs.Empty);
                }

                String text = Clipboard.GetText();
                int modifyRow = FocusedRowHandle;
                int startCol = this.FocusedColumn.VisibleIndex;
                // Only "\r\n" separates lines, so text with bare "\n" endings is read as one line.
                // A trailing CRLF produces an empty last entry, which the empty-line check skips.
                var lines = text.Split(new string[] { "\r\n" }, StringSplitOptions.None);

                try
                {

                    for (var i = 0; i < lines.Length; i++)
                    {
                        // Paste never adds rows; lines past the last row are dropped.
                        if (modifyRow + i >= RowCount)
                        {
                            break;
                        }
                        // Empty and all-whitespace lines are skipped without changing modifyRow,
                        // so their target row is left untouched and the next line goes to the row
                        // after it.
                        if (String.IsNullOrEmpty(lines[i]))
                            continue;
                        var values = lines[i].Split('\t');

                        // easier to ignore empty lines
                        if (values.All(cell => string.IsNullOrWhiteSpace(cell)))
                            continue;

                        // Detect header line and don't paste it.
                        bool isHeader = true;
                        // A line counts as a header only when every trimmed cell equals the
                        // caption of the matching visible column starting at startCol; a line with
                        // more cells than the remaining visible columns is never a header.
                        for (var j = 0; j < values.Length; j++)
                        {
                            if (startCol + j >= VisibleColumns.Count || VisibleColumns[startCol + j].Caption != values[j].Trim())
                            {
                                isHeader = false;
                                break;
                            }
                        }
                        if (isHeader)
                        {
                            modifyRow--;
                            continue;
                        }

                        for (var j = 0; j < values.Length; j++)
                        {

                            // Cells beyond the last visible column are dropped for that line.
                            if (startCol + j >= VisibleColumns.Count)
                            {
                                break;
                            }

                            // Validate Paste Value here
                            string errorText;
                            var propName = VisibleColumns[startCol + j].FieldName;
                            // A rejected value with no error text is skipped quietly. With error
                            // text, the exception stops the rest of the paste, and cells already
                            // written stay changed.
                            if (IsValidPasteValue(propName, modifyRow + i, values[j], out errorText))
                            {
                                SetRowCellValue(modifyRow + i, VisibleColumns[startCol + j], values[j]);
                            }
                            else
                            {
                               if (!String.IsNullOrEmpty(errorText))
                               {
                                   throw new Exception(errorText);
                               }
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Shows errors from validation or from SetRowCellValue without rethrowing, so
                    // the end event below is still raised after a failure.
                    Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex, null);
                }

                // Raise end event
                if (EndPasteFromClipboard != null)
                {
                    EndPasteFromClipboard(this, EventArgs.Empty);
                }
            }

            /// <summary>
            /// With no subscribers every value is accepted. Otherwise a single args object is
            /// shared by all subscribers, so the last one to set CanPaste or ErrorText wins.
            /// CanPaste starts false, so a subscriber has to set it to accept the value.
            /// </summary>
            private bool IsValidPasteValue(String propertyName, int rowIndex, String value, out string errorText)
            {
                errorText = null;
                if (ValidatePasteValue == null)
                {
                    return true;
                }
                ValidatePasteValueEventArgs args = new ValidatePasteValueEventArgs(propertyName, rowIndex, value);
                ValidatePasteValue(this, args);
                errorText = args.ErrorText;
                return args.CanPaste;
            }
        }

        /// <summary>
        /// Holds optional callbacks and per-property hot-cell handlers supplied by the host.
        /// </summary>
        public class CustomizationOptions
        {
            public Func<IEntity, bool> CanDisplayEntityHandler { get; set; }
            public Func<IEntity, PropertyDefinition, object, String, String> GetCustomTooltipHandler { get; set; }

            Dictionary<string, Forms.Interfaces.IHotCellHandler> m_hotCellHandlers = new Dictionary<string, Forms.Interfaces.IHotCellHandler>();
            /// <summary>
            /// A null name throws. Registering a name again replaces the earlier handler, and a
            /// null handler is stored as given.
            /// </summary>
            public void RegisterHotCellHandler(string propDefSysName, Forms.Interfaces.IHotCellHandler hotCellHandler)
            {
                if (propDefSysName == null)
                {
                    throw new ArgumentException();
                }
                m_hotCellHandlers[propDefSysName] = hotCellHandler;
            }

            /// <summary>
            /// Returns null when no handler is registered for the name; a null name makes the
            /// dictionary lookup throw ArgumentNullException.
            /// </summary>
            internal Forms.Interfaces.IHotCellHandler GetHotCellHandler(string propDefSysName)
            {
                Forms.Interfaces.IHotCellHandler val;
                if (m_hotCellHandlers.TryGetValue(propDefSysName, out val))
                {
                    return val;
                }
                return null;
            }

            public Action<Forms.Currency.Style, IEntity> GetRowStyleHandler { get; set; }
            public Action<Forms.Currency.Style, IEntity, PropertyDefinition, object> GetCellStyleHandler { get; set; }
        }

        public class DragDropOptions
        {
            VaultBrowserControl m_control;

            internal DragDropOptions(VaultBrowserControl ctl)
            {
                m_control = ctl;
            }
            /// <summary>
            /// Backing field for IsDropTarget.
            /// </summary>
            bool m_bIsDropTarget;
            public bool IsDropTarget
            {
                get
                {
                    return m_bIsDropTarget;
                }
                set
                {
                    // The control's enable or disable method runs on every assignment, even when
                    // the value is unchanged.
                    m_bIsDropTarget = value;

                    if (m_bIsDropTarget)
                        m_control.EnableDropTarget();
                    else
                        m_control.DisableDropTarget();
                }
            }

            /// <summary>
            /// Gets the DragSource arguments for the given data source/property definition/value.
            /// </summary>
            public Func<IEntity, PropertyDefinition, object, DragDropSourceArgs> DragSource { get; set; }

            /// <summary>
            /// Event that is raised when an object being dragged is over the grid row.
            /// </summary>
            public Action<IEntity, PropertyDefinition, object, DragEventArgs> DragOverEvent { get; set; }

            /// <summary>
            /// Event that is raised when an object being dragged enters the grid row.
            /// </summary>
            public Action<IEntity, PropertyDefinition, object, DragEventArgs> DragEnterEvent { get; set; }

            /// <summary>
            /// Event that is raised when a drag action exits from the grid
            /// </summary>
            public Action<EventArgs> DragLeaveEvent { get; set; }

            /// <summary>
            /// Event that is raised when the drop occurs on the grid row.
            /// </summary>
            public Action<IEntity, PropertyDefinition, object, DragEventArgs> DragDropEvent { get; set; }
        }

        #region PrivateMembersMethodsAndImplementation
        /// <summary>
        /// Captures the parent, entities and property definitions of one load request; the values
        /// can't be changed after construction.
        /// </summary>
        private class LoadPropertiesThreadRequestArgs
        {
            public LoadPropertiesThreadRequestArgs(IEntity parent,
                                            IEnumerable<IEntity> entities,
                                            IEnumerable<PropertyDefinition> properties)
            {
                Parent = parent;
                Entities = entities;
                PropDefs = properties;
            }

            public IEntity Parent
            {
                get;
                private set;
            }
            public IEnumerable<IEntity> Entities
            {
                get;
                private set;
            }
            public IEnumerable<PropertyDefinition> PropDefs
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Keeps the loaded values together with the request that produced them, so results can be
        /// matched to what was asked for.
        /// </summary>
        private class LoadPropertiesThreadResults
        {
            public LoadPropertiesThreadResults(PropertyValues values, LoadPropertiesThreadRequestArgs requestArgs)
            {
                Values = values;
                RequestArgs = requestArgs;
            }

            public LoadPropertiesThreadRequestArgs RequestArgs
            {
                get;
                private set;
            }
            public PropertyValues Values
            {
                get;
                private set;
            }
        }

        private class FindAndReplaceProvider : DevExpressGridFindAndReplaceProvider
        {
            /// <summary>
            /// All checks and commits are delegated to this manager, so find-and-replace follows
            /// the same validation and editability rules as cell editing.
            /// </summary>
            private GridCellEditorManager m_cellEditManager;

            public FindAndReplaceProvider(GridView gridView, GridCellEditorManager cellEditManager)
                : base(gridView)
            {
                m_cellEditManager = cellEditManager;
            }

            public override bool ValidateEdit(int rowHandle, GridColumn col, string value, out object valueToPutInCell, out string errorMessage)
            {
                // Passes the call and its out parameters unchanged to the cell edit manager.
                return m_cellEditManager.ValidateEdit(rowHandle, col, value, out valueToPutInCell, out errorMessage);
            }

            public override bool IsPropertyInstanceEditable(int rowHandle, GridColumn col)
            {
                return m_cellEditManager.IsPropertyInstanceEditable(rowHandle, col);
            }

            public override void CommitEdit(int rowHandle, GridColumn col, object valueToPutInCell)
            {
                m_cellEditManager.CommitEdit(rowHandle, col, valueToPutInCell);
            }
        }

        private delegate void delayedEndSortDelegate(ColumnView columnView);
        #endregion
    }

    /// <summary>
    /// Event arguments for the ValidatePasteValue event
    /// </summary>
    public class ValidatePasteValueEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="propertyName">Property system name.</param>
        /// <param name="rowIndex">Row being pasted.</param>
        /// <param name="value">Value being pasted.</param>
        public ValidatePasteValueEventArgs(String propertyName, int rowIndex, String value)
        {
            // Only these three values are set here; CanPaste starts false and ErrorText null until
            // a subscriber changes them.
            PropertyName = propertyName;
            RowIndex = rowIndex;
            Value = value;
        }

        /// <summary>
        /// True/False result of validation (set by event subscriber).
        /// </summary>
        public bool CanPaste
        {
            // Left false unless a subscriber sets it, so a subscriber that does nothing rejects
            // the value.
            get;
            set;
        }

        /// <summary>
        /// Error text (optionally set by event subscriber)
        /// </summary>
        public String ErrorText
        {
            // Non-empty text on a rejected value stops the whole paste and is shown as an error;
            // null or empty text rejects the value without a message.
            get;
            set;
        }

        /// <summary>
        /// Property being pasted.
        /// </summary>
        public String PropertyName
        {
            get;
            private set;
        }

        /// <summary>
        /// Row being pasted.
        /// </summary>
        public int RowIndex
        {
            // Holds the grid row handle (the focused row handle plus the line offset), not an
            // index into the data source.
            get;
            private set;
        }

        /// <summary>
        /// Value being pasted.
        /// </summary>
        public String Value
        {
            get;
            private set;
        }
    }
}
