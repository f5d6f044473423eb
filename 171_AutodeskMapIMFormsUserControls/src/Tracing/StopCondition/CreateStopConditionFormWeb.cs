/*
 * Dialog for choosing, creating, editing or deleting a named stop condition on a logical topology,
 * and for defining it either as free-text attribute condition or as a set of checked domain
 * entries. One constructor opens it in create mode with a filtered list of the topology's non-cost
 * search conditions. The other opens it in edit mode, locked to one existing condition. The Load
 * handler fills the feature class box, then the selection handlers cascade: a feature class fills
 * the attribute box, and an attribute shows either the text box or the domain checklist. The
 * manualUpdate flag suppresses that cascade while code sets several boxes at once, and the caller
 * reads the result through StopCondition once the dialog closes with OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
	#region CreateStopConditionFormWeb class

	/// <summary>
	///  Form to create a new stop condition.
	/// </summary>
	internal class CreateStopConditionFormWeb : DocumentForm
	{
		#region Fields

		/// <summary>
		/// Source of the search conditions and search templates that feed the create-mode list; in
		/// edit mode it is taken from the edited condition.
		/// </summary>
		private readonly LogicalTopology logicalTopology;

		/// <summary>
		/// Private copy of the caller's list, so sorting it by caption in Load leaves the caller's
		/// list in its original order.
		/// </summary>
		private readonly List<FeatureClass> selectableAttrFeatureClasses;

		/// <summary>
		/// Domain whose entries fill the checklist; it is null whenever the text box is shown, and
		/// StopCondition uses that to choose between the two forms.
		/// </summary>
		private Domain domainSelected;

	    /// <summary>
	    /// Null in create mode; Load switches to edit mode when it is set.
	    /// </summary>
	    private readonly UserCreatedStopCondition stopConditionToEdit;

		/// <summary>
		/// Conditions left out of the create-mode list; the edit constructor leaves it null, and it
		/// is only read when stopConditionToEdit is null.
		/// </summary>
		private readonly ICollection<NetworkSearchCondition> conditionsToExclude;

	    /// <summary>
	    /// Set while code changes several combo boxes at once, so their SelectionChanged handlers
	    /// return early instead of refilling the dependent controls.
	    /// </summary>
	    private bool manualUpdate;

        /// <summary>
        /// Header text saved in Load and restored when a stored condition is selected after the
        /// new-condition hint replaced it.
        /// </summary>
        private string lblTopDescriptionOriginalText;

        /// <summary>
        /// Captured once when the type is initialized and used for the case-insensitive duplicate
        /// name check.
        /// </summary>
        private static readonly System.Globalization.CultureInfo cc = System.Globalization.CultureInfo.CurrentCulture;

		#endregion Fields

		#region Controls

		private System.ComponentModel.IContainer components;

		private Label lblTopDescription;

		private ComboBox cbStopCondition;

		private Button btnNewStopCondition;

		private Panel pnlValues;

		private Label lblFeatureClass;

		private Label lblDomainEntries;

		private ComboBox cbFeatureClass;

		private Label lblAttribute;

		private ComboBox cbAttribute;

		private Label lblAttrCondition;

		private TextBox tbAttrCondition;

		private Button btnOk;

		private Button btnCancel;

		private Button btnHelp;

		private CheckedListBox clbDomainEntries;

		private Button btnDeleteStopCondition;

		#endregion Controls

		#region Construction

		/// <summary>
		/// UserCreatedStopContidtion for create
		/// </summary>
		/// <param name="document"></param>
		/// <param name="logicalTopology"></param>
		/// <param name="selectableAttrFeatureClasses"></param>
		/// <param name="conditionsToExclude"></param>
		public CreateStopConditionFormWeb(Document document, LogicalTopology logicalTopology, IList<FeatureClass> selectableAttrFeatureClasses, ICollection<NetworkSearchCondition> conditionsToExclude)
			: base(document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}
			if (logicalTopology == null)
			{
				throw new ArgumentNullException("logicalTopology");
			}
			if (selectableAttrFeatureClasses == null)
			{
				throw new ArgumentNullException("selectableAttrFeatureClasses");
			}
			if (conditionsToExclude == null)
			{
				throw new ArgumentNullException("conditionsToExclude");
			}
			// Controls must exist before anything writes to them.
			InitializeComponent();

			this.logicalTopology = logicalTopology;
			// Copied so the caller's list is not reordered when Load sorts it.
			this.selectableAttrFeatureClasses = new List<FeatureClass>(selectableAttrFeatureClasses);
			this.conditionsToExclude = conditionsToExclude;
		}

		/// <summary>
		/// UserCreatedStopCondition for edit
		/// </summary>
		/// <param name="document"></param>
		/// <param name="stopConditionToEdit"></param>
		/// <param name="selectableAttrFeatureClasses"></param>
		public CreateStopConditionFormWeb(Document document, UserCreatedStopCondition stopConditionToEdit, IList<FeatureClass> selectableAttrFeatureClasses)
			: base(document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}
			if (stopConditionToEdit == null)
			{
				throw new ArgumentNullException("stopConditionToEdit");
			}
			if (selectableAttrFeatureClasses == null)
			{
				throw new ArgumentNullException("selectableAttrFeatureClasses");
			}
			InitializeComponent();

			// The cast throws InvalidCastException if the condition's topology is not a
			// LogicalTopology.
			logicalTopology = (LogicalTopology)stopConditionToEdit.Topology;
			this.selectableAttrFeatureClasses = new List<FeatureClass>(selectableAttrFeatureClasses);
			this.stopConditionToEdit = stopConditionToEdit;

			// Load copies this text into lblTopDescriptionOriginalText, so the edit-mode title is
			// what gets restored later.
			lblTopDescription.Text = Resources.TRStopConditionEditorTitleEditMode;
		}

		#endregion Construction

		/// <summary>
		/// Builds every list once when the form loads and does nothing in the designer. In create
		/// mode it offers each non-cost condition of the topology that is neither excluded nor used
		/// by a search template, wrapped and sorted by name. In edit mode it shows only the edited
		/// condition and disables switching, creating and deleting.
		/// </summary>
		private void CreateStopConditionFormWeb_Load(object sender, EventArgs e)
		{
			if (DesignMode)
			{ 
				return; 
			}

		    // Saved before any handler can replace the header with the new-condition hint.
		    lblTopDescriptionOriginalText = lblTopDescription.Text;

			/* Prepare Feature Class Box */
			cbFeatureClass.Items.Clear();
			selectableAttrFeatureClasses.Sort(delegate(FeatureClass x, FeatureClass y)
			                                   	{
			                                   		return StringComparer.CurrentCultureIgnoreCase.Compare(x.Caption, y.Caption);
			                                   	});
			foreach (FeatureClass fClass in selectableAttrFeatureClasses)
			{
				cbFeatureClass.Items.Add(fClass);
			}

			if (stopConditionToEdit == null)
			{
				// Called directly so the attribute box and value area match the current feature
				// class before any stop condition is applied.
				cbFeatureClass_SelectionChanged(cbFeatureClass, new ComboBoxEventArgs());
				/* Prepare stop condition list */
				List<NetworkSearchCondition> possibleStopConditions = new List<NetworkSearchCondition>();
				foreach (NetworkSearchCondition stopCondition in logicalTopology.NetworkSearchConditions)
				{
					if (!stopCondition.IsCost && !conditionsToExclude.Contains(stopCondition) && !BelongsToSearchTemplate(stopCondition))
					{
						possibleStopConditions.Add(stopCondition); 
					}
				}
				possibleStopConditions.Sort(delegate(NetworkSearchCondition x, NetworkSearchCondition y)
				                             	{
				                             		return StringComparer.CurrentCultureIgnoreCase.Compare(x.Name, y.Name);
				                             	});
				foreach (NetworkSearchCondition stopCondition in possibleStopConditions)
				{
					cbStopCondition.Items.Add(new UserCreatedStopCondition(Document, logicalTopology, stopCondition));
				}

				// With no candidates the domain checklist and its label are hidden; otherwise the
				// current selection is loaded into the panel.
				if (cbStopCondition.Items.Count > 0)
				{
					// If nothing is selected yet, this takes the null branch, which refills
					// attributes and values and enables the panel.
					StopConditionSelectionChanged();
				}
				else
				{
					lblDomainEntries.Visible = clbDomainEntries.Visible = false;
				}
			}
			else /* Adjust UI for edit mode */
			{
				cbStopCondition.Items.Add(stopConditionToEdit);
				cbStopCondition.Items.SelectedIndex = 0;
				// The block below then sets the same controls again from the condition's details.
				StopConditionSelectionChanged();

				// Without details the panel stays disabled, so the user can only confirm the
				// condition.
				if (stopConditionToEdit.DetailsAvailable)
				{
					cbFeatureClass.Items.SelectedItem = stopConditionToEdit.AttrFeatureClass;
					// Matches by attribute Name, which FillAttributeComboBox uses as the item key.
					cbAttribute.Items.SelectedKey = stopConditionToEdit.Attribute.Name;
					if (stopConditionToEdit.ParentDomain != null)
					{
						FillDomainEntryList(stopConditionToEdit.ParentDomain, stopConditionToEdit.DomainEntries);
					}
					else
					{
						FillAttrConditionValue(stopConditionToEdit.AttrCondition);
					}

					// Read-only conditions are shown but cannot be changed.
					EnablePanelElements(!stopConditionToEdit.ReadOnly);
				}
				else
				{
					EnablePanelElements(false);
				}

				cbStopCondition.Enabled = false;
				btnNewStopCondition.Enabled = false;
				btnDeleteStopCondition.Enabled = false;
			}

			// Evaluated last, after every selection is in place.
			btnOk.Enabled = ValidateForm();
		}

		#region Properties

		/// <summary>
		/// Builds the result from the controls. A selected read-only condition is returned
		/// unchanged. Otherwise the selected condition is updated in place, or, with no selection,
		/// a new one is built from the combo text. Domain entries are used when domainSelected is
		/// set, and the text condition is used otherwise.
		/// </summary>
		public UserCreatedStopCondition StopCondition
		{
			get
			{
				UserCreatedStopCondition stopCondition = cbStopCondition.Items.SelectedItem as UserCreatedStopCondition;

				if (stopCondition != null)
				{
					if (stopCondition.ReadOnly)
					{
						return stopCondition;
					}
					stopCondition.AttrFeatureClass = cbFeatureClass.Items.SelectedItem as FeatureClass;
					stopCondition.Attribute = cbAttribute.Items.SelectedTag as Attribute;
				}
				if (domainSelected != null)
				{
					List<DomainEntry> domainEntries = new List<DomainEntry>();
					// Records the row positions of checked items; the rows are mapped back to
					// entries below.
					ArrayList checkedItems = new ArrayList();
					int index = 0;
					foreach(CheckedListBoxItem item in clbDomainEntries.Items)
					{
						if(item.Checked){
							checkedItems.Add(index);
						}
						index++;
					}
					// Row positions become entries by sorting the selected attribute's domain the
					// same way FillDomainEntryList does, so row i is sorted entry i. Example:
					// active values B, A, C sort to A, B, C; rows 0 and 2 checked yield entries A
					// and C.
					Domain parentDomain = GetParentDomain();
					if (parentDomain != null)
					{
						List<DomainEntry> sortedDomainEntries = SortDomainEntriesByValue(parentDomain.Entries);
						index = 0;
						foreach (DomainEntry domainEntry in sortedDomainEntries)
						{
							if (checkedItems.Count > 0)
							{
								if(checkedItems.Contains(index)){
									domainEntries.Add(domainEntry);
								}
							}
							index++;
						}
					}

					if (stopCondition != null)
					{
						// Only one form is stored: choosing domain entries clears the text
						// condition.
						stopCondition.AttrCondition = null;
						stopCondition.ParentDomain = domainSelected;
						stopCondition.DomainEntries = domainEntries;
					}
					else
					{
						stopCondition = new UserCreatedStopCondition(Document, logicalTopology, cbStopCondition.Text,
						                                             cbFeatureClass.Items.SelectedItem as FeatureClass, cbAttribute.Items.SelectedTag as Attribute,
						                                             domainSelected, domainEntries);
					}
				}
				else
				{
					// Only the text before the first semicolon is kept; "x = 1; y = 2" becomes "x
					// = 1".
					string[] conditions = tbAttrCondition.Text.Split(new char[] { ';' }, 2);
					if (conditions.Length == 0)
					{
						return null;
					}

					string attrCondition = conditions[0].Replace("'", "''").Trim();
					attrCondition = attrCondition.Replace("/*", " ").Replace("*/", " ").Replace("--", " ");
					if (stopCondition != null)
					{
						stopCondition.AttrCondition = attrCondition;
						// Choosing a text condition clears the domain form.
						stopCondition.ParentDomain = null;
						stopCondition.DomainEntries = null;
					}
					else
					{
						stopCondition = new UserCreatedStopCondition(Document, logicalTopology, cbStopCondition.Text,
						                                             cbFeatureClass.Items.SelectedItem as FeatureClass, cbAttribute.Items.SelectedTag as Attribute,
						                                             attrCondition);
					}
				}

				return stopCondition;
			}
		}

		#endregion Properties

		#region User Bindings

		/// <summary>
		/// Opens a non-blocking name prompt; the condition is created in
		/// newStopConditionInputBox_Executed, and the header switches to a hint at once.
		/// </summary>
		private void btnNewStopCondition_Click(object sender, EventArgs e)
		{
			InputBox newStopConditionInputBox = new InputBox();
			newStopConditionInputBox.Executed += newStopConditionInputBox_Executed;
			newStopConditionInputBox.ShowAsynchronous(Resources.TREnterNameForNewStopCondition, Resources.TRCreateStopCondition, -1);

			lblTopDescription.Text = Resources.TRMakeStopConditonPersistentHint;
		}

		private void btnDeleteStopCondition_Click(object sender, EventArgs e)
		{
			// Passes btnDeleteStopCondition_Interaction as the callback that performs the
			// deletion.
			Application.Interaction(btnDeleteStopCondition_Interaction);
		}

		private void btnDeleteStopCondition_Interaction(object o, InteractionEventArgs e)
		{
			// Reading StopCondition also writes the current control values into the selected
			// condition before it is deleted.
			UserCreatedStopCondition stopCondition = StopCondition;

			if (stopCondition != null && cbStopCondition.Items.SelectedItem != null)
			{
				if (stopCondition.ReadOnly)
				{
					Application.MessageBox(Resources.TRNotAllowedToDeleteStopCondition, Resources.TRMessageBoxTitle);
					return;
				}

				if (!Application.ConfirmBox(string.Format(Resources.TRDeleteSelectedStopCondition, stopCondition.Name), Resources.TRMessageBoxTitle))
				{
					return;
				}

				// Removed from storage first, then from the list; afterwards the first remaining
				// condition is selected, or the panel is disabled if none is left.
				stopCondition.Delete();
				cbStopCondition.Items.Remove(stopCondition);
				if (cbStopCondition.Items.Count > 0)
				{
					cbStopCondition.Items.SelectedIndex = 0;
					StopConditionSelectionChanged();
				}
				else
				{
					pnlValues.Enabled = false;
				}

				btnOk.Enabled = ValidateForm();
				Refresh();
			}
		}

		/// <summary>
		/// An empty name does nothing. A name equal to an existing entry, ignoring case in the
		/// current culture, shows a message and stops.
		/// </summary>
		private void newStopConditionInputBox_Executed(object sender, InputBoxEventArgs e)
		{
			string enteredStopConditionName = e.Value;
			if(!string.IsNullOrEmpty(enteredStopConditionName))
			{
				foreach (UserCreatedStopCondition userCreatedStopCondition in cbStopCondition.Items)
				{
					if (string.Compare(enteredStopConditionName, userCreatedStopCondition.Name, true, cc) == 0)
					{
						Application.MessageBox(Resources.TRStopConditionAlreadyExists, Resources.MessageBoxTitle);
						return;
					}
				}

				// Built from the current feature class, attribute and text; the panel is then
				// reset to the first feature class and an empty condition.
				UserCreatedStopCondition newStopCondition =
					new UserCreatedStopCondition(Document, logicalTopology, enteredStopConditionName,
					                             cbFeatureClass.Items.Count > 0 ? cbFeatureClass.Items.SelectedItem as FeatureClass : null,
					                             cbAttribute.Items.Count > 0 ? cbAttribute.Items.SelectedTag as Attribute : null,
					                             tbAttrCondition.Text);
				try
				{
				    // Stops the combo handlers from reacting while the selection is reset.
				    // FillAttributeComboBox is called explicitly because the feature class handler
				    // is suppressed. The finally block clears the flag even if a step throws.
				    manualUpdate = true;

				    cbStopCondition.Items.Add(newStopCondition);
					cbStopCondition.Items.SelectedItem = newStopCondition;
					EnablePanelElements(true);
					cbFeatureClass.Items.SelectedIndex = 0;
					this.FillAttributeComboBox();
					cbAttribute.Items.SelectedIndex = 0;
					tbAttrCondition.Text = "";

					btnOk.Enabled = ValidateForm();
					Refresh();
				}
				finally
				{
				    manualUpdate = false;
				}
			}
		}

		private void cbStopCondition_SelectionChanged(object sender, ComboBoxEventArgs e)
		{
			StopConditionSelectionChanged();
		}

		private void cbFeatureClass_SelectionChanged(object sender, ComboBoxEventArgs e)
		{
		    // Ignored during programmatic updates; otherwise the attributes are refilled, and the
		    // first one is selected.
		    if (manualUpdate)
		    {
		        return;
		    }

			FillAttributeComboBox();

			btnOk.Enabled = ValidateForm();
		}

		private void cbAttribute_SelectionChanged(object sender, ComboBoxEventArgs e)
        {
            if (manualUpdate)
            {
                return;
            }

            // Switches the value area to the checklist or the text box, depending on whether the
            // attribute has a parent domain, and discards the previous value.
            FillValues();

			btnOk.Enabled = ValidateForm();
		}

        private void btnHelp_Click_1(object sender, EventArgs e)
        {
            OpenHelp();
        }

		private void btnOk_Click(object sender, EventArgs e)
		{
			// When all three editors are disabled (read-only or no details), the dialog closes
			// without checking any value.
			if (!cbFeatureClass.Enabled && !cbAttribute.Enabled && !tbAttrCondition.Enabled)
			{
				Close(DialogResult.OK);
				return;
			}

			bool attrConditionTextEntered = !string.IsNullOrEmpty(tbAttrCondition.Text), domainEntriesSelected = clbDomainEntries.Visible && AnyDomainEntryChecked();

			// Otherwise it needs condition text or a checked entry in the visible checklist;
			// failing that, a message names whichever one is missing.
			if (attrConditionTextEntered || domainEntriesSelected)
			{
				Close(DialogResult.OK);
			}
			else
			{
				if (!clbDomainEntries.Visible)
				{
					Application.MessageBox(Resources.TREnterCondition, Resources.MessageBoxTitle);
				}
				else
				{
					Application.MessageBox(Resources.TRSelectDomainValue, Resources.MessageBoxTitle);
				}
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close(DialogResult.Cancel);
		}

		private bool AnyDomainEntryChecked()
		{
			foreach (CheckedListBoxItem item in clbDomainEntries.Items)
			{
				if (item.Checked)
				{
					return true;
				}
			}
			return false;
		}

		private void OpenHelp()
		{
		    Document.ApplicationObject.ShowHelp(Resources.Help_CreateStopConditionForm);
		}

		#endregion User Bindings

		#region Private Methods

		/// <summary>
		/// Loads the selected condition into the panel. With no selection it fills from the current
		/// feature class and enables editing. Otherwise it restores the header. Under manualUpdate
		/// it then selects the condition's feature class, refills attributes, selects its attribute
		/// and shows its domain entries or text. A missing feature class or attribute leaves that
		/// box as it was.
		/// </summary>
		private void StopConditionSelectionChanged()
		{
		    // Lets programmatic changes, such as adding a new condition to the combo, pass without
		    // reloading the panel.
		    if (manualUpdate)
		    {
		        return;
		    }

		    UserCreatedStopCondition userStopCondition = cbStopCondition.Items.SelectedItem as UserCreatedStopCondition;
			if (userStopCondition == null)
			{
				this.FillAttributeComboBox();
				this.FillValues();
				EnablePanelElements(true);

				return;
			}
			EnablePanelElements(!userStopCondition.ReadOnly);
            lblTopDescription.Text = lblTopDescriptionOriginalText;

            try
            {
                manualUpdate = true;
                if (userStopCondition.AttrFeatureClass != null)
                {
                    cbFeatureClass.Items.SelectedItem = userStopCondition.AttrFeatureClass;
                    this.FillAttributeComboBox();
                }

                if (userStopCondition.Attribute != null)
                {
                    cbAttribute.Items.SelectedKey = userStopCondition.Attribute.Name;
                }
                
                if (userStopCondition.ParentDomain != null)
                {
                    FillDomainEntryList(userStopCondition.ParentDomain, userStopCondition.DomainEntries);
                }
                else
                {
                    FillAttrConditionValue(userStopCondition.AttrCondition);
                }

                btnOk.Enabled = ValidateForm();
            }
            finally
		    {
		        manualUpdate = false;
		    }
		}

		/// <summary>
		/// ValidateForm and btnOk_Click read these three Enabled states to decide whether there is
		/// anything to check.
		/// </summary>
		private void EnablePanelElements(bool enableElement)
		{
			cbFeatureClass.Enabled = enableElement;
			cbAttribute.Enabled = enableElement;
			tbAttrCondition.Enabled = enableElement;
		}

		/// <summary>
		/// Valid when a condition is selected and every editor is disabled, or when both a feature
		/// class and an attribute are selected. The condition value itself is checked in
		/// btnOk_Click.
		/// </summary>
		private bool ValidateForm()
		{
			bool stopConditionSelected = false, featureClassSelected = false, attributeSelected = false;
			if (cbStopCondition.Items.Count > 0 && cbStopCondition.Items.SelectedIndex != -1)
			{
				stopConditionSelected = cbStopCondition.Items.SelectedItem != null;
			}
			if (cbFeatureClass.Items.Count > 0 && cbFeatureClass.Items.SelectedIndex != -1)
			{
				featureClassSelected = cbFeatureClass.Items.SelectedItem != null;
			}
			if (cbAttribute.Items.Count > 0 && cbAttribute.Items.SelectedIndex != -1)
			{
				attributeSelected = cbAttribute.Items.SelectedItem != null;
			}

			if (stopConditionSelected && !(cbFeatureClass.Enabled || cbAttribute.Enabled || tbAttrCondition.Enabled))
			{
				return true;
			}
			else if (featureClassSelected && attributeSelected)
			{
				return true;
			}

			return false;
		}

		private void FillAttributeComboBox()
		{
			// With no feature class selected, the attribute list is left as it is.
			FeatureClass featureClass = cbFeatureClass.Items.SelectedItem as FeatureClass;
			if (featureClass == null)
			{
				return;
			}

			List<Attribute> attributes = new List<Attribute>();
			foreach (Attribute attribute in featureClass.Attributes)
			{
				// Attributes of type UnsignedInteger are never offered.
				if (DataType.UnsignedInteger != attribute.Type)
				{
					attributes.Add(attribute);
				}
			}
			attributes.Sort(delegate(Attribute x, Attribute y)
			                	{
			                		return StringComparer.CurrentCultureIgnoreCase.Compare(x.Caption, y.Caption);
			                	});
			cbAttribute.Items.Clear();
			foreach (Attribute attribute in attributes)
			{
				// Key is the name (used by SelectedKey), text is the caption, and the tag holds
				// the Attribute object that StopCondition reads.
				cbAttribute.Items.Add(attribute.Name, attribute.Caption, attribute);
			}

			if (cbAttribute.Items.Count > 0)
			{
				cbAttribute.Items.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Shows the new attribute's value area with no entry checked or an empty text.
		/// </summary>
		private void FillValues()
		{
			Domain domain = GetParentDomain();
			if (domain != null)
			{
				FillDomainEntryList(domain, new List<DomainEntry>());
			}
			else
			{
				FillAttrConditionValue("");
			}
		}

		/// <summary>
		/// Returns a domain only when exactly one relation is registered for the attribute's table
		/// and column; zero or several relations give null, and the attribute is then treated as
		/// free text.
		/// </summary>
		private Domain GetParentDomain()
		{
			Domain domain = null;
			Attribute attribute = cbAttribute.Items.SelectedTag as Attribute;
			if (attribute == null)
			{
				return domain;
			}

			List<Relation> relationCollection = Document.Connection.Relations[attribute.Table.Name, attribute.Name];
			if (relationCollection.Count == 1)
			{
				domain = relationCollection[0].ParentDomain;
				return domain;
			}

			return domain;
		}

		/// <summary>
		/// Drops inactive entries and sorts by Value ignoring case. This order defines the
		/// checklist rows, and StopCondition depends on it to map checked rows back to entries.
		/// </summary>
		private List<DomainEntry> SortDomainEntriesByValue(DomainEntries domainEntries)
		{
			if(domainEntries == null){
				throw new ArgumentNullException("domainEntries");
			}

			List<DomainEntry> sortedDomainEntries = new List<DomainEntry>();
			foreach (DomainEntry domainEntry in domainEntries)
			{
				if (domainEntry.Active)
				{
					sortedDomainEntries.Add(domainEntry);
				}
			}
			sortedDomainEntries.Sort(delegate(DomainEntry x, DomainEntry y)
			                         	{
			                         		return StringComparer.CurrentCultureIgnoreCase.Compare(x.Value, y.Value);
			                         	});
			return sortedDomainEntries;
		}

		private void FillAttrConditionValue(string condition)
		{
			domainSelected = null;
			lblAttrCondition.Visible = tbAttrCondition.Visible = true;
			lblDomainEntries.Visible = clbDomainEntries.Visible = false;
			tbAttrCondition.Text = condition;
		}

		private void FillDomainEntryList(Domain domain, IEnumerable<DomainEntry> checkedDomainEntries)
		{
			domainSelected = domain;
			clbDomainEntries.Items.Clear();
			lblAttrCondition.Visible = tbAttrCondition.Visible = false;
			lblDomainEntries.Visible = clbDomainEntries.Visible = true;
			// Entries are matched by ID; passed entries that are inactive or belong to another
			// domain leave every row unchecked. Example: IDs {5} with active entries 4 and 5 check
			// only the row for 5.
			Autodesk.Map.IM.Collections.Generic.HashSet<long> checkedDomainEntryIDs = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
			foreach (DomainEntry domainEntry in checkedDomainEntries)
			{
				checkedDomainEntryIDs.Put(domainEntry.ID);
			}

			List<DomainEntry> sortedDomainEntries = SortDomainEntriesByValue(domain.Entries);
			foreach (DomainEntry domainEntry in sortedDomainEntries)
			{
				clbDomainEntries.Items.Add(domainEntry.Value, checkedDomainEntryIDs.Contains(domainEntry.ID));
			}
		}

		/// <summary>
		/// Scans every template's conditions for a matching ID; it is called once per candidate in
		/// Load.
		/// </summary>
		private bool BelongsToSearchTemplate(NetworkSearchCondition stopCondition)
		{
			foreach (NetworkSearchTemplate networkSearchTemplate in logicalTopology.NetworkSearchTemplates)
			{
				foreach (NetworkSearchTemplateCondition searchTemplateCondition in networkSearchTemplate.Conditions)
				{
					if (searchTemplateCondition.SearchConditionID == stopCondition.ID)
					{
						return true;
					}
				}
			}

			return false;
		}

		#endregion Private Methods

		#region Initialize Component Code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			// components holds designer-created components; the controls themselves are released
			// by the base class.
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateStopConditionFormWeb));
			this.lblTopDescription = new Label();
			this.cbStopCondition = new ComboBox();
			this.btnNewStopCondition = new Button();
			this.pnlValues = new Panel();
			this.lblFeatureClass = new Label();
			this.lblDomainEntries = new Label();
			this.cbFeatureClass = new ComboBox();
			this.lblAttribute = new Label();
			this.cbAttribute = new ComboBox();
			this.lblAttrCondition = new Label();
			this.tbAttrCondition = new TextBox();
			this.clbDomainEntries = new CheckedListBox();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.btnHelp = new Button();
			this.btnDeleteStopCondition = new Button();
			resources.ApplyResources(this.lblTopDescription, "lblTopDescription");
			this.cbStopCondition.AllowSelectionChangedEvent = true;
			resources.ApplyResources(this.cbStopCondition, "cbStopCondition");
			this.cbStopCondition.SelectionChanged += new Autodesk.Map.IM.Forms.Events.ComboBoxEventHandler(this.cbStopCondition_SelectionChanged);
			resources.ApplyResources(this.btnNewStopCondition, "btnNewStopCondition");
			this.btnNewStopCondition.TabIndex = 1;
			this.btnNewStopCondition.Click += new System.EventHandler(this.btnNewStopCondition_Click);
			this.pnlValues.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlValues.Controls.Add(this.lblFeatureClass);
			this.pnlValues.Controls.Add(this.lblDomainEntries);
			this.pnlValues.Controls.Add(this.cbFeatureClass);
			this.pnlValues.Controls.Add(this.lblAttribute);
			this.pnlValues.Controls.Add(this.cbAttribute);
			this.pnlValues.Controls.Add(this.lblAttrCondition);
			this.pnlValues.Controls.Add(this.tbAttrCondition);
			this.pnlValues.Controls.Add(this.clbDomainEntries);
			resources.ApplyResources(this.pnlValues, "pnlValues");
			resources.ApplyResources(this.lblFeatureClass, "lblFeatureClass");
			resources.ApplyResources(this.lblDomainEntries, "lblDomainEntries");
			this.cbFeatureClass.AllowSelectionChangedEvent = true;
			resources.ApplyResources(this.cbFeatureClass, "cbFeatureClass");
			this.cbFeatureClass.TabIndex = 1;
			this.cbFeatureClass.SelectionChanged += new Autodesk.Map.IM.Forms.Events.ComboBoxEventHandler(this.cbFeatureClass_SelectionChanged);
			resources.ApplyResources(this.lblAttribute, "lblAttribute");
			this.cbAttribute.AllowSelectionChangedEvent = true;
			resources.ApplyResources(this.cbAttribute, "cbAttribute");
			this.cbAttribute.TabIndex = 2;
			this.cbAttribute.SelectionChanged += new Autodesk.Map.IM.Forms.Events.ComboBoxEventHandler(this.cbAttribute_SelectionChanged);
			resources.ApplyResources(this.lblAttrCondition, "lblAttrCondition");
			resources.ApplyResources(this.tbAttrCondition, "tbAttrCondition");
			this.tbAttrCondition.TabIndex = 3;
			resources.ApplyResources(this.clbDomainEntries, "clbDomainEntries");
			this.clbDomainEntries.TabIndex = 4;
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click_1);
			resources.ApplyResources(this.btnDeleteStopCondition, "btnDeleteStopCondition");
			this.btnDeleteStopCondition.Click += new System.EventHandler(this.btnDeleteStopCondition_Click);
			this.ContainerName = "btnDeleteStopCondition";
			this.Controls.Add(this.lblTopDescription);
			this.Controls.Add(this.cbStopCondition);
			this.Controls.Add(this.btnNewStopCondition);
			this.Controls.Add(this.pnlValues);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnDeleteStopCondition);
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.CreateStopConditionFormWeb_Load);
		}

		#endregion
	}

	#endregion CreateStopConditionFormWeb class
}
