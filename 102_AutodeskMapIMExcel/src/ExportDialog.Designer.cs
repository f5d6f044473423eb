#pragma warning disable IL2026
#pragma warning disable IL3050
namespace Autodesk.Map.IM.Excel;

using Autodesk.Map.IM.Excel.Properties;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Settings;

internal class ExportDialog : DialogForm
{
    #region Constructor

    public ExportDialog(Dialog dialog) : base(dialog)
    {
        InitializeComponent();
        ReLayoutUnderHiPPI();
        Init();
    }

    #endregion

    #region Public Properties

    public bool ShowAsciiOptions
    {
        get => mShowAsciiOptions;
        set
        {
            mShowAsciiOptions = value;
            this.TextBoxValueSeparator.Visible = value;
            this.ComboBoxDecimalSeparator.Visible = value;
            this.LabelDecimalSeparator.Visible = value;
            this.LabelSeparateValuesBy.Visible = value;
        }
    }

    #endregion

    /////////// Public methods /////////////

    #region Show the dialog

    public void Init(IExport sender, string extension, ArrayList itemList)
    {
        this.mFileExtension = extension;
        this.mSender = sender;

        // we create a new file in the temp folder
        var fileSuffix = 0;
        if (IsDesktop)
        {
            this.mFilename = System.IO.Path.GetTempPath() + this.Dialog.TableName + "." + extension;
            fileSuffix = 1;

            while (System.IO.File.Exists(this.mFilename))
            {
                fileSuffix += 1;
                this.mFilename = System.IO.Path.GetTempPath() + this.Dialog.TableName + "_" + fileSuffix + "." + extension;
            }
            this.ExportFileName.Text = this.mFilename;
            this.ExportFileName.Mode = FileTextBox.FileTextBoxMode.Save;
            this.ExportFileName.Filter = $"*.{this.mFileExtension}" + "|" + $"*.{this.mFileExtension}";
        }
        else
        {
            this.ExportFileName.Visible = false;
            this.ExportFileNameLabel.Visible = false;
        }

        // fill the list box with all available fields
        this.Lst_List.Items.Clear();
        foreach (KeyValueItem item in itemList)
        {
            this.Lst_List.Items.Add(item.Key, item.Value, false);
        }

        // loading saved items
        Lst_List.Items.LoadState((Connection)Dialog.Connection, "TB_GN_LIST_CONFIG", Dialog.ApplicationObject.UserId, this.Dialog.Name + "_Export");

        this.Chk_ExportTitles.Checked = this.Dialog.ApplicationObject.Settings.ReadBoolean("Export", "ExportTitles", Dependency.CurrentUser, true);
        this.TextBoxValueSeparator.Text = this.Dialog.ApplicationObject.Settings.ReadString("Export", "ValueSeparator", Dependency.CurrentUser, ",");
        this.ComboBoxDecimalSeparator.Items.Clear();
        this.ComboBoxDecimalSeparator.Items.Add(".");
        this.ComboBoxDecimalSeparator.Items.Add(",");
        this.ComboBoxDecimalSeparator.Items.SelectedIndex = this.Dialog.ApplicationObject.Settings.ReadInt32("Export", "DecimalSeparatorIndex", Dependency.CurrentUser, 0);

        // show the dialog
        this.Show();
    }

    #endregion

    /////////// Private methods /////////////

    #region Init

    private void Init()
    {
        // set Image align in the buttons to the center
        foreach(var ctrl in Panel3.Controls)
        {
            if (ctrl is Button button)
            {
                button.ImageAlign = ContentAlignment.MiddleCenter;
            }
        }
    }
    #endregion

    /////////// Events /////////////

    #region Ok button

    private void cmb_OK_Click(object sender, EventArgs e)
    {
        this.mExportList.Clear();

        foreach (CheckedListBoxItem checkedItem in this.Lst_List.Items)
        {
            if (checkedItem.Checked)
            {
                var item = new KeyValueItem(checkedItem.Key, checkedItem.Value);
                this.mExportList.Add(item);
            }
        }

        if (this.mExportList.Count == 0)
        {
            this.Dialog.ApplicationObject.MessageBox(Resources.NothingSelected);
            return;
        }

        // saving state
        Lst_List.Items.SaveState((Connection)Dialog.Connection, "TB_GN_LIST_CONFIG", Dialog.ApplicationObject.UserId, this.Dialog.Name + "_Export");

        this.Dialog.ApplicationObject.Settings.Write("Export", "ExportTitles", Dependency.CurrentUser, this.Chk_ExportTitles.Checked);
        this.Dialog.ApplicationObject.Settings.Write("Export", "ValueSeparator", Dependency.CurrentUser, this.TextBoxValueSeparator.Text);
        this.Dialog.ApplicationObject.Settings.Write("Export", "DecimalSeparatorIndex", Dependency.CurrentUser, this.ComboBoxDecimalSeparator.Items.SelectedIndex);

        // run the export

        string fileName = null;
        var exportTitles = false;

        exportTitles = this.Chk_ExportTitles.Checked;
        fileName = this.ExportFileName.Text;

        var valueSeparator = this.TextBoxValueSeparator.Text;
        if (valueSeparator == "{TAB}")
        {
            valueSeparator = "\t";
        }

        var decimalSeparator = this.ComboBoxDecimalSeparator.Text;

        Close();

        this.mSender.RunExport(fileName, this.mExportList, exportTitles, decimalSeparator, valueSeparator);
    }

    #endregion

    #region Cancel

    private void cmb_Cancel_Click(object sender, EventArgs e)
    {
        Close();
    }
    #endregion

    #region Check All

    private void cmb_CheckAll_Click(object sender, EventArgs e)
    {
        Lst_List.Items.CheckAll();
    }
    #endregion

    #region Uncheck All

    private void cmb_UnCheckAll_Click(object sender, EventArgs e)
    {
        Lst_List.Items.UnCheckAll();
    }
    #endregion

    #region Move to top

    private void ButtonMoveToTop_Click(object sender, EventArgs e)
    {
        this.Lst_List.Items.MoveToTop();
    }
    #endregion

    #region Move up

    private void ButtonMoveUp_Click(object sender, EventArgs e)
    {
        this.Lst_List.Items.MoveUp();
    }
    #endregion

    #region Move down

    private void ButtonMoveDown_Click(object sender, EventArgs e)
    {
        Lst_List.Items.MoveDown();
    }
    #endregion

    #region Move to bottom

    private void ButtonMoveToBottom_Click(object sender, EventArgs e)
    {
        Lst_List.Items.MoveToBottom();
    }
    #endregion

    #region Help button

    private void ButtonHelp_Click(object sender, EventArgs e)
    {
        Application.ShowHelp(Resources.help_ExportDialog);
    }
    #endregion

    #region Component Designer generated code

    #region Dispose

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
    }
    #endregion

    #region Initialize Component

    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(ExportDialog));

        this.Lst_List = new CheckedListBox();
        this.cmb_OK = new Button();
        this.cmb_Cancel = new Button();
        this.cmb_UnCheckAll = new Button();
        this.cmb_CheckAll = new Button();
        this.Lbl_Info = new Label();
        this.ExportFileNameLabel = new Label();
        this.Chk_ExportTitles = new CheckBox();
        this.Panel1 = new Panel();
        this.ButtonHelp = new Button();
        this.ExportFileName = new Autodesk.Map.IM.Forms.FileTextBox();
        this.LabelDecimalSeparator = new Label();
        this.TextBoxValueSeparator = new Forms.TextBox();
        this.LabelSeparateValuesBy = new Label();
        this.ComboBoxDecimalSeparator = new Forms.ComboBox();
        this.Panel2 = new Panel();
        this.Panel3 = new Panel();
        this.ButtonMoveToTop = new Button();
        this.ButtonMoveDown = new Button();
        this.ButtonMoveToBottom = new Button();
        this.ButtonMoveUp = new Button();
        this.Lst_List.Dock = System.Windows.Forms.DockStyle.Fill;
        resources.ApplyResources(this.Lst_List, "Lst_List");
        resources.ApplyResources(this.cmb_OK, "cmb_OK");
        this.cmb_OK.TabIndex = 1;
        this.cmb_OK.Click += this.cmb_OK_Click;
        resources.ApplyResources(this.cmb_Cancel, "cmb_Cancel");
        this.cmb_Cancel.TabIndex = 2;
        this.cmb_Cancel.Click += this.cmb_Cancel_Click;
        resources.ApplyResources(this.cmb_UnCheckAll, "cmb_UnCheckAll");
        this.cmb_UnCheckAll.PictureFile = "UnCheckall";
        this.cmb_UnCheckAll.TabIndex = 3;
        this.cmb_UnCheckAll.Click += this.cmb_UnCheckAll_Click;
        resources.ApplyResources(this.cmb_CheckAll, "cmb_CheckAll");
        this.cmb_CheckAll.PictureFile = "Checkall";
        this.cmb_CheckAll.TabIndex = 4;
        this.cmb_CheckAll.Click += this.cmb_CheckAll_Click;
        this.Lbl_Info.Dock = System.Windows.Forms.DockStyle.Top;
        resources.ApplyResources(this.Lbl_Info, "Lbl_Info");
        this.Lbl_Info.TabIndex = 7;
        resources.ApplyResources(this.ExportFileNameLabel, "ExportFileNameLabel");
        this.ExportFileNameLabel.TabIndex = 10;
        this.Chk_ExportTitles.AllowClickEvent = false;
        resources.ApplyResources(this.Chk_ExportTitles, "Chk_ExportTitles");
        this.Chk_ExportTitles.TabIndex = 11;
        this.Panel1.Controls.Add(this.ExportFileNameLabel);
        this.Panel1.Controls.Add(this.cmb_OK);
        this.Panel1.Controls.Add(this.cmb_Cancel);
        this.Panel1.Controls.Add(this.cmb_CheckAll);
        this.Panel1.Controls.Add(this.cmb_UnCheckAll);
        this.Panel1.Controls.Add(this.ButtonHelp);
        this.Panel1.Controls.Add(this.ExportFileName);
        this.Panel1.Controls.Add(this.LabelDecimalSeparator);
        this.Panel1.Controls.Add(this.TextBoxValueSeparator);
        this.Panel1.Controls.Add(this.LabelSeparateValuesBy);
        this.Panel1.Controls.Add(this.ComboBoxDecimalSeparator);
        this.Panel1.Controls.Add(this.Chk_ExportTitles);
        this.Panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
        resources.ApplyResources(this.Panel1, "Panel1");
        resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
        this.ButtonHelp.Click += this.ButtonHelp_Click;
        resources.ApplyResources(this.ExportFileName, "ExportFileName");
        resources.ApplyResources(this.LabelDecimalSeparator, "LabelDecimalSeparator");
        this.TextBoxValueSeparator.AllowDoubleClickEvent = null;
        this.TextBoxValueSeparator.AllowEnterKeyPressedEvent = null;
        resources.ApplyResources(this.TextBoxValueSeparator, "TextBoxValueSeparator");
        this.TextBoxValueSeparator.MaxLength = 32767;
        resources.ApplyResources(this.LabelSeparateValuesBy, "LabelSeparateValuesBy");
        this.ComboBoxDecimalSeparator.AllowSelectionChangedEvent = null;
        resources.ApplyResources(this.ComboBoxDecimalSeparator, "ComboBoxDecimalSeparator");
        this.Panel2.Controls.Add(this.Lst_List);
        this.Panel2.Controls.Add(this.Lbl_Info);
        this.Panel2.Controls.Add(this.Panel3);
        this.Panel2.Dock = System.Windows.Forms.DockStyle.Fill;
        resources.ApplyResources(this.Panel2, "Panel2");
        this.Panel3.Controls.Add(this.ButtonMoveToTop);
        this.Panel3.Controls.Add(this.ButtonMoveDown);
        this.Panel3.Controls.Add(this.ButtonMoveToBottom);
        this.Panel3.Controls.Add(this.ButtonMoveUp);
        this.Panel3.Dock = System.Windows.Forms.DockStyle.Right;
        resources.ApplyResources(this.Panel3, "Panel3");
        resources.ApplyResources(this.ButtonMoveToTop, "ButtonMoveToTop");
        this.ButtonMoveToTop.PictureFile = "ToTop";
        this.ButtonMoveToTop.Click += this.ButtonMoveToTop_Click;
        resources.ApplyResources(this.ButtonMoveDown, "ButtonMoveDown");
        this.ButtonMoveDown.PictureFile = "Down";
        this.ButtonMoveDown.Click += this.ButtonMoveDown_Click;
        resources.ApplyResources(this.ButtonMoveToBottom, "ButtonMoveToBottom");
        this.ButtonMoveToBottom.PictureFile = "ToBottom";
        this.ButtonMoveToBottom.Click += this.ButtonMoveToBottom_Click;
        resources.ApplyResources(this.ButtonMoveUp, "ButtonMoveUp");
        this.ButtonMoveUp.PictureFile = "Up";
        this.ButtonMoveUp.Click += this.ButtonMoveUp_Click;
        this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
        this.ClientSize = new System.Drawing.Size(423, 369);
        this.ContainerName = nameof(LabelSeparateValuesBy);
        this.Controls.Add(this.Panel2);
        this.Controls.Add(this.Panel1);
        resources.ApplyResources(this, "$this");
    }

    #endregion

    #region Control definitions

    internal CheckedListBox Lst_List;

    private Button cmb_UnCheckAll;

    private Button cmb_CheckAll;

    private Button cmb_OK;

    private Button cmb_Cancel;

    internal Label Lbl_Info;

    internal Label ExportFileNameLabel;

    internal CheckBox Chk_ExportTitles;

    internal Panel Panel1;

    internal Panel Panel2;

    internal Panel Panel3;

    private Button withEventsField_ButtonMoveToTop;

    internal Button ButtonMoveToTop;

    private Button ButtonMoveUp;

    private Button ButtonMoveDown;

    private Button ButtonHelp;

    internal FileTextBox ExportFileName;

    internal Label LabelDecimalSeparator;

    internal ComboBox ComboBoxDecimalSeparator;

    internal TextBox TextBoxValueSeparator;

    internal Label LabelSeparateValuesBy;

    private Button ButtonMoveToBottom;
    #endregion

    #endregion

    #region Fields

    private IExport mSender;

    private bool mShowAsciiOptions;

    private ArrayList mExportList = new ArrayList();

    private string mFilename = "";

    private string mFileExtension = "";

    #endregion
}
#pragma warning restore IL3050
#pragma warning restore IL2026
