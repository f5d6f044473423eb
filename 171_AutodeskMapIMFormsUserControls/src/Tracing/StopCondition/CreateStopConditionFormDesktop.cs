/*
 * Runs a dialog that lets the user pick, create, edit or delete a stop condition of a logical
 * topology, either as a free-text attribute condition or as a set of checked domain entries. The
 * two public constructors choose create mode (candidate conditions drawn from the topology) or
 * edit mode (one given condition), and the Load handler fills the combo boxes to match. Selections
 * cascade from stop condition to feature class to attribute to the value controls. The
 * manualUpdate flag stops that cascade while code sets controls itself, and ValidateForm
 * recomputes whether OK is enabled after each change. The StopCondition property reads the
 * controls back, either writing them onto the selected condition or building a new one.
 */
#region Using Directives;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Forms.UserControls.Properties; 
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.ImageResources.Desktop;

using Attribute = Autodesk.Map.IM.Data.Attribute;

#endregion

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition
{
    using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
  internal class CreateStopConditionFormDesktop : DocumentForm
  {
    /// <summary>
    /// Culture used by cbStopCondition_TextChanged for its case-insensitive comparison of a typed
    /// name with existing names.
    /// </summary>
    private static readonly CultureInfo cc = CultureInfo.CurrentCulture;


    /// <summary>
    /// Supplies the candidate conditions and the search templates, and is passed to every newly
    /// built condition.
    /// </summary>
    private readonly LogicalTopology logicalTopology = null;
    /// <summary>
    /// A private copy of the caller's list, so the sort in the Load handler does not reorder the
    /// caller's list.
    /// </summary>
    private readonly List<FeatureClass> selectableAttrFeatureClasses = null;
    /// <summary>
    /// Non-null means domain mode and null means text-condition mode; set by FillDomainEntryList,
    /// cleared by FillAttrConditionValue, and read by StopCondition to choose which kind of
    /// condition to produce.
    /// </summary>
    private Domain domainSelected = null;
    /// <summary>
    /// Set only by the edit-mode constructor; the Load handler tests it for null to choose between
    /// create and edit mode.
    /// </summary>
    private readonly UserCreatedStopCondition stopConditionToEdit;
    /// <summary>
    /// Set only by the create-mode constructor; the Load handler reads it only when
    /// stopConditionToEdit is null, so it is never read while it is null.
    /// </summary>
    private readonly ICollection<NetworkSearchCondition> conditionsToExclude;

    /// <summary>
    /// True while code changes controls itself, so the selection handlers return at once instead of
    /// refilling lists; every place that sets it resets it in a finally block.
    /// </summary>
    private bool manualUpdate = false;

    /// <summary>
    /// Captured on load so that choosing an existing condition can restore the header after the New
    /// button has replaced it with a hint.
    /// </summary>
    private string lblTopDescriptionOriginalText = null;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label lblTopDescription;
    private System.Windows.Forms.ComboBox cbStopCondition;
    private System.Windows.Forms.Button btnNewStopCondition;
    private System.Windows.Forms.Panel pnlValues;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnHelp;
    private System.Windows.Forms.Label lblDomainEntries;
    private System.Windows.Forms.Label lblAttrCondition;
    private System.Windows.Forms.CheckedListBox clbDomainEntries;
    private System.Windows.Forms.TextBox tbAttrCondition;
    private System.Windows.Forms.ComboBox cbAttribute;
    private System.Windows.Forms.ComboBox cbFeatureClass;
    private System.Windows.Forms.Button btnDeleteStopCondition;

    /// <summary>
    /// Create mode: the user chooses from conditions of the topology that are not in
    /// conditionsToExclude, or types a name for a new one.
    /// </summary>
    public CreateStopConditionFormDesktop(Document document, LogicalTopology logicalTopology, IList<FeatureClass> selectableAttrFeatureClasses, ICollection<NetworkSearchCondition> conditionsToExclude)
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

      InitializeComponent();

      Icon = Icons.GetWindowIcon("CreateStopCondition");

      this.logicalTopology = logicalTopology;
      this.selectableAttrFeatureClasses = new List<FeatureClass>(selectableAttrFeatureClasses);
      this.conditionsToExclude = conditionsToExclude;
    }


    /// <summary>
    /// Edit mode: only the given condition is shown, and the topology is taken from it. The cast
    /// throws InvalidCastException if its Topology is not a LogicalTopology.
    /// </summary>
    public CreateStopConditionFormDesktop(Document document, UserCreatedStopCondition stopConditionToEdit, IList<FeatureClass> selectableAttrFeatureClasses)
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

      logicalTopology = (LogicalTopology)stopConditionToEdit.Topology;
      this.selectableAttrFeatureClasses = new List<FeatureClass>(selectableAttrFeatureClasses);
      this.stopConditionToEdit = stopConditionToEdit;
      // Set before Load runs, so the Load handler records this edit-mode text as the original
      // header text.
      lblTopDescription.Text = Resources.TRStopConditionEditorTitleEditMode;
    }

    private void CreateStopConditionForm_Load(object sender, EventArgs e)
    {
      if (DesignMode)
      {
        return;
      }

      lblTopDescriptionOriginalText = lblTopDescription.Text;

      // Sorts by caption, ignoring case, using the current culture.
      selectableAttrFeatureClasses.Sort((x, y) => StringComparer.CurrentCultureIgnoreCase.Compare(x.Caption, y.Caption));

      cbFeatureClass.Items.Clear();
      foreach (FeatureClass fc in selectableAttrFeatureClasses)
      {
        cbFeatureClass.Items.Add(fc);
      }

      if (stopConditionToEdit == null)
      {
        // Offers every condition of the topology except cost conditions, excluded ones and those
        // that any search template references, each wrapped in a UserCreatedStopCondition.
        foreach (NetworkSearchCondition nsc in logicalTopology.NetworkSearchConditions)
        {
          // Skip cost conditions, already created conditions and conditions used by search templates
          if (nsc.IsCost ||
               conditionsToExclude.Contains(nsc) ||
               BelongsToSearchTemplate(nsc))
          {
            continue;
          }

          cbStopCondition.Items.Add(new UserCreatedStopCondition(Document, logicalTopology, nsc));
        }
        if (cbStopCondition.Items.Count > 0)
        {
          // With manualUpdate false this raises SelectedIndexChanged, which fills the detail
          // controls for the first item; the list is Sorted, so this is the first item
          // alphabetically.
          cbStopCondition.SelectedIndex = 0;
        }
      }
      else
      {
        // Selecting the item raises SelectedIndexChanged, and the lines below then set the details
        // again with manualUpdate off. The feature class must be set before the attribute, because
        // selecting a feature class refills the attribute list.
        cbStopCondition.Items.Add(stopConditionToEdit);
        cbStopCondition.SelectedIndex = 0;

        if (stopConditionToEdit.DetailsAvailable)
        {
          cbFeatureClass.SelectedItem = stopConditionToEdit.AttrFeatureClass;
          cbAttribute.SelectedItem = stopConditionToEdit.Attribute;
          if (stopConditionToEdit.ParentDomain != null)
          {
            FillDomainEntryList(stopConditionToEdit.ParentDomain, stopConditionToEdit.DomainEntries);
          }
          else
          {
            FillAttrConditionValue(stopConditionToEdit.AttrCondition);
          }
          // When the panel is disabled, ValidateForm allows OK as soon as a condition is selected,
          // so a read-only condition, or one without details, can still be confirmed.
          pnlValues.Enabled = !stopConditionToEdit.ReadOnly;
        }
        else
        {
          pnlValues.Enabled = false;
        }
        // In edit mode the user can change neither which condition is chosen, nor create or delete
        // one.
        cbStopCondition.Enabled = false;
        btnNewStopCondition.Enabled = false;
        btnDeleteStopCondition.Enabled = false;
      }

      btnOk.Enabled = ValidateForm();
    }

    /// <summary>
    /// Gets the stop condition defined by the user
    /// </summary>
    public UserCreatedStopCondition StopCondition
    {
      // Reading the property has side effects. Unless the selected condition is read-only, the
      // current control values are written onto it in place. With no selected item (New mode), a
      // new condition is built under the typed name.
      get
      {
        UserCreatedStopCondition userCreatedStopCondition = cbStopCondition.SelectedItem as UserCreatedStopCondition;
        if (userCreatedStopCondition != null)
        {
          if (userCreatedStopCondition.ReadOnly)
          {
            return userCreatedStopCondition;
          }
          userCreatedStopCondition.AttrFeatureClass = cbFeatureClass.SelectedItem as FeatureClass;
          userCreatedStopCondition.Attribute = cbAttribute.SelectedItem as Attribute;
        }

        // Domain mode stores the checked entries and clears any text condition. With no box
        // checked, the entry list is empty.
        if (domainSelected != null)
        {
          List<DomainEntry> domainEntries = new List<DomainEntry>();
          foreach (DomainEntry value in clbDomainEntries.CheckedItems)
          {
            domainEntries.Add(value);
          }

          if (userCreatedStopCondition != null)
          {
            userCreatedStopCondition.AttrCondition = null;
            userCreatedStopCondition.ParentDomain = domainSelected;
            userCreatedStopCondition.DomainEntries = domainEntries;
          }
          else
          {
            userCreatedStopCondition = new UserCreatedStopCondition(Document, logicalTopology, cbStopCondition.Text,
              cbFeatureClass.SelectedItem as FeatureClass,
              cbAttribute.SelectedItem as Attribute,
              domainSelected,
              domainEntries);
          }
        }
        else
        {
          // Only the text before the first semicolon is kept; for example "DIAMETER > 100; X"
          // yields "DIAMETER > 100".
          string[] strings = tbAttrCondition.Text.Split(new char[] { ';' }, 2);
          if (strings.Length == 0)
          {
            return null;
          }

          string query = strings[0];

          query = query.Replace("'", "''").Trim();
          query = query.Replace("/*", " ")
                 .Replace("*/", " ")
                 .Replace("--", " ");

          if (userCreatedStopCondition != null)
          {
            userCreatedStopCondition.AttrCondition = query;
            userCreatedStopCondition.ParentDomain = null;
            userCreatedStopCondition.DomainEntries = null;
          }
          else
          {
            userCreatedStopCondition = new UserCreatedStopCondition(Document, logicalTopology, cbStopCondition.Text,
              cbFeatureClass.SelectedItem as FeatureClass,
              cbAttribute.SelectedItem as Attribute,
              query);
          }
        }

        return userCreatedStopCondition;
      }
    }

    /// <summary>
    /// Clears the selection and makes the combo editable so the user can type a new name, which
    /// cbStopCondition_TextChanged then checks. ResetControls runs after the selection is cleared,
    /// so the controls end up empty even though the selection handler refilled them.
    /// </summary>
    private void btnNewStopCondition_Click(object sender, EventArgs e)
    {
      lblTopDescription.Text = Resources.TRMakeStopConditonPersistentHint;
      cbStopCondition.SelectedIndex = -1;
      cbStopCondition.DropDownStyle = ComboBoxStyle.DropDown;
      cbStopCondition.Focus();
      ResetControls();
      pnlValues.Enabled = true;
      btnOk.Enabled = ValidateForm();
    }

    /// <summary>
    /// Reading StopCondition writes the current control values onto the selected condition before
    /// anything else happens. A typed name that has no selected item is ignored, and read-only
    /// conditions are refused with a warning.
    /// </summary>
    private void btnDeleteStopCondition_Click(object sender, EventArgs e)
    {
      UserCreatedStopCondition userCreatedStopCondition = this.StopCondition;
      if ((userCreatedStopCondition != null) && (cbStopCondition.SelectedItem != null))
      {
        if (userCreatedStopCondition.ReadOnly)
        {
          MessageBox.Show(Resources.TRNotAllowedToDeleteStopCondition, Resources.TRMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
        if (DialogResult.Yes != MessageBox.Show(string.Format(Resources.TRDeleteSelectedStopCondition, userCreatedStopCondition.Name), Resources.TRMessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
        {
          return;
        }
        userCreatedStopCondition.Delete();
        cbStopCondition.Items.Remove(userCreatedStopCondition);
        // After deletion the first remaining condition is selected; if none is left, the details
        // are cleared and locked.
        if (cbStopCondition.Items.Count > 0)
        {
          cbStopCondition.SelectedIndex = 0;
        }
        else
        {
          ResetControls();
          pnlValues.Enabled = false;
        }
        btnOk.Enabled = ValidateForm();
      }
    }

    /// <summary>
    /// Only acts in the editable mode set by the New button. If a typed name equals an existing
    /// name ignoring case (for example "valve" when "Valve" exists), both the panel and OK are
    /// disabled. Empty text re-enables the panel.
    /// </summary>
    private void cbStopCondition_TextChanged(object sender, EventArgs e)
    {
      if (manualUpdate)
      {
        return;
      }

      if (cbStopCondition.DropDownStyle == ComboBoxStyle.DropDownList)
      {
        //We can't create a new stopCondition 
        return;
      }

      string text = cbStopCondition.Text;

      if (text.Length > 0)
      {
        foreach (UserCreatedStopCondition stopCondition in cbStopCondition.Items)
        {
          if (string.Compare(text, stopCondition.Name, true, cc) == 0)
          {
            pnlValues.Enabled = false;
            btnOk.Enabled = false;
            return;
          }
        }
      }
      pnlValues.Enabled = true;
      btnOk.Enabled = ValidateForm();
    }

    private void cbStopCondition_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (manualUpdate)
      {
        return;
      }

      UserCreatedStopCondition stopCondition = cbStopCondition.SelectedItem as UserCreatedStopCondition;
      // A null selection means New mode: the lists are refilled from the current feature class.
      if (stopCondition == null)
      {
        FillAttributeComboBox();
        FillValues();
        pnlValues.Enabled = true;
        return;
      }

      // you can't edit readonly stop conditions !
      cbStopCondition.DropDownStyle = ComboBoxStyle.DropDownList;

      pnlValues.Enabled = !stopCondition.ReadOnly;
      lblTopDescription.Text = lblTopDescriptionOriginalText;

      try
      {
        // Suppresses the feature class and attribute handlers. FillAttributeComboBox is therefore
        // called explicitly, and before the attribute is set, so that the attribute belongs to the
        // new list.
        manualUpdate = true;

        cbFeatureClass.SelectedItem = stopCondition.AttrFeatureClass;
        FillAttributeComboBox();
        cbAttribute.SelectedItem = stopCondition.Attribute;

        if (stopCondition.ParentDomain != null)
        {
          FillDomainEntryList(stopCondition.ParentDomain, stopCondition.DomainEntries);
        }
        else
        {
          FillAttrConditionValue(stopCondition.AttrCondition);
        }

        btnOk.Enabled = ValidateForm();
      }
      finally
      {
        manualUpdate = false;
      }
    }


    private void cbFeatureClass_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (manualUpdate)
      {
        return;
      }
      FillAttributeComboBox();
      btnOk.Enabled = ValidateForm();
    }

    private void cbAttribute_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (manualUpdate)
      {
        return;
      }

      FillValues();
      btnOk.Enabled = ValidateForm();
    }

    private void btnHelp_Click(object sender, EventArgs e)
    {
      OpenHelp();
    }

    private void CreateStopConditionForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      OpenHelp();
      hlpevent.Handled = true;
    }

    private void tbAttrCondition_TextChanged(object sender, EventArgs e)
    {
      btnOk.Enabled = ValidateForm();
    }

    /// <summary>
    /// Clears the selections and values under manualUpdate so that no refill is triggered. It
    /// leaves domainSelected and the visibility of the list and text box as they were.
    /// </summary>
    private void ResetControls()
    {
      try
      {
        manualUpdate = true;
        cbFeatureClass.SelectedIndex = -1;
        cbAttribute.SelectedIndex = -1;
        tbAttrCondition.Clear();
        clbDomainEntries.Items.Clear();
      }
      finally
      {
        manualUpdate = false;
      }
    }

    /// <summary>
    /// OK needs a selected or typed condition name. A disabled panel is then enough. Otherwise a
    /// feature class, an attribute and either condition text or a visible domain list are also
    /// required. A visible list counts even if no entry is checked.
    /// </summary>
    private bool ValidateForm()
    {
      bool stopConditionSelected = (cbStopCondition.SelectedItem != null) || (!String.IsNullOrEmpty(cbStopCondition.Text));
      bool featureClassSelected = cbFeatureClass.SelectedItem != null;
      bool attributeSelected = cbAttribute.SelectedItem != null;
      bool attrConditionSelected = !String.IsNullOrEmpty(tbAttrCondition.Text);
      bool domainEntrySelected = clbDomainEntries.Visible;

      // if values are disabled, allow OK
      if (stopConditionSelected && pnlValues.Enabled == false)
      {
        return true;
      }
      if (stopConditionSelected & featureClassSelected & attributeSelected & (attrConditionSelected | domainEntrySelected))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Lists the non-geometry attributes of the chosen feature class, sorted by caption. Selecting
    /// the first one raises cbAttribute_SelectedIndexChanged, and so FillValues, unless
    /// manualUpdate is set. With no feature class selected, the old list is left unchanged.
    /// </summary>
    private void FillAttributeComboBox()
    {
      //filling the AttributeComboBox

      FeatureClass featureClass = cbFeatureClass.SelectedItem as FeatureClass;
      if (featureClass == null)
      {
        return;
      }

      List<Attribute> selectableAttrList = new List<Attribute>();
      foreach (Attribute attribute in featureClass.Attributes)
      {
        if (attribute.Type != DataType.Geometry)
        {
          selectableAttrList.Add(attribute);
        }
      }
      selectableAttrList.Sort((x, y) => StringComparer.CurrentCultureIgnoreCase.Compare(x.Caption, y.Caption));


      cbAttribute.Items.Clear();
      foreach (Attribute attr in selectableAttrList)
      {
        cbAttribute.Items.Add(attr);
      }
      if (cbAttribute.Items.Count > 0)
      {
        cbAttribute.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Looks up the relations for table.attribute. Exactly one relation with a parent domain gives
    /// the domain list with nothing checked; zero relations, several relations, or one without a
    /// domain gives an empty text condition.
    /// </summary>
    private void FillValues()
    {
      //filling the Attr Condition or Domain Entry with domain entries


      Attribute attribute = cbAttribute.SelectedItem as Attribute;
      if (attribute == null)
      {
        return;
      }
      List<Relation> relatedRelations = Document.Connection.Relations[attribute.Table.Name, attribute.Name];// returns a list of relations of tableName.attrName

      if (relatedRelations.Count == 1)
      {
        Domain domain = relatedRelations[0].ParentDomain;
        if (domain != null)
        {
          FillDomainEntryList(domain, new List<DomainEntry>());
        }
        else
        {
          FillAttrConditionValue("");
        }
      }
      else
      {
        FillAttrConditionValue("");
      }
    }

    /// <summary>
    /// Switches to text mode: it shows the text box, hides the domain list, and clears
    /// domainSelected so that StopCondition builds a text condition.
    /// </summary>
    private void FillAttrConditionValue(string condition)
    {
      domainSelected = null;

      lblAttrCondition.Visible = tbAttrCondition.Visible = true;
      lblDomainEntries.Visible = clbDomainEntries.Visible = false;

      tbAttrCondition.Text = condition;
    }


    /// <summary>
    /// Switches to domain mode and lists only active entries, sorted by value, checking those whose
    /// ID is in checkedDomainEntries. A checked entry that is now inactive is not listed, so
    /// StopCondition drops it.
    /// </summary>
    private void FillDomainEntryList(Domain domain, IEnumerable<DomainEntry> checkedDomainEntries)
    {
      domainSelected = domain;

      clbDomainEntries.Items.Clear();

      lblAttrCondition.Visible = tbAttrCondition.Visible = false;
      lblDomainEntries.Visible = clbDomainEntries.Visible = true;

      // A set of IDs, so that checking each listed entry is a lookup rather than a scan of
      // checkedDomainEntries.
      Autodesk.Map.IM.Collections.Generic.HashSet<long> idsToCheck = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
      foreach (DomainEntry domainEntry in checkedDomainEntries)
      {
        idsToCheck.Put(domainEntry.ID);
      }

      List<DomainEntry> activeDomanEntries = new List<DomainEntry>();
      foreach (DomainEntry domainEntry in domain.Entries)
      {
        if (domainEntry.Active)
        {
          activeDomanEntries.Add(domainEntry);
        }
      }
      activeDomanEntries.Sort((x, y) => StringComparer.CurrentCultureIgnoreCase.Compare(x.Value, y.Value));

      foreach (DomainEntry domainEntry in activeDomanEntries)
      {
        clbDomainEntries.Items.Add(domainEntry, idsToCheck.Contains(domainEntry.ID));
      }
    }

    private void OpenHelp()
    {
      Document.ApplicationObject.ShowHelp(Resources.Help_CreateStopConditionForm);
    }

    /// <summary>
    /// Scans every condition of every search template of the topology and returns true at the first
    /// one whose SearchConditionID matches this condition's ID.
    /// </summary>
    private bool BelongsToSearchTemplate(NetworkSearchCondition stopCondition)
    {
      foreach (NetworkSearchTemplate searchTemplate in logicalTopology.NetworkSearchTemplates)
      {
        foreach (NetworkSearchTemplateCondition searchTemplateCondition in searchTemplate.Conditions)
        {
          if (searchTemplateCondition.SearchConditionID == stopCondition.ID)
          {
            return true;
          }
        }
      }
      return false;
    }


    /// <summary>
    /// The true flag makes any call from code a compile error, so only the designer can use this
    /// constructor.
    /// </summary>
    [Obsolete("Use CreateStopConditionForm(dialog) ! This Constructor is only for Designtime behaviors.", true)]
    public CreateStopConditionFormDesktop()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Disposes the designer container before the base form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout and event wiring. cbStopCondition starts as a sorted DropDownList. The OK
    /// and Cancel buttons close the form with their DialogResult and are also the Accept and Cancel
    /// buttons. KeyPreview lets the form see keys before its child controls do.
    /// </summary>
    private void InitializeComponent()
    {
      System.Windows.Forms.Label lblAttribute;
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateStopConditionFormDesktop));
      this.lblTopDescription = new System.Windows.Forms.Label();
      this.cbStopCondition = new System.Windows.Forms.ComboBox();
      this.btnNewStopCondition = new System.Windows.Forms.Button();
      this.pnlValues = new System.Windows.Forms.Panel();
      this.cbAttribute = new System.Windows.Forms.ComboBox();
      this.cbFeatureClass = new System.Windows.Forms.ComboBox();
      this.clbDomainEntries = new System.Windows.Forms.CheckedListBox();
      this.tbAttrCondition = new System.Windows.Forms.TextBox();
      this.lblDomainEntries = new System.Windows.Forms.Label();
      this.lblAttrCondition = new System.Windows.Forms.Label();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnHelp = new System.Windows.Forms.Button();
      this.btnDeleteStopCondition = new System.Windows.Forms.Button();
      lblAttribute = new System.Windows.Forms.Label();
      System.Windows.Forms.Label lblFeatureClass = new System.Windows.Forms.Label();
      this.pnlValues.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblAttribute
      // 
      lblAttribute.AutoEllipsis = true;
      resources.ApplyResources(lblAttribute, "lblAttribute");
      lblAttribute.Name = "lblAttribute";
      // 
      // lblFeatureClass
      // 
      lblFeatureClass.AutoEllipsis = true;
      resources.ApplyResources(lblFeatureClass, "lblFeatureClass");
      lblFeatureClass.Name = "lblFeatureClass";
      // 
      // lblTopDescription
      // 
      resources.ApplyResources(this.lblTopDescription, "lblTopDescription");
      this.lblTopDescription.AutoEllipsis = true;
      this.lblTopDescription.Name = "lblTopDescription";
      // 
      // cbStopCondition
      // 
      resources.ApplyResources(this.cbStopCondition, "cbStopCondition");
      this.cbStopCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbStopCondition.FormattingEnabled = true;
      this.cbStopCondition.Name = "cbStopCondition";
      this.cbStopCondition.Sorted = true;
      this.cbStopCondition.SelectedIndexChanged += new System.EventHandler(this.cbStopCondition_SelectedIndexChanged);
      this.cbStopCondition.TextChanged += new System.EventHandler(this.cbStopCondition_TextChanged);
      // 
      // btnNewStopCondition
      // 
      resources.ApplyResources(this.btnNewStopCondition, "btnNewStopCondition");
      this.btnNewStopCondition.Name = "btnNewStopCondition";
      this.btnNewStopCondition.UseVisualStyleBackColor = true;
      this.btnNewStopCondition.Click += new System.EventHandler(this.btnNewStopCondition_Click);
      // 
      // pnlValues
      // 
      resources.ApplyResources(this.pnlValues, "pnlValues");
      this.pnlValues.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.pnlValues.Controls.Add(this.cbAttribute);
      this.pnlValues.Controls.Add(this.cbFeatureClass);
      this.pnlValues.Controls.Add(this.clbDomainEntries);
      this.pnlValues.Controls.Add(this.tbAttrCondition);
      this.pnlValues.Controls.Add(this.lblDomainEntries);
      this.pnlValues.Controls.Add(this.lblAttrCondition);
      this.pnlValues.Controls.Add(lblAttribute);
      this.pnlValues.Controls.Add(lblFeatureClass);
      this.pnlValues.Name = "pnlValues";
      this.pnlValues.TabStop = true;
      // 
      // cbAttribute
      // 
      this.cbAttribute.DisplayMember = "Caption";
      this.cbAttribute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbAttribute.FormattingEnabled = true;
      resources.ApplyResources(this.cbAttribute, "cbAttribute");
      this.cbAttribute.Name = "cbAttribute";
      this.cbAttribute.SelectedIndexChanged += new System.EventHandler(this.cbAttribute_SelectedIndexChanged);
      // 
      // cbFeatureClass
      // 
      this.cbFeatureClass.DisplayMember = "Caption";
      this.cbFeatureClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbFeatureClass.FormattingEnabled = true;
      resources.ApplyResources(this.cbFeatureClass, "cbFeatureClass");
      this.cbFeatureClass.Name = "cbFeatureClass";
      this.cbFeatureClass.SelectedIndexChanged += new System.EventHandler(this.cbFeatureClass_SelectedIndexChanged);
      // 
      // clbDomainEntries
      // 
      resources.ApplyResources(this.clbDomainEntries, "clbDomainEntries");
      this.clbDomainEntries.CheckOnClick = true;
      this.clbDomainEntries.FormattingEnabled = true;
      this.clbDomainEntries.Name = "clbDomainEntries";
      // 
      // tbAttrCondition
      // 
      resources.ApplyResources(this.tbAttrCondition, "tbAttrCondition");
      this.tbAttrCondition.Name = "tbAttrCondition";
      this.tbAttrCondition.TextChanged += new System.EventHandler(this.tbAttrCondition_TextChanged);
      // 
      // lblDomainEntries
      // 
      resources.ApplyResources(this.lblDomainEntries, "lblDomainEntries");
      this.lblDomainEntries.AutoEllipsis = true;
      this.lblDomainEntries.Name = "lblDomainEntries";
      // 
      // lblAttrCondition
      // 
      resources.ApplyResources(this.lblAttrCondition, "lblAttrCondition");
      this.lblAttrCondition.AutoEllipsis = true;
      this.lblAttrCondition.Name = "lblAttrCondition";
      // 
      // btnOk
      // 
      resources.ApplyResources(this.btnOk, "btnOk");
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Name = "btnOk";
      this.btnOk.UseVisualStyleBackColor = true;
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnHelp
      // 
      resources.ApplyResources(this.btnHelp, "btnHelp");
      this.btnHelp.Name = "btnHelp";
      this.btnHelp.UseVisualStyleBackColor = true;
      this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
      // 
      // btnDeleteStopCondition
      // 
      resources.ApplyResources(this.btnDeleteStopCondition, "btnDeleteStopCondition");
      this.btnDeleteStopCondition.Name = "btnDeleteStopCondition";
      this.btnDeleteStopCondition.UseVisualStyleBackColor = true;
      this.btnDeleteStopCondition.Click += new System.EventHandler(this.btnDeleteStopCondition_Click);
      // 
      // CreateStopConditionFormDesktop
      // 
      this.AcceptButton = this.btnOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.CancelButton = this.btnCancel;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.btnDeleteStopCondition);
      this.Controls.Add(this.btnHelp);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.pnlValues);
      this.Controls.Add(this.btnNewStopCondition);
      this.Controls.Add(this.cbStopCondition);
      this.Controls.Add(this.lblTopDescription);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.KeyPreview = true;
      this.Name = "CreateStopConditionFormDesktop";
      this.Load += new System.EventHandler(this.CreateStopConditionForm_Load);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.CreateStopConditionForm_HelpRequested);
      this.pnlValues.ResumeLayout(false);
      this.pnlValues.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
