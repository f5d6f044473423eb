/*
 * Lets the user edit a report's named SQL expressions. Init fills the list box from the report's
 * SqlExpressions and shows the dialog modally. The selected list item is the state the list and
 * the text box share: selecting an item copies its Text into the text box, and each text change is
 * written straight back into that expression object. Add asks for a name in an input box, which is
 * checked by the nested validator and attribute, and Remove deletes the selected expression from
 * both the list and the report. The workbench button opens one of two SQL editors, depending on
 * the connection type. Its result goes into the text box and reaches the expression through
 * TextChanged. Init must run before any button is used, because every handler reads the report it
 * stores.
 */
using Label = System.Windows.Forms.Label;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Desktop.SqlDialogs;
using Autodesk.Map.IM.Forms.Report.Definition;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Util.Help;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report
{
  internal class SqlExpressionsDialog : Form
  {
    private IContainer components;
    private Button _ButtonAdd;
    private Button _ButtonRemove;
    private TextBox _TextValue;
    private Label _LabelValue;
    private Button _ButtonClose;
    private ListBox _ListParameter;
    private Label _Label1;
    private Button _btnHelp;
    /// <summary>
    /// Set only by Init and read by every handler, so it stays null until Init has run.
    /// </summary>
    private Autodesk.Map.IM.Forms.Report.Definition.Report mReport;
    private Button _ButtonWorkbench;

    public SqlExpressionsDialog()
    {
      this.InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// The setter detaches ButtonAdd_Click from the previous button and attaches it to the new one.
    /// Assigning the control in InitializeComponent is therefore what wires the event, and swapping
    /// the control moves the handler with it. The other control properties below follow the same
    /// pattern with their own handlers.
    /// </summary>
    internal virtual Button ButtonAdd
    {
      get
      {
        return this._ButtonAdd;
      }
      [MethodImpl(MethodImplOptions.Synchronized)] set
      {
        EventHandler eventHandler = new EventHandler(this.ButtonAdd_Click);
        Button buttonAdd = this._ButtonAdd;
        if (buttonAdd != null)
          buttonAdd.Click -= eventHandler;
        this._ButtonAdd = value;
        Button buttonAdd2 = this._ButtonAdd;
        if (buttonAdd2 == null)
          return;
        buttonAdd2.Click += eventHandler;
      }
    }

    internal virtual Button ButtonRemove
    {
      get
      {
        return this._ButtonRemove;
      }
      [MethodImpl(MethodImplOptions.Synchronized)] set
      {
        EventHandler eventHandler = new EventHandler(this.ButtonRemove_Click);
        Button buttonRemove = this._ButtonRemove;
        if (buttonRemove != null)
          buttonRemove.Click -= eventHandler;
        this._ButtonRemove = value;
        Button buttonRemove2 = this._ButtonRemove;
        if (buttonRemove2 == null)
          return;
        buttonRemove2.Click += eventHandler;
      }
    }

    internal virtual TextBox TextValue
    {
      get
      {
        return this._TextValue;
      }
      [MethodImpl(MethodImplOptions.Synchronized)] set
      {
        EventHandler eventHandler = new EventHandler(this.TextValue_TextChanged);
        TextBox textValue = this._TextValue;
        if (textValue != null)
          textValue.TextChanged -= eventHandler;
        this._TextValue = value;
        TextBox textValue2 = this._TextValue;
        if (textValue2 == null)
          return;
        textValue2.TextChanged += eventHandler;
      }
    }

    /// <summary>
    /// No event is handled for this label, so the setter only stores the control.
    /// </summary>
    internal virtual Label LabelValue
    {
      get
      {
        return this._LabelValue;
      }
      [MethodImpl(MethodImplOptions.Synchronized)] set
      {
        this._LabelValue = value;
      }
    }

    internal virtual Button ButtonClose
    {
      get
      {
        return this._ButtonClose;
      }
      [MethodImpl(MethodImplOptions.Synchronized)] set
      {
        EventHandler eventHandler = new EventHandler(this.ButtonClose_Click);
        Button buttonClose = this._ButtonClose;
        if (buttonClose != null)
          buttonClose.Click -= eventHandler;
        this._ButtonClose = value;
        Button buttonClose2 = this._ButtonClose;
        if (buttonClose2 == null)
          return;
        buttonClose2.Click += eventHandler;
      }
    }

    internal virtual ListBox ListParameter
    {
      get
      {
        return this._ListParameter;
      }
      [MethodImpl(MethodImplOptions.Synchronized)] set
      {
        EventHandler eventHandler = new EventHandler(this.ListParameter_SelectedIndexChanged);
        ListBox listParameter = this._ListParameter;
        if (listParameter != null)
          listParameter.SelectedIndexChanged -= eventHandler;
        this._ListParameter = value;
        ListBox listParameter2 = this._ListParameter;
        if (listParameter2 == null)
          return;
        listParameter2.SelectedIndexChanged += eventHandler;
      }
    }

    internal virtual Label Label1
    {
      get
      {
        return this._Label1;
      }
      [MethodImpl(MethodImplOptions.Synchronized)] set
      {
        this._Label1 = value;
      }
    }

    internal virtual Button btnHelp
    {
      get
      {
        return this._btnHelp;
      }
      [MethodImpl(MethodImplOptions.Synchronized)] set
      {
        EventHandler eventHandler = new EventHandler(this.btnHelp_Click);
        Button btnHelp = this._btnHelp;
        if (btnHelp != null)
          btnHelp.Click -= eventHandler;
        this._btnHelp = value;
        Button btnHelp2 = this._btnHelp;
        if (btnHelp2 == null)
          return;
        btnHelp2.Click += eventHandler;
      }
    }

    internal virtual Button ButtonWorkbench
    {
      get
      {
        return this._ButtonWorkbench;
      }
      [MethodImpl(MethodImplOptions.Synchronized)] set
      {
        EventHandler eventHandler = new EventHandler(this.ButtonWorkbench_Click);
        Button buttonWorkbench = this._ButtonWorkbench;
        if (buttonWorkbench != null)
          buttonWorkbench.Click -= eventHandler;
        this._ButtonWorkbench = value;
        Button buttonWorkbench2 = this._ButtonWorkbench;
        if (buttonWorkbench2 == null)
          return;
        buttonWorkbench2.Click += eventHandler;
      }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (Autodesk.Map.IM.Forms.Report.SqlExpressionsDialog));
      this.ButtonAdd = new Button();
      this.ButtonRemove = new Button();
      this.TextValue = new TextBox();
      this.LabelValue = new Label();
      this.ButtonClose = new Button();
      this.ListParameter = new ListBox();
      this.Label1 = new Label();
      this.ButtonWorkbench = new Button();
      this.btnHelp = new Button();
      this.SuspendLayout();
      componentResourceManager.ApplyResources((object) this.ButtonAdd, "ButtonAdd");
      this.ButtonAdd.Name = "ButtonAdd";
      componentResourceManager.ApplyResources((object) this.ButtonRemove, "ButtonRemove");
      this.ButtonRemove.Name = "ButtonRemove";
      componentResourceManager.ApplyResources((object) this.TextValue, "TextValue");
      this.TextValue.Name = "TextValue";
      componentResourceManager.ApplyResources((object) this.LabelValue, "LabelValue");
      this.LabelValue.Name = "LabelValue";
      componentResourceManager.ApplyResources((object) this.ButtonClose, "ButtonClose");
      this.ButtonClose.Name = "ButtonClose";
      componentResourceManager.ApplyResources((object) this.ListParameter, "ListParameter");
      this.ListParameter.Name = "ListParameter";
      componentResourceManager.ApplyResources((object) this.Label1, "Label1");
      this.Label1.Name = "Label1";
      componentResourceManager.ApplyResources((object) this.ButtonWorkbench, "ButtonWorkbench");
      this.ButtonWorkbench.Name = "ButtonWorkbench";
      componentResourceManager.ApplyResources((object) this.btnHelp, "btnHelp");
      this.btnHelp.Name = "btnHelp";
      this.btnHelp.UseVisualStyleBackColor = true;
      componentResourceManager.ApplyResources((object) this, "$this");
      this.ControlBox = false;
      this.Controls.Add((System.Windows.Forms.Control) this.btnHelp);
      this.Controls.Add((System.Windows.Forms.Control) this.ButtonWorkbench);
      this.Controls.Add((System.Windows.Forms.Control) this.Label1);
      this.Controls.Add((System.Windows.Forms.Control) this.ButtonClose);
      this.Controls.Add((System.Windows.Forms.Control) this.LabelValue);
      this.Controls.Add((System.Windows.Forms.Control) this.TextValue);
      this.Controls.Add((System.Windows.Forms.Control) this.ButtonRemove);
      this.Controls.Add((System.Windows.Forms.Control) this.ButtonAdd);
      this.Controls.Add((System.Windows.Forms.Control) this.ListParameter);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.Name = nameof (SqlExpressionsDialog);
      this.ShowIcon = false;
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// Clearing the list first keeps a second call from adding each expression twice. The
    /// enumerator is disposed in finally whether or not the loop throws. Setting SelectedIndex to 0
    /// raises SelectedIndexChanged, which loads the first expression's text. ShowDialog blocks
    /// until Close. Edits have already been applied to the report's objects by then, so Init
    /// returns no result.
    /// </summary>
    public void Init(Autodesk.Map.IM.Forms.Report.Definition.Report report)
    {
      this.mReport = report;
      this.ListParameter.Items.Clear();
      IEnumerator enumerator = (IEnumerator) null;
      try
      {
        enumerator = this.mReport.SqlExpressions.GetEnumerator();
        while (enumerator.MoveNext())
        {
          Autodesk.Map.IM.Forms.Report.Definition.SqlExpression sqlExp = (Autodesk.Map.IM.Forms.Report.Definition.SqlExpression) enumerator.Current;
          this.ListParameter.Items.Add((object) sqlExp);
        }
      }
      finally
      {
        if (enumerator is IDisposable)
          (enumerator as IDisposable).Dispose();
      }
      // With no expressions there is nothing for the text box to write into, so it is disabled.
      if (this.ListParameter.Items.Count > 0)
      {
        this.TextValue.Enabled = true;
        this.ListParameter.SelectedIndex = 0;
      }
      else
        this.TextValue.Enabled = false;
      this.ShowDialog();
    }

    private void ButtonClose_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void ButtonAdd_Click(object sender, EventArgs e)
    {
      string defaultName = string.Empty;
      SqlExpressionsDialog.SqlExpressionNameValidator expressionNameValidator = new SqlExpressionsDialog.SqlExpressionNameValidator(this.mReport);
      // The limit comes from the NAME attribute of TB_RPT_SQL. GetValueOrDefault gives 0 when no
      // maximum length is recorded.
      int maxLength = AttributeCache.GetAttribute(this.mReport.Connection, "TB_RPT_SQL", "NAME").GetMaxLength().GetValueOrDefault();
      // The input box binds to the validator's Name property, and the property name is taken from
      // the lambda rather than from a literal. Any result other than OK leaves the report
      // unchanged.
      if (Interaction.InputBox(Resources.SqlName, Resources.NewSql, defaultName, maxLength, (ValidationBaseProvider) expressionNameValidator, ReflectionUtilities.GetPropertyName<SqlExpressionsDialog.SqlExpressionNameValidator, string>((Expression<Func<SqlExpressionsDialog.SqlExpressionNameValidator, string>>) (sqlExpressionNameVal => sqlExpressionNameVal.Name)), false) != DialogResult.OK)
        return;
      // The name is trimmed only after validation. The trimmed form is the key used to add the
      // expression and to look it up.
      string trim = expressionNameValidator.Name.Trim();
      // The new expression starts with empty text.
      this.mReport.SqlExpressions.Add(trim, "");
      this.ListParameter.Items.Add((object) this.mReport.SqlExpressions.Item(trim));
      // Selecting the new item raises SelectedIndexChanged, which copies its empty text into the
      // text box.
      this.ListParameter.SelectedItem = (object) this.mReport.SqlExpressions.Item(trim);
      this.TextValue.Enabled = true;
    }

    private void ButtonRemove_Click(object sender, EventArgs e)
    {
      // The item is removed from the list before the report. When the list is left empty, clearing
      // the text box raises TextChanged, but that handler returns because Count is 0, so nothing
      // is written back.
      if (this.ListParameter.Items.Count == 0)
        return;
      Autodesk.Map.IM.Forms.Report.Definition.SqlExpression selectedItem = (Autodesk.Map.IM.Forms.Report.Definition.SqlExpression) this.ListParameter.SelectedItem;
      if (selectedItem == null)
        return;
      this.ListParameter.Items.Remove((object) selectedItem);
      this.mReport.SqlExpressions.Remove(selectedItem);
      if (this.ListParameter.Items.Count == 0)
      {
        this.TextValue.Text = "";
        this.TextValue.Enabled = false;
      }
      else
        this.ListParameter.SelectedIndex = 0;
    }

    /// <summary>
    /// Setting TextValue.Text here raises TextValue_TextChanged, which writes the same text back
    /// into the same selected item.
    /// </summary>
    private void ListParameter_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.ListParameter.Items.Count == 0)
        return;
      Autodesk.Map.IM.Forms.Report.Definition.SqlExpression selectedItem = (Autodesk.Map.IM.Forms.Report.Definition.SqlExpression) this.ListParameter.SelectedItem;
      if (selectedItem == null)
        return;
      this.TextValue.Text = selectedItem.Text;
    }

    /// <summary>
    /// Each keystroke is stored in the selected expression at once. Close has no separate save or
    /// undo step.
    /// </summary>
    private void TextValue_TextChanged(object sender, EventArgs e)
    {
      if (this.ListParameter.Items.Count == 0)
        return;
      Autodesk.Map.IM.Forms.Report.Definition.SqlExpression selectedItem = (Autodesk.Map.IM.Forms.Report.Definition.SqlExpression) this.ListParameter.SelectedItem;
      if (selectedItem == null)
        return;
      selectedItem.Text = this.TextValue.Text;
    }

    private void ButtonWorkbench_Click(object sender, EventArgs e)
    {
      // A TBConnection gets the SqlAssistent editor, and any other connection gets the
      // SqlWorkbench editor.
      if (this.mReport.Connection is TBConnection)
        this.WorkbenchTopobase();
      else
        this.WorkbenchTopobaseNone();
    }

    private void WorkbenchTopobase()
    {
      // The editor starts with the current text. The text is replaced only when the dialog returns
      // OK, and the assistant is disposed after it closes.
      Autodesk.Map.IM.SqlSheet.SqlAssistent sqlAssistent = new Autodesk.Map.IM.SqlSheet.SqlAssistent(this.mReport.Connection);
      sqlAssistent.SqlStatement = this.TextValue.Text;
      if (sqlAssistent.ShowDialog() == DialogResult.OK)
        this.TextValue.Text = sqlAssistent.SqlStatement;
      sqlAssistent.Dispose();
    }

    private void WorkbenchTopobaseNone()
    {
      Autodesk.Map.IM.Forms.Desktop.SqlDialogs.SqlWorkbench sqlWorkbench = new Autodesk.Map.IM.Forms.Desktop.SqlDialogs.SqlWorkbench(this.mReport.Connection);
      sqlWorkbench.Sql = this.TextValue.Text;
      // The workbench limits the SQL to 4000 characters, hides its test button and shows its
      // wizard button. Only an OK result replaces the text.
      sqlWorkbench.SqlMaxLength = 4000;
      sqlWorkbench.TestButton = false;
      sqlWorkbench.WizzardButton = true;
      if (sqlWorkbench.ShowDialog() != DialogResult.OK)
        return;
      this.TextValue.Text = sqlWorkbench.Sql;
    }

    private void btnHelp_Click(object sender, EventArgs e)
    {
      HelpUtility.ShowDesktopHelp((System.Windows.Forms.Control) this, Resources.help_SqlExpressionDialog);
    }

    /// <summary>
    /// Holds the name typed into the input box. Setting Name calls NotifyAndValidate, which runs
    /// the rules attached to the property: the Name rule copied from SqlExpression and the
    /// duplicate-name check below. Connection is exposed through the report for rules that need it.
    /// The constructor throws ArgumentNullException when report is null.
    /// </summary>
    internal class SqlExpressionNameValidator : ValidationBaseNotify, IExposeConnection
    {
      private Autodesk.Map.IM.Forms.Report.Definition.Report mReport;
      private string mName;

      public SqlExpressionNameValidator(Autodesk.Map.IM.Forms.Report.Definition.Report report)
      {
        if (report == null)
          throw new ArgumentNullException(nameof (report));
        this.mReport = report;
      }

      [UnderlyingLayerValidationRule(typeof (Autodesk.Map.IM.Forms.Report.Definition.SqlExpression), "Name")]
      [SqlExpressionsDialog.SqlExpressionNameContainsValidation]
      public string Name
      {
        get
        {
          return this.mName;
        }
        set
        {
          this.mName = value;
          this.NotifyAndValidate(nameof (Name));
        }
      }

      public Autodesk.Map.IM.Forms.Report.Definition.Report Report
      {
        get
        {
          return this.mReport;
        }
      }

      public Connection Connection
      {
        get
        {
          return (Connection) this.Report.Connection;
        }
      }
    }

    /// <summary>
    /// Builds the duplicate-name rule. Caching is switched off because each delegate is bound to
    /// the one validator instance taken from TargetInstance.
    /// </summary>
    internal class SqlExpressionNameContainsValidationAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
    {
      public SqlExpressionNameContainsValidationAttribute()
      {
        this.CanValidationRulesBeCached = false;
      }

      public WeakReference TargetInstance { get; set; }

      protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(Autodesk.Map.IM.Tools.DataValidation.Reflection.PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
      {
        // The target is read once, when the delegate is created, so the delegate always checks
        // that validator's current Name.
        SqlExpressionsDialog.SqlExpressionNameValidator validator = this.TargetInstance.Target as SqlExpressionsDialog.SqlExpressionNameValidator;
        return (Action<object, CustomValidationEventArgs>) ((sender, e) =>
        {
          string name = validator.Name;
          // An empty or null name passes this rule, which only checks for duplicates. A name the
          // report's SqlExpressions already contains fails with NameAlreadyExists. For example, if
          // "Parcels" exists, typing "Parcels" is rejected and "Roads" is accepted.
          if (string.IsNullOrEmpty(name))
          {
            e.IsValid = true;
          }
          else
          {
            if (validator.Report.SqlExpressions.Contains(name))
            {
              e.ErrorMessage = Resources.NameAlreadyExists;
              e.IsValid = false;
            }
            else
              e.IsValid = true;
          }
        });
      }
    }
  }
}
