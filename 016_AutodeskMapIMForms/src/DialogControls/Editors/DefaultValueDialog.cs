/*
 * Modal dialog for choosing or typing the default value of one form control's attribute. Init
 * fills the combo box from every AttributeDefaultValueType member that carries a
 * DefaultValueAdornerAttribute, keeps those that fit the control's column data type, and
 * preselects the stored default. When the user closes with OK, the closing handler turns the text
 * into a stored value. That value is either a known entry's key, possibly with user input put into
 * its pattern, or free text, which is checked as a number for numeric columns. A failed check
 * keeps the dialog open, and selection or text changes refresh the tooltip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Forms.My.Resources;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors;

internal class DefaultValueDialog : System.Windows.Forms.Form
{
    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Button _ButtonCancel;

    private System.Windows.Forms.Button _ButtonOK;

    private System.Windows.Forms.Label _LabelDefaultValue;

    private System.Windows.Forms.Button _ButtonHelp;

    private System.Windows.Forms.ToolTip _tpFormDefault;

    private System.Windows.Forms.ComboBox _ComboBoxDefaultValue;

    private Dialog mDialog;

    private DataTable mAllSysTables;

    private DataTable mAllFields;

    private Control mCtrlItem;

    /// <summary>
    /// Maps each adorned enum member's key, plus a stored user-defined default, to its item,
    /// including entries that the data type filter hides. Init uses it to tell known keys from
    /// user-defined text. A duplicate key would make Add throw.
    /// </summary>
    private IDictionary<string, DefaultValueComboBoxItem> knownKeyNamesToItems;

    /// <summary>
    /// The closing and help handlers are attached here. The combo box and help button handlers are
    /// wired by their property setters when InitializeComponent assigns those controls.
    /// </summary>
    public DefaultValueDialog()
    {
        HelpRequested += DefaultValueDialog_HelpRequested;
        FormClosing += HandleFormClosing;
        mAllSysTables = new DataTable();
        knownKeyNamesToItems = new Dictionary<string, DefaultValueComboBoxItem>();
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    internal virtual System.Windows.Forms.Button ButtonCancel
    {
        get => _ButtonCancel;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _ButtonCancel = value;
    }

    internal virtual System.Windows.Forms.Button ButtonOK
    {
        get => _ButtonOK;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _ButtonOK = value;
    }

    internal virtual System.Windows.Forms.Label LabelDefaultValue
    {
        get => _LabelDefaultValue;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _LabelDefaultValue = value;
    }

    /// <summary>
    /// Moves the Click handler from the old button to the new one, so a replaced button no longer
    /// calls ShowHelp.
    /// </summary>
    internal virtual System.Windows.Forms.Button ButtonHelp
    {
        get => _ButtonHelp;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = ButtonHelp_Click;
            System.Windows.Forms.Button buttonHelp = _ButtonHelp;
            if (buttonHelp != null)
            {
                buttonHelp.Click -= handler;
            }
            _ButtonHelp = value;
            buttonHelp = _ButtonHelp;
            if (buttonHelp != null)
            {
                buttonHelp.Click += handler;
            }
        }
    }

    internal virtual System.Windows.Forms.ToolTip tpFormDefault
    {
        get => _tpFormDefault;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _tpFormDefault = value;
    }

    /// <summary>
    /// Both handlers only refresh the tooltip. They are detached from a replaced combo box before
    /// they are attached to the new one.
    /// </summary>
    internal virtual System.Windows.Forms.ComboBox ComboBoxDefaultValue
    {
        get => _ComboBoxDefaultValue;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler selectedIndexChangedHandler = HandleDefaultSelected;
            EventHandler textChangedHandler = HandleTextChanged;
            System.Windows.Forms.ComboBox comboBoxDefaultValue = _ComboBoxDefaultValue;
            if (comboBoxDefaultValue != null)
            {
                comboBoxDefaultValue.SelectedIndexChanged -= selectedIndexChangedHandler;
                comboBoxDefaultValue.TextChanged -= textChangedHandler;
            }
            _ComboBoxDefaultValue = value;
            comboBoxDefaultValue = _ComboBoxDefaultValue;
            if (comboBoxDefaultValue != null)
            {
                comboBoxDefaultValue.SelectedIndexChanged += selectedIndexChangedHandler;
                comboBoxDefaultValue.TextChanged += textChangedHandler;
            }
        }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(DefaultValueDialog));
        ButtonCancel = new System.Windows.Forms.Button();
        ButtonOK = new System.Windows.Forms.Button();
        LabelDefaultValue = new System.Windows.Forms.Label();
        ComboBoxDefaultValue = new System.Windows.Forms.ComboBox();
        ButtonHelp = new System.Windows.Forms.Button();
        tpFormDefault = new System.Windows.Forms.ToolTip(components);
        SuspendLayout();
        ButtonCancel.BackColor = SystemColors.Control;
        ButtonCancel.DialogResult = DialogResult.Cancel;
        componentResourceManager.ApplyResources(ButtonCancel, "ButtonCancel");
        ButtonCancel.Name = "ButtonCancel";
        ButtonCancel.UseVisualStyleBackColor = true;
        ButtonOK.BackColor = SystemColors.Control;
        ButtonOK.DialogResult = DialogResult.OK;
        componentResourceManager.ApplyResources(ButtonOK, "ButtonOK");
        ButtonOK.Name = "ButtonOK";
        ButtonOK.UseVisualStyleBackColor = true;
        componentResourceManager.ApplyResources(LabelDefaultValue, "LabelDefaultValue");
        LabelDefaultValue.Name = "LabelDefaultValue";
        componentResourceManager.ApplyResources(ComboBoxDefaultValue, "ComboBoxDefaultValue");
        ComboBoxDefaultValue.Name = "ComboBoxDefaultValue";
        componentResourceManager.ApplyResources(ButtonHelp, "ButtonHelp");
        ButtonHelp.Name = "ButtonHelp";
        ButtonHelp.UseVisualStyleBackColor = true;
        AcceptButton = ButtonOK;
        componentResourceManager.ApplyResources(this, "$this");
        BackColor = SystemColors.Control;
        CancelButton = ButtonCancel;
        Controls.Add(ButtonHelp);
        Controls.Add(ComboBoxDefaultValue);
        Controls.Add(LabelDefaultValue);
        Controls.Add(ButtonCancel);
        Controls.Add(ButtonOK);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Name = "DefaultValueDialog";
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Must run before each ShowDialog because it rebinds everything to the given control. It
    /// clears earlier entries so that one dialog instance can be reused, as DefaultValueEditor does
    /// in its retry loop.
    /// </summary>
    public void Init(Control value)
    {
        mCtrlItem = value;
        mDialog = mCtrlItem.Dialog;
        mDialog.Document.LocateForm(this, false);
        knownKeyNamesToItems.Clear();
        ComboBoxDefaultValue.Items.Clear();
        List<DefaultValueComboBoxItem> list = new List<DefaultValueComboBoxItem>();
        Array values = System.Enum.GetValues(typeof(AttributeDefaultValueType));
        System.Collections.IEnumerator enumerator = default(System.Collections.IEnumerator);
        try
        {
            enumerator = values.GetEnumerator();
            while (enumerator.MoveNext())
            {
                AttributeDefaultValueType attributeDefaultValueType = (AttributeDefaultValueType)RuntimeHelpers.GetObjectValue(enumerator.Current);
                // Reads the adorner attribute from the enum member's field by reflection. Members
                // without one are skipped and never become items.
                DefaultValueAdornerAttribute[] adorners = (DefaultValueAdornerAttribute[])typeof(AttributeDefaultValueType).GetMember(System.Enum.GetName(typeof(AttributeDefaultValueType), attributeDefaultValueType))[0].GetCustomAttributes(typeof(DefaultValueAdornerAttribute), inherit: true);
                if (adorners.Length == 0)
                {
                    continue;
                }
                DefaultValueAdornerAttribute defaultValueAdornerAttribute = adorners[0];
                string key = defaultValueAdornerAttribute.Key;
                string name = Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription(attributeDefaultValueType);
                DefaultValueComboBoxItem defaultValueComboBoxItem = new DefaultValueComboBoxItem();
                defaultValueComboBoxItem.Name = name;
                defaultValueComboBoxItem.Description = Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumExtendedDescription(attributeDefaultValueType);
                defaultValueComboBoxItem.Key = key;
                defaultValueComboBoxItem.Type = attributeDefaultValueType;
                defaultValueComboBoxItem.UserDefinedValuePattern = defaultValueAdornerAttribute.UserDefinedValuePattern;
                defaultValueComboBoxItem.UserDefinedValueNameResourceKey = defaultValueAdornerAttribute.UserDefinedValueNameResourceKey;
                defaultValueComboBoxItem.FormatSpecifier = defaultValueAdornerAttribute.FormatSpecifier;
                // The key is registered before the data type filter, so the keys of hidden entries
                // still count as known in the user-defined test below.
                knownKeyNamesToItems.Add(key, defaultValueComboBoxItem);
                // An entry is listed only if its adorner allows all data types or names the
                // control's column type.
                if (defaultValueAdornerAttribute.AllDataTypes || defaultValueAdornerAttribute.TargetDataTypes.Contains<Autodesk.Map.IM.Data.DataType>(mCtrlItem.ColumnDefinition.Type))
                {
                    list.Add(defaultValueComboBoxItem);
                }
            }
        }
        finally
        {
            if (enumerator is IDisposable)
            {
                (enumerator as IDisposable).Dispose();
            }
        }
        // Ordinal sort by localized name, so any name starting with an uppercase letter comes
        // before one starting with a lowercase letter.
        list.Sort((DefaultValueComboBoxItem x, DefaultValueComboBoxItem y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));
        string valueDefault = mCtrlItem.ValueDefault;
        bool noStoredDefault = string.IsNullOrEmpty(valueDefault);
        // A non-empty stored default that is not a known key is treated as user-defined text, for
        // example a literal such as "42".
        bool isUserDefinedDefault = !noStoredDefault && !knownKeyNamesToItems.ContainsKey(valueDefault);
        if (isUserDefinedDefault)
        {
            DefaultValueComboBoxItem userDefinedItem = new DefaultValueComboBoxItem();
            userDefinedItem.Name = valueDefault;
            userDefinedItem.Type = AttributeDefaultValueType.UserDefined;
            // The stored text is parsed to learn which type it refers to. A None result later
            // makes TryFormClosing treat this entry like free text.
            AttributeDefaultValue attributeDefaultValue = new AttributeDefaultValue(valueDefault);
            AttributeDefaultValueType type = attributeDefaultValue.Type;
            userDefinedItem.DefaultTypeReference = type;
            // Inserted at index 0, so the current custom value leads the sorted list.
            list.Insert(0, userDefinedItem);
            knownKeyNamesToItems.Add(valueDefault, userDefinedItem);
        }
        ComboBoxDefaultValue.DataSource = list;
        ComboBoxDefaultValue.DisplayMember = "Name";
        ComboBoxDefaultValue.ValueMember = "Type";
        // Cleared first so that a control without a stored default opens with no selection rather
        // than the first list entry.
        ComboBoxDefaultValue.SelectedIndex = -1;
        DefaultValueComboBoxItem storedItem = null;
        if (isUserDefinedDefault)
        {
            // Selects by the Type value member, which picks the first list entry whose Type is
            // UserDefined. The inserted user-defined item sits at index 0.
            ComboBoxDefaultValue.SelectedValue = AttributeDefaultValueType.UserDefined;
        }
        else if (!noStoredDefault && knownKeyNamesToItems.TryGetValue(valueDefault, out storedItem) && storedItem != null)
        {
            ComboBoxDefaultValue.SelectedItem = storedItem;
        }
    }

    private void ButtonHelp_Click(object sender, EventArgs e)
    {
        ShowHelp();
    }

    private void DefaultValueDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        ShowHelp();
    }

    private void ShowHelp()
    {
        mCtrlItem.Application.ShowHelp(Resources.Help_DefaultValueDialog);
    }

    /// <summary>
    /// Only OK closes that are not already cancelled are validated. When TryFormClosing returns
    /// false the close is cancelled and the dialog stays open.
    /// </summary>
    private void HandleFormClosing(object sender, FormClosingEventArgs e)
    {
        if (!e.Cancel && DialogResult == DialogResult.OK && !TryFormClosing())
        {
            e.Cancel = true;
        }
    }

    /// <summary>
    /// Writes the chosen default into the control and returns true, or shows a message and returns
    /// false. The trimmed text is matched against item names, not keys, so typing a localized name
    /// picks its entry.
    /// </summary>
    private bool TryFormClosing()
    {
        string enteredText = ComboBoxDefaultValue.Text.Trim();
        // Blank or whitespace-only text clears the stored default.
        if (enteredText.Length == 0)
        {
            mCtrlItem.ValueDefault = string.Empty;
            return true;
        }
        DefaultValueComboBoxItem defaultValueComboBoxItem = null;
        // Uses an exact, case-sensitive name match. If two items share a name, the first one wins.
        object[] matches = ComboBoxDefaultValue.Items.Cast<object>().Where(cbEntry => cbEntry is DefaultValueComboBoxItem item && item.Name == enteredText).Select(cbEntry => cbEntry).ToArray();
        if (matches.Length != 0)
        {
            defaultValueComboBoxItem = (DefaultValueComboBoxItem)matches[0];
        }
        // A user-defined item whose stored text parsed to no type is skipped here and handled as
        // free text below.
        if (defaultValueComboBoxItem != null && !(defaultValueComboBoxItem.Type == AttributeDefaultValueType.UserDefined && defaultValueComboBoxItem.DefaultTypeReference == AttributeDefaultValueType.None))
        {
            if (defaultValueComboBoxItem.Type == AttributeDefaultValueType.UserDefined)
            {
                // A user-defined entry keeps the typed text itself, not a key.
                mCtrlItem.ValueDefault = enteredText;
                return true;
            }
            string userDefinedValuePattern = defaultValueComboBoxItem.UserDefinedValuePattern;
            string valueDefault;
            if (!string.IsNullOrEmpty(userDefinedValuePattern))
            {
                InputBox inputBox = new InputBox();
                string prompt = null;
                if (!string.IsNullOrEmpty(defaultValueComboBoxItem.UserDefinedValueNameResourceKey))
                {
                    // The prompt comes from the item's resource key when that lookup yields text.
                    // Otherwise the generic prompt is used.
                    prompt = Resources.ResourceManager.GetString(defaultValueComboBoxItem.UserDefinedValueNameResourceKey, Resources.Culture);
                }
                if (string.IsNullOrEmpty(prompt))
                {
                    prompt = Resources.SpecifyUserDefinedDefaultValue;
                }
                string userInput = inputBox.ShowSynchronous(prompt, ProductInfo.CurrentProductName, -1);
                if (string.IsNullOrEmpty(userInput))
                {
                    // An empty answer keeps the dialog open, so the user can try again or pick
                    // another entry.
                    TaskDialog.Show(this, Resources.MsgUserDefinedValueRequiredForDefaultValueType, ProductInfo.CurrentProductName, TaskDialogButtons.Ok, TaskDialogIcons.Information, string.Empty, false);
                    return false;
                }
                // Every occurrence of the placeholder is replaced. For example, key "NEXT(#)" with
                // pattern "#" and input "7" becomes "NEXT(7)".
                valueDefault = defaultValueComboBoxItem.Key.Replace(userDefinedValuePattern, userInput);
            }
            else
            {
                valueDefault = defaultValueComboBoxItem.Key;
            }
            mCtrlItem.ValueDefault = valueDefault;
            string formatSpecifier = defaultValueComboBoxItem.FormatSpecifier;
            // Only text box controls take a format, set from the item's specifier, which is empty
            // unless the adorner supplied one.
            if (mCtrlItem is TextBox textBox)
            {
                textBox.DateFormat = formatSpecifier;
            }
            return true;
        }
        // Free text on a numeric column must parse as a double in the current culture and pass the
        // column's own validation. Other column types store the text unchanged.
        if (mCtrlItem.ColumnDefinition.Type == Autodesk.Map.IM.Data.DataType.Number)
        {
            if (!double.TryParse(enteredText, out var number))
            {
                TaskDialog.Show(this, Resources.DefaultValueNumberMessage, ProductInfo.CurrentProductName, TaskDialogButtons.Ok, TaskDialogIcons.Error, string.Empty, false);
                return false;
            }
            Autodesk.Map.IM.Data.Attribute columnDefinition = mCtrlItem.ColumnDefinition;
            Autodesk.Map.IM.Data.DAL.Schema.AttributeValidationResult val = columnDefinition.IsValid(number);
            if (val != Autodesk.Map.IM.Data.DAL.Schema.AttributeValidationResult.Succeed)
            {
                TaskDialog.Show(this, Autodesk.Map.IM.Data.Extensions.GetValidationErrorMessage(columnDefinition, val, true, true), ProductInfo.CurrentProductName, TaskDialogButtons.Ok, TaskDialogIcons.Error, string.Empty, false);
                return false;
            }
        }
        mCtrlItem.ValueDefault = enteredText;
        return true;
    }

    private void HandleDefaultSelected(object sender, EventArgs e)
    {
        UpdateTooltip();
    }

    private void HandleTextChanged(object sender, EventArgs e)
    {
        UpdateTooltip();
    }

    /// <summary>
    /// When no item is selected, the tooltip is set to an empty string.
    /// </summary>
    private void UpdateTooltip()
    {
        DefaultValueComboBoxItem defaultValueComboBoxItem = (DefaultValueComboBoxItem)ComboBoxDefaultValue.SelectedItem;
        string toolTip = string.Empty;
        if (defaultValueComboBoxItem != null)
        {
            toolTip = defaultValueComboBoxItem.Description;
        }
        tpFormDefault.SetToolTip(ComboBoxDefaultValue, toolTip);
    }
}
