/*
 * Lets an administrator pick the active point numbering type and edit its advanced and per-group
 * settings. On Load it creates a PointNumberManageLayer from the document connection, fills the
 * type combo box, builds the advanced settings control for the active type, shows the type
 * description, and then wires the group tree view to the group settings control. A committed combo
 * box change writes PointNumberLayer.ActiveType and rebuilds the same parts. Selecting or renaming
 * a tree node passes that group to both the settings control and the manage layer. The static
 * methods keep at most one raster plan definitions delegate per connection in its UserTags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.PointNumbering;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.PointNumbering;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.BaseFeatureRules.Properties;
using Autodesk.Map.IM.Forms.UserControls.CollapsibleGroupBox;
using ComboBox = System.Windows.Forms.ComboBox;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator {
  public partial class PointNumberAdminPage : DocumentAdminPage {

    #region DOC BASED SETTINGS KEYS

    /// <summary>
    /// Combined with this type into a UserTagKey; Register, DeRegister and Get all build the same
    /// key, so they must keep using this one constant.
    /// </summary>
    private const string keyRasterPlanDelegate = "RasterPlanDelegate";

    #endregion DOC BASED SETTINGS KEYS

    /// <summary>
    /// Handles calls for each requested <see cref="PointNumbering.PointNumberLayer"/> of type <see cref="PointNumberType.RasterPlan"/>
    /// </summary>
    /// <param name="sender">Corresponds to the sender of the event.</param>
    /// <param name="e">Corresponds to the event arguments of the event.</param>
    public delegate ICollection<IPointNumberingRasterPlanDefinition> RasterPlanDefinitionsEvent(object sender, EventArgs e);

    /// <summary>
    /// Last group picked in the tree view; null until a node is selected, and reapplied when the
    /// type is switched back to Group.
    /// </summary>
    private PointNumberGroup pointNumberGroup;
    /// <summary>
    /// Created in Load; until then the PointNumberLayer property returns null.
    /// </summary>
    private PointNumberManageLayer pointNumberManageLayer;

    /// <summary>
    /// Initializes a new instance of the <see cref="PointNumberAdminPage"/> class.
    /// 
    /// </summary>
    public PointNumberAdminPage() {
      InitializeComponent();
          
      // Set after InitializeComponent so it overrides the resource value; with Panel1 fixed, the
      // tree keeps this width when the page resizes.
      splitContainer1.SplitterDistance = pointNumberGroupTreeView.GetInnerWidth();

      groupSettingsProperties.ReLayoutUnderHiPPI();
      pointNumberGroupTreeView.ReLayoutUnderHiPPI();
    }

    private void PointNumberAdminPage_Load(object sender, EventArgs e)
    {
      // In the designer no data is loaded, so the handlers below stay unsubscribed.
      if (DesignMode) {
        return;
      }

      Text = Resources.AdministratorPointNumberingManagementTitle;
      MenuItemText = Resources.AdministratorPointNumberingManagementTitleMenuItem;

      // Must come before the next three calls, which read PointNumberLayer.ActiveType through this
      // object and would get a null layer otherwise.
      pointNumberManageLayer = new PointNumberManageLayer(Document.Connection);

      FillPointNumberingTypeComboBox();
      LoadAdvancedSettingsUserControl();
      SetPointNumberingTypeDescription();

      // Subscribed only after the type and advanced settings are set up, so a node event always
      // finds the manage layer ready.
      pointNumberGroupTreeView.TreeViewNodeSelected += PointNumberGroupTreeView_TreeViewNodeSelected;
      pointNumberGroupTreeView.TreeViewNodeRenamed += PointNumberGroupTreeView_TreeViewNodeRenamed;

      groupSettingsProperties.Initialize(pointNumberManageLayer);
    }

    private void comboBoxNumberingType_SelectionChangeCommitted(object sender, EventArgs e) {
      ComboBox comboBox = sender as ComboBox;
      if (comboBox != null) {
        // SelectedValue holds the enum key because ValueMember is "Key"; the type is stored before
        // the lines below read it.
        PointNumberLayer.ActiveType = (PointNumberType)comboBox.SelectedValue;
        groupSettingsProperties.SetVisibilityOfPrefixPerGroupPanel();
        
        // When returning to Group with a group already chosen, that group is pushed back into the
        // settings control; otherwise only its content is validated.
        if (PointNumberLayer.ActiveType == PointNumberType.Group && pointNumberGroup != null) {
          groupSettingsProperties.SetPointNumberGroup(pointNumberGroup);
        } else {
          groupSettingsProperties.ValidateContent();
        }

        // Runs after ActiveType changes so the new type's control and description are shown.
        LoadAdvancedSettingsUserControl();
        SetPointNumberingTypeDescription();
      }
    }

    private void PointNumberGroupTreeView_TreeViewNodeSelected(object sender, PointNumberGroupTreeView.TreeViewNodeSelectedEventArgs e) {
      SetPointNumberGroup(e.TreeNodeDataObject);
    }

    private void PointNumberGroupTreeView_TreeViewNodeRenamed(object sender, PointNumberGroupTreeView.TreeViewNodeSelectedEventArgs e) {
      SetPointNumberGroup(e.TreeNodeDataObject);
    }

    private void SetPointNumberGroup(PointNumberGroupTreeView.TreeNodeDataObject treeNodeDataObject) {
      // A null node is ignored and the previous group stays; a DataObject that is not a
      // PointNumberGroup becomes null and is passed on as null.
      if (treeNodeDataObject != null) {
        pointNumberGroup = treeNodeDataObject.DataObject as PointNumberGroup;
        groupSettingsProperties.SetPointNumberGroup(pointNumberGroup);
        pointNumberManageLayer.CurrentPointNumberGroup = pointNumberGroup;
      }
    }

    private void btnHelp_Click(object sender, EventArgs e) {
      Application.ShowHelp(Resources.Help_PointNumbering);
    }

    /// <summary>
    /// Called only from OnReset here; the tree is bound to the TB_POINTNUMBER table of the current
    /// connection.
    /// </summary>
    private void InitializeGroupTreeView() {
      if (pointNumberGroupTreeView != null) {
        pointNumberGroupTreeView.Initialize(Document.Connection, "TB_POINTNUMBER", "AutomaticPointNumber");
      }
    }

    private void FillPointNumberingTypeComboBox() {
      // Copied into a list so it can be sorted before binding.
      var localizedModelState = new List<KeyValuePair<Enum, string>>(EnumLocalize.GetList(typeof(PointNumberType)));
      localizedModelState.Sort(ComparisonLocalizedPNType);
      comboBoxNumberingType.DataSource = localizedModelState;
      comboBoxNumberingType.DisplayMember = "Value";
      comboBoxNumberingType.ValueMember = "Key";
      // Set after DataSource and ValueMember so the entry is matched by its enum key.
      comboBoxNumberingType.SelectedValue = PointNumberLayer.ActiveType;
    }

    /// <summary>
    /// Puts Document first and sorts the rest by localized text, ordinally and case-sensitively;
    /// for example labels "Raster" and "Group" give Document, Group, Raster, whatever Document's
    /// label is.
    /// </summary>
    private int ComparisonLocalizedPNType(KeyValuePair<Enum, string> x, KeyValuePair<Enum, string> y) {
      if ((PointNumberType)x.Key == PointNumberType.Document) {
        if ((PointNumberType)y.Key == PointNumberType.Document) {
          return 0;
        }
        return -1;
      } 
      if ((PointNumberType)y.Key == PointNumberType.Document) {
        return 1;
      } 
      return String.Compare(x.Value, y.Value, StringComparison.Ordinal);
    }

    private void SetAdvancedSettingsCollapsibleGroupBoxStatus()
    {
      // Document has no advanced or group settings here, so both boxes are collapsed and disabled;
      // every other type expands and enables them.
      if (PointNumberLayer.ActiveType == PointNumberType.Document)
      {
        collapsibleGroupBoxAdvancedSettings.IsCollapsed = true;
        collapsibleGroupBoxAdvancedSettings.Enabled = false;

        collapsibleGroupBoxGroupSettings.IsCollapsed = true;
        collapsibleGroupBoxGroupSettings.Enabled = false;
      }
      else
      {
        collapsibleGroupBoxAdvancedSettings.IsCollapsed = false;
        collapsibleGroupBoxAdvancedSettings.Enabled = true;

        collapsibleGroupBoxGroupSettings.IsCollapsed = false;
        collapsibleGroupBoxGroupSettings.Enabled = true;
      }
    }

    private void LoadAdvancedSettingsUserControl()
    {
      // Removes the previous type's control so the box holds at most one advanced settings
      // control.
      collapsibleGroupBoxAdvancedSettings.Controls.Clear();
      SetAdvancedSettingsCollapsibleGroupBoxStatus();

      // A type without a case here leaves the box empty.
      switch (PointNumberLayer.ActiveType)
      {
        case PointNumberType.Document:
          AdvancedSettingsDocumentPointNumberType documentAdvancedSettings = new AdvancedSettingsDocumentPointNumberType(pointNumberManageLayer);
          collapsibleGroupBoxAdvancedSettings.Controls.Add(documentAdvancedSettings);
          documentAdvancedSettings.ValidateContent();
          break;

        case PointNumberType.Grid100:
          AdvancedSettingsGrid100PointNumberType gridAdvancedSettings = new AdvancedSettingsGrid100PointNumberType(pointNumberManageLayer);
          collapsibleGroupBoxAdvancedSettings.Controls.Add(gridAdvancedSettings);
          gridAdvancedSettings.ValidateContent();
          break;

        case PointNumberType.Group:
          AdvancedSettingsGroupPointNumberType groupAdvancedSettings = new AdvancedSettingsGroupPointNumberType(pointNumberManageLayer);
          collapsibleGroupBoxAdvancedSettings.Controls.Add(groupAdvancedSettings);
          groupAdvancedSettings.ValidateContent();
          break;

        case PointNumberType.RasterPlan:
          AdvancedSettingsRasterPlanPointNumberType rasterplanAdvancedSettings = new AdvancedSettingsRasterPlanPointNumberType(pointNumberManageLayer)
                                                                      {
                                                                        Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                                                                        Width = collapsibleGroupBoxAdvancedSettings.Width - ControlHiPPIHelper.ReCalcValueUnderHiPPI(20)
                                                                      };
          collapsibleGroupBoxAdvancedSettings.Controls.Add(rasterplanAdvancedSettings);
          rasterplanAdvancedSettings.ValidateContent();
          break;
      }
    }

    private void SetPointNumberingTypeDescription()
    {
      // Document shows no description; other types insert the active layer's Description into the
      // localized format string.
      if (PointNumberLayer.ActiveType == PointNumberType.Document)
      {
        lblPointNumberingTypeDescription.Visible = false;
        lblPointNumberingTypeDescription.Text = String.Empty;
      }
      else
      {
        lblPointNumberingTypeDescription.Visible = true;
        lblPointNumberingTypeDescription.Text = String.Format(Resources.PointNumberTypeDescription, PointNumberLayer.ActiveLayer.Description);
      }
    }

    private PointNumberLayer PointNumberLayer {
      get {
        // Null before Load has created the manage layer.
        if (pointNumberManageLayer == null) {
          return null;
        }
        return pointNumberManageLayer.PointNumberLayer;
      }
    }

    /// <summary>
    /// Processes the reset message
    /// </summary>
    /// <param name="sender">Sender object</param>
    /// <param name="e">Arguments</param>
    public override void OnReset(Object sender, EventArgs e) {
      // The base reset runs first, then the group tree is rebuilt from Document.Connection.
      base.OnReset(sender, e);
      InitializeGroupTreeView();
    }

    /// <summary>
    /// Replaces any delegate already stored for the connection, so Add never meets an existing key;
    /// a null delegate is stored as given.
    /// </summary>
    public static void RegisterRasterPlanDefinitionEvent(TBConnection connection, RasterPlanDefinitionsEvent definitionMethod) {
      // test some params
      if (connection == null) {
        throw new ArgumentNullException("connection");
      }

      UserTagKey key = new UserTagKey(typeof(PointNumberAdminPage), keyRasterPlanDelegate);
      if (connection.UserTags.ContainsKey(key)) {
        connection.UserTags.Remove(key);
      }
      connection.UserTags.Add(key, definitionMethod);
    }

    /// <summary>
    /// Removes whatever delegate is registered for the connection; the definitionMethod argument is
    /// not compared.
    /// </summary>
    public static void DeRegisterRasterPlanDefinitionEvent(TBConnection connection, RasterPlanDefinitionsEvent definitionMethod) {
      // test some params
      if (connection == null) {
        throw new ArgumentNullException("connection");
      }

      UserTagKey key = new UserTagKey(typeof(PointNumberAdminPage), keyRasterPlanDelegate);
      if (connection.UserTags.ContainsKey(key)) {
        connection.UserTags.Remove(key);
      }
    }

    /// <summary>
    /// Returns the delegate stored by RegisterRasterPlanDefinitionEvent, or null if none is
    /// registered for this connection.
    /// </summary>
    internal static RasterPlanDefinitionsEvent GetRegisteredRasterPlanDefinitionEvent(TBConnection connection) {
      // test some params
      if (connection == null) {
        throw new ArgumentNullException("connection");
      }

      RasterPlanDefinitionsEvent ret;
      if (connection.UserTags.TryGetValue(new UserTagKey(typeof(PointNumberAdminPage), keyRasterPlanDelegate), out ret)) {
        return ret;
      }
      return null;
    }

  }
}
