/*
 * Wraps the spec objects for form controls and turns each into an editor. The wrapper properties
 * read and write straight through to the spec. CreateControl picks a DevExpress or WinForms editor
 * from EditControlType, hooks it to the shared FormControlHandlers and applies the common
 * properties. Later, UpdateValue reads the parameter through the InventorConnector and pushes it
 * into the created Control. An overridden value is shown as text, as an indeterminate check box,
 * or as an extra menu entry instead of a normal value.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilderCore.Data;
using Control = System.Windows.Forms.Control;
using Autodesk.iLogic.UiBuilder.SpecEditView;

namespace Autodesk.iLogic.UiBuilder
{
	public abstract class ValueControl : UiControl
	{
		/// <summary>
		/// The same spec instance is passed to the base class, so both levels edit one object.
		/// </summary>
		private readonly ValueControlSpec valueControlSpec;

		public bool ReadOnly {
			get{ return valueControlSpec.ReadOnly; }
			set { valueControlSpec.ReadOnly = value; }
		}

		public bool AlwaysReadOnly {
			get {
				return valueControlSpec.AlwaysReadOnly;
			}
			set {
				valueControlSpec.AlwaysReadOnly = value;
			}
		}

		public ValueControl(ValueControlSpec valueControlSpec)
			: base(valueControlSpec)
		{
			this.valueControlSpec = valueControlSpec;
		}

		/// <summary>
		/// The base properties are set first. After that, only BaseEdit editors get ReadOnly here.
		/// Any other control has to be made read-only by the code that creates it, as the track bar
		/// branch below does.
		/// </summary>
		public override void SetControlProperties(Control control, string controlName)
		{
			base.SetControlProperties(control, controlName);
			var baseEdit = control as BaseEdit;
			if(baseEdit != null) {
				baseEdit.Properties.ReadOnly = ReadOnly;
			}
		}
    }

	/// <summary>
	/// Binds a control to a parameter by name. Edit views, dependency checks and connection tests
	/// all go through that name.
	/// </summary>
	public class ParameterControl : ValueControl
	{
		private readonly ParameterControlSpec parameterControlSpec;

		public string ParameterName {
			get { return parameterControlSpec.ParameterName; }
			set { parameterControlSpec.ParameterName = value; }
		}

		public ControlType EditControlType {
			get { return parameterControlSpec.EditControlType; }
			set { parameterControlSpec.EditControlType = value; }
		}

		public ParameterControl(ParameterControlSpec parameterControlSpec)
			: base(parameterControlSpec)
		{
			this.parameterControlSpec = parameterControlSpec;
		}

		public ParameterControl() : this(new ParameterControlSpec()) { }

		public override ModelUiTreeNodeType ModelUiTreeNodeType => ModelUiTreeNodeType.Parameter;

		public override string LocalizedTypeName => UiElementNames.Parameter;

		internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
		{
			return new ParameterControlSpecEditView(this, connector);
		}

		public override bool DependsOnParameter(string parameterName) {
			return parameterControlSpec.DependsOnParameter(parameterName);
		}

		/// <summary>
		/// The connection counts as valid only when the named parameter exists in the connected
		/// document.
		/// </summary>
		internal override bool TestConnection(FormSpecificationWithConnector connector)
		{
			return connector.InventorConnector.ParameterExists(ParameterName);
		}
	}

	public class SimpleParameterControl : ParameterControl
	{
		private readonly SimpleParameterControlSpec simpleParameterControlSpec;

		public SimpleParameterControl(SimpleParameterControlSpec simpleParameterControlSpec)
			: base(simpleParameterControlSpec)
		{
			this.simpleParameterControlSpec = simpleParameterControlSpec;
		}

		public SimpleParameterControl() : base(new SimpleParameterControlSpec()) { }

		/// <summary>
		/// Only TextEdit controls are refreshed here. Text is assigned only when it differs from
		/// the parameter value, so an unchanged value causes no assignment.
		/// </summary>
		public override void UpdateValue(FormSpecificationWithConnector connector)
		{
			if (Control is TextEdit textEdit) {
				var valueToBeShown = connector.InventorConnector.GetParameterValue(ParameterName).Value;
				if (textEdit.Text != valueToBeShown)
					textEdit.Text = valueToBeShown;
			}
		}
	}

	public class NumericParameterControl : SimpleParameterControl
	{
		private readonly NumericParameterControlSpec numericParameterControlSpec;

		public NumericParameterControl(NumericParameterControlSpec numericParameterControlSpec)
			: base(numericParameterControlSpec)
		{
			this.numericParameterControlSpec = numericParameterControlSpec;
		}

		public NumericParameterControl() : this(new NumericParameterControlSpec()) { }

		internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
		{
			return new NumericParameterControlSpecEditView(this, connector);
		}

		/// <summary>
		/// The wrapper is built on first read and cached. The setter drops the cache and stores the
		/// wrapped properties into the spec, so the next read wraps the spec's new value. Setting
		/// null throws, because value.TrackBarProperties is read.
		/// </summary>
		public TrackBarPropertiesWrapper TrackBarProperties
		{
			get {
				if (trackBarPropertiesWrapper == null)
					trackBarPropertiesWrapper = new TrackBarPropertiesWrapper(numericParameterControlSpec.TrackBarProperties);
				return trackBarPropertiesWrapper;
			}
			set {
				trackBarPropertiesWrapper = null;
				numericParameterControlSpec.TrackBarProperties = value.TrackBarProperties;
			}
		}
		private TrackBarPropertiesWrapper trackBarPropertiesWrapper;

		/// <summary>
		/// Track bars are built here with their handlers on the inner textEdit1. Every other edit
		/// type becomes a text edit from the shared helper, with the validating handler added.
		/// </summary>
		public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
		{
			if (EditControlType == ControlType.TrackBar) {
				var trackBarWithText = new TrackBarWithText(TrackBarProperties) {
					UseInternalTextEditHandling = false // OnTextEditValidating is handled by this UiElementSpec's ControlHandlers.
				};
				trackBarWithText.ValueChanged += controlHandlers.TrackBarWithTextValueChanged;
				trackBarWithText.textEdit1.Validating += controlHandlers.TextEditValidating;
				controlHandlers.AddBaseEditHandlers(trackBarWithText.textEdit1);
				// The tag lets the text edit carry a reference back to this control.
				trackBarWithText.textEdit1.Tag = this;

				trackBarWithText.ReadOnly = ReadOnly;
				trackBarWithText.ToolTip = ToolTip;
				// A read-only track bar is also taken out of the tab order, so keyboard focus
				// skips it.
				if (ReadOnly) {
					trackBarWithText.TabStop = false;
				}
				SetControlProperties(trackBarWithText, controlName);
				return trackBarWithText;
			}
			var textEdit = CreateTextEditControl(controlName, ReadOnly, controlHandlers);
			textEdit.Validating += controlHandlers.TextEditValidating;
			return textEdit;
		}

		/// <summary>
		/// Text edits use the inherited refresh. For a track bar, nothing changes while its text
		/// already matches. A normal value sets both the numeric position and the display text. An
		/// overridden value only replaces the text, because it has no numeric position.
		/// </summary>
		public override void UpdateValue(FormSpecificationWithConnector connector)
		{
			if (Control is TextEdit) {
				base.UpdateValue(connector);
				return;
			}

			if (Control is TrackBarWithText trackBar) {
				var valueToBeShown = connector.InventorConnector.GetParameterValue(ParameterName);
				if(trackBar.textEdit1.Text != valueToBeShown.Value) {
					if(!valueToBeShown.IsOverridden) {
						trackBar.SetValue(
							connector.InventorConnector.GetParameterDoubleValue(ParameterName).Value,
							valueToBeShown.Value );
					} else {
						trackBar.SetOverrideValue(valueToBeShown.Value);
					}
				}
			}
		}

		/// <summary>
		/// Moves only the slider to the numeric value and skips overridden values. Unlike
		/// UpdateValue, it does not compare against the current text first.
		/// </summary>
		public void UpdateTrackBarValue(InventorConnector inventorConnector) {
			if(Control is TrackBarWithText trackBar) {
				var valueToBeShown = inventorConnector.GetParameterDoubleValue(ParameterName);
				if(!valueToBeShown.IsOverridden) {
					trackBar.SetDoubleValue(valueToBeShown.Value);
				}
			}
		}
    }

	public class TextParameterControl : SimpleParameterControl
	{
		private readonly TextParameterControlSpec textParameterControlSpec;

		public int MinimumLinesToShow {
			get { return textParameterControlSpec.MinimumLinesToShow; }
			set { textParameterControlSpec.MinimumLinesToShow = value; }
		}

		public TextParameterControl(TextParameterControlSpec textParameterControlSpec)
			: base(textParameterControlSpec)
		{
			this.textParameterControlSpec = textParameterControlSpec;
		}

		public TextParameterControl() : this(new TextParameterControlSpec()) { }

		internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
		{
			return new TextParameterControlSpecEditView(this, connector);
		}

		public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
		{
			// A multiline box is sized from MinimumLinesToShow only when the spec has no size
			// constraints of its own. With zero or fewer lines, no minimum size is set.
			if (EditControlType == ControlType.MultilineTextBox) {
				var multiTextEdit = new MemoEdit();
				controlHandlers.AddBaseEditHandlers(multiTextEdit);
				multiTextEdit.Properties.ReadOnly = ReadOnly;
				if (ReadOnly) {
					multiTextEdit.TabStop = false;
				}
				if (MinimumLinesToShow > 0 && !UiElementSpec.SizeConstraintsHasData) {
					multiTextEdit.MinimumSize = GetVerticalSizeByFont(MinimumLinesToShow);
				}
				SetControlProperties(multiTextEdit, controlName);
				return multiTextEdit;
			}
			return CreateTextEditControl(controlName, ReadOnly, controlHandlers);
		}
	}

	public class MultiValueParameterControl : ParameterControl
	{
		private readonly MultiValueParameterControlSpec multiValueParameterControlSpec;
		/// <summary>
		/// Set only when a read-only list box is created, and replaced each time that happens.
		/// </summary>
		private ReadOnlyListBoxControlHandlers readOnlyListBoxHandlers;

		public bool AllowCustomValues {
			get { return multiValueParameterControlSpec.AllowCustomValues; }
			set { multiValueParameterControlSpec.AllowCustomValues = value; }
		}

		public int MinimumItemsToShow {
			get { return multiValueParameterControlSpec.MinimumItemsToShow; }
			set { multiValueParameterControlSpec.MinimumItemsToShow = value; }
		}

		public int RadioGroupColumnCount {
			get { return multiValueParameterControlSpec.RadioGroupColumnCount; }
			set { multiValueParameterControlSpec.RadioGroupColumnCount = value; }
		}

		public MultiValueParameterControl(MultiValueParameterControlSpec multiValueParameterControlSpec)
			: base(multiValueParameterControlSpec)
		{
			this.multiValueParameterControlSpec = multiValueParameterControlSpec;
		}

		public MultiValueParameterControl() : this(new MultiValueParameterControlSpec()) { }

		/// <summary>
		/// Builds the editor without setting the common properties, which CreateControl applies
		/// afterward.
		/// </summary>
		public Control CreateMultiValueControl(FormControlHandlers controlHandlers)
		{
			// The combined flag is used only for list boxes. Combo boxes check the spec's ReadOnly
			// alone, and radio groups use neither.
			bool isReadOnly = ReadOnly || controlHandlers.ReadOnly;
			if (EditControlType == ControlType.RadioGroup) {
				var radioGroup = new RadioGroup();
				// A negative column count leaves the radio group's own column setting in place.
				if (RadioGroupColumnCount >= 0) {
					radioGroup.Properties.Columns = RadioGroupColumnCount;
				}
				radioGroup.EditValueChanged += controlHandlers.RadioGroupEditValueChanged;
				return radioGroup;
			}
			if (EditControlType == ControlType.ListBox) {
				var listBox = new ListBoxControl();
				if (MinimumItemsToShow > 0 && !UiElementSpec.SizeConstraintsHasData) {
					listBox.MinimumSize = GetVerticalSizeByFont(MinimumItemsToShow);
				}
				// A read-only list box gets no selection handler. The read-only helper is given
				// the list box and the handlers' read-only back color instead.
				if (isReadOnly == false) {
					listBox.SelectedValueChanged += controlHandlers.ListBoxSelectedValueChanged;
				} else {
					readOnlyListBoxHandlers = new ReadOnlyListBoxControlHandlers(listBox, controlHandlers.ReadOnlyBackColor);
				}
				return listBox;
			}
			ComboBoxEdit comboBox;
			// A read-only spec, or one that does not allow custom values, gets a combo box that
			// cannot be typed in. The editable one validates when Enter is pressed, so typed
			// values go through the same validating handler.
			if (ReadOnly || (AllowCustomValues == false)) {
				comboBox = new NotEditableComboBox();
			} else {
				comboBox = new ComboBoxEdit();
				comboBox.Properties.ValidateOnEnterKey = true;
			}
			comboBox.Validating += controlHandlers.TextEditValidating;
			controlHandlers.AddBaseEditHandlers(comboBox);
			comboBox.SelectedValueChanged += controlHandlers.ComboBoxEditSelectedValueChanged;
			return comboBox;
		}

		public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
		{
        	var control = CreateMultiValueControl(controlHandlers);
			SetControlProperties(control, controlName);
			return control;
		}

		/// <summary>
		/// Update the multi value control.
		/// </summary>
		public override void UpdateValue(FormSpecificationWithConnector connector)
		{
			// The WinForms ComboBox is tested before ComboBoxEdit, which also covers the
			// non-editable combo box. A control that matches none of these types is left
			// unchanged.
			if (Control is ComboBox comboBox) {
				UpdateMultiValueControl(connector.InventorConnector, comboBox);
				return;
			}
			if (Control is ComboBoxEdit comboBoxEdit) {
				UpdateMultiValueControl(connector.InventorConnector, comboBoxEdit);
				return;
			}
			if (Control is ListBoxControl listBox) {
				UpdateMultiValueControl(connector.InventorConnector, listBox);
				return;
			}
			if (Control is RadioGroup radioGroup) {
				UpdateMultiValueControl(connector.InventorConnector, radioGroup);
				return;
			}
		}

		/// <summary>
		/// The items are rebuilt only when they differ from the parameter's list, so the current
		/// list stays in place on a normal refresh. When FindValueInList returns null, the
		/// parameter's text is shown instead of a selection.
		/// </summary>
		internal void UpdateMultiValueControl(InventorConnector inventorConnector, ComboBox comboBox)
		{
			var valuesToBeShown = inventorConnector.GetMultiValueList(ParameterName);

			if (!ParameterUtility.ListsAreEqual(comboBox.Items, valuesToBeShown)) {
				comboBox.Items.Clear();
				foreach (var value in valuesToBeShown) {
					comboBox.Items.Add(value);
				}
			}

			var overrideValue = inventorConnector.GetParameterValue(ParameterName);
			var itemInList = inventorConnector.FindValueInList(
				ParameterName, comboBox.Items, overrideValue.IsOverridden);
			if (itemInList != null) {
				comboBox.SelectedItem = itemInList;
			} else {
				comboBox.Text = overrideValue.Value;
			}
		}

		internal void UpdateMultiValueControl(InventorConnector inventorConnector, ComboBoxEdit comboBox)
		{
			var valuesToBeShown = inventorConnector.GetMultiValueList(ParameterName);

			if (!ParameterUtility.ListsAreEqual(comboBox.Properties.Items, valuesToBeShown)) {
				comboBox.Properties.Items.Clear();
				comboBox.Properties.Items.AddRange(valuesToBeShown as System.Collections.ICollection);
			}

			var overrideValue = inventorConnector.GetParameterValue(ParameterName);
			var itemInList = inventorConnector.FindValueInList(
				ParameterName, comboBox.Properties.Items, overrideValue.IsOverridden);
			if (itemInList != null) {
				comboBox.SelectedItem = itemInList;
			} else {
				comboBox.Text = overrideValue.Value;
			}
		}

		internal void UpdateMultiValueControl(InventorConnector inventorConnector, ListBoxControl listBox)
		{
			var valuesToBeShown = inventorConnector.GetMultiValueList(ParameterName);

			if (!ParameterUtility.ListsAreEqual(listBox.Items, valuesToBeShown)) {
				listBox.Items.Clear();
				foreach (var value in valuesToBeShown) {
					listBox.Items.Add(value);
				}
			}

			var overrideValue = inventorConnector.GetParameterValue(ParameterName);
			var itemInList = inventorConnector.FindValueInList(
				ParameterName, listBox.Items, overrideValue.IsOverridden);
			// With no match, both the selected value and the index are cleared, so no stale row
			// stays highlighted.
			if (itemInList != null) {
				listBox.SelectedValue = itemInList;
			} else {
				listBox.SelectedValue = null;
				listBox.SelectedIndex = -1;
			}
		}

		/// <summary>
		/// Radio items are compared by their value strings. After a rebuild, the strings are read
		/// again so that the match uses the new items.
		/// </summary>
		internal void UpdateMultiValueControl(InventorConnector inventorConnector, RadioGroup radioGroup)
		{
			var valuesToBeShown = inventorConnector.GetMultiValueList(ParameterName);
			var itemValuesToBeShown = ParameterUtility.RadioGroupStrings(radioGroup);

			if (!ParameterUtility.ListsAreEqual(itemValuesToBeShown, valuesToBeShown)) {
				radioGroup.Properties.Items.Clear();
				foreach (var value in valuesToBeShown) {
					var item = new RadioGroupItem(value, value);
					radioGroup.Properties.Items.Add(item);
				}
				itemValuesToBeShown = ParameterUtility.RadioGroupStrings(radioGroup);
			}

			var overrideValue = inventorConnector.GetParameterValue(ParameterName);
			var itemInList = inventorConnector.FindValueInList(
				ParameterName, itemValuesToBeShown, overrideValue.IsOverridden);
			if (itemInList == null) {
				radioGroup.SelectedIndex = -1;
			} else {
				// The match is found by string comparison. For example, with items S, M, L and a
				// match of M, the selected index becomes 1. If no string matches, the selection
				// stays as it was.
				int itemIndex = 0;
				foreach (string itemValue in itemValuesToBeShown) {
					if (itemValue == itemInList.ToString()) {
						radioGroup.SelectedIndex = itemIndex;
						break;
					}
					itemIndex++;
				}
			}
		}

		public override void InitializeLayout(LayoutControlItem controlItem)
		{
			base.InitializeLayout(controlItem);
		}
	}

	public class MultiValueNumericParameterControl : MultiValueParameterControl
	{
		private readonly MultiValueNumericParameterControlSpec multiValueNumericParameterControlSpec;

		public MultiValueNumericParameterControl(MultiValueNumericParameterControlSpec multiValueNumericParameterControlSpec)
			: base(multiValueNumericParameterControlSpec)
		{
			this.multiValueNumericParameterControlSpec = multiValueNumericParameterControlSpec;
		}

		public MultiValueNumericParameterControl() : this(new MultiValueNumericParameterControlSpec()) { }

		/// <summary>
		/// Numeric and text multi-value controls share one edit view type.
		/// </summary>
		internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
		{
			return new MultiValueParameterControlSpecEditView(this, connector);
		}
	}

	public class MultiValueTextParameterControl : MultiValueParameterControl
	{
		private readonly MultiValueTextParameterControlSpec multiValueTextParameterControlSpec;

		public MultiValueTextParameterControl(MultiValueTextParameterControlSpec multiValueTextParameterControlSpec)
			: base(multiValueTextParameterControlSpec)
		{
			this.multiValueTextParameterControlSpec = multiValueTextParameterControlSpec;
		}

		public MultiValueTextParameterControl() : this(new MultiValueTextParameterControlSpec()) { }

		internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
		{
			return new MultiValueParameterControlSpecEditView(this, connector);
		}
	}

	public class BooleanParameterControl : ParameterControl
	{
        BooleanParameterControlSpec booleanParameterControlSpec;

		public BooleanParameterControl(BooleanParameterControlSpec booleanParameterControlSpec)
			: base(booleanParameterControlSpec)
		{
            this.booleanParameterControlSpec = booleanParameterControlSpec;
		}

		public BooleanParameterControl() : this(new BooleanParameterControlSpec()) { }   
		
		internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
		{
            return new BooleanParameterControlSpecEditView(this, connector);
		}

		public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
		{
			if (EditControlType == ControlType.CheckBox) {
				return CreateCheckControl(controlName, controlHandlers);
			}
			return CreateTrueOrFalseControl(controlName, controlHandlers);
		}

		private Control CreateCheckControl(string controlName, FormControlHandlers controlHandlers)
		{
			var checkBox = new CheckEdit {Text = string.Empty};
			if (!(Form as DynamicForm).IsDefaultThemeActive) {
				// for the moment only the default theme uses the new enhanced CheckEdit controls
				checkBox.Properties.CheckStyle = CheckStyles.Style1;
			}
			checkBox.CheckedChanged += controlHandlers.CheckChanged;
			SetControlProperties(checkBox, controlName);
			return checkBox;
		}

		/// <summary>
		/// The true/false combo box is created empty. UpdateValue fills its items through
		/// EnsureCorrectMenuItems. A read-only control gets no selection handler.
		/// </summary>
		private Control CreateTrueOrFalseControl(string controlName, FormControlHandlers controlHandlers)
		{
			bool isReadOnly = ReadOnly || controlHandlers.ReadOnly;
			var comboBox = new NotEditableComboBox();
			if (isReadOnly == false) {
				comboBox.SelectedValueChanged += controlHandlers.ComboBoxEditSelectedValueChanged;
			}
			SetControlProperties(comboBox, controlName);
			return comboBox;
		}

		public override void InitializeLayout(LayoutControlItem controlItem)
		{
			base.InitializeLayout(controlItem);
		}

		/// <summary>
		/// Only the exact text "True" counts as true, so "true" reads as false. An overridden value
		/// shows the check box as indeterminate, or selects the override entry at index 0 of the
		/// combo box.
		/// </summary>
		public override void UpdateValue(FormSpecificationWithConnector connector)
		{
			var overrideValue = connector.InventorConnector.GetParameterValue(ParameterName);
			var isTrue = overrideValue.Value == "True";
			if (Control is CheckEdit checkBox) {
				checkBox.Properties.AllowGrayed = overrideValue.IsOverridden;
				if(overrideValue.IsOverridden) {
					checkBox.CheckState = CheckState.Indeterminate;
				} else {
					checkBox.Checked = isTrue;
				}
			} else if (Control is ComboBoxEdit comboBox) {
				EnsureCorrectMenuItems(overrideValue.IsOverridden, overrideValue.Value, comboBox);
				if (overrideValue.IsOverridden) {
					comboBox.SelectedIndex = 0;
				} else {
					comboBox.SelectedItem = new TrueOrFalse(isTrue);
				}
			}
		}

		/// <summary>
		/// Records whether the combo box's first item is currently the override text.
		/// </summary>
		private bool hasOverrideInMenu = false;
        /// <summary>
        /// The menu is rebuilt when the presence of an override changes, when it has fewer than two
        /// items (as a new combo box does), or when the override text differs from item 0. For
        /// example, a menu of 5, True, False with override 6 becomes 6, True, False.
        /// </summary>
        private void EnsureCorrectMenuItems(bool needsOverride, string overrideValue, ComboBoxEdit comboBox) {
			if(needsOverride != hasOverrideInMenu || comboBox.Properties.Items.Count < 2
				|| (needsOverride && !object.Equals(comboBox.Properties.Items[0], overrideValue))) {
				comboBox.Properties.Items.Clear();
				if(needsOverride) {
					comboBox.Properties.Items.Add(overrideValue);
				}
				comboBox.Properties.Items.Add(new TrueOrFalse(true));
				comboBox.Properties.Items.Add(new TrueOrFalse(false));
				hasOverrideInMenu = needsOverride;
			}
		}
	}
}
