/*
 * Edits the flat search settings of one position-finder entry: a source table, its key, geometry
 * and sort columns, up to five input columns with titles, and an extra where clause. Assigning
 * PositionFinderEntry, after TBConnection, sizes each text box from its TB_POSITION_FINDER column
 * and binds it through a validation wrapper, so typing writes straight into the entry. An edit
 * turns its box red and sets a dirty flag, and leaving a box calls Save. Save writes only a dirty,
 * valid entry, then resets the colours and rebuilds the SQL preview. Browse buttons open a
 * SearchSelection dialog whose pick passes through a shared field into the matching box, and the
 * validate button test-runs the generated search.
 */
using Control = System.Windows.Forms.Control;
using Button = System.Windows.Forms.Button;
using GroupBox = System.Windows.Forms.GroupBox;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Tools;
using Microsoft.VisualBasic.CompilerServices;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.GroupAdmin;

/// <summary>
/// Within this class IsClosed is set once, to false, in the constructor, and is otherwise only read
/// by the two Leave handlers, which skip saving once some outside caller has set it true.
/// </summary>
[DesignerGenerated]
public class FlatSearchEditor : UserControl, IPositionFinderClosed
{
  /// <summary>
  /// Disposed by Dispose when it is not null.
  /// </summary>
  private IContainer components;

  private Label _Label2;

  private Label _Label3;

  private TextBox _TextBoxTableName;

  private TextBox _TextBoxGeomAttr;

  private Label _Label4;

  private Label _Label5;

  private TextBox _TextBoxKeyAttr;

  private TextBox _TextBoxSortOrder;

  private Label _Label6;

  private Label _Label7;

  private TextBox _TextBoxAttr1;

  private TextBox _TextBoxAttrDesc1;

  private TextBox _TextBoxAttrDesc2;

  private TextBox _TextBoxAttr2;

  private Label _Label8;

  private Label _Label9;

  private TextBox _TextBoxAttrDesc3;

  private TextBox _TextBoxAttr3;

  private Label _Label10;

  private Label _Label11;

  private TextBox _TextBoxAttrDesc4;

  private TextBox _TextBoxAttr4;

  private Label _Label12;

  private Label _Label13;

  private TextBox _TextBoxAttrDesc5;

  private TextBox _TextBoxAttr5;

  private Label _Label14;

  private Label _Label15;

  private TextBox _tbxPreviewSQL;

  private Label _lblPreview;

  private Button _btnValidate;

  private TextBox _tbxAdditionalWhereClause;

  private Label _lblAdditionalWhereClause;

  private Button _BtnTableName;

  private Button _BtnKeyAttr;

  private Button _BtnAttr1;

  private Button _BtnAttr2;

  private Button _BtnAttr3;

  private Button _BtnAttr4;

  private Button _BtnAttr5;

  private Button _BtnGeomAttr;

  private Button _BtnSortOrder;

  private GroupBox _GroupBox1;

  private GroupBox _GroupBox2;

  /// <summary>
  /// Used for column metadata, table lookups, the validation wrapper, the SearchSelection dialogs
  /// and exception handling; it must be assigned before PositionFinderEntry because that setter
  /// reads it at once.
  /// </summary>
  private TBConnection connection;

  /// <summary>
  /// The entry being edited; the text boxes reach it through mValidationWrapper, while Save,
  /// UpdatePreview and btnValidate_Click call it directly, so it must be set before any of those
  /// run.
  /// </summary>
  private PositionFinderEntry mPositionFinderEntry;

  /// <summary>
  /// Dirty flag: set by Any_TextChanged on any text change and cleared by RefreshData; Save does
  /// nothing while it is false.
  /// </summary>
  private bool mChanged;

  /// <summary>
  /// Hand-off between ShowSearchSelection, which writes the dialog's pick here only on OK, and
  /// AddSearchSelectionResult, which copies it into a box and clears it; the input-column handlers
  /// also clear it when they reject a duplicate, so a later click does not apply an old pick.
  /// </summary>
  private string searchSelectionResult;

  /// <summary>
  /// Holds the table name from just before a new pick is applied; DeleteSearchAttributes compares
  /// it with the new name and then clears it.
  /// </summary>
  private string previousTableName;

  /// <summary>
  /// Rebuilt on every PositionFinderEntry assignment; all bindings and the ErrorProvider point at
  /// it, and Save checks its IsValid before writing.
  /// </summary>
  private DynamicValidationBaseNotifyWrapper<PositionFinderEntry> mValidationWrapper;

  /// <summary>
  /// Created once here and pointed at the current wrapper by the PositionFinderEntry setter, with
  /// this control as its container.
  /// </summary>
  private ErrorProvider mErrorProvider;

  private bool _IsClosed;

  /// <summary>
  /// Order matters: InitializeComponent creates the text boxes, so the subscriptions below must
  /// come after it. They attach to the instances that exist at this point, so assigning a different
  /// TextBox through one of the properties later would not carry them over, unlike the buttons,
  /// whose setters move their Click handler.
  /// </summary>
  public FlatSearchEditor()
  {
    mChanged = false;
    mErrorProvider = new ErrorProvider();
    IsClosed = false;
    InitializeComponent();
    TextBoxTableName.Leave += Any_Leave;
    TextBoxGeomAttr.Leave += Any_Leave;
    TextBoxKeyAttr.Leave += Any_Leave;
    TextBoxSortOrder.Leave += Any_Leave;
    // The five input-column boxes use AttrTextBox_Leave, which rejects a name already used in
    // another input-column box before saving; every other editable box saves directly through
    // Any_Leave.
    TextBoxAttr1.Leave += AttrTextBox_Leave;
    TextBoxAttr2.Leave += AttrTextBox_Leave;
    TextBoxAttr3.Leave += AttrTextBox_Leave;
    TextBoxAttr4.Leave += AttrTextBox_Leave;
    TextBoxAttr5.Leave += AttrTextBox_Leave;
    TextBoxAttrDesc1.Leave += Any_Leave;
    TextBoxAttrDesc2.Leave += Any_Leave;
    TextBoxAttrDesc3.Leave += Any_Leave;
    TextBoxAttrDesc4.Leave += Any_Leave;
    TextBoxAttrDesc5.Leave += Any_Leave;
    tbxAdditionalWhereClause.Leave += Any_Leave;
    // Every editable box is subscribed, but the read-only SQL preview is not, so rewriting the
    // preview never marks the form dirty.
    TextBoxTableName.TextChanged += Any_TextChanged;
    TextBoxGeomAttr.TextChanged += Any_TextChanged;
    TextBoxKeyAttr.TextChanged += Any_TextChanged;
    TextBoxSortOrder.TextChanged += Any_TextChanged;
    TextBoxAttr1.TextChanged += Any_TextChanged;
    TextBoxAttr2.TextChanged += Any_TextChanged;
    TextBoxAttr3.TextChanged += Any_TextChanged;
    TextBoxAttr4.TextChanged += Any_TextChanged;
    TextBoxAttr5.TextChanged += Any_TextChanged;
    TextBoxAttrDesc1.TextChanged += Any_TextChanged;
    TextBoxAttrDesc2.TextChanged += Any_TextChanged;
    TextBoxAttrDesc3.TextChanged += Any_TextChanged;
    TextBoxAttrDesc4.TextChanged += Any_TextChanged;
    TextBoxAttrDesc5.TextChanged += Any_TextChanged;
    tbxAdditionalWhereClause.TextChanged += Any_TextChanged;
  }

  public bool IsClosed
  {
    get => _IsClosed;
    set => _IsClosed = value;
  }

  /// <summary>
  /// Also handed to every SearchSelection dialog and to each new validation wrapper.
  /// </summary>
  public TBConnection TBConnection
  {
    get => connection;
    set => connection = value;
  }

  public PositionFinderEntry PositionFinderEntry
  {
    get => mPositionFinderEntry;
    set
    {
      // Assigning an entry reconfigures the whole form, and every step below reads TBConnection.
      mPositionFinderEntry = value;
      // Each MaxLength comes from the declared length of the matching TB_POSITION_FINDER column
      // through AttributeCache; when GetMaxLength has no value, GetValueOrDefault gives 0.
      TextBoxTableName.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "TABLE_NAME").GetMaxLength().GetValueOrDefault();
      TextBoxKeyAttr.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "PK_COLUMN").GetMaxLength().GetValueOrDefault();
      TextBoxGeomAttr.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "GEOM_COLUMN").GetMaxLength().GetValueOrDefault();
      TextBoxSortOrder.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "ORDER_COLUMN").GetMaxLength().GetValueOrDefault();
      TextBoxAttr1.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "INPUT_COLUMN_1").GetMaxLength().GetValueOrDefault();
      TextBoxAttr2.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "INPUT_COLUMN_2").GetMaxLength().GetValueOrDefault();
      TextBoxAttr3.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "INPUT_COLUMN_3").GetMaxLength().GetValueOrDefault();
      TextBoxAttr4.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "INPUT_COLUMN_4").GetMaxLength().GetValueOrDefault();
      TextBoxAttr5.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "INPUT_COLUMN_5").GetMaxLength().GetValueOrDefault();
      TextBoxAttrDesc1.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "STMT_TITLE_1").GetMaxLength().GetValueOrDefault();
      TextBoxAttrDesc2.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "STMT_TITLE_2").GetMaxLength().GetValueOrDefault();
      TextBoxAttrDesc3.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "STMT_TITLE_3").GetMaxLength().GetValueOrDefault();
      TextBoxAttrDesc4.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "STMT_TITLE_4").GetMaxLength().GetValueOrDefault();
      TextBoxAttrDesc5.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "STMT_TITLE_5").GetMaxLength().GetValueOrDefault();
      tbxAdditionalWhereClause.MaxLength = AttributeCache.GetAttribute(TBConnection, "TB_POSITION_FINDER", "ADDITIONAL_WHERE_CLAUSE").GetMaxLength().GetValueOrDefault();
      // Old bindings are cleared first because they still point at the previous wrapper, and
      // WinForms throws when a second binding targets the same Text property of a control, so a
      // repeated assignment would fail without this.
      TextBoxTableName.DataBindings.Clear();
      TextBoxKeyAttr.DataBindings.Clear();
      TextBoxGeomAttr.DataBindings.Clear();
      TextBoxSortOrder.DataBindings.Clear();
      TextBoxAttr1.DataBindings.Clear();
      TextBoxAttr2.DataBindings.Clear();
      TextBoxAttr3.DataBindings.Clear();
      TextBoxAttr4.DataBindings.Clear();
      TextBoxAttr5.DataBindings.Clear();
      TextBoxAttrDesc1.DataBindings.Clear();
      TextBoxAttrDesc2.DataBindings.Clear();
      TextBoxAttrDesc3.DataBindings.Clear();
      TextBoxAttrDesc4.DataBindings.Clear();
      TextBoxAttrDesc5.DataBindings.Clear();
      tbxAdditionalWhereClause.DataBindings.Clear();
      // One wrapper per entry; it must exist after the clears and before the bindings and
      // ErrorProvider below, which all use this instance.
      mValidationWrapper = new DynamicValidationBaseNotifyWrapper<PositionFinderEntry>(mPositionFinderEntry, TBConnection);
      // OnPropertyChanged pushes each keystroke into the wrapper instead of waiting for
      // validation, with formatting disabled; the dirty flag is still set separately by
      // Any_TextChanged.
      TextBoxTableName.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.TableName), false, DataSourceUpdateMode.OnPropertyChanged));
      TextBoxKeyAttr.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.PrimaryKeyColumn), false, DataSourceUpdateMode.OnPropertyChanged));
      TextBoxGeomAttr.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.GeometryColumn), false, DataSourceUpdateMode.OnPropertyChanged));
      TextBoxSortOrder.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.OrderColumn), false, DataSourceUpdateMode.OnPropertyChanged));
      TextBoxAttr1.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.InputColumn1), false, DataSourceUpdateMode.OnPropertyChanged));
      TextBoxAttr2.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.InputColumn2), false, DataSourceUpdateMode.OnPropertyChanged));
      TextBoxAttr3.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.InputColumn3), false, DataSourceUpdateMode.OnPropertyChanged));
      TextBoxAttr4.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.InputColumn4), false, DataSourceUpdateMode.OnPropertyChanged));
      TextBoxAttr5.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.InputColumn5), false, DataSourceUpdateMode.OnPropertyChanged));
      TextBoxAttrDesc1.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.StatementTitle1), false, DataSourceUpdateMode.OnPropertyChanged));
      TextBoxAttrDesc2.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.StatementTitle2), false, DataSourceUpdateMode.OnPropertyChanged));
      TextBoxAttrDesc3.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.StatementTitle3), false, DataSourceUpdateMode.OnPropertyChanged));
      TextBoxAttrDesc4.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.StatementTitle4), false, DataSourceUpdateMode.OnPropertyChanged));
      TextBoxAttrDesc5.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.StatementTitle5), false, DataSourceUpdateMode.OnPropertyChanged));
      tbxAdditionalWhereClause.DataBindings.Add(new Binding("Text", mValidationWrapper, ReflectionUtilities.GetPropertyName((PositionFinderEntry positionFinderEntry) => positionFinderEntry.AdditionalWhereClause), false, DataSourceUpdateMode.OnPropertyChanged));
      // The ErrorProvider reads errors from the wrapper and shows them next to the bound controls
      // inside this container.
      mErrorProvider.ContainerControl = this;
      mErrorProvider.DataSource = mValidationWrapper;
    }
  }

  /// <summary>
  /// Table name with surrounding spaces removed, so ' ROADS ' and 'ROADS' are looked up the same
  /// way; the setter writes its value to TextBoxTableName unchanged.
  /// </summary>
  private string TextBoxFeatureClassName
  {
    get => TextBoxTableName.Text.Trim();
    set => TextBoxTableName.Text = value;
  }

  /// <summary>
  /// Returns the form to a saved look: it turns every editable box black, clears mChanged and
  /// regenerates the preview. Box texts are not touched; they keep whatever the bindings hold.
  /// </summary>
  public void RefreshData()
  {
    tbxPreviewSQL.Text = "";
    TextBoxTableName.ForeColor = Color.Black;
    TextBoxGeomAttr.ForeColor = Color.Black;
    TextBoxKeyAttr.ForeColor = Color.Black;
    TextBoxSortOrder.ForeColor = Color.Black;
    TextBoxAttr1.ForeColor = Color.Black;
    TextBoxAttr2.ForeColor = Color.Black;
    TextBoxAttr3.ForeColor = Color.Black;
    TextBoxAttr4.ForeColor = Color.Black;
    TextBoxAttr5.ForeColor = Color.Black;
    TextBoxAttrDesc1.ForeColor = Color.Black;
    TextBoxAttrDesc2.ForeColor = Color.Black;
    TextBoxAttrDesc3.ForeColor = Color.Black;
    TextBoxAttrDesc4.ForeColor = Color.Black;
    TextBoxAttrDesc5.ForeColor = Color.Black;
    tbxAdditionalWhereClause.ForeColor = Color.Black;
    // Setting ForeColor does not raise TextChanged, so nothing above sets the dirty flag again
    // after it is cleared here.
    mChanged = false;
    UpdatePreview();
  }

  /// <summary>
  /// Writes the entry only when something was edited and the wrapper reports it valid; otherwise
  /// the red markers stay and the next Leave tries again.
  /// </summary>
  internal void Save()
  {
    if (!mChanged || !mValidationWrapper.IsValid)
      return;
    try
    {
      // After a successful Update, RefreshData clears the markers and the dirty flag; if Update
      // throws, that step is skipped and the form stays dirty.
      mPositionFinderEntry.Update();
      RefreshData();
    }
    catch (System.Exception ex)
    {
      // Records the exception in the Visual Basic runtime error state and clears it again below
      // once it has been handled.
      ProjectData.SetProjectError(ex);
      System.Exception exception = ex;
      // HandleException decides whether the error was dealt with; when it returns false, throw
      // rethrows the same exception with its stack, out to whatever raised the Leave event.
      if (!exception.HandleException(TBConnection.GetDocument(), ProductInfo.CurrentProductName))
        throw;
      ProjectData.ClearProjectError();
    }
  }

  /// <summary>
  /// Opens a SearchSelection dialog limited to maxFieldLength and, on OK, stores the chosen table
  /// or column name in searchSelectionResult. For a column pick it first requires that
  /// featureClassName is non-empty, exists in TBConnection.FeatureClasses and has a geometry
  /// attribute; on any failed check it shows a warning and returns without opening the dialog,
  /// leaving searchSelectionResult as it was.
  /// </summary>
  private void ShowSearchSelection(SearchSelection.SearchSelectionType searchType, string featureClassName, int maxFieldLength)
  {
    SearchSelection dlg = new SearchSelection();
    dlg.TBConnection = TBConnection;
    // Table-listing mode is the default; only the Attribute branch below switches it, and only
    // after all checks pass.
    dlg.SearchType = SearchSelection.SearchSelectionType.FeatureClass;
    dlg.MaxFieldLength = maxFieldLength;
    if (searchType == SearchSelection.SearchSelectionType.Attribute)
    {
      if (!string.IsNullOrEmpty(featureClassName))
      {
        FeatureClass featureClass = TBConnection.FeatureClasses[featureClassName];
        if ((object) featureClass == null)
        {
          MessageBox.Show(this, string.Format(My.Resources.Resources.FeatureClassNotExists, featureClassName), My.Resources.Resources.FlatSearchTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          return;
        }
        if (((Table) featureClass).Attributes.Geometry == (Attribute) null)
        {
          MessageBox.Show(this, string.Format(My.Resources.Resources.NoGeomAttributeFoundInFeatureClass, featureClassName), My.Resources.Resources.FlatSearchTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          return;
        }
        dlg.TopobaseFeatureClassName = featureClassName;
        dlg.SearchType = SearchSelection.SearchSelectionType.Attribute;
      }
      else
      {
        MessageBox.Show(this, My.Resources.Resources.NoFeatureClassDefined, My.Resources.Resources.FlatSearchTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        // An empty table name also moves focus to the table box so the user can fill that in
        // first.
        TextBoxTableName.Focus();
        return;
      }
    }
    if (dlg.ShowDialog() != DialogResult.OK)
      return;
    // The property read depends on the mode the dialog ends in, not on the searchType argument;
    // any other mode leaves searchSelectionResult unchanged.
    if (dlg.SearchType == SearchSelection.SearchSelectionType.FeatureClass)
      searchSelectionResult = dlg.TopobaseFeatureClassName;
    else
    {
      if (dlg.SearchType != SearchSelection.SearchSelectionType.Attribute)
        return;
      searchSelectionResult = dlg.FeatureClassAttributeName;
    }
  }

  /// <summary>
  /// Copies a pending pick into textBox, focuses it and consumes the pick; with no pick or no box
  /// it does nothing, so a cancelled dialog leaves the box alone. Setting Text raises TextChanged,
  /// so the box turns red and the next Leave saves it. The ref parameter is never reassigned.
  /// </summary>
  private void AddSearchSelectionResult(ref TextBox textBox)
  {
    if (string.IsNullOrEmpty(searchSelectionResult) | (textBox == null))
      return;
    textBox.Text = searchSelectionResult;
    textBox.Focus();
    searchSelectionResult = null;
  }

  /// <summary>
  /// After a table pick, fills the key and geometry column boxes from the table's schema. It skips
  /// names that are empty or contain a comma or an inner space, e.g. 'ROADS' is looked up but
  /// 'ROADS,PIPES' and 'ROADS X' are not, and stops when the table does not exist.
  /// </summary>
  private void SetAttributes()
  {
    if (TextBoxFeatureClassName.IndexOf(",", StringComparison.Ordinal) != -1 || TextBoxFeatureClassName.Trim().Split(" ").Length != 1 || string.IsNullOrEmpty(TextBoxFeatureClassName))
      return;
    try
    {
      DBTable dbTable = new DBTable(TBConnection, TextBoxFeatureClassName);
      if (!((Table) dbTable).Exists())
        return;
      // Each box is overwritten only when the table has such a column; when there are several
      // geometry columns, attributes[0] is used.
      if ((object) ((Table) dbTable).Attributes.PrimaryKey != null)
        TextBoxKeyAttr.Text = ((Table) dbTable).Attributes.PrimaryKey.Name;
      Attributes attributes = ((Table) dbTable).Attributes.GetAttributes(DataType.Geometry);
      if (attributes.Count > 0)
        TextBoxGeomAttr.Text = attributes[0].Name;
      // Reached only when the table exists; the early returns above leave previousTableName set.
      DeleteSearchAttributes();
    }
    catch (ArgumentException ex)
    {
      ProjectData.SetProjectError(ex);
      ArgumentException ex2 = ex;
      MessageBox.Show(this, ex2.Message, My.Resources.Resources.ValidationTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      ProjectData.ClearProjectError();
    }
  }

  /// <summary>
  /// Clears all five input columns and their titles when the table box now holds a different name
  /// than previousTableName, compared case-insensitively, so re-picking 'roads' over 'ROADS' keeps
  /// them. The comparison uses the untrimmed box text, and previousTableName is cleared either way.
  /// </summary>
  private void DeleteSearchAttributes()
  {
    if (!TextBoxTableName.Text.ToLower().Equals(previousTableName.ToLower()))
    {
      TextBoxAttr1.Text = "";
      TextBoxAttr2.Text = "";
      TextBoxAttr3.Text = "";
      TextBoxAttr4.Text = "";
      TextBoxAttr5.Text = "";
      TextBoxAttrDesc1.Text = "";
      TextBoxAttrDesc2.Text = "";
      TextBoxAttrDesc3.Text = "";
      TextBoxAttrDesc4.Text = "";
      TextBoxAttrDesc5.Text = "";
    }
    previousTableName = null;
  }

  /// <summary>
  /// Builds a default title from a column name: the first character in upper case and the rest in
  /// lower case, e.g. 'STREET_NAME' becomes 'Street_name' and 'x' becomes 'X'. Null or empty input
  /// is returned unchanged, and the case changes follow the current culture.
  /// </summary>
  private string SetAttributeDescription(string attributeValue)
  {
    if (!string.IsNullOrEmpty(attributeValue))
    {
      string str = attributeValue.Substring(0, 1).ToUpper();
      string lower = attributeValue.Substring(1).ToLower();
      attributeValue = str + lower;
    }
    return attributeValue;
  }

  /// <summary>
  /// Reports whether attrName is already in one of the five input-column boxes other than
  /// attrTextBox. Names are compared trimmed and upper-cased, and empty boxes are skipped; e.g. '
  /// name ' matches 'NAME' in TextBoxAttr2 unless attrTextBox is TextBoxAttr2 itself. A null box or
  /// name gives false, which lets a cancelled pick through.
  /// </summary>
  private bool IsAttributeAlreadyExist(TextBox attrTextBox, string attrName)
  {
    if (attrTextBox == null | (attrName == null))
      return false;
    if (!string.IsNullOrEmpty(TextBoxAttr1.Text) && Operators.CompareString(attrName.Trim().ToUpper(), TextBoxAttr1.Text.Trim().ToUpper(), false) == 0 && !attrTextBox.Equals((object) TextBoxAttr1))
      return true;
    if (!string.IsNullOrEmpty(TextBoxAttr2.Text) && Operators.CompareString(attrName.Trim().ToUpper(), TextBoxAttr2.Text.Trim().ToUpper(), false) == 0 && !attrTextBox.Equals((object) TextBoxAttr2))
      return true;
    if (!string.IsNullOrEmpty(TextBoxAttr3.Text) && Operators.CompareString(attrName.Trim().ToUpper(), TextBoxAttr3.Text.Trim().ToUpper(), false) == 0 && !attrTextBox.Equals((object) TextBoxAttr3))
      return true;
    if (!string.IsNullOrEmpty(TextBoxAttr4.Text) && Operators.CompareString(attrName.Trim().ToUpper(), TextBoxAttr4.Text.Trim().ToUpper(), false) == 0 && !attrTextBox.Equals((object) TextBoxAttr4))
      return true;
    return !string.IsNullOrEmpty(TextBoxAttr5.Text) && Operators.CompareString(attrName.Trim().ToUpper(), TextBoxAttr5.Text.Trim().ToUpper(), false) == 0 && !attrTextBox.Equals((object) TextBoxAttr5);
  }

  /// <summary>
  /// Any change to Text lands here, whether typed or set by code such as AddSearchSelectionResult
  /// or DeleteSearchAttributes; the write itself happens later in Save.
  /// </summary>
  private void Any_TextChanged(object sender, EventArgs e)
  {
    TextBox textBox = (TextBox) sender;
    if (object.ReferenceEquals((object) textBox, (object) null))
      return;
    textBox.ForeColor = Color.Red;
    mChanged = true;
  }

  /// <summary>
  /// Saves on each focus loss from a box that is not an input column, but not once IsClosed is set
  /// or while TBConnection is null or disposed.
  /// </summary>
  private void Any_Leave(object sender, EventArgs e)
  {
    if (IsClosed || TBConnection == null || TBConnection.IsDisposed)
      return;
    Save();
  }

  /// <summary>
  /// A duplicate input-column name is rejected first: the box is emptied and refocused, and that
  /// branch does not save. Emptying the box raises TextChanged, and an empty name never counts as a
  /// duplicate, so the cleared value is saved on the next Leave.
  /// </summary>
  private void AttrTextBox_Leave(object sender, EventArgs e)
  {
    TextBox textBox = (TextBox) sender;
    if (IsAttributeAlreadyExist(textBox, textBox.Text))
    {
      MessageBox.Show(this, string.Format(My.Resources.Resources.AttributeAlreadyExist, textBox.Text), My.Resources.Resources.FlatSearchTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      textBox.Text = "";
      textBox.Focus();
    }
    else
    {
      if (IsClosed || TBConnection == null || TBConnection.IsDisposed)
        return;
      Save();
    }
  }

  /// <summary>
  /// Order matters: previousTableName must take the old text before AddSearchSelectionResult
  /// overwrites it, and SetAttributes must run afterwards so DeleteSearchAttributes can tell
  /// whether the table changed. After a cancelled dialog the text is unchanged, so SetAttributes
  /// reads the same table again and refills the key and geometry columns.
  /// </summary>
  private void BtnTableName_Click(object sender, EventArgs e)
  {
    ShowSearchSelection(SearchSelection.SearchSelectionType.FeatureClass, null, TextBoxTableName.MaxLength);
    previousTableName = TextBoxTableName.Text;
    TextBox textBox = TextBoxTableName;
    AddSearchSelectionResult(ref textBox);
    TextBoxTableName = textBox;
    SetAttributes();
  }

  /// <summary>
  /// Column pick for the geometry box, scoped to the current table name; ShowSearchSelection
  /// refuses when that table is missing or has no geometry column.
  /// </summary>
  private void BtnGeomAttr_Click(object sender, EventArgs e)
  {
    ShowSearchSelection(SearchSelection.SearchSelectionType.Attribute, TextBoxFeatureClassName, TextBoxGeomAttr.MaxLength);
    TextBox textBox = TextBoxGeomAttr;
    AddSearchSelectionResult(ref textBox);
    TextBoxGeomAttr = textBox;
  }

  /// <summary>
  /// Same flow as BtnGeomAttr_Click, applied to the key column box.
  /// </summary>
  private void BtnKeyAttr_Click(object sender, EventArgs e)
  {
    ShowSearchSelection(SearchSelection.SearchSelectionType.Attribute, TextBoxFeatureClassName, TextBoxKeyAttr.MaxLength);
    TextBox textBox = TextBoxKeyAttr;
    AddSearchSelectionResult(ref textBox);
    TextBoxKeyAttr = textBox;
  }

  /// <summary>
  /// Same flow again, applied to the sort column box.
  /// </summary>
  private void BtnSortOrder_Click(object sender, EventArgs e)
  {
    ShowSearchSelection(SearchSelection.SearchSelectionType.Attribute, TextBoxFeatureClassName, TextBoxSortOrder.MaxLength);
    TextBox textBox = TextBoxSortOrder;
    AddSearchSelectionResult(ref textBox);
    TextBoxSortOrder = textBox;
  }

  /// <summary>
  /// Shows the statement from GetFlatStatement, which reads the entry that the bindings keep in
  /// step with the boxes; it is only built when both the table name and the key column are filled,
  /// otherwise a fixed notice is shown.
  /// </summary>
  private void UpdatePreview()
  {
    if (string.IsNullOrEmpty(TextBoxFeatureClassName) | string.IsNullOrEmpty(TextBoxKeyAttr.Text))
    {
      tbxPreviewSQL.Text = My.Resources.Resources.PreviewSqlNotPossible;
    }
    else
    {
      tbxPreviewSQL.Text = mPositionFinderEntry.GetFlatStatement();
    }
  }

  /// <summary>
  /// Test-runs the generated flat search once and reports the outcome; with no table name or key
  /// column it warns and focuses the table box instead.
  /// </summary>
  private void btnValidate_Click(object sender, EventArgs e)
  {
    if (string.IsNullOrEmpty(TextBoxFeatureClassName) | string.IsNullOrEmpty(TextBoxKeyAttr.Text))
    {
      MessageBox.Show(this, My.Resources.Resources.ValidateSqlNotPossible, My.Resources.Resources.ValidationTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      TextBoxTableName.Focus();
    }
    else
    {
      // The preview is refreshed first, so it shows the exact statement being tested even when the
      // run fails.
      tbxPreviewSQL.Text = mPositionFinderEntry.GetFlatStatement();
      try
      {
        // 5 + 1 gives six elements; the loop runs index 0 through 5 inclusive and puts the literal
        // text '???' in every slot before the search runs with those values.
        string[] strArray = new string[5 + 1];
        int lastIndex = strArray.Length - 1;
        int index = 0;
        while (index <= lastIndex)
        {
          strArray[index] = "???";
          checked { ++index; }
        }
        mPositionFinderEntry.ExecuteFlatSearch(strArray);
        MessageBox.Show(this, My.Resources.Resources.FeatureSearchSQLExecutionSuccessful, My.Resources.Resources.ValidationTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      catch (System.Exception ex)
      {
        // Any exception from the test run is shown with its message and not rethrown; nothing in
        // this method saves the entry in either outcome.
        ProjectData.SetProjectError(ex);
        System.Exception ex2 = ex;
        MessageBox.Show(this, string.Format(My.Resources.Resources.FeatureSearchSQLExecutionFailed, ex2.Message), My.Resources.Resources.ValidationTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        ProjectData.ClearProjectError();
      }
    }
  }

  /// <summary>
  /// Column pick for input column 1, checked against the other four boxes; a duplicate is reported
  /// and discarded. Otherwise the pick is applied and the title box is reset through
  /// SetAttributeDescription, which also happens after a cancelled dialog, rebuilding the title
  /// from the box's current text.
  /// </summary>
  private void BtnAttr1_Click(object sender, EventArgs e)
  {
    ShowSearchSelection(SearchSelection.SearchSelectionType.Attribute, TextBoxFeatureClassName, TextBoxAttr1.MaxLength);
    if (IsAttributeAlreadyExist(TextBoxAttr1, searchSelectionResult))
    {
      MessageBox.Show(this, string.Format(My.Resources.Resources.AttributeAlreadyExist, searchSelectionResult), My.Resources.Resources.FlatSearchTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      searchSelectionResult = null;
    }
    else
    {
      TextBox textBox = TextBoxAttr1;
      AddSearchSelectionResult(ref textBox);
      TextBoxAttr1 = textBox;
      TextBoxAttrDesc1.Text = SetAttributeDescription(TextBoxAttr1.Text);
    }
  }

  /// <summary>
  /// Same flow as BtnAttr1_Click, for input column 2 and its title.
  /// </summary>
  private void BtnAttr2_Click(object sender, EventArgs e)
  {
    ShowSearchSelection(SearchSelection.SearchSelectionType.Attribute, TextBoxFeatureClassName, TextBoxAttr2.MaxLength);
    if (IsAttributeAlreadyExist(TextBoxAttr2, searchSelectionResult))
    {
      MessageBox.Show(this, string.Format(My.Resources.Resources.AttributeAlreadyExist, searchSelectionResult), My.Resources.Resources.FlatSearchTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      searchSelectionResult = null;
    }
    else
    {
      TextBox textBox = TextBoxAttr2;
      AddSearchSelectionResult(ref textBox);
      TextBoxAttr2 = textBox;
      TextBoxAttrDesc2.Text = SetAttributeDescription(TextBoxAttr2.Text);
    }
  }

  /// <summary>
  /// Same flow as BtnAttr1_Click, for input column 3 and its title.
  /// </summary>
  private void BtnAttr3_Click(object sender, EventArgs e)
  {
    ShowSearchSelection(SearchSelection.SearchSelectionType.Attribute, TextBoxFeatureClassName, TextBoxAttr3.MaxLength);
    if (IsAttributeAlreadyExist(TextBoxAttr3, searchSelectionResult))
    {
      MessageBox.Show(this, string.Format(My.Resources.Resources.AttributeAlreadyExist, searchSelectionResult), My.Resources.Resources.FlatSearchTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      searchSelectionResult = null;
    }
    else
    {
      TextBox textBox = TextBoxAttr3;
      AddSearchSelectionResult(ref textBox);
      TextBoxAttr3 = textBox;
      TextBoxAttrDesc3.Text = SetAttributeDescription(TextBoxAttr3.Text);
    }
  }

  /// <summary>
  /// Same flow as BtnAttr1_Click, for input column 4 and its title.
  /// </summary>
  private void BtnAttr4_Click(object sender, EventArgs e)
  {
    ShowSearchSelection(SearchSelection.SearchSelectionType.Attribute, TextBoxFeatureClassName, TextBoxAttr4.MaxLength);
    if (IsAttributeAlreadyExist(TextBoxAttr4, searchSelectionResult))
    {
      MessageBox.Show(this, string.Format(My.Resources.Resources.AttributeAlreadyExist, searchSelectionResult), My.Resources.Resources.FlatSearchTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      searchSelectionResult = null;
    }
    else
    {
      TextBox textBox = TextBoxAttr4;
      AddSearchSelectionResult(ref textBox);
      TextBoxAttr4 = textBox;
      TextBoxAttrDesc4.Text = SetAttributeDescription(TextBoxAttr4.Text);
    }
  }

  /// <summary>
  /// Same flow as BtnAttr1_Click, for input column 5 and its title.
  /// </summary>
  private void BtnAttr5_Click(object sender, EventArgs e)
  {
    ShowSearchSelection(SearchSelection.SearchSelectionType.Attribute, TextBoxFeatureClassName, TextBoxAttr5.MaxLength);
    if (IsAttributeAlreadyExist(TextBoxAttr5, searchSelectionResult))
    {
      MessageBox.Show(this, string.Format(My.Resources.Resources.AttributeAlreadyExist, searchSelectionResult), My.Resources.Resources.FlatSearchTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      searchSelectionResult = null;
    }
    else
    {
      TextBox textBox = TextBoxAttr5;
      AddSearchSelectionResult(ref textBox);
      TextBoxAttr5 = textBox;
      TextBoxAttrDesc5.Text = SetAttributeDescription(TextBoxAttr5.Text);
    }
  }

  /// <summary>
  /// Disposes the designer container when disposing; the base call then disposes the child
  /// controls.
  /// </summary>
  [DebuggerNonUserCode]
  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }

  /// <summary>
  /// Builds the layout: each control takes its resource-defined properties from the entries under
  /// its own name, the table, key, geometry and sort fields go into GroupBox1, the input columns
  /// and titles go into GroupBox2, and layout stays suspended until all controls are added.
  /// Assigning each button through its property also wires its Click handler. Scaling follows
  /// screen DPI from a 96-dpi base.
  /// </summary>
  [DebuggerStepThrough]
  private void InitializeComponent()
  {
    ComponentResourceManager resources = new ComponentResourceManager(typeof (FlatSearchEditor));
    Label2 = new Label();
    Label3 = new Label();
    TextBoxTableName = new TextBox();
    TextBoxGeomAttr = new TextBox();
    Label4 = new Label();
    Label5 = new Label();
    TextBoxKeyAttr = new TextBox();
    TextBoxSortOrder = new TextBox();
    Label6 = new Label();
    Label7 = new Label();
    TextBoxAttr1 = new TextBox();
    TextBoxAttrDesc1 = new TextBox();
    TextBoxAttrDesc2 = new TextBox();
    TextBoxAttr2 = new TextBox();
    Label8 = new Label();
    Label9 = new Label();
    TextBoxAttrDesc3 = new TextBox();
    TextBoxAttr3 = new TextBox();
    Label10 = new Label();
    Label11 = new Label();
    TextBoxAttrDesc4 = new TextBox();
    TextBoxAttr4 = new TextBox();
    Label12 = new Label();
    Label13 = new Label();
    TextBoxAttrDesc5 = new TextBox();
    TextBoxAttr5 = new TextBox();
    Label14 = new Label();
    Label15 = new Label();
    tbxPreviewSQL = new TextBox();
    lblPreview = new Label();
    btnValidate = new Button();
    tbxAdditionalWhereClause = new TextBox();
    lblAdditionalWhereClause = new Label();
    BtnTableName = new Button();
    BtnKeyAttr = new Button();
    BtnAttr1 = new Button();
    BtnAttr2 = new Button();
    BtnAttr3 = new Button();
    BtnAttr4 = new Button();
    BtnAttr5 = new Button();
    BtnGeomAttr = new Button();
    BtnSortOrder = new Button();
    GroupBox1 = new GroupBox();
    GroupBox2 = new GroupBox();
    ((Control) GroupBox1).SuspendLayout();
    ((Control) GroupBox2).SuspendLayout();
    SuspendLayout();
    resources.ApplyResources((object) Label2, "Label2");
    ((Control) Label2).Name = "Label2";
    resources.ApplyResources((object) Label3, "Label3");
    ((Control) Label3).Name = "Label3";
    resources.ApplyResources((object) TextBoxTableName, "TextBoxTableName");
    ((Control) TextBoxTableName).Name = "TextBoxTableName";
    resources.ApplyResources((object) TextBoxGeomAttr, "TextBoxGeomAttr");
    ((Control) TextBoxGeomAttr).Name = "TextBoxGeomAttr";
    resources.ApplyResources((object) Label4, "Label4");
    ((Control) Label4).Name = "Label4";
    resources.ApplyResources((object) Label5, "Label5");
    ((Control) Label5).Name = "Label5";
    resources.ApplyResources((object) TextBoxKeyAttr, "TextBoxKeyAttr");
    ((Control) TextBoxKeyAttr).Name = "TextBoxKeyAttr";
    resources.ApplyResources((object) TextBoxSortOrder, "TextBoxSortOrder");
    ((Control) TextBoxSortOrder).Name = "TextBoxSortOrder";
    resources.ApplyResources((object) Label6, "Label6");
    ((Control) Label6).Name = "Label6";
    resources.ApplyResources((object) Label7, "Label7");
    ((Control) Label7).Name = "Label7";
    resources.ApplyResources((object) TextBoxAttr1, "TextBoxAttr1");
    ((Control) TextBoxAttr1).Name = "TextBoxAttr1";
    resources.ApplyResources((object) TextBoxAttrDesc1, "TextBoxAttrDesc1");
    ((Control) TextBoxAttrDesc1).Name = "TextBoxAttrDesc1";
    resources.ApplyResources((object) TextBoxAttrDesc2, "TextBoxAttrDesc2");
    ((Control) TextBoxAttrDesc2).Name = "TextBoxAttrDesc2";
    resources.ApplyResources((object) TextBoxAttr2, "TextBoxAttr2");
    ((Control) TextBoxAttr2).Name = "TextBoxAttr2";
    resources.ApplyResources((object) Label8, "Label8");
    ((Control) Label8).Name = "Label8";
    resources.ApplyResources((object) Label9, "Label9");
    ((Control) Label9).Name = "Label9";
    resources.ApplyResources((object) TextBoxAttrDesc3, "TextBoxAttrDesc3");
    ((Control) TextBoxAttrDesc3).Name = "TextBoxAttrDesc3";
    resources.ApplyResources((object) TextBoxAttr3, "TextBoxAttr3");
    ((Control) TextBoxAttr3).Name = "TextBoxAttr3";
    resources.ApplyResources((object) Label10, "Label10");
    ((Control) Label10).Name = "Label10";
    resources.ApplyResources((object) Label11, "Label11");
    ((Control) Label11).Name = "Label11";
    resources.ApplyResources((object) TextBoxAttrDesc4, "TextBoxAttrDesc4");
    ((Control) TextBoxAttrDesc4).Name = "TextBoxAttrDesc4";
    resources.ApplyResources((object) TextBoxAttr4, "TextBoxAttr4");
    ((Control) TextBoxAttr4).Name = "TextBoxAttr4";
    resources.ApplyResources((object) Label12, "Label12");
    ((Control) Label12).Name = "Label12";
    resources.ApplyResources((object) Label13, "Label13");
    ((Control) Label13).Name = "Label13";
    resources.ApplyResources((object) TextBoxAttrDesc5, "TextBoxAttrDesc5");
    ((Control) TextBoxAttrDesc5).Name = "TextBoxAttrDesc5";
    resources.ApplyResources((object) TextBoxAttr5, "TextBoxAttr5");
    ((Control) TextBoxAttr5).Name = "TextBoxAttr5";
    resources.ApplyResources((object) Label14, "Label14");
    ((Control) Label14).Name = "Label14";
    resources.ApplyResources((object) Label15, "Label15");
    ((Control) Label15).Name = "Label15";
    resources.ApplyResources((object) tbxPreviewSQL, "tbxPreviewSQL");
    ((Control) tbxPreviewSQL).Name = "tbxPreviewSQL";
    tbxPreviewSQL.ReadOnly = true;
    resources.ApplyResources((object) lblPreview, "lblPreview");
    ((Control) lblPreview).Name = "lblPreview";
    resources.ApplyResources((object) btnValidate, "btnValidate");
    ((Control) btnValidate).Name = "btnValidate";
    btnValidate.UseVisualStyleBackColor = true;
    resources.ApplyResources((object) tbxAdditionalWhereClause, "tbxAdditionalWhereClause");
    ((Control) tbxAdditionalWhereClause).Name = "tbxAdditionalWhereClause";
    resources.ApplyResources((object) lblAdditionalWhereClause, "lblAdditionalWhereClause");
    ((Control) lblAdditionalWhereClause).Name = "lblAdditionalWhereClause";
    resources.ApplyResources((object) BtnTableName, "BtnTableName");
    ((Control) BtnTableName).Name = "BtnTableName";
    BtnTableName.UseVisualStyleBackColor = true;
    resources.ApplyResources((object) BtnKeyAttr, "BtnKeyAttr");
    ((Control) BtnKeyAttr).Name = "BtnKeyAttr";
    BtnKeyAttr.UseVisualStyleBackColor = true;
    resources.ApplyResources((object) BtnAttr1, "BtnAttr1");
    ((Control) BtnAttr1).Name = "BtnAttr1";
    BtnAttr1.UseVisualStyleBackColor = true;
    resources.ApplyResources((object) BtnAttr2, "BtnAttr2");
    ((Control) BtnAttr2).Name = "BtnAttr2";
    BtnAttr2.UseVisualStyleBackColor = true;
    resources.ApplyResources((object) BtnAttr3, "BtnAttr3");
    ((Control) BtnAttr3).Name = "BtnAttr3";
    BtnAttr3.UseVisualStyleBackColor = true;
    resources.ApplyResources((object) BtnAttr4, "BtnAttr4");
    ((Control) BtnAttr4).Name = "BtnAttr4";
    BtnAttr4.UseVisualStyleBackColor = true;
    resources.ApplyResources((object) BtnAttr5, "BtnAttr5");
    ((Control) BtnAttr5).Name = "BtnAttr5";
    BtnAttr5.UseVisualStyleBackColor = true;
    resources.ApplyResources((object) BtnGeomAttr, "BtnGeomAttr");
    ((Control) BtnGeomAttr).Name = "BtnGeomAttr";
    BtnGeomAttr.UseVisualStyleBackColor = true;
    resources.ApplyResources((object) BtnSortOrder, "BtnSortOrder");
    ((Control) BtnSortOrder).Name = "BtnSortOrder";
    BtnSortOrder.UseVisualStyleBackColor = true;
    resources.ApplyResources((object) GroupBox1, "GroupBox1");
    ((Control) GroupBox1).Controls.Add((Control) TextBoxGeomAttr);
    ((Control) GroupBox1).Controls.Add((Control) TextBoxTableName);
    ((Control) GroupBox1).Controls.Add((Control) TextBoxKeyAttr);
    ((Control) GroupBox1).Controls.Add((Control) TextBoxSortOrder);
    ((Control) GroupBox1).Controls.Add((Control) Label2);
    ((Control) GroupBox1).Controls.Add((Control) Label3);
    ((Control) GroupBox1).Controls.Add((Control) Label4);
    ((Control) GroupBox1).Controls.Add((Control) Label5);
    ((Control) GroupBox1).Controls.Add((Control) BtnSortOrder);
    ((Control) GroupBox1).Controls.Add((Control) BtnGeomAttr);
    ((Control) GroupBox1).Controls.Add((Control) BtnKeyAttr);
    ((Control) GroupBox1).Controls.Add((Control) BtnTableName);
    ((Control) GroupBox1).Name = "GroupBox1";
    GroupBox1.TabStop = false;
    resources.ApplyResources((object) GroupBox2, "GroupBox2");
    ((Control) GroupBox2).Controls.Add((Control) Label6);
    ((Control) GroupBox2).Controls.Add((Control) TextBoxAttr1);
    ((Control) GroupBox2).Controls.Add((Control) Label9);
    ((Control) GroupBox2).Controls.Add((Control) TextBoxAttr2);
    ((Control) GroupBox2).Controls.Add((Control) Label11);
    ((Control) GroupBox2).Controls.Add((Control) TextBoxAttr3);
    ((Control) GroupBox2).Controls.Add((Control) Label13);
    ((Control) GroupBox2).Controls.Add((Control) TextBoxAttr4);
    ((Control) GroupBox2).Controls.Add((Control) BtnAttr5);
    ((Control) GroupBox2).Controls.Add((Control) Label15);
    ((Control) GroupBox2).Controls.Add((Control) TextBoxAttrDesc5);
    ((Control) GroupBox2).Controls.Add((Control) BtnAttr4);
    ((Control) GroupBox2).Controls.Add((Control) Label14);
    ((Control) GroupBox2).Controls.Add((Control) TextBoxAttr5);
    ((Control) GroupBox2).Controls.Add((Control) TextBoxAttrDesc4);
    ((Control) GroupBox2).Controls.Add((Control) BtnAttr3);
    ((Control) GroupBox2).Controls.Add((Control) Label12);
    ((Control) GroupBox2).Controls.Add((Control) BtnAttr1);
    ((Control) GroupBox2).Controls.Add((Control) TextBoxAttrDesc3);
    ((Control) GroupBox2).Controls.Add((Control) BtnAttr2);
    ((Control) GroupBox2).Controls.Add((Control) Label10);
    ((Control) GroupBox2).Controls.Add((Control) Label7);
    ((Control) GroupBox2).Controls.Add((Control) TextBoxAttrDesc2);
    ((Control) GroupBox2).Controls.Add((Control) TextBoxAttrDesc1);
    ((Control) GroupBox2).Controls.Add((Control) Label8);
    ((Control) GroupBox2).Name = "GroupBox2";
    GroupBox2.TabStop = false;
    resources.ApplyResources((object) this, "$this");
    AutoScaleDimensions = new SizeF(96f, 96f);
    AutoScaleMode = AutoScaleMode.Dpi;
    Controls.Add((Control) tbxPreviewSQL);
    Controls.Add((Control) tbxAdditionalWhereClause);
    Controls.Add((Control) lblAdditionalWhereClause);
    Controls.Add((Control) btnValidate);
    Controls.Add((Control) lblPreview);
    Controls.Add((Control) GroupBox1);
    Controls.Add((Control) GroupBox2);
    Name = nameof (FlatSearchEditor);
    ((Control) GroupBox1).ResumeLayout(false);
    ((Control) GroupBox1).PerformLayout();
    ((Control) GroupBox2).ResumeLayout(false);
    ((Control) GroupBox2).PerformLayout();
    ResumeLayout(false);
    PerformLayout();
  }

  /// <summary>
  /// Each accessor's setter is Synchronized, so it locks on this instance while storing the field;
  /// the label and text box setters do nothing else.
  /// </summary>
  internal virtual Label Label2
  {
    get => _Label2;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _Label2 = value;
  }

  internal virtual Label Label3
  {
    get => _Label3;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _Label3 = value;
  }

  /// <summary>
  /// A plain setter: a replacement box would get no Leave or TextChanged handler and no data
  /// binding, because those are attached to the instance present when the constructor and the
  /// PositionFinderEntry setter ran.
  /// </summary>
  internal virtual TextBox TextBoxTableName
  {
    get => _TextBoxTableName;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _TextBoxTableName = value;
  }

  internal virtual TextBox TextBoxGeomAttr
  {
    get => _TextBoxGeomAttr;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _TextBoxGeomAttr = value;
  }

  internal virtual Label Label4
  {
    get => _Label4;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _Label4 = value;
  }

  internal virtual Label Label5
  {
    get => _Label5;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _Label5 = value;
  }

  internal virtual TextBox TextBoxKeyAttr
  {
    get => _TextBoxKeyAttr;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _TextBoxKeyAttr = value;
  }

  internal virtual TextBox TextBoxSortOrder
  {
    get => _TextBoxSortOrder;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _TextBoxSortOrder = value;
  }

  internal virtual Label Label6
  {
    get => _Label6;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _Label6 = value;
  }

  internal virtual Label Label7
  {
    get => _Label7;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _Label7 = value;
  }

  internal virtual TextBox TextBoxAttr1
  {
    get => _TextBoxAttr1;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _TextBoxAttr1 = value;
  }

  internal virtual TextBox TextBoxAttrDesc1
  {
    get => _TextBoxAttrDesc1;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _TextBoxAttrDesc1 = value;
  }

  internal virtual TextBox TextBoxAttrDesc2
  {
    get => _TextBoxAttrDesc2;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _TextBoxAttrDesc2 = value;
  }

  internal virtual TextBox TextBoxAttr2
  {
    get => _TextBoxAttr2;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _TextBoxAttr2 = value;
  }

  internal virtual Label Label8
  {
    get => _Label8;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _Label8 = value;
  }

  internal virtual Label Label9
  {
    get => _Label9;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _Label9 = value;
  }

  internal virtual TextBox TextBoxAttrDesc3
  {
    get => _TextBoxAttrDesc3;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _TextBoxAttrDesc3 = value;
  }

  internal virtual TextBox TextBoxAttr3
  {
    get => _TextBoxAttr3;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _TextBoxAttr3 = value;
  }

  internal virtual Label Label10
  {
    get => _Label10;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _Label10 = value;
  }

  internal virtual Label Label11
  {
    get => _Label11;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _Label11 = value;
  }

  internal virtual TextBox TextBoxAttrDesc4
  {
    get => _TextBoxAttrDesc4;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _TextBoxAttrDesc4 = value;
  }

  internal virtual TextBox TextBoxAttr4
  {
    get => _TextBoxAttr4;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _TextBoxAttr4 = value;
  }

  internal virtual Label Label12
  {
    get => _Label12;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _Label12 = value;
  }

  internal virtual Label Label13
  {
    get => _Label13;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _Label13 = value;
  }

  internal virtual TextBox TextBoxAttrDesc5
  {
    get => _TextBoxAttrDesc5;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _TextBoxAttrDesc5 = value;
  }

  internal virtual TextBox TextBoxAttr5
  {
    get => _TextBoxAttr5;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _TextBoxAttr5 = value;
  }

  internal virtual Label Label14
  {
    get => _Label14;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _Label14 = value;
  }

  internal virtual Label Label15
  {
    get => _Label15;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _Label15 = value;
  }

  internal virtual TextBox tbxPreviewSQL
  {
    get => _tbxPreviewSQL;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _tbxPreviewSQL = value;
  }

  internal virtual Label lblPreview
  {
    get => _lblPreview;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _lblPreview = value;
  }

  /// <summary>
  /// Unlike the text boxes, each button setter detaches its click handler from the previous button
  /// and attaches it to the new one, so the handler follows whichever instance is stored; assigning
  /// null only detaches it.
  /// </summary>
  internal virtual Button btnValidate
  {
    get => _btnValidate;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler eventHandler = new EventHandler(btnValidate_Click);
      Button btnValidate = _btnValidate;
      if (btnValidate != null)
        ((Control) btnValidate).Click -= eventHandler;
      _btnValidate = value;
      btnValidate = _btnValidate;
      if (btnValidate == null)
        return;
      ((Control) btnValidate).Click += eventHandler;
    }
  }

  internal virtual TextBox tbxAdditionalWhereClause
  {
    get => _tbxAdditionalWhereClause;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _tbxAdditionalWhereClause = value;
  }

  internal virtual Label lblAdditionalWhereClause
  {
    get => _lblAdditionalWhereClause;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _lblAdditionalWhereClause = value;
  }

  /// <summary>
  /// Same detach-and-attach pattern, moving BtnTableName_Click to the stored button.
  /// </summary>
  internal virtual Button BtnTableName
  {
    get => _BtnTableName;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler eventHandler = new EventHandler(BtnTableName_Click);
      Button btnTableName = _BtnTableName;
      if (btnTableName != null)
        ((Control) btnTableName).Click -= eventHandler;
      _BtnTableName = value;
      btnTableName = _BtnTableName;
      if (btnTableName == null)
        return;
      ((Control) btnTableName).Click += eventHandler;
    }
  }

  internal virtual Button BtnKeyAttr
  {
    get => _BtnKeyAttr;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler eventHandler = new EventHandler(BtnKeyAttr_Click);
      Button btnKeyAttr = _BtnKeyAttr;
      if (btnKeyAttr != null)
        ((Control) btnKeyAttr).Click -= eventHandler;
      _BtnKeyAttr = value;
      btnKeyAttr = _BtnKeyAttr;
      if (btnKeyAttr == null)
        return;
      ((Control) btnKeyAttr).Click += eventHandler;
    }
  }

  internal virtual Button BtnAttr1
  {
    get => _BtnAttr1;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler eventHandler = new EventHandler(BtnAttr1_Click);
      Button btnAttr1 = _BtnAttr1;
      if (btnAttr1 != null)
        ((Control) btnAttr1).Click -= eventHandler;
      _BtnAttr1 = value;
      btnAttr1 = _BtnAttr1;
      if (btnAttr1 == null)
        return;
      ((Control) btnAttr1).Click += eventHandler;
    }
  }

  internal virtual Button BtnAttr2
  {
    get => _BtnAttr2;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler eventHandler = new EventHandler(BtnAttr2_Click);
      Button btnAttr2 = _BtnAttr2;
      if (btnAttr2 != null)
        ((Control) btnAttr2).Click -= eventHandler;
      _BtnAttr2 = value;
      btnAttr2 = _BtnAttr2;
      if (btnAttr2 == null)
        return;
      ((Control) btnAttr2).Click += eventHandler;
    }
  }

  internal virtual Button BtnAttr3
  {
    get => _BtnAttr3;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler eventHandler = new EventHandler(BtnAttr3_Click);
      Button btnAttr3 = _BtnAttr3;
      if (btnAttr3 != null)
        ((Control) btnAttr3).Click -= eventHandler;
      _BtnAttr3 = value;
      btnAttr3 = _BtnAttr3;
      if (btnAttr3 == null)
        return;
      ((Control) btnAttr3).Click += eventHandler;
    }
  }

  internal virtual Button BtnAttr4
  {
    get => _BtnAttr4;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler eventHandler = new EventHandler(BtnAttr4_Click);
      Button btnAttr4 = _BtnAttr4;
      if (btnAttr4 != null)
        ((Control) btnAttr4).Click -= eventHandler;
      _BtnAttr4 = value;
      btnAttr4 = _BtnAttr4;
      if (btnAttr4 == null)
        return;
      ((Control) btnAttr4).Click += eventHandler;
    }
  }

  internal virtual Button BtnAttr5
  {
    get => _BtnAttr5;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler eventHandler = new EventHandler(BtnAttr5_Click);
      Button btnAttr5 = _BtnAttr5;
      if (btnAttr5 != null)
        ((Control) btnAttr5).Click -= eventHandler;
      _BtnAttr5 = value;
      btnAttr5 = _BtnAttr5;
      if (btnAttr5 == null)
        return;
      ((Control) btnAttr5).Click += eventHandler;
    }
  }

  /// <summary>
  /// Same pattern, moving BtnGeomAttr_Click to the stored button.
  /// </summary>
  internal virtual Button BtnGeomAttr
  {
    get => _BtnGeomAttr;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler eventHandler = new EventHandler(BtnGeomAttr_Click);
      Button btnGeomAttr = _BtnGeomAttr;
      if (btnGeomAttr != null)
        ((Control) btnGeomAttr).Click -= eventHandler;
      _BtnGeomAttr = value;
      btnGeomAttr = _BtnGeomAttr;
      if (btnGeomAttr == null)
        return;
      ((Control) btnGeomAttr).Click += eventHandler;
    }
  }

  internal virtual Button BtnSortOrder
  {
    get => _BtnSortOrder;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler eventHandler = new EventHandler(BtnSortOrder_Click);
      Button btnSortOrder = _BtnSortOrder;
      if (btnSortOrder != null)
        ((Control) btnSortOrder).Click -= eventHandler;
      _BtnSortOrder = value;
      btnSortOrder = _BtnSortOrder;
      if (btnSortOrder == null)
        return;
      ((Control) btnSortOrder).Click += eventHandler;
    }
  }

  /// <summary>
  /// Holds the table, key, geometry and sort fields with their labels and browse buttons, as filled
  /// in by InitializeComponent.
  /// </summary>
  internal virtual GroupBox GroupBox1
  {
    get => _GroupBox1;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _GroupBox1 = value;
  }

  /// <summary>
  /// Holds the five input-column boxes, their title boxes, labels and browse buttons.
  /// </summary>
  internal virtual GroupBox GroupBox2
  {
    get => _GroupBox2;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set => _GroupBox2 = value;
  }
}
