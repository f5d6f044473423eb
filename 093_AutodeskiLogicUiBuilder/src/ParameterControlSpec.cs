/*
 * Binds form controls to a named Inventor parameter. The base spec stores the parameter name and
 * the chosen control type, answers dependency and existence checks, and renames the parameter. The
 * subclasses build the control that EditControlType picks: a text box, track bar, memo, combo box,
 * list box, radio group, check box or True/False combo. On each refresh, UpdateValue reads the
 * parameter through connector.InventorConnector and writes it into whatever this.Control holds,
 * found by type. A value flagged as overridden is shown as text, a grayed state or an extra entry,
 * not as a normal selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilder.Resources;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder
{
    public class ParameterControlSpec : ValueControlSpec
    {
        /// <summary>
        /// This name is returned as the display name and matched by DependsOnParameter,
        /// TestConnection and RenameParameter; every refresh reads the parameter by this name.
        /// </summary>
        public string ParameterName { get; set; }
        
        /// <summary>
        /// Picks which control CreateControl builds. Each subclass constructor sets its own default
        /// (TextBox, ComboBox or TrueOrFalse), and the overrides test it for TrackBar,
        /// MultilineTextBox, RadioGroup, ListBox or CheckBox.
        /// </summary>
        public ControlType EditControlType { get; set; }

        public override ModelUiTreeNodeType ModelUiTreeNodeType { get { return ModelUiTreeNodeType.Parameter; } }
        
        public override string LocalizedTypeName { get { return UiElementNames.Parameter; } }
        
        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }
        
        public override string InventorObjectDisplayName { get { return ParameterName; } }

        /// <summary>
        /// A null or empty name returns true for every parameter spec. Otherwise only an exact,
        /// case-sensitive match with ParameterName counts.
        /// </summary>
        public override bool DependsOnParameter(string parameterName)
        {
            return string.IsNullOrEmpty(parameterName) || parameterName == this.ParameterName;
        }

        /// <summary>
        /// The control counts as connected exactly when the connector reports that a parameter with
        /// this name exists.
        /// </summary>
        internal override bool TestConnection(FormSpecificationWithConnector connector)
        {
            return connector.InventorConnector.ParameterExists(this.ParameterName);
        }

        /// <summary>
        /// The base rename always runs first. If oldName is this spec's parameter, the spec is
        /// renamed and true is returned whatever the base returned; otherwise the base result is
        /// passed through unchanged.
        /// </summary>
        public override bool RenameParameter(string oldName, string newName)
        {
            var result = base.RenameParameter(oldName, newName);
            if (oldName == this.ParameterName)
            {
                this.ParameterName = newName;

                // also try to update the name if it matches the old name of the parameter
                if (!String.IsNullOrEmpty(this.Name))
                {
                    // String.Replace swaps every occurrence of oldName in the label. For example,
                    // renaming Length to Width turns the label "Length (mm)" into "Width (mm)".
                    this.Name = this.Name.Replace(oldName, newName);
                }
                return true;
            }
            return result;
        }
    }

    /// <summary>
    /// Defaults to a plain text box. CreateControl is not overridden here, and refresh copies the
    /// parameter's value string into the editor.
    /// </summary>
    public class SimpleParameterControlSpec : ParameterControlSpec
    {
        public SimpleParameterControlSpec()
        {
            this.EditControlType = ControlType.TextBox;
        }

        /// <summary>
        /// Only a TextEdit control is refreshed; any other control type is ignored here.
        /// </summary>
        public override void UpdateValue(FormSpecificationWithConnector connector)
        {
            var textEdit = this.Control as DevExpress.XtraEditors.TextEdit;
            if (textEdit != null)
            {
                var parameterValue = connector.InventorConnector.GetParameterValue(this.ParameterName);
                // Text is written only when it differs from the value string, so an unchanged
                // value leaves the editor as it is.
                if (textEdit.Text != parameterValue.Value)
                {
                    textEdit.Text = parameterValue.Value;
                }
            }
        }
    }

    /// <summary>
    /// Adds track-bar settings. CreateControl builds a TrackBarWithText when EditControlType is
    /// TrackBar and a text edit otherwise, and UpdateValue handles both kinds.
    /// </summary>
    public class NumericParameterControlSpec : SimpleParameterControlSpec
    {
        /// <summary>
        /// Passed to the TrackBarWithText constructor. The constructor creates it, so it starts out
        /// non-null.
        /// </summary>
        public TrackBarProperties TrackBarProperties { get; set; }

        public NumericParameterControlSpec()
        {
            // Created here so that a track bar can be built even if no settings were assigned.
            this.TrackBarProperties = new TrackBarProperties();
        }

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }

        public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
        {
            if (this.EditControlType == ControlType.TrackBar)
            {
                // Have to handle our own text editor text changes because we don't have a textBox1_Validating method in the generated code for TrackBarWithText

                var trackBar = new TrackBarWithText(this.TrackBarProperties);
                // With internal handling off, typed text reaches the form only through the
                // Validating handler wired below to the inner textEdit1.
                trackBar.UseInternalTextEditHandling = false;
                // Slider moves are reported to the form through the handlers'
                // TrackBarWithTextValueChanged.
                trackBar.ValueChanged += controlHandlers.TrackBarWithTextValueChanged;
                
                // Text value handler
                trackBar.textEdit1.Validating += controlHandlers.TextEditValidating;

                // Key Handlers
                controlHandlers.AddBaseEditHandlers(trackBar.textEdit1);

                // The inner editor's Tag points back to this spec, so a handler that receives
                // textEdit1 as sender can reach the spec.
                trackBar.textEdit1.Tag = this;
                trackBar.ReadOnly = this.ReadOnly;
                trackBar.ToolTip = this.ToolTip;

                // A read-only track bar is also taken out of the tab order.
                if (this.ReadOnly)
                {
                    trackBar.TabStop = false;
                }
                SetControlProperties(trackBar, controlName);
                return trackBar;
            }
            else 
            {
                // The base class uses InventorConnector when it has it - we don't want this because of the units. 
                // So we call the CreateTextEditControl defined in ControlSpec.
                var baseControl = CreateTextEditControl(controlName, this.ReadOnly, controlHandlers);
                // Validating is attached here as well, so text typed into the plain editor reaches
                // TextEditValidating just as in the track-bar branch.
                baseControl.Validating += controlHandlers.TextEditValidating;
                return baseControl;
            }
        }

        /// <summary>
        /// A TextEdit is refreshed through the simple text path. A TrackBarWithText is updated only
        /// when its text differs from the parameter's value string.
        /// </summary>
        public override void UpdateValue(FormSpecificationWithConnector connector)
        {
            var textEdit = this.Control as DevExpress.XtraEditors.TextEdit;
            if (textEdit != null)
            {
                base.UpdateValue(connector);
            }
            else
            {
                var trackBarWithText = this.Control as TrackBarWithText;
                if (trackBarWithText != null)
                {
                    var valueWithOverride = connector.InventorConnector.GetParameterValue(this.ParameterName);
                    if (trackBarWithText.textEdit1.Text != valueWithOverride.Value)
                    {
                        // A normal value sets both the slider position and the text. An overridden
                        // value only sets the override text.
                        if (!valueWithOverride.IsOverridden)
                        {
                            // The numeric value is read separately and only on the non-overridden
                            // path. SetValue then receives the double and its display string
                            // together.
                            var doubleValue = connector.InventorConnector.GetParameterDoubleValue(this.ParameterName);
                            trackBarWithText.SetValue(doubleValue.Value, valueWithOverride.Value);
                        }
                        else
                        {
                            trackBarWithText.SetOverrideValue(valueWithOverride.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the track bar from the parameter's double value. It does nothing when the control
        /// is not a TrackBarWithText or the value is overridden.
        /// </summary>
        public void UpdateTrackBarValue(InventorConnector inventorConnector)
        {
            var trackBarWithText = this.Control as TrackBarWithText;
            if (trackBarWithText == null)
                return;

            var valueWithOverride = inventorConnector.GetParameterDoubleValue(this.ParameterName);
            if (!valueWithOverride.IsOverridden)
            {
                trackBarWithText.SetDoubleValue(valueWithOverride.Value);
            }
        }
    }
 
    /// <summary>
    /// Builds a MemoEdit for MultilineTextBox and a plain text edit otherwise. MemoEdit derives
    /// from DevExpress TextEdit, so the inherited UpdateValue refreshes either one.
    /// </summary>
    public class TextParameterControlSpec : SimpleParameterControlSpec
    {
        public int MinimumLinesToShow { get; set; }

        public TextParameterControlSpec()
        {
            // Two lines by default. Zero or less leaves the memo without a font-based minimum
            // height.
            this.MinimumLinesToShow = 2;
        }

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }

        public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
        {
            if (this.EditControlType == ControlType.MultilineTextBox)
            {
                var memo = new DevExpress.XtraEditors.MemoEdit();

                // The memo gets the same base edit handlers as the other editors, but no
                // Validating handler is attached in this branch.
                controlHandlers.AddBaseEditHandlers(memo);

                memo.Properties.ReadOnly = ReadOnly;
                // A read-only memo is also removed from the tab order.
                if (ReadOnly)
                {
                    memo.TabStop = false;
                }
                // A positive line count reserves a minimum height from GetVerticalSizeByFont. For
                // example, the default 2 asks for the height of two lines in the control's font.
                if (this.MinimumLinesToShow > 0)
                {
                    memo.MinimumSize = GetVerticalSizeByFont(this.MinimumLinesToShow);
                }
                SetControlProperties(memo, controlName);
                return memo;
            }
            else
            {
                var textEdit = CreateTextEditControl(controlName, 
                                                     this.ReadOnly, 
                                                     controlHandlers
                                                     );
                return textEdit; 
            }
        }
    }

    /// <summary>
    /// Shows a parameter's list of allowed values as a combo box (the default), a list box or a
    /// radio group. Each refresh reads the list again, rebuilds the items only when they changed,
    /// and then selects the item that matches the current value.
    /// </summary>
    public class MultiValueParameterControlSpec : ParameterControlSpec
    {
        /// <summary>
        /// Assigned only when CreateMultiValueControl builds a read-only list box. That object is
        /// given the list box and the handlers' read-only back color, in place of the
        /// selection-changed handler.
        /// </summary>
        private ReadOnlyListBoxControlHandlers readOnlyListBoxHandlers;

        /// <summary>
        /// When false, or when the spec is read-only, the combo box's text editor is disabled, so
        /// only listed items can be chosen.
        /// </summary>
        public bool AllowCustomValues { get; set; }

        /// <summary>
        /// Minimum to number of items that are shown for a ListBox.
        /// </summary>
        public int MinimumItemsToShow { get; set; }

        /// <summary>
        /// Applied to the radio group only when it is zero or more. The default 1 lays the items
        /// out in a single column.
        /// </summary>
        public int RadioGroupColumnCount { get; set; }

        public MultiValueParameterControlSpec()
        {
            this.EditControlType = ControlType.ComboBox;
            this.MinimumItemsToShow = 2;
            this.RadioGroupColumnCount = 1;
        }

        /// <summary>
        /// Items are not filled here; UpdateMultiValueControl adds them on each refresh. isReadOnly
        /// combines the spec's flag with the handlers' flag. Only the list-box branch uses it; the
        /// combo branch tests the spec's ReadOnly alone, and the radio group tests neither.
        /// </summary>
        public Control CreateMultiValueControl(FormControlHandlers controlHandlers)
        {
            bool isReadOnly = ReadOnly || controlHandlers.ReadOnly;

            if (this.EditControlType == ControlType.RadioGroup)
            {
                var radioGroup = new DevExpress.XtraEditors.RadioGroup();
                if (this.RadioGroupColumnCount >= 0)
                {
                    radioGroup.Properties.Columns = this.RadioGroupColumnCount;
                }
                // The radio group is returned with no items and no read-only setup; its items
                // arrive with the first update.
                radioGroup.EditValueChanged += controlHandlers.RadioGroupEditValueChanged;
                return radioGroup;
            }

            if (this.EditControlType == ControlType.ListBox)
            {
                var listBox = new DevExpress.XtraEditors.ListBoxControl();
                // A positive count reserves a font-based height for that many rows. For example,
                // the default 2 reserves two rows.
                if (this.MinimumItemsToShow > 0)
                {
                    listBox.MinimumSize = GetVerticalSizeByFont(this.MinimumItemsToShow);
                }
                // A writable list box reports selection changes to the form. A read-only one gets
                // no selection handler and is handed to ReadOnlyListBoxControlHandlers instead.
                if (!isReadOnly)
                {
                    listBox.SelectedValueChanged += controlHandlers.ListBoxSelectedValueChanged;
                }
                else
                {
                    this.readOnlyListBoxHandlers = new ReadOnlyListBoxControlHandlers(listBox, controlHandlers.ReadOnlyBackColor);
                }
                return listBox;
            }

            var comboBox = new DevExpress.XtraEditors.ComboBoxEdit();

            // The combo box gets the same validating and base edit handlers as a text edit, plus a
            // separate selection-changed handler.
            comboBox.Validating += controlHandlers.TextEditValidating;
            controlHandlers.AddBaseEditHandlers(comboBox);

            comboBox.SelectedValueChanged += controlHandlers.ComboBoxEditSelectedValueChanged;

            // If we are using a read-only value we want the item to be locked and not allow typing of other values into a text box
            // If the user decides to remove an override, they need to use the context menu to do it
            if (ReadOnly || AllowCustomValues == false)
            {
                comboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            }
            else
            {
                // When typing is allowed, pressing Enter also validates the typed value.
                comboBox.Properties.ValidateOnEnterKey = true;
            }
            return comboBox;
        }

        public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
        {
            // The control is built first, then the shared control properties are applied with the
            // given name.
            Control control = this.CreateMultiValueControl(controlHandlers);
            this.SetControlProperties(control, controlName);
            return control;
        }

        /// <summary>
        /// Picks the update by the runtime type of Control: a WinForms ComboBox first, then
        /// DevExpress ComboBoxEdit, ListBoxControl and RadioGroup. A null or any other control is
        /// left untouched.
        /// </summary>
        public override void UpdateValue(FormSpecificationWithConnector connector)
        {
            var comboBox = this.Control as ComboBox;
            if (comboBox != null)
            {
                this.UpdateMultiValueControl(connector.InventorConnector, comboBox);
            }
            else
            {
                var comboBoxEdit = this.Control as DevExpress.XtraEditors.ComboBoxEdit;
                if (comboBoxEdit != null)
                {
                    this.UpdateMultiValueControl(connector.InventorConnector, comboBoxEdit);
                }
                else 
                {
                    var listBoxControl = this.Control as DevExpress.XtraEditors.ListBoxControl;
                    if (listBoxControl != null)
                    {
                        this.UpdateMultiValueControl(connector.InventorConnector, listBoxControl);
                    }
                    else
                    {
                        var radioGroup = this.Control as DevExpress.XtraEditors.RadioGroup;
                        if (radioGroup != null)
                        {
                            this.UpdateMultiValueControl(connector.InventorConnector, radioGroup);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Updates the combo box from the values of the parameter.
        /// </summary>
        /// <param name="inventorConnector">The InventorConnector object</param>
        /// <param name="comboBox">The combo box to update</param>
        internal void UpdateMultiValueControl(InventorConnector inventorConnector, ComboBox comboBox)
        {
            // replace all the items
            var multivalues = inventorConnector.GetMultiValueList(this.ParameterName);

            // ListsAreEqual compares the current items with the fresh list. Items are cleared and
            // added again only when they differ, so an unchanged list keeps its items.
            var itemsChanged = !ParameterUtility.ListsAreEqual(comboBox.Items, multivalues);
            if (itemsChanged)
            {
                comboBox.Items.Clear();
                // We need to do it explicitly since replacing the values showed some glitches (slowly fill-up).
                foreach (var multiValue in multivalues)
                {
                    comboBox.Items.Add(multiValue);
                }
            }

            var parameterValue = inventorConnector.GetParameterValue(this.ParameterName);

            // FindValueInList receives the overridden flag and returns the matching item object,
            // or null. Without a match, the value string goes into Text so that the value is still
            // shown.
            var matchingItem = inventorConnector.FindValueInList(this.ParameterName, comboBox.Items, parameterValue.IsOverridden);
            if (matchingItem != null)
            {
                comboBox.SelectedItem = matchingItem;
            }
            else
            {
                comboBox.Text = parameterValue.Value;
            }
        }
        
        internal void UpdateMultiValueControl(InventorConnector inventorConnector, DevExpress.XtraEditors.ComboBoxEdit comboBox)
        {
            var multiValues = inventorConnector.GetMultiValueList(this.ParameterName);

            var itemsChanged = !ParameterUtility.ListsAreEqual(comboBox.Properties.Items, multiValues);
            if (itemsChanged)
            {
                comboBox.Properties.Items.Clear();
                // The items are added in a single AddRange call, unlike the one-by-one loops in
                // the other overloads.
                comboBox.Properties.Items.AddRange(multiValues as System.Collections.ICollection);
            }

            var parameterValue = inventorConnector.GetParameterValue(this.ParameterName);

            // Matching runs against Properties.Items, which now hold the current list.
            var matchingItem = inventorConnector.FindValueInList(this.ParameterName, comboBox.Properties.Items, parameterValue.IsOverridden);
            if (matchingItem != null)
            {
                comboBox.SelectedItem = matchingItem;
            }
            else
            {
                // Without a matching item, the parameter's value string becomes the editor text.
                // This is how an overridden or unlisted value appears.
                comboBox.Text = parameterValue.Value;
            }
        }

        internal void UpdateMultiValueControl(InventorConnector inventorConnector, DevExpress.XtraEditors.ListBoxControl listBox)
        {
            // replace all the items
            var multiValues = inventorConnector.GetMultiValueList(this.ParameterName);

            // The list box is compared and rebuilt the same way as the combo boxes.
            var itemsChanged = !ParameterUtility.ListsAreEqual(listBox.Items, multiValues);
            if (itemsChanged)
            {
                listBox.Items.Clear();
                // We need to do it explicitly since replacing the values showed some glitches (slowly fill-up).
                foreach (var multiValue in multiValues)
                {
                    listBox.Items.Add(multiValue);
                }
            }

            var parameterValue = inventorConnector.GetParameterValue(this.ParameterName);

            var matchingItem = inventorConnector.FindValueInList(this.ParameterName, listBox.Items, parameterValue.IsOverridden);
            if (matchingItem != null)
            {
                listBox.SelectedValue = matchingItem;
            }
            else
            {
                // A list box has no free text, so a value without a match clears the selection:
                // SelectedValue becomes null and SelectedIndex -1.
                listBox.SelectedValue = null;
                listBox.SelectedIndex = -1;
            }
        }

        internal void UpdateMultiValueControl(InventorConnector inventorConnector, DevExpress.XtraEditors.RadioGroup radioGroup)
        {
            var multiValues = inventorConnector.GetMultiValueList(this.ParameterName);

            // Radio items are compared as strings taken from RadioGroupStrings.
            var radioGroupStrings = ParameterUtility.RadioGroupStrings(radioGroup);
            var itemsChanged = !ParameterUtility.ListsAreEqual(radioGroupStrings, multiValues); 
            if (itemsChanged)
            {
                radioGroup.Properties.Items.Clear();
                foreach (var multiValue in multiValues)
                {
                    // Each item uses the value string as both its value and its caption.
                    var element = new DevExpress.XtraEditors.Controls.RadioGroupItem(multiValue, multiValue);
                    radioGroup.Properties.Items.Add(element);
                }   
                // After a rebuild, the strings are read again so that matching uses the new items.
                radioGroupStrings = ParameterUtility.RadioGroupStrings(radioGroup);
            }

            var parameterValue = inventorConnector.GetParameterValue(this.ParameterName);

            // FindValueInList returns an object, but the radio group needs an index. The strings
            // are scanned for the first one equal to matchingItem.ToString(); for example, with
            // values A, B and C, a match of B selects index 1. If no string is equal,
            // SelectedIndex stays as it was.
            var matchingItem = inventorConnector.FindValueInList(this.ParameterName, radioGroupStrings, parameterValue.IsOverridden);
            if (matchingItem == null)
            {
                // With no match, no radio button is selected.
                radioGroup.SelectedIndex = -1;
            }
            else
            {
                int index = 0;
                foreach (var item in radioGroupStrings)
                {
                    if (item == matchingItem.ToString())
                    {
                        radioGroup.SelectedIndex = index;
                        break;
                    }
                    ++index;
                }
            }
        }
        
        public override void InitializeLayout(DevExpress.XtraLayout.LayoutControlItem controlItem)
        {
            base.InitializeLayout(controlItem);
        }
    }

    /// <summary>
    /// Differs from the text variant only in the edit view the factory builds; control creation and
    /// refresh are inherited.
    /// </summary>
    public class MultiValueNumericParameterControlSpec : MultiValueParameterControlSpec
    {
        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }
    }
    /// <summary>
    /// Differs from the numeric variant only in the edit view the factory builds; control creation
    /// and refresh are inherited.
    /// </summary>
    public class MultiValueTextParameterControlSpec : MultiValueParameterControlSpec
    {
        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }
    }

    /// <summary>
    /// Shows a True/False parameter as a CheckEdit, or by default as a combo box with True and
    /// False items and no typing. An overridden value appears as a grayed check, or as an extra
    /// first combo item that holds the override text.
    /// </summary>
    public class BooleanParameterControlSpec : ParameterControlSpec
    {
        /// <summary>
        /// Records whether the combo's first item is currently an override entry.
        /// EnsureCorrectMenuItems compares it with the needed state to decide whether to rebuild.
        /// The flag belongs to the spec, not to the control, so a newly built combo relies on the
        /// item-count test to be filled.
        /// </summary>
        private bool hasOverrideInMenu;

        public BooleanParameterControlSpec()
        {
            this.EditControlType = ControlType.TrueOrFalse;
        }

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }

        public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
        {
            if (this.EditControlType == ControlType.CheckBox)
            {
                return CreateCheckControl(controlName, controlHandlers);
            }
            else
            {
                return CreateTrueOrFalseControl(controlName, controlHandlers);
            }
        }

        private Control CreateCheckControl(string controlName, FormControlHandlers handlers)
        {
            var checkEdit = new DevExpress.XtraEditors.CheckEdit();
            // The caption is cleared so the check box shows no text beside the box.
            checkEdit.Text = string.Empty;
            checkEdit.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style1;
            // Every check box, read-only or not, reports CheckChanged to the form.
            checkEdit.CheckedChanged += handlers.CheckChanged;

            this.SetControlProperties(checkEdit, controlName);
            return checkEdit;
        }

        private Control CreateTrueOrFalseControl(string controlName, FormControlHandlers handlers)
        {
            bool isReadOnly = ReadOnly || handlers.ReadOnly;

            var comboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            comboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            // A read-only combo is built the same way but without the selection handler, so
            // choosing an item is not reported.
            if (!isReadOnly)
            {
                comboBox.SelectedValueChanged += handlers.ComboBoxEditSelectedValueChanged;
            }

            this.SetControlProperties(comboBox, controlName);
            return comboBox;
        }


        public override void InitializeLayout(LayoutControlItem controlItem)
        {
            base.InitializeLayout(controlItem);
        }

        public override void UpdateValue(FormSpecificationWithConnector connector)
        {
            var parameterValue = connector.InventorConnector.GetParameterValue(this.ParameterName);

            // The comparison with "True" is exact and case-sensitive, so "true" or "1" counts as
            // false.
            bool parameterValueIsTrue = parameterValue.Value == "True";

            var checkEdit = this.Control as DevExpress.XtraEditors.CheckEdit;
            if (checkEdit != null)
            {
                // Graying is allowed only while the value is overridden, and the indeterminate
                // state stands for the override. A non-overridden value sets Checked instead.
                checkEdit.Properties.AllowGrayed = parameterValue.IsOverridden;
                if (parameterValue.IsOverridden)
                {
                    checkEdit.CheckState = System.Windows.Forms.CheckState.Indeterminate;
                }
                else
                {
                    checkEdit.Checked = parameterValueIsTrue;
                }
                return;
            }

            var comboBox = this.Control as DevExpress.XtraEditors.ComboBoxEdit;
            if (comboBox != null)
            {
                // The items are corrected first, so index 0 is the override entry whenever the
                // value is overridden.
                EnsureCorrectMenuItems(parameterValue.IsOverridden, parameterValue.Value, comboBox);
                if (parameterValue.IsOverridden)
                {
                    comboBox.SelectedIndex = 0;
                }
                else
                {
                    // A non-overridden value selects through a new TrueOrFalse built from the
                    // parsed value.
                    comboBox.SelectedItem = new TrueOrFalse(parameterValueIsTrue);
                }
            }
        }


        /// <summary>
        /// Rebuilds when the override state changed, when there are fewer than two items (a new
        /// empty combo), or when an override is needed but item 0 is not the current override text.
        /// For example, override "Maybe" gives [Maybe, True, False]; a later non-overridden value
        /// rebuilds to [True, False].
        /// </summary>
        private void EnsureCorrectMenuItems(bool needsOverride, string overrideValue, DevExpress.XtraEditors.ComboBoxEdit comboBox)
        {
            // test to see whether we need to override or not
            if (needsOverride != this.hasOverrideInMenu || comboBox.Properties.Items.Count < 2
                || (needsOverride && !object.Equals(comboBox.Properties.Items[0], overrideValue)))
            {
                comboBox.Properties.Items.Clear();
                if (needsOverride)
                {
                    comboBox.Properties.Items.Add(overrideValue);
                }
                comboBox.Properties.Items.Add(new TrueOrFalse(true));
                comboBox.Properties.Items.Add(new TrueOrFalse(false));

                // The flag is updated only after a rebuild, so it always describes the items that
                // were last written.
                this.hasOverrideInMenu = needsOverride;
            }
        }
    }
}
