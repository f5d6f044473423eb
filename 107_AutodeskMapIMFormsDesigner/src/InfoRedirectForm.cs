/*
 * Lets a user switch an info redirect on or off for one dialog table and set where it points: a
 * target document, a target table, and either a pair of matching columns or a free-text filter.
 * ShowDialog(Dialog) must run first. It fills in the current document and table, lists the open
 * documents and the dialog table's non-blob columns, binds the filter box to a validating wrapper,
 * and loads the first stored redirect, if there is one. Picking a target document refills the
 * table list, and picking a table refills the target column list. On OK the validated choices are
 * written into the loaded redirect, a new one is added to the list, or the loaded one is removed.
 */
#pragma warning disable IDE1006
#pragma warning disable IDE0036
#pragma warning disable IDE0028
#pragma warning disable IDE0090
#pragma warning disable IDE1006
#pragma warning disable RCS1075
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Desktop.Controls;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.SqlSheet;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Designer;

using Button = System.Windows.Forms.Button;
using CheckBox = System.Windows.Forms.CheckBox;
using ComboBox = System.Windows.Forms.ComboBox;
using GroupBox = System.Windows.Forms.GroupBox;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;
using RadioButton = System.Windows.Forms.RadioButton;
using TextBox = System.Windows.Forms.TextBox;

[DesignerGenerated]
public class InfoRedirectForm : Form
{
    /// <summary>
    /// Holds components owned by the form, such as the error provider, so that Dispose can release
    /// them together.
    /// </summary>
    private IContainer components;

    [AccessedThroughProperty("ButtonOK")]
    private Button _ButtonOK;

    [AccessedThroughProperty("ButtonCancel")]
    private Button _ButtonCancel;

    [AccessedThroughProperty("ComboCurrentColumn")]
    private ComboBox _ComboCurrentColumn;

    [AccessedThroughProperty("ComboTargetDialogName")]
    private ComboBox _ComboTargetDialogName;

    [AccessedThroughProperty("ComboTargetColumn")]
    private ComboBox _ComboTargetColumn;

    [AccessedThroughProperty("ComboTargetDocumentName")]
    private ComboBox _ComboTargetDocumentName;

    [AccessedThroughProperty("CheckActivateRedirect")]
    private CheckBox _CheckActivateRedirect;

    [AccessedThroughProperty("TextCurrentDialogName")]
    private TextBox _TextCurrentDialogName;

    [AccessedThroughProperty("Label1")]
    private Label _Label1;

    [AccessedThroughProperty("Label2")]
    private Label _Label2;

    [AccessedThroughProperty("TextCurrentDocumentName")]
    private TextBox _TextCurrentDocumentName;

    [AccessedThroughProperty("Label3")]
    private Label _Label3;

    [AccessedThroughProperty("Label4")]
    private Label _Label4;

    [AccessedThroughProperty("LabelTarget")]
    private Label _LabelTarget;

    [AccessedThroughProperty("LabelCurrent")]
    private Label _LabelCurrent;

    [AccessedThroughProperty("GroupBox1")]
    private GroupBox _GroupBox1;

    [AccessedThroughProperty("OptionUserDefinedRelation")]
    private RadioButton _OptionUserDefinedRelation;

    [AccessedThroughProperty("OptionSimpleRelation")]
    private RadioButton _OptionSimpleRelation;

    [AccessedThroughProperty("TextUserdefinedFilter")]
    private TextBox _TextUserdefinedFilter;

    [AccessedThroughProperty("Panel1")]
    private Panel _Panel1;

    [AccessedThroughProperty("ErrorProviderInfoRedirect")]
    private ErrorProvider _ErrorProviderInfoRedirect;

    /// <summary>
    /// Each setter with a handler detaches it from the old control and attaches it to the new one.
    /// Assigning a fresh control in InitializeComponent is therefore what wires up its event.
    /// Synchronized makes the setter lock on the form instance.
    /// </summary>
    internal virtual Button ButtonOK
    {
        get
        {
            return _ButtonOK;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = ButtonOK_Click;
            Button buttonOK = _ButtonOK;
            if (buttonOK != null)
            {
                buttonOK.Click -= handler;
            }

            _ButtonOK = value;
            buttonOK = _ButtonOK;
            if (buttonOK != null)
            {
                buttonOK.Click += handler;
            }
        }
    }

    internal virtual Button ButtonCancel
    {
        get
        {
            return _ButtonCancel;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = ButtonCancel_Click;
            Button buttonCancel = _ButtonCancel;
            if (buttonCancel != null)
            {
                buttonCancel.Click -= handler;
            }

            _ButtonCancel = value;
            buttonCancel = _ButtonCancel;
            if (buttonCancel != null)
            {
                buttonCancel.Click += handler;
            }
        }
    }

    internal virtual ComboBox ComboCurrentColumn
    {
        get
        {
            return _ComboCurrentColumn;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = ComboCurrentColumn_SelectedIndexChanged;
            ComboBox comboCurrentColumn = _ComboCurrentColumn;
            if (comboCurrentColumn != null)
            {
                comboCurrentColumn.SelectedIndexChanged -= handler;
            }

            _ComboCurrentColumn = value;
            comboCurrentColumn = _ComboCurrentColumn;
            if (comboCurrentColumn != null)
            {
                comboCurrentColumn.SelectedIndexChanged += handler;
            }
        }
    }

    internal virtual ComboBox ComboTargetDialogName
    {
        get
        {
            return _ComboTargetDialogName;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = ComboTargetDialogName_SelectedIndexChanged;
            ComboBox comboTargetDialogName = _ComboTargetDialogName;
            if (comboTargetDialogName != null)
            {
                comboTargetDialogName.SelectedIndexChanged -= handler;
            }

            _ComboTargetDialogName = value;
            comboTargetDialogName = _ComboTargetDialogName;
            if (comboTargetDialogName != null)
            {
                comboTargetDialogName.SelectedIndexChanged += handler;
            }
        }
    }

    /// <summary>
    /// Unlike the other combo boxes, this setter attaches no event handler.
    /// </summary>
    internal virtual ComboBox ComboTargetColumn
    {
        get
        {
            return _ComboTargetColumn;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _ComboTargetColumn = value;
        }
    }

    internal virtual ComboBox ComboTargetDocumentName
    {
        get
        {
            return _ComboTargetDocumentName;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = ComboTargetDocumentName_SelectedIndexChanged;
            ComboBox comboTargetDocumentName = _ComboTargetDocumentName;
            if (comboTargetDocumentName != null)
            {
                comboTargetDocumentName.SelectedIndexChanged -= handler;
            }

            _ComboTargetDocumentName = value;
            comboTargetDocumentName = _ComboTargetDocumentName;
            if (comboTargetDocumentName != null)
            {
                comboTargetDocumentName.SelectedIndexChanged += handler;
            }
        }
    }

    internal virtual CheckBox CheckActivateRedirect
    {
        get
        {
            return _CheckActivateRedirect;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = CheckBox1_CheckedChanged;
            CheckBox checkActivateRedirect = _CheckActivateRedirect;
            if (checkActivateRedirect != null)
            {
                checkActivateRedirect.CheckedChanged -= handler;
            }

            _CheckActivateRedirect = value;
            checkActivateRedirect = _CheckActivateRedirect;
            if (checkActivateRedirect != null)
            {
                checkActivateRedirect.CheckedChanged += handler;
            }
        }
    }

    internal virtual TextBox TextCurrentDialogName
    {
        get
        {
            return _TextCurrentDialogName;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _TextCurrentDialogName = value;
        }
    }

    internal virtual Label Label1
    {
        get
        {
            return _Label1;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _Label1 = value;
        }
    }

    internal virtual Label Label2
    {
        get
        {
            return _Label2;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _Label2 = value;
        }
    }

    internal virtual TextBox TextCurrentDocumentName
    {
        get
        {
            return _TextCurrentDocumentName;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _TextCurrentDocumentName = value;
        }
    }

    internal virtual Label Label3
    {
        get
        {
            return _Label3;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _Label3 = value;
        }
    }

    internal virtual Label Label4
    {
        get
        {
            return _Label4;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _Label4 = value;
        }
    }

    internal virtual Label LabelTarget
    {
        get
        {
            return _LabelTarget;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _LabelTarget = value;
        }
    }

    internal virtual Label LabelCurrent
    {
        get
        {
            return _LabelCurrent;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _LabelCurrent = value;
        }
    }

    internal virtual GroupBox GroupBox1
    {
        get
        {
            return _GroupBox1;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _GroupBox1 = value;
        }
    }

    internal virtual RadioButton OptionUserDefinedRelation
    {
        get
        {
            return _OptionUserDefinedRelation;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = OptionUserDefinedRelation_CheckedChanged;
            RadioButton optionUserDefinedRelation = _OptionUserDefinedRelation;
            if (optionUserDefinedRelation != null)
            {
                optionUserDefinedRelation.CheckedChanged -= handler;
            }

            _OptionUserDefinedRelation = value;
            optionUserDefinedRelation = _OptionUserDefinedRelation;
            if (optionUserDefinedRelation != null)
            {
                optionUserDefinedRelation.CheckedChanged += handler;
            }
        }
    }

    internal virtual RadioButton OptionSimpleRelation
    {
        get
        {
            return _OptionSimpleRelation;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = OptionSimpleRelation_CheckedChanged;
            RadioButton optionSimpleRelation = _OptionSimpleRelation;
            if (optionSimpleRelation != null)
            {
                optionSimpleRelation.CheckedChanged -= handler;
            }

            _OptionSimpleRelation = value;
            optionSimpleRelation = _OptionSimpleRelation;
            if (optionSimpleRelation != null)
            {
                optionSimpleRelation.CheckedChanged += handler;
            }
        }
    }

    internal virtual TextBox TextUserdefinedFilter
    {
        get
        {
            return _TextUserdefinedFilter;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _TextUserdefinedFilter = value;
        }
    }

    internal virtual Panel Panel1
    {
        get
        {
            return _Panel1;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _Panel1 = value;
        }
    }

    internal virtual ErrorProvider ErrorProviderInfoRedirect
    {
        get
        {
            return _ErrorProviderInfoRedirect;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _ErrorProviderInfoRedirect = value;
        }
    }

#pragma warning disable RCS1194
    /// <summary>
    /// Load is subscribed before InitializeComponent. A null current item means no stored redirect
    /// has been loaded yet, which ShowDialog and ButtonOK_Click both test.
    /// </summary>
    public InfoRedirectForm()
#pragma warning restore RCS1194
    {
        Load += InfoRedirectForm_Load;
        mCurrentInfoRedirectItem = null;
        InitializeComponent();
    }

    /// <summary>
    /// Releases the owned components only on an explicit dispose. The finally block makes sure the
    /// base form is disposed even if that step throws.
    /// </summary>
    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
        try
        {
#pragma warning disable IDE0059
            if (disposing && components != null)
#pragma warning restore IDE0059
            {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// All controls are created before any property is set, because the property setters wire
    /// handlers that can fire during setup. For example, setting OptionSimpleRelation.Checked to
    /// true raises OptionSimpleRelation_CheckedChanged, which touches both column combos and the
    /// filter box, so all three must already exist. CheckActivateRedirect is placed outside Panel1
    /// so it can enable or disable the panel. ControlBox is off, so only the two buttons close the
    /// form.
    /// </summary>
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(InfoRedirectForm));
        ButtonOK = new Button();
        ButtonCancel = new Button();
        ComboCurrentColumn = new ComboBox();
        ComboTargetDialogName = new ComboBox();
        ComboTargetColumn = new ComboBox();
        ComboTargetDocumentName = new ComboBox();
        CheckActivateRedirect = new CheckBox();
        TextCurrentDialogName = new TextBox();
        Label1 = new Label();
        Label2 = new Label();
        TextCurrentDocumentName = new TextBox();
        Label3 = new Label();
        Label4 = new Label();
        LabelTarget = new Label();
        LabelCurrent = new Label();
        GroupBox1 = new GroupBox();
        OptionUserDefinedRelation = new RadioButton();
        OptionSimpleRelation = new RadioButton();
        TextUserdefinedFilter = new TextBox();
        Panel1 = new Panel();
        ErrorProviderInfoRedirect = new ErrorProvider(components);
        GroupBox1.SuspendLayout();
        Panel1.SuspendLayout();
        ((ISupportInitialize)ErrorProviderInfoRedirect).BeginInit();
        SuspendLayout();
        resources.ApplyResources(ButtonOK, "ButtonOK");
        ButtonOK.Name = "ButtonOK";
        ButtonOK.UseVisualStyleBackColor = true;
        resources.ApplyResources(ButtonCancel, "ButtonCancel");
        ButtonCancel.Name = "ButtonCancel";
        ButtonCancel.UseVisualStyleBackColor = true;
        ComboCurrentColumn.DropDownStyle = ComboBoxStyle.DropDownList;
        ComboCurrentColumn.FormattingEnabled = true;
        resources.ApplyResources(ComboCurrentColumn, "ComboCurrentColumn");
        ComboCurrentColumn.Name = "ComboCurrentColumn";
        ComboTargetDialogName.DropDownStyle = ComboBoxStyle.DropDownList;
        ComboTargetDialogName.FormattingEnabled = true;
        resources.ApplyResources(ComboTargetDialogName, "ComboTargetDialogName");
        ComboTargetDialogName.Name = "ComboTargetDialogName";
        ComboTargetColumn.DropDownStyle = ComboBoxStyle.DropDownList;
        ComboTargetColumn.FormattingEnabled = true;
        resources.ApplyResources(ComboTargetColumn, "ComboTargetColumn");
        ComboTargetColumn.Name = "ComboTargetColumn";
        ComboTargetDocumentName.DropDownStyle = ComboBoxStyle.DropDownList;
        ComboTargetDocumentName.FormattingEnabled = true;
        resources.ApplyResources(ComboTargetDocumentName, "ComboTargetDocumentName");
        ComboTargetDocumentName.Name = "ComboTargetDocumentName";
        resources.ApplyResources(CheckActivateRedirect, "CheckActivateRedirect");
        CheckActivateRedirect.Name = "CheckActivateRedirect";
        CheckActivateRedirect.UseVisualStyleBackColor = true;
        resources.ApplyResources(TextCurrentDialogName, "TextCurrentDialogName");
        TextCurrentDialogName.Name = "TextCurrentDialogName";
        TextCurrentDialogName.ReadOnly = true;
        resources.ApplyResources(Label1, "Label1");
        Label1.Name = "Label1";
        resources.ApplyResources(Label2, "Label2");
        Label2.Name = "Label2";
        resources.ApplyResources(TextCurrentDocumentName, "TextCurrentDocumentName");
        TextCurrentDocumentName.Name = "TextCurrentDocumentName";
        TextCurrentDocumentName.ReadOnly = true;
        resources.ApplyResources(Label3, "Label3");
        Label3.Name = "Label3";
        resources.ApplyResources(Label4, "Label4");
        Label4.Name = "Label4";
        resources.ApplyResources(LabelTarget, "LabelTarget");
        LabelTarget.Name = "LabelTarget";
        resources.ApplyResources(LabelCurrent, "LabelCurrent");
        LabelCurrent.Name = "LabelCurrent";
        GroupBox1.Controls.Add(OptionUserDefinedRelation);
        GroupBox1.Controls.Add(OptionSimpleRelation);
        GroupBox1.Controls.Add(TextUserdefinedFilter);
        GroupBox1.Controls.Add(LabelTarget);
        GroupBox1.Controls.Add(LabelCurrent);
        GroupBox1.Controls.Add(ComboCurrentColumn);
        GroupBox1.Controls.Add(ComboTargetColumn);
        resources.ApplyResources(GroupBox1, "GroupBox1");
        GroupBox1.Name = "GroupBox1";
        GroupBox1.TabStop = false;
        resources.ApplyResources(OptionUserDefinedRelation, "OptionUserDefinedRelation");
        OptionUserDefinedRelation.Name = "OptionUserDefinedRelation";
        OptionUserDefinedRelation.UseVisualStyleBackColor = true;
        resources.ApplyResources(OptionSimpleRelation, "OptionSimpleRelation");
        OptionSimpleRelation.Checked = true;
        OptionSimpleRelation.Name = "OptionSimpleRelation";
        OptionSimpleRelation.TabStop = true;
        OptionSimpleRelation.UseVisualStyleBackColor = true;
        resources.ApplyResources(TextUserdefinedFilter, "TextUserdefinedFilter");
        TextUserdefinedFilter.Name = "TextUserdefinedFilter";
        Panel1.Controls.Add(Label3);
        Panel1.Controls.Add(GroupBox1);
        Panel1.Controls.Add(ComboTargetDialogName);
        Panel1.Controls.Add(ComboTargetDocumentName);
        Panel1.Controls.Add(TextCurrentDialogName);
        Panel1.Controls.Add(TextCurrentDocumentName);
        Panel1.Controls.Add(Label1);
        Panel1.Controls.Add(Label4);
        Panel1.Controls.Add(Label2);
        resources.ApplyResources(Panel1, "Panel1");
        Panel1.Name = "Panel1";
        ErrorProviderInfoRedirect.ContainerControl = this;
        resources.ApplyResources(this, "$this");
        base.AutoScaleDimensions = new SizeF(96f, 96f);
        base.AutoScaleMode = AutoScaleMode.Dpi;
        base.ControlBox = false;
        base.Controls.Add(Panel1);
        base.Controls.Add(CheckActivateRedirect);
        base.Controls.Add(ButtonCancel);
        base.Controls.Add(ButtonOK);
        base.FormBorderStyle = FormBorderStyle.FixedDialog;
        base.Name = "InfoRedirectForm";
        base.ShowIcon = false;
        GroupBox1.ResumeLayout(false);
        GroupBox1.PerformLayout();
        Panel1.ResumeLayout(false);
        Panel1.PerformLayout();
        ((ISupportInitialize)ErrorProviderInfoRedirect).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Because the check box is outside Panel1, it stays usable while every redirect setting inside
    /// the panel is greyed out.
    /// </summary>
    private void CheckBox1_CheckedChanged(object sender, EventArgs e)
    {
        Panel1.Enabled = CheckActivateRedirect.Checked;
    }

    /// <summary>
    /// Validation comes first. If the wrapper reports an error, it is shown and DialogResult is
    /// reset to None, which keeps the modal form open so the user can correct the filter. When
    /// valid, the check box decides whether the redirect is written or removed. Either way the form
    /// then closes with OK.
    /// </summary>
    private void ButtonOK_Click(object sender, EventArgs e)
    {
        if (mInfoRedirectWrapper.IsValid)
        {
            if (CheckActivateRedirect.Checked)
            {
                // When no redirect was loaded, a new one is created for the current dialog's table
                // and added to the list before its fields are filled.
                if (mCurrentInfoRedirectItem == null)
                {
                    mCurrentInfoRedirectItem = new InfoRedirect(mDialog.TableName);
                    mCurrentInfoRedirectList.Add(mCurrentInfoRedirectItem);
                }

                // The comparison is case-sensitive. A target equal to the current document is
                // stored as an empty name, and ShowDialog maps an empty name back to the current
                // document. With current document A, choosing A stores "", while choosing B stores
                // "B".
                if (Operators.CompareString(ComboTargetDocumentName.Text, TextCurrentDocumentName.Text, TextCompare: false) == 0)
                {
                    mCurrentInfoRedirectItem.DialogDocumentName = "";
                }
                else
                {
                    mCurrentInfoRedirectItem.DialogDocumentName = ComboTargetDocumentName.Text;
                }

                mCurrentInfoRedirectItem.DialogTableName = ComboTargetDialogName.Text;
                // The two modes are kept exclusive in the stored item. A simple relation stores
                // both column names and an empty filter. A user-defined one clears both columns
                // and takes the filter from the validator, which the text box binding keeps up to
                // date. ShowDialog later picks the mode by whether the filter is empty.
                if (OptionSimpleRelation.Checked)
                {
                    mCurrentInfoRedirectItem.FeatureClassColumnName = ComboCurrentColumn.Text;
                    mCurrentInfoRedirectItem.DialogColumnName = ComboTargetColumn.Text;
                    mCurrentInfoRedirectItem.InfoFilter = "";
                }
                else
                {
                    mCurrentInfoRedirectItem.FeatureClassColumnName = "";
                    mCurrentInfoRedirectItem.DialogColumnName = "";
                    mCurrentInfoRedirectItem.InfoFilter = mInfoRedirectWrapper.WrappedObject.InfoFilter;
                }

                // Update is called only after every field has been set. DialogResult OK then
                // closes the modal form.
                mCurrentInfoRedirectItem.Update();
                base.DialogResult = DialogResult.OK;
            }
            else
            {
                // With the redirect switched off, a loaded item is taken out of the list. If none
                // was loaded there is nothing to remove, and the form still closes with OK.
                if (mCurrentInfoRedirectItem != null)
                {
                    mCurrentInfoRedirectList.Remove(mCurrentInfoRedirectItem);
                }

                base.DialogResult = DialogResult.OK;
            }
        }
        else
        {
            TaskDialog.Show(this, mInfoRedirectWrapper.Error, ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.Error, null);
            base.DialogResult = DialogResult.None;
        }
    }

    /// <summary>
    /// Close on a modal form with no result set makes ShowDialog return Cancel. No field of the
    /// redirect list is touched.
    /// </summary>
    private void ButtonCancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// The order of steps matters. The document list and the current columns are filled before the
    /// stored values are applied, and the validator wrapper exists before the binding and the error
    /// provider use it. Setting combo text on these drop-down lists selects the matching item. That
    /// raises SelectedIndexChanged, so setting the document first fills the table list, and setting
    /// the table then fills the target columns.
    /// </summary>
    public DialogResult ShowDialog(Dialog dialog)
    {
        mDialog = dialog;
        mCurrentInfoRedirectList = new InfoRedirectList(dialog.Connection, dialog.TableName);
        TextCurrentDocumentName.Text = dialog.Document.Name;
        TextCurrentDialogName.Text = dialog.TableName;
        ComboTargetDocumentName.Items.Clear();
        foreach (Document document in mDialog.ApplicationObject.Documents)
        {
            ComboTargetDocumentName.Items.Add(document.Name);
        }

        ComboCurrentColumn.Items.Clear();
        // Blob columns are skipped. The same filter is applied to the target columns in
        // ComboTargetDialogName_SelectedIndexChanged.
        foreach (global::Autodesk.Map.IM.Data.Attribute attribute in mDialog.TableDefinition.Attributes)
        {
            if (attribute.Type != DataType.Blob)
            {
                ComboCurrentColumn.Items.Add(attribute.Name);
            }
        }

        mInfoRedirectWrapper = new DynamicValidationBaseNotifyWrapper<InfoRedirectValidator>(new InfoRedirectValidator(mDialog));
        // The filter box length follows the INFO_FILTER column's maximum. When no maximum is
        // known, GetValueOrDefault yields 0, which a WinForms text box treats as its largest
        // allowed length.
        TextUserdefinedFilter.MaxLength = AttributeCache.GetAttribute(mDialog.Connection, "TB_GN_INFO_REDIRECT", "INFO_FILTER").GetMaxLength().GetValueOrDefault();
        // OnPropertyChanged pushes each keystroke into the validator's InfoFilter. The error
        // provider bound to the same wrapper can then flag a bad filter while the user is typing.
        TextUserdefinedFilter.DataBindings.Add(new Binding("Text", mInfoRedirectWrapper, ReflectionUtilities.GetPropertyName((Expression<Func<InfoRedirectValidator, string>>)((InfoRedirectValidator infoRedirectVal) => infoRedirectVal.InfoFilter)), formattingEnabled: false, DataSourceUpdateMode.OnPropertyChanged));
        ErrorProviderInfoRedirect.DataSource = mInfoRedirectWrapper;
        // Only the first stored redirect is loaded, because the loop breaks after one pass.
        // Ticking the check box here raises its handler and enables Panel1.
        foreach (InfoRedirect infoRedirect in mCurrentInfoRedirectList)
        {
            mCurrentInfoRedirectItem = infoRedirect;
            CheckActivateRedirect.Checked = true;
            // An empty stored filter means a simple column-to-column relation, and any other
            // filter means a user-defined one.
            if (infoRedirect.InfoFilter.Length == 0)
            {
                OptionSimpleRelation.Checked = true;
            }
            else
            {
                OptionSimpleRelation.Checked = false;
            }

            // Both radio buttons are set explicitly. Checking the user-defined option raises its
            // handler, which writes a generated template into the filter box.
            OptionUserDefinedRelation.Checked = !OptionSimpleRelation.Checked;
            // An empty stored document name stands for the dialog's own document, the reverse of
            // the mapping in ButtonOK_Click.
            if (Operators.CompareString(infoRedirect.DialogDocumentName, "", TextCompare: false) == 0)
            {
                ComboTargetDocumentName.Text = TextCurrentDocumentName.Text;
            }
            else
            {
                ComboTargetDocumentName.Text = infoRedirect.DialogDocumentName;
            }

            // The table must be set after the document so that its list is already filled. The
            // columns are set after the table for the same reason.
            ComboTargetDialogName.Text = infoRedirect.DialogTableName;
            ComboCurrentColumn.Text = infoRedirect.FeatureClassColumnName;
            ComboTargetColumn.Text = infoRedirect.DialogColumnName;
            // This runs after the radio buttons are set, so the stored filter replaces any
            // generated template in the validator. ButtonOK_Click reads the filter back from here.
            mInfoRedirectWrapper.WrappedObject.InfoFilter = infoRedirect.InfoFilter;
            break;
        }

        // Without a stored redirect the defaults point at the same document and table, with FID on
        // both sides.
        if (mCurrentInfoRedirectItem == null)
        {
            ComboTargetDocumentName.Text = dialog.Document.Name;
            ComboTargetDialogName.Text = dialog.TableName;
            ComboCurrentColumn.Text = "FID";
            ComboTargetColumn.Text = "FID";
        }

        return ShowDialog();
    }

    /// <summary>
    /// The helper takes the error provider by reference and may replace the instance, so the result
    /// is assigned back through the property.
    /// </summary>
    private void InfoRedirectForm_Load(object sender, EventArgs e)
    {
        var errorProvider = ErrorProviderInfoRedirect;
        ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider);
        ErrorProviderInfoRedirect = errorProvider;
    }

    /// <summary>
    /// The selected document name is looked up among the application's open documents. Every table
    /// in that document's schema is listed as a possible target dialog.
    /// </summary>
    private void ComboTargetDocumentName_SelectedIndexChanged(object sender, EventArgs e)
    {
        string name = ComboTargetDocumentName.Text;
        var schemaInfo = mDialog.ApplicationObject.Documents[name].Connection.GetSchemaInfo();
        ComboTargetDialogName.Items.Clear();
        foreach (ITable allTable in schemaInfo.GetAllTables())
        {
            ComboTargetDialogName.Items.Add(allTable.Name);
        }
    }

    /// <summary>
    /// The two radio buttons share GroupBox1, so toggling one raises both handlers. This one alone
    /// decides which inputs are enabled: the column combos for a simple relation, or the filter box
    /// for a user-defined one.
    /// </summary>
    private void OptionSimpleRelation_CheckedChanged(object sender, EventArgs e)
    {
        bool @checked = OptionSimpleRelation.Checked;
        ComboCurrentColumn.Enabled = @checked;
        ComboTargetColumn.Enabled = @checked;
        TextUserdefinedFilter.Enabled = !@checked;
    }

    private void ComboCurrentColumn_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// The connection comes from whichever document is currently selected in the document combo. If
    /// the table is not found in that schema, the target column list is left empty. Blob columns
    /// are skipped, as they are for the current columns.
    /// </summary>
    private void ComboTargetDialogName_SelectedIndexChanged(object sender, EventArgs e)
    {
        string name = ComboTargetDocumentName.Text;
        Connection connection = mDialog.ApplicationObject.Documents[name].Connection;
        ISchemaInfo schemaInfo = connection.GetSchemaInfo();
        string tableName = ComboTargetDialogName.Text;
        ComboTargetColumn.Items.Clear();
        if (schemaInfo.TryGetTable(tableName, out var table))
        {
            foreach (IAttribute attribute in table.Attributes)
            {
                if (attribute.TopobaseDataType != DataType.Blob)
                {
                    ComboTargetColumn.Items.Add(attribute.Name);
                }
            }
        }
    }

    /// <summary>
    /// A template is built only when the user-defined option becomes checked; switching back to
    /// simple leaves the text as it is. With target column FID, current column FID and table T, the
    /// text becomes "FID in (select FID from T where {Fids})". {Fids} is kept as literal text.
    /// </summary>
    private void OptionUserDefinedRelation_CheckedChanged(object sender, EventArgs e)
    {
        if (OptionUserDefinedRelation.Checked)
        {
            TextUserdefinedFilter.Text = ComboTargetColumn.Text + " in (select " + ComboCurrentColumn.Text + " from " + TextCurrentDialogName.Text + " where {Fids})";
        }
    }

    /// <summary>
    /// Set by ShowDialog(Dialog). The OK handler and the combo handlers use it without a null
    /// check.
    /// </summary>
    private Dialog mDialog;

    /// <summary>
    /// Null until a stored redirect is loaded or ButtonOK_Click creates one. It is the item that OK
    /// edits or removes.
    /// </summary>
    private InfoRedirect? mCurrentInfoRedirectItem;

    /// <summary>
    /// The redirects stored for the dialog's table, read through the dialog's connection in
    /// ShowDialog.
    /// </summary>
    private InfoRedirectList mCurrentInfoRedirectList;

    /// <summary>
    /// Wraps the validator. It supplies IsValid and Error to ButtonOK_Click and acts as the data
    /// source for both the filter binding and the error provider.
    /// </summary>
    private DynamicValidationBaseNotifyWrapper<InfoRedirectValidator> mInfoRedirectWrapper;

    /// <summary>
    /// Holds the filter text being edited so it can be validated apart from any InfoRedirect.
    /// Through IExposeConnection it makes the dialog's connection available.
    /// </summary>
    internal class InfoRedirectValidator : IExposeConnection
    {
        private Dialog mDialog;

        private string? mInfoFilter;

        /// <summary>
        /// The property itself does no checking. The attribute names InfoRedirect's InfoFilter as
        /// the source of its validation rule.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(InfoRedirect), "InfoFilter")]
        public string? InfoFilter
        {
            get
            {
                return mInfoFilter;
            }

            set
            {
                mInfoFilter = value;
            }
        }

#pragma warning disable RCS1194
        /// <summary>
        /// A null dialog is rejected at once, because Connection would otherwise fail on its first
        /// read.
        /// </summary>
        public InfoRedirectValidator(Dialog dialog)
#pragma warning restore RCS1194
        {
            if (dialog is null)
            {
                throw new ArgumentNullException(nameof(dialog));
            }

            mDialog = dialog;
        }

        public Connection Connection
        {
            get
            {
                return mDialog.Connection;
            }
        }
    }
}
