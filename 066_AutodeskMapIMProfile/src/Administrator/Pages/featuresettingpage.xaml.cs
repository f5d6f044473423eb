/*
 * Edits the profile detail definitions held by UiContextData. A WinForms DataGridView lists each
 * detail's title, main feature class and profile feature class, and the selected row's
 * DefinitionDetail, kept in its title cell's Tag, becomes container.DataContext for the WPF
 * fields: distance attribute, where clause and select statement. On load the columns are rebuilt,
 * the existing details are added as rows and the first row with a detail is selected. Typing into
 * a row that has no detail yet creates one through DefinitionDao and registers it with
 * UiContextData; the row context menu removes one after confirmation. The SQL buttons either check
 * a statement against the main feature class or open the SQL assistant, converting $FID
 * placeholders on the way in and out.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Profile.API;
using Autodesk.Map.IM.Profile.Properties;
using Autodesk.Map.IM.SqlSheet;
using Autodesk.Windows;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using ContextMenuStrip = System.Windows.Forms.ContextMenuStrip;
using MessageBox = System.Windows.MessageBox;
using RichTextBox = System.Windows.Controls.RichTextBox;
using StackPanel = System.Windows.Controls.StackPanel;
using TaskDialog = Autodesk.Windows.TaskDialog;
using TaskDialogIcon = Autodesk.Windows.TaskDialogIcon;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

namespace Autodesk.Map.IM.Profile.Administrator.Pages
{
  /// <summary>
  /// Interaction logic for FeatureSettingPage.xaml
  /// </summary>
  public partial class FeatureSettingPage : Page, IDesignerPage
  {
    #region Const Variables

    /// <summary>
    /// Names used to address cells by column; dataGridViewCellValueChanged also switches on
    /// positions 0, 1 and 2, which match these only because InitalGridView adds the columns in this
    /// order.
    /// </summary>
    internal const string GRID_COLUMN_DETAILTITLE = "DetailTitle";
    internal const string GRID_COLUMN_MAINFEATURE = "MainFeature";
    internal const string GRID_COLUMN_PROFILEFEATURE = "ProfileFeature";

    #endregion

    #region Contructors

    public FeatureSettingPage()
    {
      // InitialContextMenu must have run before PageLoaded, because rows filled there are given
      // contextMenuDesigner.
      InitializeComponent();
      InitialContextMenu();

      Loaded += PageLoaded;
      Unloaded += PageUnloaded;
      // CellValueChanged is not attached here but at the end of PageLoaded, after the rows are
      // filled, so setting cell values during loading does not reach the handler that creates
      // details.
      profileFeatureList.SelectionChanged += dataGridViewSelectionChanged;
      profileFeatureList.CellMouseDown += dataGridViewCellMouseDown;
      btnWhereAssistant.Click += btnWhereAssistant_Click;
      btnWhereValidate.Click += btnWhereValidate_Click;
      btnSelectAssistant.Click += btnSelectAssistant_Click;
      btnSelectValidate.Click += btnSelectValidate_Click;
      SizeChanged += FeatureSettingPage_SizeChanged;
    }

    #endregion

    #region IDesignerPage members

    public UiContextData UiContextData
    {
      // Every member that reads UiContextData relies on the page's DataContext having been set to
      // a UiContextData before use.
      get { return (UiContextData)DataContext; }
    }

    public void Reset()
    {
      // Only acts when a detail is selected; each field is cleared only if it is enabled, i.e.
      // editable for that detail, and the page is marked modified even when no field was enabled.
      if (container.DataContext != null)
      {
        var detail = container.DataContext as DefinitionDetail;

        //reset the distance attribute to null
        if (distanceAttribute.IsEnabled)
          distanceAttribute.SelectedItem = null;

        //reset the where clause 
        if (WhereClause.IsEnabled)
          detail.WhereClause = String.Empty;

        //reset the select statement
        if (SelectStatement.IsEnabled)
          detail.SelectStatementGeomMain = String.Empty;

        Modified = true;
      }
    }

    public bool Validate()
    {
      var validated = true;
      // Stops at the first detail with a problem, checking title, then main class, then profile
      // class; e.g. a detail titled "A" with no main class gives false and a message formatted
      // with "A".
      foreach (var detailsFeature in UiContextData.ProfileDetailsFeatures)
      {
        if (String.IsNullOrEmpty(detailsFeature.Title))
        {
          validated = false;
          UiContextData.ValidateMessage = Properties.Resources.AdminProfileDesignerWarnMessageEmptyTitle;
          break;
        }
        if (String.IsNullOrEmpty(detailsFeature.MainFeatureClassName))
        {
          validated = false;
          UiContextData.ValidateMessage = string.Format(Properties.Resources.AdminProfileDesignerWarnMessageEmptyMainFeatureClassName, detailsFeature.Title);
          break;
        }
        if (String.IsNullOrEmpty(detailsFeature.ProfileFeatureClassName))
        {
          validated = false;
          UiContextData.ValidateMessage = string.Format(Properties.Resources.AdminProfileDesignerWarnMessageEmptyProfileFeatureClassName, detailsFeature.Title);
          break;
        }

      }

      // Points the designer at this page whenever a message is present, using Identity as the
      // target name.
      if (!String.IsNullOrEmpty(UiContextData.ValidateMessage))
        UiContextData.ValidateTarget = Identity;

      return validated;
    }

    public string Identity
    {
      // The runtime type name, e.g. "FeatureSettingPage", serves as this page's identity.
      get { return GetType().Name; }
    }

    /// <summary>
    /// Set by Reset and by any binding target update, and cleared once PageLoaded has finished
    /// filling the grid, so loading alone does not count as a change.
    /// </summary>
    public bool Modified { get; private set; }

    private void OnTargetUpdated(object sender, DataTransferEventArgs args)
    {
      Modified = true;
    }

    #endregion

    #region Page Event Handlers

    private void PageLoaded(object sender, RoutedEventArgs e)
    {
      // Controls start disabled; SelectFirstRow enables them again only if some row holds a
      // detail.
      ChangeUIControlsState(false);
      // Loaded can run each time the page is shown again, so columns are cleared before being
      // rebuilt to avoid adding them twice.
      profileFeatureList.Columns.Clear();
      InitalGridView(profileFeatureList, UiContextData.Document.Connection);
      AddDefinitionDetailIntoDataGrid(UiContextData.ProfileDetailsFeatures, profileFeatureList);
      SelectFirstRow(profileFeatureList);
      profileFeatureList.CellValueChanged += dataGridViewCellValueChanged;
      Modified = false;
    }


    private void PageUnloaded(object sender, RoutedEventArgs e)
    {
      // Detaching here matches the attach in PageLoaded, so the handler is never attached more
      // than once across repeated loads.
      profileFeatureList.CellValueChanged -= dataGridViewCellValueChanged;
    }

    private void dataGridViewSelectionChanged(object sender, EventArgs e)
    {
      // Disables first and enables only after a detail is found, so the new-row placeholder, whose
      // Tag is empty, leaves the fields disabled.
      ChangeUIControlsState(false);
      var row = profileFeatureList.SelectedRows.Count > 0 ? profileFeatureList.SelectedRows[0] : null;
      container.DataContext = row != null ? row.Cells[0].Tag as DefinitionDetail : null;
      if (container.DataContext != null)
      {
        ChangeUIControlsState(true);
        InitialFieldsWithDetail(container.DataContext as DefinitionDetail);
      }
      // Clears the pass/fail texts so a result from another detail is not shown for this one.
      StatusWhere.Text = String.Empty;
      StatusSelect.Text = String.Empty;
    }

    private void dataGridViewCellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      // Works on the selected row rather than e.RowIndex; with full-row, single selection the
      // edited row is the selected one.
      var row = profileFeatureList.SelectedRows[0];
      var detailObj = row.Cells[GRID_COLUMN_DETAILTITLE].Tag as DefinitionDetail;
      // A row without a detail is one the user has just started typing into, so the first edited
      // cell creates its detail.
      if (detailObj == null)
      {
        row.ContextMenuStrip = contextMenuDesigner;
        ChangeUIControlsState(true);
        var dao = new DefinitionDao<DefinitionDetail>(UiContextData.Document.Connection);
        detailObj = dao.CreateOne();
        // The DAO supplies the next identifier, stored as text on the new detail.
        detailObj.ID = dao.NextID().ToString();
        container.DataContext = detailObj;
        row.Cells[GRID_COLUMN_DETAILTITLE].Tag = detailObj;
        // The detail is bound to the fields, tagged on the row and added to the shared collection
        // before the cell value is copied into it below.
        UiContextData.AddProfileDetail(detailObj);
      }
      // A cleared cell leaves the detail's current value unchanged.
      if (row.Cells[e.ColumnIndex].Value != null)
      {
        switch (e.ColumnIndex)
        {
          case 0:
            detailObj.Title = row.Cells[e.ColumnIndex].Value.ToString();
            break;
          case 1:
            detailObj.MainFeatureClassName = row.Cells[e.ColumnIndex].Value.ToString();
            break;
          case 2:
            detailObj.ProfileFeatureClassName = row.Cells[e.ColumnIndex].Value.ToString();
            // For the profile column the distance choices are reloaded from the chosen class, with
            // the selection cleared, and the combo is enabled only for attribute-type classes.
            if (!string.IsNullOrEmpty(detailObj.ProfileFeatureClassName) && UiContextData.Document.Connection.FeatureClasses.Contains(detailObj.ProfileFeatureClassName))
            {
              this.distanceAttribute.ItemsSource = AdminUtility.GetFeatureClassAttributes(UiContextData.Document.Connection, detailObj.ProfileFeatureClassName);
              this.distanceAttribute.SelectedItem = null;
              var profileFeature = UiContextData.Document.Connection.FeatureClasses.Get(detailObj.ProfileFeatureClassName);
              // The FeatureClass object is kept in the cell Tag, as
              // AddDefinitionDetailIntoDataGrid does for loaded rows.
              row.Cells[e.ColumnIndex].Tag = profileFeature;
              ChangeDistanceAttributeState(profileFeature, distanceAttribute);
            }
            break;
        }
      }
    }

    private void dataGridViewCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
    {
      // A right-click makes the clicked row current, so the context menu acts on that row.
      if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
        profileFeatureList.CurrentCell = profileFeatureList.Rows[e.RowIndex].Cells[e.ColumnIndex];
    }

    private void btnSelectValidate_Click(object sender, RoutedEventArgs e)
    {
      // Text is trimmed first, so whitespace-only input counts as empty; styles come from page
      // resources and are null if a key is missing.
      ValidateSelectStatement(UiContextData.Document.Connection, container.DataContext as DefinitionDetail,
                                                                  SelectStatement.Text.Trim(),
                                                                  StatusSelect, Resources["FailStatusStyle"] as Style,
                                                                  Resources["PassStatusStyle"] as Style);
    }

    private void btnSelectAssistant_Click(object sender, RoutedEventArgs e)
    {
      // The SQL assistant hands back the original text on Cancel.
      SelectStatement.Text = ShowUpSqlAssistantDialog(SelectStatement.Text, UiContextData.Document.Connection);
    }

    private void btnWhereValidate_Click(object sender, RoutedEventArgs e)
    {
      ValidateWhereClause(UiContextData.Document.Connection, container.DataContext as DefinitionDetail,
                                                              WhereClause.Text.Trim(),
                                                              StatusWhere, Resources["FailStatusStyle"] as Style,
                                                              Resources["PassStatusStyle"] as Style);
    }

    private void btnWhereAssistant_Click(object sender, RoutedEventArgs e)
    {
      WhereClause.Text = ShowUpSqlAssistantDialog(WhereClause.Text, UiContextData.Document.Connection);
    }
    private void FeatureSettingPage_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // Column widths are recomputed after each resize of the page.
      AdminUtility.SetColumnWidthDataGrid(profileFeatureList);
    }

    #endregion

    /// <summary>
    /// Fills the distance combo from the detail's profile class when that class exists on the
    /// connection; otherwise the combo is disabled and cleared.
    /// </summary>
    private void InitialFieldsWithDetail(DefinitionDetail detail)
    {
      if (!string.IsNullOrEmpty(detail.ProfileFeatureClassName) && UiContextData.Document.Connection.FeatureClasses.Contains(detail.ProfileFeatureClassName))
      {
        var fc = UiContextData.Document.Connection.FeatureClasses.Get(detail.ProfileFeatureClassName);
        InitilComboBoxWithFeatureClassAttributes(distanceAttribute, fc, detail.DistanceAttribute);
      }
      else
      {
        distanceAttribute.IsEnabled = false;
        distanceAttribute.SelectedItem = null;
      }

    }

    /// <summary>
    /// Toggles all seven editing controls together so none stays enabled while no detail is bound.
    /// </summary>
    private void ChangeUIControlsState(bool enabled)
    {
      distanceAttribute.IsEnabled = enabled;
      WhereClause.IsEnabled = enabled;
      SelectStatement.IsEnabled = enabled;
      btnSelectAssistant.IsEnabled = enabled;
      btnSelectValidate.IsEnabled = enabled;
      btnWhereValidate.IsEnabled = enabled;
      btnWhereAssistant.IsEnabled = enabled;
    }

    #region Private Fields

    /// <summary>
    /// Shared menu given to every row that holds a detail; its only item deletes that row's detail.
    /// </summary>
    private ContextMenuStrip contextMenuDesigner;
    private System.Windows.Forms.ToolStripMenuItem deleteProfileDefinitionToolStripMenuItem;

    #endregion

    #region Context Menu

    /// <summary>
    /// Builds the WinForms menu in code, since the grid is a WinForms control and takes a
    /// ContextMenuStrip.
    /// </summary>
    private void InitialContextMenu()
    {
      this.contextMenuDesigner = new System.Windows.Forms.ContextMenuStrip();
      this.deleteProfileDefinitionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

      // 
      // contextMenuDesigner
      // 
      this.contextMenuDesigner.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteProfileDefinitionToolStripMenuItem});
      this.contextMenuDesigner.Name = "contextMenuDesigner";
      this.contextMenuDesigner.Size = new System.Drawing.Size(100, 35);
      // 
      // deleteProfileDefinitionToolStripMenuItem
      // 
      this.deleteProfileDefinitionToolStripMenuItem.Name = "deleteProfileDefinitionToolStripMenuItem";
      this.deleteProfileDefinitionToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
      this.deleteProfileDefinitionToolStripMenuItem.Text = Properties.Resources.AdminDataGridViewDeleteContextMenu;
      this.deleteProfileDefinitionToolStripMenuItem.Click += new EventHandler(deleteProfileDefinitionToolStripMenuItem_Click);
    }

    private void deleteProfileDefinitionToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // Rows with no detail, such as the new-row placeholder, make the item do nothing.
      var detail = profileFeatureList.SelectedRows[0].Cells[0].Tag as DefinitionDetail;
      if (detail != null)
      {
        var msgCaption = String.Format("{0} - {1}", Properties.Resources.ProfileDesignerTitle,
                                        Properties.Resources.AdminDataGridViewDeleteCaption);

        TaskDialog confirmRemoveBox =
            new TaskDialog
            {
              AllowDialogCancellation = false,
              WindowTitle = msgCaption,
              MainInstruction = Properties.Resources.AdminDataGridViewDeleteConfirmMsg,
              CommonButtons =
                TaskDialogCommonButtons.Yes |
                TaskDialogCommonButtons.No,
              MainIcon = TaskDialogIcon.Warning
            };
        var result = confirmRemoveBox.Show();
        // The dialog result is an int, so the enum is cast for comparison; the detail is removed
        // from UiContextData before its row leaves the grid.
        if ((int)TaskDialogResult.Yes == result)
        {
          UiContextData.RemoveProfileDetail(detail);
          this.profileFeatureList.Rows.Remove(profileFeatureList.SelectedRows[0]);
        }
      }
    }

    #endregion

    #region Static Public Methods

    /// <summary>
    /// Only attribute-type classes get their attributes listed and the stored attribute selected;
    /// other types disable and clear the combo. The attribute case does not enable the combo, so it
    /// stays as the caller left it.
    /// </summary>
    internal static void InitilComboBoxWithFeatureClassAttributes(ComboBox combo, FeatureClass featureClass, string selectedItem)
    {
      if (featureClass.Type == FeatureClassType.Attribute)
      {
        combo.ItemsSource = AdminUtility.GetFeatureClassAttributes(featureClass.Connection, featureClass.Name);
        combo.SelectedItem = selectedItem;
      }
      else
      {
        combo.IsEnabled = false;
        combo.SelectedItem = null;
      }
    }

    internal static void InitalGridView(System.Windows.Forms.DataGridView grid, TBConnection connection)
    {
      // Single full-row selection keeps SelectedRows[0] as the row being edited; users may add
      // rows through the new-row placeholder but delete only through the context menu.
      grid.ReadOnly = false;
      grid.MultiSelect = false;
      grid.RowHeadersVisible = false;
      grid.AllowUserToAddRows = true;
      grid.AllowUserToDeleteRows = false;
      grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      grid.AllowUserToResizeRows = false;

      var colDetail = new DataGridViewTextBoxColumn();
      colDetail.ReadOnly = false;
      colDetail.HeaderText = Properties.Resources.AdminDataGridHeaderDetailHeader;
      colDetail.Name = GRID_COLUMN_DETAILTITLE;
      // Titles are limited to 255 characters at input.
      colDetail.MaxInputLength = 255;
      grid.Columns.Add(colDetail);
      var colMain = new DataGridViewComboBoxColumn();
      colMain.HeaderText = Properties.Resources.AdminDataGridHeaderMainFeatureClass;
      colMain.Name = GRID_COLUMN_MAINFEATURE;
      colMain.DataSource = AdminUtility.GetMainFCList(connection);
      // With ValueMember "Name", a combo cell's value is the class name string, which is what the
      // value-changed handler copies into the detail.
      colMain.ValueMember = "Name";
      grid.Columns.Add(colMain);
      var colProfile = new DataGridViewComboBoxColumn();
      colProfile.HeaderText = Properties.Resources.AdminDataGridHeaderProfileFeatureClass;
      colProfile.Name = GRID_COLUMN_PROFILEFEATURE;
      colProfile.DataSource = AdminUtility.GetProfileFCListForDetail(connection);
      colProfile.ValueMember = "Name";
      grid.Columns.Add(colProfile);
      grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      grid.AutoResizeRows();
    }

    #endregion

    /// <summary>
    /// Adds one row per detail; a class cell is filled only if its name exists on the connection,
    /// otherwise it stays empty and its Tag unset.
    /// </summary>
    internal void AddDefinitionDetailIntoDataGrid(ICollection<DefinitionDetail> details, System.Windows.Forms.DataGridView gridView)
    {
      foreach (var detail in details)
      {
        var rowNumber = gridView.Rows.Add();
        var row = gridView.Rows[rowNumber];
        row.ContextMenuStrip = contextMenuDesigner;
        row.Cells[GRID_COLUMN_DETAILTITLE].Value = detail.Title;
        row.Cells[GRID_COLUMN_DETAILTITLE].Tag = detail;
        if (!string.IsNullOrEmpty(detail.MainFeatureClassName) && UiContextData.Document.Connection.FeatureClasses.Contains(detail.MainFeatureClassName))
        {
          var fc = UiContextData.Document.Connection.FeatureClasses.Get(detail.MainFeatureClassName);
          row.Cells[GRID_COLUMN_MAINFEATURE].Value = fc.Name;
          row.Cells[GRID_COLUMN_MAINFEATURE].Tag = fc;
        }
        if (!string.IsNullOrEmpty(detail.ProfileFeatureClassName) && UiContextData.Document.Connection.FeatureClasses.Contains(detail.ProfileFeatureClassName))
        {
          var fc = UiContextData.Document.Connection.FeatureClasses.Get(detail.ProfileFeatureClassName);
          row.Cells[GRID_COLUMN_PROFILEFEATURE].Value = fc.Name;
          row.Cells[GRID_COLUMN_PROFILEFEATURE].Tag = fc;
        }
      }
      AdminUtility.SetColumnWidthDataGrid(gridView);
    }

    internal static void ChangeDistanceAttributeState(FeatureClass fc, ComboBox cb)
    {
      // Enables the combo only for attribute-type classes; any other type clears its selection
      // before disabling it.
      if (fc.Type == FeatureClassType.Attribute)
      {
        cb.IsEnabled = true;
      }
      else
      {
        cb.SelectedItem = null;
        cb.IsEnabled = false;
      }
    }

    /// <summary>
    /// Selects and binds the first row that holds a detail; with none, the controls stay disabled
    /// as PageLoaded left them.
    /// </summary>
    private void SelectFirstRow(System.Windows.Forms.DataGridView gridView)
    {
      foreach (System.Windows.Forms.DataGridViewRow row in gridView.Rows)
      {
        if (row.Cells[GRID_COLUMN_DETAILTITLE].Tag != null && row.Cells[GRID_COLUMN_DETAILTITLE].Tag is DefinitionDetail)
        {
          var dtail = row.Cells[GRID_COLUMN_DETAILTITLE].Tag as DefinitionDetail;
          row.Selected = true;
          ChangeUIControlsState(true);
          container.DataContext = dtail;
          InitialFieldsWithDetail(dtail);
          break;
        }
      }
    }

    #region Static Public Methods


    internal static void ValidateWhereClause(TBConnection connection, DefinitionDetail detail, string whereMessage,
                                                              TextBlock status, Style warnStyle, Style passStyle)
    {

      // Empty text, no selected detail or no main class shows the empty-input warning without
      // calling the validator.
      if (string.IsNullOrEmpty(whereMessage) || detail == null || string.IsNullOrEmpty(detail.MainFeatureClassName))
      {
        status.Style = warnStyle;
        status.Text = Properties.Resources.AdminValidateMsgEmptyWarning;
        return;
      }

      // The main class is looked up by its stored name on the connection, and the clause is
      // checked against it by AdminUtility.
      var mainFc = connection.FeatureClasses[detail.MainFeatureClassName];
      if (AdminUtility.ValidateWhereMainClause(whereMessage, mainFc))
      {
        status.Style = passStyle;
        status.Text = Properties.Resources.AdminValidateMsgSuccessful;
      }
      else
      {
        status.Style = warnStyle;
        status.Text = Properties.Resources.AdminValidateMsgFailed;
      }
    }

    internal static void ValidateSelectStatement(TBConnection connection, DefinitionDetail detail, string selectQuery,
                                                              TextBlock status, Style warnStyle, Style passStyle)
    {
      // Same early warning as for the where clause, for the same three conditions.
      if (string.IsNullOrEmpty(selectQuery) || detail == null || string.IsNullOrEmpty(detail.MainFeatureClassName))
      {
        status.Style = warnStyle;
        status.Text = Properties.Resources.AdminValidateMsgEmptyWarning;
        return;
      }

      var mainFc = connection.FeatureClasses[detail.MainFeatureClassName];
      // Only the pass/fail result is shown; no detail of the failure reaches the status text.
      if (AdminUtility.ValidateSelect(selectQuery, mainFc))
      {
        status.Style = passStyle;
        status.Text = Properties.Resources.AdminValidateMsgSuccessful;
      }
      else
      {
        status.Style = warnStyle;
        status.Text = Properties.Resources.AdminValidateMsgFailed;
      }
    }

    internal static string ShowUpSqlAssistantDialog(string initialInputSql, TBConnection connection)
    {
      var returnedSql = string.Empty;

      var sqlAssistant = new SqlAssistent(connection);
      // Bare $FID placeholders are wrapped as {$FID} before the assistant sees the statement, with
      // its parameter input boxes enabled.
      sqlAssistant.SqlStatement = SqlParameterReplace(initialInputSql, true);
      sqlAssistant.AllowInputBoxParameters = true; // Enable the input boxes for input parameters. 

      var dialogResult = sqlAssistant.ShowDialog();
      // On OK the wrapped placeholders are turned back into $FID; on Cancel the input is returned
      // untouched; any other result yields an empty string.
      if (dialogResult == DialogResult.OK)
      {
        returnedSql = SqlParameterReplace(sqlAssistant.SqlStatement, false);
      }
      else if (dialogResult == DialogResult.Cancel)
      {
        returnedSql = initialInputSql;
      }

      return returnedSql;
    }

    private static string SqlParameterReplace(string inputSql, bool edit)
    {
      // Matches a braced placeholder with optional inner spaces, e.g. "{ $FID }", which is turned
      // back into "$FID".
      var fidRegExFilter = @"({\s*\$FID\s*})"; // The word $FID may have whitespace before the ending curly
      // Matches $FID only when no optional spaces and closing brace follow, so "{$FID}" is left
      // alone while "ID = $FID" becomes "ID = {$FID}".
      var fidRegExNone = @"(\$FID)(?!\s*})";  // The word $FID may NOT have whitespace following it and before the ending curly

      var acceptableInput = "{$FID}";
      var restoreInput = "$FID";

      if (edit)
      {
        // Case is ignored, so "$fid" is also replaced by "{$FID}" in upper case; the $ in the
        // replacement is not followed by a digit or brace, so it stays literal.
        var fidRegEx = new System.Text.RegularExpressions.Regex(fidRegExNone, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        return fidRegEx.Replace(inputSql, acceptableInput);
      }

      var revertRegEx = new System.Text.RegularExpressions.Regex(fidRegExFilter, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
      return revertRegEx.Replace(inputSql, restoreInput);
    }

    #endregion
  }
}
