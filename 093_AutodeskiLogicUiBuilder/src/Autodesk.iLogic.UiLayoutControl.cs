/*
 * Builds a DevExpress layout from a form specification and routes the user's edits back to
 * Inventor parameters and iProperties through an InventorConnector. The constructor creates the
 * handler set, walks the specification tree recursively to add tab pages, groups, rows, control
 * items and controlless items, and then pulls the current values into the controls. Every edit
 * event ends in SetParameterValue or SetPropertyValue. These either write the value at once or,
 * when the form does not change the model immediately, queue it until Apply, OK or an apply-type
 * rule button sends the whole batch. While UpdateControls refreshes values the m_inUserChange flag
 * is cleared, so the handlers ignore changes made by the refresh itself. FormControlHandlers
 * carries the delegates and read-only settings that each control receives when it is created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// One instance serves one layout control and owns that form's queued changes and per-editor
	/// baseline values.
	/// </summary>
	public class UiLayoutControl
	{
		private LayoutControl m_layoutControl;
		private FormImplementation m_formImpl;
		private InventorConnector m_InventorConnect;
		private ContextMenuStrip m_contextMenuStrip;
		private bool isGlobal;
		private FormControlHandlers m_controlHandlers;
		/// <summary>
		/// Stays null when the form has no predefined buttons or is the launcher page;
		/// PredefinedButtonsSetChanged checks for that.
		/// </summary>
		private FormPredefinedButtons predefinedButtons;
		/// <summary>
		/// Every tab page, group and item name passes through this registry before it is assigned.
		/// </summary>
		private ItemNameRegistry nameRegistry;
		/// <summary>
		/// Static, so it is shared by all instances; it is written only while a launcher page is
		/// being built.
		/// </summary>
		internal static bool IsInventorThemeActiveOnLauncher;
		/// <summary>
		/// Handlers return early while this is false, so values written by UpdateControls are not
		/// recorded or applied as user edits.
		/// </summary>
		private bool m_inUserChange = true;
		/// <summary>
		/// Pending parameter values keyed by parameter name; a second edit of the same parameter
		/// overwrites the first, and the map is cleared only after a completed apply.
		/// </summary>
		private Dictionary<string, string> changedParameters = new Dictionary<string, string>();
		private Dictionary<iPropertyIdentifier, object> changedProperties = new Dictionary<iPropertyIdentifier, object>();
		/// <summary>
		/// Holds the value each editor had when it was entered or last validated;
		/// BaseEdit_Validated compares against it to detect real changes.
		/// </summary>
		private Dictionary<BaseEdit, object> currentEditorValue = new Dictionary<BaseEdit, object>();

		public UiLayoutControl(LayoutControl layoutControl, FormImplementation formImpl, InventorConnector connector, ContextMenuStrip contextMenuStrip, bool isGlobal)
		{
			m_layoutControl = layoutControl;
			FormBase = layoutControl.ParentForm;
			// Form is null when the parent is not a DynamicForm; CloseForm and UpdateControls
			// check for that.
			Form = layoutControl.ParentForm as DynamicForm;
			m_formImpl = formImpl;
			m_InventorConnect = connector;
			m_contextMenuStrip = contextMenuStrip;
			this.isGlobal = isGlobal;
			nameRegistry = new ItemNameRegistry();
			m_layoutControl.OptionsItemText.TextAlignMode = TextAlignMode.AlignInGroups;
			m_layoutControl.OptionsView.DrawItemBorders = m_formImpl.ItemBordersVisible;
			// Handlers must exist before the controls are built, because GetReadonlyBackColor
			// writes into them and every control receives them; UpdateControls runs last so that
			// values go into existing controls.
			InitializeHandlers();
			InitializeFormControls();
			UpdateControls();
		}

		internal Form FormBase { get; set; }

		public DynamicForm Form { get; set; }

		public InventorConnector InventorConnector
		{
			get { return m_InventorConnect; }
			set { m_InventorConnect = value; }
		}

		private void InitializeHandlers()
		{
			// ReadOnly is read once here, so the handler set keeps the value the layout control
			// had at construction.
			m_controlHandlers = new FormControlHandlers(ReadOnly)
			{
				ButtonClick = SimpleButton_Click,
				TextEditValidating = TextEdit_Validating,
				BaseEditEnter = BaseEdit_Enter,
				BaseEditChanged = BaseEdit_Changed,
				BaseEditValidated = BaseEdit_Validated,
				ComboBoxEditSelectedValueChanged = ComboBox_SelectedValueChanged,
				WinFormsComboBoxSelectedValueChanged = WinFormsComboBox_SelectedValueChanged,
				RadioGroupEditValueChanged = RadioGroup_EditValueChanged,
				ListBoxSelectedValueChanged = ListBox_SelectedValueChanged,
				CheckChanged = CheckEdit_CheckedChanged,
				TrackBarWithTextValueChanged = TrackBarWithText_ValueChanged,
			};
		}

		/// <summary>
		/// Measures the read-only background colour by placing a temporary read-only text editor in
		/// the layout and reading its BackColor.
		/// </summary>
		private void GetReadonlyBackColor()
		{
			Color readOnlyBackColour;
			using (var textEdit = new CommonTextEdit())
			{
				// ad the editor to the layout so it gets attached to the dxLookAndFeel
				m_layoutControl.AddItem("Text0", textEdit);
				textEdit.Properties.ReadOnly = true;
				readOnlyBackColour = textEdit.BackColor;
				// Clear empties the whole layout, which is why this method runs before
				// AddControlSpecs adds the real items.
				m_layoutControl.Clear();
			}
			m_controlHandlers.ReadOnlyBackColor = readOnlyBackColour;
		}

		private void InitializeFormControls()
		{
			// attach the controls to their forms
			m_formImpl.Form = Form;
			m_layoutControl.Dock = DockStyle.Fill;

			// set DevExpress's style to emulate the Inventor 2019 style
			StyleOrSkin.Apply(m_formImpl.StyleAndSkinName, m_layoutControl.LookAndFeel, null);
			if (m_formImpl.IsLauncherPage)
			{
				// if we're creating the launcher page then set IsInventorThemeActiveOnLauncher correctly
				IsInventorThemeActiveOnLauncher = (m_formImpl.StyleAndSkinName.StyleName == "Default");
			}
			GetReadonlyBackColor();

			// BeginUpdate is used only when TooManyToHandle is false for the largest element count
			// in any row; otherwise the layout updates as each item is added.
			bool beginEndUpdate = (!LongRowWorkaround.TooManyToHandle(m_formImpl.FormSpecification.GetMaximumElementCountInAnyRow()));
			if (beginEndUpdate)
			{
				m_layoutControl.BeginUpdate();
			}
			// The finally block pairs EndUpdate with BeginUpdate even if building the layout
			// throws.
			try
			{
				m_layoutControl.Root.GroupBordersVisible = false;
				AddControlSpecs(m_layoutControl.Root, m_formImpl);
				// The buttons are added after all specification items, so they come after them in
				// the root group.
				if (m_formImpl.PredefinedButtons != FormPredefinedButtonsEnum.None && !m_formImpl.IsLauncherPage)
				{
					// add buttons at the bottom
					// we won't emulate the behaviour of the Inventor dialog in the launcer page
					predefinedButtons = new FormPredefinedButtons(m_layoutControl, m_formImpl, new PredefinedButtonControlHandlers()
					{
						ApplyButtonClick = applyButton_Click,
						OkButtonClick = okButton_Click,
						CancelButtonClick = cancelButton_Click,
						DoneButtonClick = doneButton_Click
					});
					predefinedButtons.AddButtons();
				}
			}
			finally
			{
				if (beginEndUpdate)
				{
					m_layoutControl.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Recursively maps one specification container onto a layout group. prevItem tracks the
		/// last placed item so that row members can be inserted to its right. Splitters are
		/// collected and placed only after the loop.
		/// </summary>
		private void AddControlSpecs(LayoutControlGroup layoutGroup, UiElementContainer specContainer)
		{
			// Created lazily for the first ControlTabGroup; every later ControlTabGroup in the
			// same container becomes another page of this one tabbed group.
			TabbedControlGroup tabbedGroup = null;
			specContainer.BaseLayoutItem = layoutGroup;
			// put the labels of all the iLogicControls to the left, and make all widths equal
			bool inRow = false;
			var layoutItems = specContainer.Items;
			if (specContainer is ControlRow controlRow)
			{
				inRow = true;
				// LongRowWorkaround may replace the row's elements, so the loop iterates
				// layoutItems rather than specContainer.Items.
				if (LongRowWorkaround.IsNeeded(controlRow))
				{
					// replace the UiElements with different ones
					layoutItems = LongRowWorkaround.GetSubstituteItems(controlRow);
				}
			}
			BaseLayoutItem prevItem = null;
			List<SplitterAdder> splitters = new List<SplitterAdder>();
			foreach (var uiElement in layoutItems)
			{
				uiElement.Form = FormBase;
				if (uiElement is UiElementContainer container)
				{
					if (container is ControlTabGroup controlTabGroup)
					{
						if (tabbedGroup == null)
						{
							// In a row that already has an item, the tabbed group is inserted to
							// its right; otherwise it is added on its own line.
							if ((inRow && (null != prevItem)))
							{
								tabbedGroup = layoutGroup.AddTabbedGroup(prevItem, InsertType.Right);
							}
							else
							{
								tabbedGroup = layoutGroup.AddTabbedGroup();
							}
							// The custom tab drawing is hooked only for the Inventor theme and
							// only when the tabbed group sits inside a non-tab group, as
							// IsInGroupControl decides.
							if (controlTabGroup.IsInventorThemeActive && IsInGroupControl(tabbedGroup))
							{
								tabbedGroup.CustomDraw += controlTabGroup.TabParentGroup_CustomDraw;
							}
						}
						var tabPage = tabbedGroup.AddTabPage();
						tabPage.SetDefaultiLogicOptions();
						tabPage.Name = nameRegistry.UniqueName(controlTabGroup.Name);
						tabPage.Text = controlTabGroup.NameForLabelText;
						controlTabGroup.LayoutControlGroup = tabPage;
						controlTabGroup.ApplyAppearance(tabPage);
						AddControlSpecs(tabPage, controlTabGroup);
					}
					else if (container is ControlGroup controlGroup)
					{
						LayoutControlGroup group = new LayoutControlGroup();
						group.SetDefaultiLogicOptions();
						group.Name = nameRegistry.UniqueName(controlGroup.Name);
						group.Text = controlGroup.NameForLabelText;
						group.ExpandButtonVisible = true;
						AddItemToGroup(layoutGroup, group, prevItem, inRow);
						prevItem = group;
						controlGroup.LayoutControlGroup = group;
						controlGroup.ApplyAppearance(group);
						AddControlSpecs(group, controlGroup);
					}
					else if (container is ControlRow)
					{
						// A nested row reuses the current layoutGroup, so its elements join the
						// same group and the recursive call sets inRow for them.
						AddControlSpecs(layoutGroup, container);
					}
				}
				else if (uiElement is UiControl uiControl)
				{
					// item for the control
					LayoutControlItem item = null;
					if ((inRow && (null != prevItem)))
					{
						// Inside a row, each control after the first goes to the right of the
						// previous item; outside a row, each control gets its own line.
						item = layoutGroup.AddItem(prevItem, InsertType.Right);
					}
					else
					{
						item = layoutGroup.AddItem();
					}
					prevItem = item;
					uiElement.LayoutControlItem = item;
					item.SetDefaultiLogicOptions();
					item.Name = nameRegistry.UniqueName(uiControl.Name);
					item.Text = uiControl.NameForLabelText;
					uiControl.ClearConnectionCheckFlag(); // mark as if this hasn't been here before
					// The handler set passed here is how the created control's events reach the
					// handler methods of this class.
					item.Control = uiControl.CreateControl(item.Name, m_controlHandlers);
					if (item.Control is DevExpress.XtraEditors.CheckEdit)
					{
						// checkboxes should always have a prompt
						item.TextVisible = true;
					}
					else if (item.Control is CommonButton && uiControl.IsInventorThemeActive)
					{
						// control should fill the item - Inventor buttons take all they can get
						item.Padding = new DevExpress.XtraLayout.Utils.Padding(0);
					}
					uiElement.CaptureInitialMinMaxSizes();
					uiControl.BaseLayoutItem = item;
					if (m_contextMenuStrip != null)
					{
						item.Control.ContextMenuStrip = m_contextMenuStrip;
					}
					// Row-specific alignment is set after InitializeLayout, so in a row it
					// replaces whatever InitializeLayout set for those two properties.
					uiControl.InitializeLayout(item);
					if (inRow)
					{
						// in a row we have the TrimClientAreaToControl off - so the text goes to the left and possibly multiline
						// but controls like CommonButton stretch horizontally to fill the ClientArea
						// and the controls get the complete height of their LayoutControlItem
						// set this property to work around these problems
						item.TrimClientAreaToControl = false;
						item.ControlAlignment = ContentAlignment.MiddleLeft;
					}
				}
				else
				{
					// The remaining case is an element without a control; CreateItem supplies the
					// bare layout item.
					var unconnectedLayoutItem = uiElement as UnconnectedLayoutItem;
					var item = unconnectedLayoutItem.CreateItem();
					uiElement.LayoutControlItem = item;
					item.SetDefaultiLogicOptions();
					item.Name = nameRegistry.UniqueName(unconnectedLayoutItem.Name);
					item.CustomizationFormText = item.Name;
					uiElement.CaptureInitialMinMaxSizes();
					uiElement.ApplySizeConstraints();
					// A splitter with a predecessor is deferred; a splitter that comes first has
					// no predecessor and is added like any other item.
					if (item is SplitterItem splitterItem && prevItem != null)
					{
						// the splitter must be placed at the right around its control which has already been added
						InsertType align = InsertType.Right;
						// Example: in a plain group with items A then a splitter, the splitter is
						// placed against A with InsertType.Bottom; in a row it uses
						// InsertType.Right.
						if (!inRow)
						{
							// put the control below the splitter for a non-row control group
							align = InsertType.Bottom;
						}
						splitters.Add(new SplitterAdder(splitterItem, layoutGroup, prevItem, align));
					}
					else
					{
						AddItemToGroup(layoutGroup, item, prevItem, inRow);
						prevItem = item;
					}
				}
			}
			// Adding the splitters after the loop guarantees that the items they are positioned
			// against are already in the group.
			foreach (var splitter in splitters)
			{
				splitter.AddInPlace();
			}
			if (tabbedGroup != null && tabbedGroup.TabPages.Count > 0)
			{
				// Selects the first page so that the first tab is shown initially.
				tabbedGroup.SelectedTabPage = tabbedGroup.TabPages[0];
			}
		}

		/// <summary>
		/// For a row with items A, B and C, A is added with Add, B goes to the right of A and C to
		/// the right of B; outside a row each goes on its own line.
		/// </summary>
		private static void AddItemToGroup(LayoutControlGroup layoutGroup, BaseLayoutItem item, BaseLayoutItem previousItem, bool inRow)
		{
			if (inRow && (null != previousItem))
			{
				// add the item to the right of the previous item in the row
				layoutGroup.AddItem(item, previousItem, InsertType.Right);
			}
			else
			{
				// add one item per row
				layoutGroup.Add(item);
			}
		}

		private bool ReadOnly
		{
			get { return (DevExpress.Utils.DefaultBoolean.True == m_layoutControl.OptionsView.IsReadOnly); }
		}

		/// <summary>
		/// With queued changes, OK applies them and returns iLOK; with none it returns iLClose. In
		/// immediate mode nothing is ever queued, so OK closes with iLClose.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			if (AnyValueChanged)
			{
				applyButton_Click(sender, e);
				// set the return value and close the form
				CloseForm(new FormReturn(FormResult.iLOK));
			}
			else
			{
				// just close the form
				CloseForm(new FormReturn(FormResult.iLClose));
			}
		}

		private void doneButton_Click(object sender, EventArgs e)
		{
			// set the return value and close the form
			CloseForm(new FormReturn(FormResult.iLDone));
		}

		/// <summary>
		/// Counts only queued changes, so it stays false while the form writes every edit to the
		/// model at once.
		/// </summary>
		private bool AnyValueChanged => (0 < changedParameters.Count || 0 < changedProperties.Count);

		/// <summary>
		/// Sends all queued values in one batch. Inventor events are disabled around the write so
		/// the form does not react to its own change. Delayed rule mode and the final Update are
		/// ended only by the call that turned the mode on. If the document is no longer open
		/// afterwards, the method returns before clearing the queues.
		/// </summary>
		private void applyButton_Click(object sender, EventArgs e)
		{
			if (ReadOnly)
				return;
			if (!AnyValueChanged)
				return;
			Form.InventorEventsEnabled = false;
			// Returns whether delayed rule mode was already active; when it was, an outer caller
			// owns exiting it, so the finally block leaves it on.
			bool delayedRuleModeAlreadyOn = m_InventorConnect.EnterDelayedRuleRunningMode();
			try
			{
				m_InventorConnect.SetValues(changedParameters, changedProperties);
			}
			finally
			{
				Form.InventorEventsEnabled = true;
				if (!delayedRuleModeAlreadyOn)
				{
					m_InventorConnect.ExitDelayedRuleRunningMode(true);
				}
			}

			if (!m_InventorConnect.DocumentIsOpen)
			{
				return;
			}

			if (!delayedRuleModeAlreadyOn)
			{
				m_InventorConnect.Update();
			}
			// Controls are refreshed before the queues are cleared and the changed indicator is
			// reset.
			UpdateControls();
			changedParameters.Clear();
			changedProperties.Clear();
			PredefinedButtonsSetChanged(false);
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			// set the return value and close the form
			CloseForm(new FormReturn(FormResult.iLCancel));
		}

		/// <summary>
		/// Rule buttons apply queued changes first so the rule sees them. Closing buttons close the
		/// form before the rule runs. Controls are refreshed only when the form stays and the
		/// document is open and not closing. Any other tagged button opens another form by name.
		/// </summary>
		private void SimpleButton_Click(object sender, EventArgs e)
		{
			if (ReadOnly)
				return;
			var button = sender as SimpleButton;
			if (button.Tag is iLogicRuleControl iLogicRuleControl)
			{
				if (iLogicRuleControl.IsApplyButton)
				{
					applyButton_Click(sender, e);
				}
				if (iLogicRuleControl.IsCloseButton && Form != null)
				{
					CloseForm(iLogicRuleControl.FormReturn);
				}
				iLogicRuleControl.RunRule(m_InventorConnect);
				if (!iLogicRuleControl.IsCloseButton || Form == null)
				{
					if (!m_InventorConnect.DocumentIsClosing && m_InventorConnect.DocumentIsOpen)
					{
						UpdateControls();
					}
				}
				return;
			}
			if (button.Tag is FormButtonControl formButtonControl)
			{
				m_InventorConnect.ShowForm(formButtonControl.Name, isGlobal);
			}
		}

		/// <summary>
		/// Setting e.Cancel keeps the invalid text in the editor. Parameters are checked by the
		/// connector, and numeric properties accept either a valid expression or the override
		/// value.
		/// </summary>
		private void TextEdit_Validating(object sender, CancelEventArgs e)
		{
			if (!m_inUserChange)
				return;
			BaseEdit editor = sender as BaseEdit;
			if (editor.Tag is ParameterControl parameterControl)
			{
				if (!m_InventorConnect.ParameterExpressionIsValid(parameterControl.ParameterName, editor.Text))
				{
					e.Cancel = true;
				}
				return;
			}
			if (editor.Tag is NumericPropertyControl numericPropertyControl)
			{
				if (!numericPropertyControl.ExpressionIsValid(editor.Text) && !m_InventorConnect.IsOverrideValue(editor.Text))
				{
					e.Cancel = true;
				}
				return;
			}
		}

		private void BaseEdit_Enter(object sender, EventArgs e)
		{
			var editor = sender as BaseEdit;
			// Records the baseline value used by BaseEdit_Validated to tell a real edit from
			// leaving the editor unchanged.
			currentEditorValue[editor] = editor.EditValue;
		}

		private void BaseEdit_Changed(object sender, EventArgs e)
		{
			if (!m_inUserChange)
				return;
			if (m_formImpl.ChangesModelImmediately)
			{
				// the PredefinedButtons indicator should change immediately, but the values should only be applied later
				PredefinedButtonsSetChanged(true);
			}
		}

		/// <summary>
		/// Commits an editor's value only when it differs from the recorded baseline. For example,
		/// retyping the same value, or leaving a null value null, returns without any write.
		/// </summary>
		private void BaseEdit_Validated(object sender, EventArgs e)
		{
			if (!m_inUserChange)
				return;
			BaseEdit editor = sender as BaseEdit;
			var editValue = editor.EditValue;
			if (((null == editValue) && (null == currentEditorValue[editor])) ||
				((null != editValue) && editValue.Equals(currentEditorValue[editor])))
			{
				// no change has been made in the control
				return;
			}
			currentEditorValue[editor] = editValue;
			if (editor.Tag is ParameterControl parameterControl)
			{
				if (parameterControl.ReadOnly)
					return;
				// A null value is sent as an empty string, and every other value is sent through
				// ToString.
				string value = (null == editValue) ? string.Empty : editValue.ToString();
				SetParameterValue(parameterControl, value);
				// In immediate mode a track bar is re-synchronised from the connector after its
				// parameter is written.
				if (parameterControl.EditControlType == ControlType.TrackBar && m_formImpl.ChangesModelImmediately)
				{
					(parameterControl as NumericParameterControl)?.UpdateTrackBarValue(m_InventorConnect);
				}
			}
			else if (editor.Tag is iPropertyControl iPropertyControl)
			{
				if (iPropertyControl.ReadOnly)
					return;
				// The raw editor value is converted by the iProperty control before it is stored
				// or written.
				editValue = iPropertyControl.ValueForProperty(editor.EditValue);
				SetPropertyValue(iPropertyControl, editValue);
			}
		}

		private void ComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			if (!m_inUserChange)
				return;
			ComboBoxEdit editor = sender as ComboBoxEdit;

			// A negative SelectedIndex means no list entry is selected, so typed text that matches
			// no item is not applied here.
			if (editor.SelectedIndex >= 0)
			{
				editor.ErrorText = string.Empty;
				ComboBoxApplySelectedValue(editor.Tag, editor.SelectedItem, editor.Text);
			}
		}

		private void WinFormsComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			if (!m_inUserChange)
				return;
			ComboBox comboBox = sender as ComboBox;
			if (comboBox.SelectedIndex >= 0)
			{
				ComboBoxApplySelectedValue(comboBox.Tag, comboBox.SelectedItem, comboBox.Text);
			}
		}

		/// <summary>
		/// Boolean parameters take the string of a TrueOrFalse item or the override marker, and
		/// other parameters take the editor text. Boolean iProperties take the YesOrNo value as an
		/// object. Other tag types are ignored.
		/// </summary>
		private void ComboBoxApplySelectedValue(object editorTag, object selectedItem, string editorText)
		{
			if (editorTag is ParameterControl parameterControl)
			{
				if (parameterControl.ReadOnly)
					return;

				if (parameterControl is BooleanParameterControl)
				{
					if (selectedItem is TrueOrFalse cs200SelectedItem)
					{
						SetParameterValue(parameterControl, cs200SelectedItem.Value.ToString());
					}
					else if (selectedItem.ToString() == m_InventorConnect.ObserverOverrideValue)
					{
						SetParameterValue(parameterControl, m_InventorConnect.ObserverOverrideValue);
					}
				}
				else
				{
					SetParameterValue(parameterControl, editorText);
				}
			}
			else if (editorTag is BooleanPropertyControl booleanPropertyControl)
			{
				if (booleanPropertyControl.ReadOnly)
					return;
				if (selectedItem is YesOrNo yesOrNo)
				{
					SetPropertyValue(booleanPropertyControl, yesOrNo.Value);
				}
				else if (selectedItem.ToString() == m_InventorConnect.ObserverOverrideValue)
				{
					SetPropertyValue(booleanPropertyControl, m_InventorConnect.ObserverOverrideValue);
				}
			}
		}

		private void ListBox_SelectedValueChanged(object sender, EventArgs e)
		{
			if (!m_inUserChange)
				return;
			ListBoxControl listBox = sender as ListBoxControl;
			ParameterControl parameterControl = listBox.Tag as ParameterControl;
			if (parameterControl.ReadOnly)
				return;

			object value = listBox.SelectedValue;
			string strValue = (null == value) ? string.Empty : value.ToString();
			SetParameterValue(parameterControl, strValue);
		}

		private void RadioGroup_EditValueChanged(object sender, EventArgs e)
		{
			if (!m_inUserChange)
				return;
			BaseEdit radioGroup = sender as BaseEdit;
			// Radio groups whose tag is not a ParameterControl are not handled by this method.
			if (!(radioGroup.Tag is ParameterControl parameterControl))
			{
				// not a parameter - must be an iProperty instead
				return;
			}
			if (parameterControl.ReadOnly)
				return;

			object value = radioGroup.EditValue;
			string strValue = (null == value) ? string.Empty : value.ToString();
			SetParameterValue(parameterControl, strValue);
		}

		private void CheckEdit_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_inUserChange)
				return;
			CheckEdit editor = sender as CheckEdit;
			ParameterControl parameterControl = editor.Tag as ParameterControl;
			if (parameterControl.ReadOnly)
				return;
			// An indeterminate check box sends the override value, which SetParameterValue turns
			// into removing the queued change, or into no write in immediate mode.
			if (editor.CheckState != CheckState.Indeterminate)
			{
				SetParameterValue(parameterControl, editor.Checked.ToString());
			}
			else
			{
				SetParameterValue(parameterControl, m_InventorConnect.ObserverOverrideValue);
			}
		}

		private void TrackBarWithText_ValueChanged(object sender, TrackBarValueEventArgs e)
		{
			if (!m_inUserChange)
				return;
			TrackBarWithText editor = sender as TrackBarWithText;
			ParameterControl parameterControl = editor.Tag as ParameterControl;
			if (parameterControl.ReadOnly)
				return;
			SetParameterValue(parameterControl, editor.StringValue);
		}

		/// <summary>
		/// Deferred mode: the override value removes the parameter's queued entry and any other
		/// value replaces it. For example, if d0 is set to 20 and then to the override value, the
		/// entry is removed, the count drops to 0 and the indicator shows no change. Immediate mode
		/// writes the value at once and refreshes if the document is still open.
		/// </summary>
		private void SetParameterValue(ParameterControl paramSpec, string paramValue)
		{
			bool isOverrideValue = (paramValue == m_InventorConnect.ObserverOverrideValue);
			if (!m_formImpl.ChangesModelImmediately)
			{
				if (isOverrideValue)
				{
					// remove any change scheduled for this parameter
					changedParameters.Remove(paramSpec.ParameterName);
				}
				else
				{
					changedParameters[paramSpec.ParameterName] = paramValue;
				}
				PredefinedButtonsSetChanged(AnyValueChanged);
			}
			else
			{
				if (isOverrideValue)
				{
					return;
				}
				Form.InventorEventsEnabled = false;
				try
				{
					m_InventorConnect.SetParameterValue(paramSpec.ParameterName, paramValue);
				}
				finally
				{
					Form.InventorEventsEnabled = true;
				}
				if (m_InventorConnect.DocumentIsOpen)
				{
					UpdateControls();
				}
			}
		}

		/// <summary>
		/// Follows the same deferred and immediate pattern as SetParameterValue, keyed by the
		/// identifier that the connector resolves from the property set and name.
		/// </summary>
		private void SetPropertyValue(iPropertyControl controlSpec, object value)
		{
			// test if the value is InventorConnector.ObserverOverrideValue
			bool isOverrideValue = (null != value) && (value.ToString() == m_InventorConnect.ObserverOverrideValue);

			iPropertyIdentifier id = m_InventorConnect.GetInternalPropertyName(controlSpec.PropertySetName, controlSpec.PropertyName);

			if (!m_formImpl.ChangesModelImmediately)
			{
				if (isOverrideValue)
				{
					changedProperties.Remove(id);
				}
				else
				{
					changedProperties[id] = value;
				}
				PredefinedButtonsSetChanged(AnyValueChanged);
			}
			else
			{
				if (isOverrideValue)
				{
					return;
				}
				Form.InventorEventsEnabled = false;
				try
				{
					m_InventorConnect.SetPropertyValue(id, value);
				}
				finally
				{
					Form.InventorEventsEnabled = true;
				}
				if (m_InventorConnect.DocumentIsOpen)
				{
					UpdateControls();
				}
			}
		}

		private void UpdateControls()
		{
			// An empty parameter name is passed on to UpdateValues unchanged.
			UpdateControls(string.Empty);
		}

		public void UpdateControls(string parameterName)
		{
			// The flag is restored in finally, so a failing refresh cannot leave every handler
			// permanently disabled.
			m_inUserChange = false;
			try
			{
				m_formImpl.UpdateValues(new FormSpecificationWithConnector(m_formImpl, m_InventorConnect), parameterName);
			}
			finally
			{
				m_inUserChange = true;
			}
			if (Form != null)
			{
				Form.UpdateDialogHook();
			}
		}

		public void PredefinedButtonsSetChanged(bool valuesChanged)
		{
			if (predefinedButtons != null)
			{
				predefinedButtons.ShowChangedStatus(valuesChanged, Form);
			}
		}

		/// <summary>
		/// Does nothing when there is no DynamicForm; otherwise it stores the result before
		/// closing.
		/// </summary>
		private void CloseForm(FormReturn value)
		{
			// it usually isn't possible to close the launcher page
			if (Form == null)
				return;

			Form.ReturnValue = value;
			Form.SafeClose();
		}

		/// <summary>
		/// Walks up the parents and returns true at the first group that has a parent and is a
		/// LayoutControlGroup outside any tabbed group. The root has no parent and ends the loop,
		/// so a tabbed group placed directly in the root yields false, while one inside a
		/// ControlGroup yields true.
		/// </summary>
		private bool IsInGroupControl(LayoutItemContainer group)
		{
			while (group.Parent != null)
			{
				if (group.IsGroup && group.Parent != null)
				{
					if (group is LayoutControlGroup layoutControlGroup && !layoutControlGroup.IsInTabbedGroup)
						return true;
				}
				group = group.Parent;
			}

			return false;
		}
	}

	/// <summary>
	/// Bundles the event delegates and read-only settings that control creation attaches to each
	/// editor.
	/// </summary>
	public class FormControlHandlers
	{
		public FormControlHandlers(bool readOnly)
		{
			ReadOnly = readOnly;
		}

		public bool ReadOnly { get; private set; }
		/// <summary>
		/// Filled in by GetReadonlyBackColor after the constructor, so its value is available only
		/// once the layout has been initialised.
		/// </summary>
		public Color ReadOnlyBackColor { get; set; }
		public EventHandler ButtonClick { get; set; }
		public CancelEventHandler TextEditValidating { get; set; }
		public EventHandler BaseEditEnter { get; set; }
		public EventHandler BaseEditChanged { get; set; }
		public EventHandler BaseEditValidated { get; set; }
		public EventHandler WinFormsComboBoxSelectedValueChanged { get; set; }
		public EventHandler ComboBoxEditSelectedValueChanged { get; set; }
		public EventHandler RadioGroupEditValueChanged { get; set; }
		public EventHandler ListBoxSelectedValueChanged { get; set; }
		public EventHandler CheckChanged { get; set; }
		public EventHandler<TrackBarValueEventArgs> TrackBarWithTextValueChanged { get; set; }

		/// <summary>
		/// Attaches the three events that track the baseline value, update the changed indicator
		/// and commit the value, in that order of use.
		/// </summary>
		public void AddBaseEditHandlers(BaseEdit editor)
		{
			editor.Enter += BaseEditEnter;
			editor.EditValueChanged += BaseEditChanged;
			editor.Validated += BaseEditValidated;
		}
	}
}
