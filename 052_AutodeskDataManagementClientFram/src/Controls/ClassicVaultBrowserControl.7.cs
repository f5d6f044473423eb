/*
 * Holds the nested types of the classic vault browser control. Configuration extends the dynamic
 * column setup with initial grouping, a default sort on "Name" and a list of columns that stay
 * visible. BehaviorOptions, DragDropOptions and the type converter act on the owning control,
 * mostly by setting options on its detail, list and thumbnail grid views. CustomizationOptions
 * holds caller-supplied delegates and per-property hot cell handlers. The private types carry
 * property-loading requests and their results, and route find-and-replace edits through the grid's
 * cell editor manager.
 */
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls {
  public partial class ClassicVaultBrowserControl : UserControl, IGridCustomizationProvider, ICopyDesignMainViewHandler {
    #region " --- Common Types"
    /// <summary>
    /// Pairs a property definition with the column settings that belong to the same column.
    /// </summary>
    private class ColumnTagData {
      public PropertyDefinition PropDef;
      public ColumnSettings ColumnSetting;
    }

    /// <summary>
    /// Column configuration for the browser. The constructor passes its arguments to the base, then
    /// starts with no grouping and a default sort chosen from the base's PropertyDefinitions.
    /// </summary>
    public class Configuration : DynamicColumnConfiguration {

      /// <summary>
      /// Backing list for UnhiddenColumns, replaced by a new list on every set.
      /// </summary>
      List<string>  m_fixedColumns = new List<string>();

      public Configuration(Connection conn, string persistenceKey, PropertyDefinitionDictionary availablePropDefs)
          : base(conn, persistenceKey, availablePropDefs) {
        InitialGrouping = new List<ColumnSort>();
        // The sort defaults to "Name" only when that key exists; otherwise DefaultSortPropertyId
        // is null.
        DefaultSortPropertyId = ((PropertyDefinitions.ContainsKey("Name")) ? "Name" : null);
      }

      internal List<ColumnSort> InitialGrouping { get; private set; }

      [Description("Gets and set the list of FieldName of columns that can't hidden in the VaultBrowserControl")]
      public IEnumerable<string> UnhiddenColumns {
          get
          {
              return m_fixedColumns;
          }

          set
          {
              // The setter copies the incoming sequence into a fresh list, so later changes to the
              // caller's collection are not seen; assigning null leaves an empty list.
              m_fixedColumns = new List<string>();
              if (value != null)
              {
                  m_fixedColumns.AddRange(value);
              }
          }
      }

      /// <summary>
      /// Maps an entity class id to a rank: null or empty gives 0, "FLDR" gives 1, any other id
      /// gives 2. Ordering by this rank ascending puts classless entities first, then folders, then
      /// the rest.
      /// </summary>
      internal int GetEntityClassSortPriority(string eclassId) {
        if (String.IsNullOrEmpty(eclassId)) return 0;
        if (eclassId.Equals("FLDR"))  
          return 1;
        return 2;
      }

      /// <summary>
      /// Names missing from PropertyDefinitions are ignored silently. Duplicates are not checked,
      /// so adding the same name twice adds two entries, kept in call order.
      /// </summary>
      public void AddInitialGrouping(string propdefSystemName, bool sortAscending) {
        if (!PropertyDefinitions.ContainsKey(propdefSystemName)) return;
        ColumnSort sortInfo = new ColumnSort();
        sortInfo.PropertyDefinitionSystemName = propdefSystemName;
        sortInfo.Ascending = sortAscending;
        InitialGrouping.Add(sortInfo);
      }
    }

    /// <summary>
    /// The type converter exposes the properties of this class, so a property grid can expand it.
    /// </summary>
    [TypeConverter(typeof(BehaviorOptionsTypeConverter))]
    public class BehaviorOptions {

      ClassicVaultBrowserControl m_control;
      ViewStyle m_viewStyle;

      /// <summary>
      /// m_viewStyle starts at the enum's first value, DetailView, which matches the View default.
      /// All six styles are offered until AvailableViews is reassigned.
      /// </summary>
      internal BehaviorOptions(ClassicVaultBrowserControl ctl) {
        m_control = ctl;
        AvailableViews = new ViewStyle[] {
          ViewStyle.DetailView, ViewStyle.ListView, ViewStyle.ExtraLargeThumbnailView, ViewStyle.LargeThumbnailView, 
          ViewStyle.MediumThumbnailView, ViewStyle.SmallThumbnailView
        };
      }

      public ViewStyle[] AvailableViews{ get; set; }

      public enum ViewStyle { 
        DetailView,
        ListView,
        SmallThumbnailView, 
        MediumThumbnailView, 
        LargeThumbnailView,
        ExtraLargeThumbnailView
      }


      [Description("Configures the visible view (ie. Detail View, List View, Icon View)")]
      [DefaultValue(ViewStyle.DetailView)]
      public ViewStyle View {
        get { return (m_viewStyle); }
        set {
          // Assigning the current style returns early, so switchView runs only on a real change.
          if (m_viewStyle == value) return;
          m_viewStyle = value;
          m_control.switchView(m_viewStyle);
        }
      }

      [Description("True if the runtime customization of columns is allowed")]
      [DefaultValue(true)]
      public bool AllowColumnChooser {
        // The getter reads only AllowColumnMoving, while the setter also sets
        // AllowQuickHideColumns. Both settings apply to the detail view alone.
        get { return (m_control.detailGridView.OptionsCustomization.AllowColumnMoving); }
        set {
          m_control.detailGridView.OptionsCustomization.AllowColumnMoving = value;
          m_control.detailGridView.OptionsCustomization.AllowQuickHideColumns = value;
        }
      }

      [Description("True is a horizontal scroll bar is present. False if all of the columns are best fit into the visible area")]
      [DefaultValue(false)]
      public bool AllowColumnScrolling {
        // This is the inverse of ColumnAutoWidth: true turns auto width off, so columns can
        // overflow and scroll.
        get { return (!m_control.detailGridView.OptionsView.ColumnAutoWidth); }
        set {
          m_control.detailGridView.OptionsView.ColumnAutoWidth = !value;
        }
      }

      [Description("Gets the current sort data being used for the VaultBrowserControl")]
      public List<ColumnSortData> SortData {
        // Built anew on each read from the detail view's current SortInfo; nothing is cached.
        get { return (m_control.CurrentServerSortCriteria(m_control.detailGridView.SortInfo)); }
      }

      [Description("True is the grid supports multiple selections")]
      [DefaultValue(false)]
      public bool MultiSelect {
        // The getter reads the detail view, but the setter keeps all three views in step.
        get { return (m_control.detailGridView.OptionsSelection.MultiSelect); }
        set {
          m_control.detailGridView.OptionsSelection.MultiSelect = value;
          m_control.listView.OptionsSelection.MultiSelect = value;
          m_control.thumbnailView.OptionsSelection.MultiSelect = value;
        }
      }

      [Description("A message that displays if the grid has no data in it")]
      public string EmptyGridMessage { get; set; }

      [Description("A message that displays while the grid contents are loading")]
      public string LoadingMessage { get; set; }

      [Description("True if right clicking temporarily overrides the existing selections.  False if right clicking completely changes the existing selection")]
      [DefaultValue(true)]
      public bool AllowOverrideSelections { get; set; }

      /// <summary>
      /// Enabling sets only the preview field and line count; DisplayAutoPreview must still be set
      /// to true to show the rows. Disabling clears the field and hides the preview but leaves
      /// PreviewLineCount as it was.
      /// </summary>
      public void EnableAutoPreview(bool bEnable, string propdefSystemName, int previewLineCount) {
        if (bEnable) {
          m_control.detailGridView.PreviewFieldName = propdefSystemName;
          m_control.detailGridView.PreviewLineCount = previewLineCount;
       } else {
          m_control.detailGridView.PreviewFieldName = string.Empty;
          m_control.detailGridView.OptionsView.ShowPreview = false;
        }
      }

      [Description("True is the grid displays the auto preview rows.")]
      [DefaultValue(false)]
      public bool DisplayAutoPreview {
        get { return (m_control.detailGridView.OptionsView.ShowPreview); }
        set {
          // With no preview field set, ShowPreview is left unchanged. A true value still triggers
          // Refresh, so the preview must be enabled first for it to show.
          if (!String.IsNullOrEmpty(m_control.detailGridView.PreviewFieldName)) {
            m_control.detailGridView.OptionsView.ShowPreview = value;
          }

          if (value) m_control.Refresh();
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class BehaviorOptionsTypeConverter : TypeConverter {
      public override bool GetPropertiesSupported(ITypeDescriptorContext context) { return (true); }
      public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
        return (TypeDescriptor.GetProperties(typeof(BehaviorOptions)));
      }
    }

    public class CustomizationOptions {

      /// <summary>
      /// Keyed by property definition system name; registering a name again replaces the earlier
      /// handler.
      /// </summary>
      private Dictionary<string, IHotCellHandler> m_hotCellHandlers = new Dictionary<string, IHotCellHandler>();

      public Func<IEntity, Boolean> CanDisplayEntityHandler { get; set; }

      public Func<IEntity, PropertyDefinition, object, string, string> GetCustomTooltipHandler { get; set; }

      public void RegisterHotCellHandler(string propDefSysName, IHotCellHandler hotCellHandler) {
        // A null name throws. A null handler is stored and reads back as null, the same as an
        // unregistered name.
        if (propDefSysName == null) throw new ArgumentException();
        m_hotCellHandlers[propDefSysName] = hotCellHandler;
      }

      internal IHotCellHandler GetHotCellHandler(string propDefSysName) {
        IHotCellHandler handler;
        // Returns null when no handler is registered. A null name makes TryGetValue throw
        // ArgumentNullException.
        if (m_hotCellHandlers.TryGetValue(propDefSysName, out handler)) return (handler);
        return (null);
      }

      public Action<Style, IEntity> GetRowStyleHandler { get; set; }

      public Action<Style, IEntity, PropertyDefinition, object> GetCellStyleHandler { get; set; }
    }

    public class DragDropOptions {

      ClassicVaultBrowserControl m_control;
      Boolean m_bIsDropTarget;

      internal DragDropOptions(ClassicVaultBrowserControl ctl) { m_control = ctl; }

      public Boolean IsDropTarget {
        get { return (m_bIsDropTarget); }
        // Every assignment calls EnableDropTarget or DisableDropTarget, even when the value is
        // unchanged.
        set {
          m_bIsDropTarget = value;
          if (m_bIsDropTarget) m_control.EnableDropTarget();
          else m_control.DisableDropTarget();
        }
      }

      public Func<IEntity, PropertyDefinition, object, DragDropSourceArgs> DragSource { get; set; }

      public Action<IEntity, PropertyDefinition, object, DragEventArgs> DragOverEvent { get; set; }

      public Action<IEntity, PropertyDefinition, object, DragEventArgs> DragEnterEvent { get; set; }

      public Action<EventArgs> DragLeaveEvent { get; set; }

      public Action<IEntity, PropertyDefinition, object, DragEventArgs> DragDropEvent { get; set; }
    }
    #endregion

    #region " --- private types"

    /// <summary>
    /// Immutable bundle of a parent, its entities and the property definitions to load for them.
    /// </summary>
    private class LoadPropertiesThreadRequestArgs {
      public LoadPropertiesThreadRequestArgs(IEntity parent, IEnumerable<IEntity> entities, IEnumerable<PropertyDefinition> properties) { Parent = parent; Entities = entities; PropDefs = properties; }
      public IEntity Parent { get; private set; }
      public IEnumerable<IEntity> Entities { get; private set; }
      public IEnumerable<PropertyDefinition> PropDefs { get; private set; }

    }

    private class LoadPropertiesThreadResults {
      /// <summary>
      /// Keeps the request with its loaded values, so the consumer knows which entities and
      /// definitions the values answer.
      /// </summary>
      public LoadPropertiesThreadResults(PropertyValues values, LoadPropertiesThreadRequestArgs requestArgs) { Values = values; RequestArgs = requestArgs; }
      public LoadPropertiesThreadRequestArgs RequestArgs { get; private set; }
      public PropertyValues Values { get; private set; }
    }

    /// <summary>
    /// Forwards validation, editability checks and commits to the cell editor manager, so
    /// find-and-replace follows the same rules as direct cell editing.
    /// </summary>
    private class FindAndReplaceProvider : DevExpressGridFindAndReplaceProvider {
      private GridCellEditorManager m_cellEditManager;
      public FindAndReplaceProvider(GridView gridView, GridCellEditorManager cellEditManager)
          : base(gridView) {
        m_cellEditManager = cellEditManager;
      }

      public override bool ValidateEdit(int rowHandle, GridColumn col, string value, out object valueToPutInCell, out string errorMessage) {
        return m_cellEditManager.ValidateEdit(rowHandle, col, value, out valueToPutInCell, out errorMessage);
      }

      public override bool IsPropertyInstanceEditable(int rowHandle, GridColumn col) {
        return m_cellEditManager.IsPropertyInstanceEditable(rowHandle, col);
      }

      public override void CommitEdit(int rowHandle, GridColumn col, object valueToPutInCell) {
        m_cellEditManager.CommitEdit(rowHandle, col, valueToPutInCell);
      }


    }

    /// <summary>
    /// Delegate type for a method that takes a ColumnView.
    /// </summary>
    private delegate void delayedEndSortDelegate(ColumnView columnView);

    #endregion
  }
}
