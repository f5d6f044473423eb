/*
 * Lets an administrator name a job template, pick which feature classes belong to it, and choose
 * which user groups may use it. The form is given a document and a template, which may be null. It
 * copies the template's feature classes into a set, and on Load it fills the feature class tree
 * and the user group list, then checks the tree nodes that match that set. When the user checks or
 * unchecks a node with the mouse, the dependent classes (topology partners and perimeter classes)
 * are found and given the same state. Clicking OK reads the checked classes back out of the tree
 * into CheckedFeatureClasses, and RestrictedUserGroups lists the user groups left unchecked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;
using Button = System.Windows.Forms.Button;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;
using TabControl = System.Windows.Forms.TabControl;
using TabPage = System.Windows.Forms.TabPage;
using CheckedListBox = System.Windows.Forms.CheckedListBox;
using TreeNode = System.Windows.Forms.TreeNode;
using Control = System.Windows.Forms.Control;
using ListBox = System.Windows.Forms.ListBox;
using ContainerControl = System.Windows.Forms.ContainerControl;
using Document = Autodesk.Map.IM.Forms.Document;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.Forms.SqlTreeView;

namespace Autodesk.Map.IM.JobManager.Administrator
{
  internal class AdminFormJobSelectFeatureClass : DocumentForm
  {
    private JobTemplate jobTemplate;
    /// <summary>
    /// True while textBox1 is narrowed to make room for the error icon; it makes narrowing and
    /// widening happen in pairs, so repeated errors don't keep shrinking the box.
    /// </summary>
    private bool changedSize;
    private const int ERRORPROVIDER_POS_OFFSET = 14;
    private System.ComponentModel.IContainer components;
    private Button btnOK;
    private Button btnCancel;
    private Button btnHelp;
    private Label lblTitle;
    private Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView sqlTreeViewFeatureClasses;
    private Label lblJobTemplateName;
    private TextBox textBox1;
    private ErrorProvider errorProvider;
    private TabControl tabControl1;
    private TabPage tabFeatureClasses;
    private TabPage tabUserGroups;
    private CheckedListBox cbxUserGroups;
    private Label label2;
    /// <summary>
    /// Copy of the template's feature classes taken in the constructor; it is used to set the
    /// tree's initial checks and is applied again on F5.
    /// </summary>
    private Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> featureClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
    /// <summary>
    /// Empty until OK is clicked; btnOK_Click then refills it from the tree's checked nodes.
    /// </summary>
    private List<FeatureClass> listOfCheckedFeatureClasses = new List<FeatureClass>();

    internal AdminFormJobSelectFeatureClass(Document doc, JobTemplate jobTemplate)
      : base(doc)
    {
      // A null template is accepted: the name box stays empty, no class is pre-checked, and every
      // user group starts checked.
      if (doc == null)
        throw new ArgumentNullException("doc");
      this.InitializeComponent();
      ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.errorProvider);
      this.jobTemplate = jobTemplate;
      this.Load += new EventHandler(this.AdminFormJobSelectFeatureClass_Load);
      if (this.JobTemplate == null)
        return;
      // This setter writes the name back into the template as well as into the text box.
      this.JobTemplateName = this.JobTemplate.Name;
      this.textBox1.Text = this.JobTemplateName;
      foreach (FeatureClass featureClass in this.JobTemplate.FeatureClasses)
        this.featureClasses.Add(featureClass);
    }

    internal JobTemplate JobTemplate
    {
      get
      {
        return this.jobTemplate;
      }
    }

    internal string JobTemplateName
    {
      get
      {
        // Reads the text box, so an edit the user typed shows here before it reaches
        // JobTemplate.Name.
        return this.textBox1.Text;
      }
      set
      {
        if (this.JobTemplate != null)
          this.JobTemplate.Name = value;
        this.textBox1.Text = value;
      }
    }

    internal IList<FeatureClass> CheckedFeatureClasses
    {
      get
      {
        return (IList<FeatureClass>) this.listOfCheckedFeatureClasses;
      }
    }

    internal ICollection<UserGroup> RestrictedUserGroups
    {
      get
      {
        // A group counts as restricted when it is unchecked, which is the reverse of how the Load
        // handler turns the template's restriction list into check marks.
        List<UserGroup> userGroupList = new List<UserGroup>();
        foreach (UserGroup userGroup in (ListBox.ObjectCollection) this.cbxUserGroups.Items)
        {
          if (!this.cbxUserGroups.CheckedItems.Contains((object) userGroup))
            userGroupList.Add(userGroup);
        }
        return (ICollection<UserGroup>) userGroupList;
      }
    }

    private void AdminFormJobSelectFeatureClass_Load(object sender, EventArgs e)
    {
      // The tree definition is looked up by a fixed key; if it is absent, none is added before the
      // refresh.
      Autodesk.Map.IM.Data.Explorer.TreeDefinition treeDefinition = this.Document.Connection.TreeExplorer.Definitions[420L];
      this.sqlTreeViewFeatureClasses.Document = this.Document;
      if (treeDefinition != null)
        this.sqlTreeViewFeatureClasses.Definitions.Add((object) treeDefinition);
      this.sqlTreeViewFeatureClasses.CheckBoxes = true;
      Autodesk.Map.IM.Collections.Generic.HashSet<Guid> restrictedGroupIds = new Autodesk.Map.IM.Collections.Generic.HashSet<Guid>();
      if (this.jobTemplate != null)
      {
        foreach (JobTemplateUserGroupRestriction userGroupRestriction in (MetaDataList<JobTemplateUserGroupRestriction>) this.jobTemplate.UserGroupRestrictionList)
          restrictedGroupIds.Add(userGroupRestriction.UserGroupId);
      }
      foreach (UserGroup userGroup in this.Document.Connection.TBSysConnection.UserGroups)
      {
        // Groups named in the template's restriction list start unchecked, and all other groups
        // start checked.
        if (restrictedGroupIds.Contains(userGroup.ID))
          this.cbxUserGroups.Items.Add((object) userGroup, false);
        else
          this.cbxUserGroups.Items.Add((object) userGroup, true);
      }
      // The nodes exist only after RefreshTree, so the initial checks must be applied after it.
      this.sqlTreeViewFeatureClasses.RefreshTree();
      if (this.JobTemplate != null)
        this.SetCheckedTreeNodes();
      this.sqlTreeViewFeatureClasses.KeyUp += new KeyEventHandler(this.sqlTreeViewFeatureClasses_KeyUp);
      // Sets whether OK is enabled for the starting name, for example disabling it when the
      // template has no name.
      this.ValidateTemplateName();
    }

    private void sqlTreeViewFeatureClasses_KeyUp(object sender, KeyEventArgs e)
    {
      // Re-applies the template's original checks when F5 is released; checks the user added or
      // removed are left as they are.
      if (!e.KeyCode.Equals((object) Keys.F5))
        return;
      this.SetCheckedTreeNodes();
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      // The button's DialogResult is OK, so this runs just before the form closes, and the list
      // reflects the tree at that moment.
      this.listOfCheckedFeatureClasses = new List<FeatureClass>();
      this.listOfCheckedFeatureClasses = this.GetCheckedTreeNodes((TreeNode) null, ref this.listOfCheckedFeatureClasses);
    }

    /// <summary>
    /// Walks the whole tree depth first and appends the feature class of each checked node to the
    /// list passed by reference; checked nodes without a feature class, such as group nodes, are
    /// skipped. The value returned is the listOfCheckedFeatureClasses field, which btnOK_Click
    /// passes in as that same list, while the AfterCheck handler reads only its own list.
    /// </summary>
    private List<FeatureClass> GetCheckedTreeNodes(TreeNode parent, ref List<FeatureClass> checkedFeatureClasses)
    {
      TreeNodeCollection nodeCollection = parent == null ? this.sqlTreeViewFeatureClasses.Nodes : parent.Nodes;
      foreach (TreeNode node in nodeCollection)
      {
        if (node.Checked)
        {
          FeatureClass featureClass = this.sqlTreeViewFeatureClasses.GetTreeItem(node).FeatureClass;
          if (featureClass != null)
            checkedFeatureClasses.Add(featureClass);
        }
        this.GetCheckedTreeNodes(node, ref checkedFeatureClasses);
      }
      return this.listOfCheckedFeatureClasses;
    }

    private void SetCheckedTreeNodes()
    {
      if (this.featureClasses.Count <= 0)
        return;
      this.ChangeTreeNodeState(this.featureClasses, (TreeNode) null, true);
    }

    /// <summary>
    /// Searches the whole tree and gives each node whose feature class is in the set the state
    /// `check`, together with every ancestor of that node. Unchecking one child therefore also
    /// unchecks its parents. Setting Checked raises BeforeCheck, which can refuse the change for
    /// classes that are not job-enabled.
    /// </summary>
    internal void ChangeTreeNodeState(Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> fcsToCheck, TreeNode parent, bool check)
    {
      if (fcsToCheck.Count == 0)
        return;
      TreeNodeCollection nodeCollection = parent == null ? this.sqlTreeViewFeatureClasses.Nodes : parent.Nodes;
      foreach (TreeNode node in nodeCollection)
      {
        if (this.sqlTreeViewFeatureClasses.GetTreeItem(node).FeatureClass != null && fcsToCheck.Contains(this.sqlTreeViewFeatureClasses.GetTreeItem(node).FeatureClass))
        {
          node.Checked = check;
          for (TreeNode ancestor = node.Parent; ancestor != null; ancestor = ancestor.Parent)
            ancestor.Checked = check;
        }
        this.ChangeTreeNodeState(fcsToCheck, node, check);
      }
    }

    private void btnHelp_Click(object sender, EventArgs e)
    {
      this.Application.ShowHelp(Properties.Resources.help_FormJobSelectFeatureClass);
    }

    private void textBox1_TextChanged(object sender, EventArgs e)
    {
      this.ValidateTemplateName();
    }

    private void ValidateTemplateName()
    {
      // An empty name disables OK and shows the "set a name" error.
      if (string.IsNullOrEmpty(this.textBox1.Text))
      {
        this.btnOK.Enabled = false;
        this.SetErrorProviderForTextBox(this.textBox1, Properties.Resources.setaName);
      }
      else
      {
        bool nameExists = false;
        foreach (JobTemplate jobTemplate in (MetaDataList<JobTemplate>) this.Document.Connection.JobTemplates)
        {
          // The comparison is ordinal and case-sensitive ("Water" and "water" don't clash), and
          // the template being edited is skipped so its own name isn't counted as a duplicate.
          if (jobTemplate.Name.Equals(this.textBox1.Text) && !jobTemplate.Equals((object) this.JobTemplate))
          {
            nameExists = true;
            break;
          }
        }
        if (nameExists)
          this.SetErrorProviderForTextBox(this.textBox1, Properties.Resources.nameExists);
        else
          this.ClearErrorProviderForTextBox(this.textBox1);
        this.btnOK.Enabled = !nameExists;
      }
    }

    private void SetErrorProviderForTextBox(TextBox box, string name)
    {
      if (!this.changedSize)
      {
        box.Width -= 14;
        this.changedSize = true;
      }
      this.errorProvider.SetError(box, name);
    }

    private void ClearErrorProviderForTextBox(TextBox box)
    {
      if (this.changedSize)
      {
        box.Width += 14;
        this.changedSize = false;
      }
      // Clear removes every error on this provider, not only the one on the given box.
      this.errorProvider.Clear();
    }

    private void sqlTreeViewFeatureClasses_BeforeCheck(object sender, TreeViewCancelEventArgs e)
    {
      if (e.Node == null)
        return;
      Autodesk.Map.IM.Data.Explorer.TreeItem treeItem = this.sqlTreeViewFeatureClasses.GetTreeItem(e.Node);
      // Only nodes for feature classes that are not job-enabled are stopped from changing state;
      // group nodes and job-enabled classes pass.
      if (!treeItem.IsFeatureClass || treeItem.FeatureClass == null || treeItem.FeatureClass.IsJobEnabled)
        return;
      e.Cancel = true;
    }

    private void sqlTreeViewFeatureClasses_AfterCheck(object sender, TreeViewEventArgs e)
    {
      // Only mouse clicks are handled. The programmatic Checked changes made below raise
      // AfterCheck with a different action, and the check here keeps them from starting this
      // handler again.
      if (e.Node == null || e.Action != TreeViewAction.ByMouse)
        return;
      // The clicked node's subtree is set to its state first, so the set of checked classes
      // gathered next already includes or excludes the descendants.
      this.CheckChildren(e.Node, e.Node.Checked);
      List<FeatureClass> checkedFeatureClasses = new List<FeatureClass>();
      this.GetCheckedTreeNodes((TreeNode) null, ref checkedFeatureClasses);
      Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> checkedSet = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
      foreach (FeatureClass featureClass in checkedFeatureClasses)
        checkedSet.Add(featureClass);
      Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> dependantFeatureClasses = this.GetDependantFeatureClasses(checkedSet, e.Node.Checked);
      if (dependantFeatureClasses.Count <= 0)
        return;
      this.ChangeTreeNodeState(dependantFeatureClasses, (TreeNode) null, e.Node.Checked);
    }

    /// <summary>
    /// Finds, round by round, the classes linked to the given set through shared topologies or
    /// perimeter classes, and returns only the ones added. With availableFcs true (checking),
    /// unchecked job-enabled topology partners and missing perimeter classes are added. Example:
    /// checking A in a topology {A, B} with B job-enabled and unchecked returns {B}. With
    /// availableFcs false the set holds the classes still checked. Example: after A is unchecked, a
    /// topology {A, B} with B still checked returns {B}. The loop stops once a round adds nothing
    /// new, and the caller's set may have members removed.
    /// </summary>
    private Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> GetDependantFeatureClasses(Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> featureClassesToSearchFor, bool availableFcs)
    {
      Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> dependant = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
      Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> current = featureClassesToSearchFor.Clone();
      Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> found;
      do
      {
        found = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
        foreach (FeatureClass featureClass in current)
        {
          if (featureClass.IsJobEnabled)
          {
            foreach (Autodesk.Map.IM.Data.Doc.Topologies.Topology topology in (MetaDataList<Autodesk.Map.IM.Data.Doc.Topologies.Topology>) this.Document.Connection.Topologies)
            {
              if (topology.FeatureClasses.Contains(featureClass))
              {
                if (availableFcs)
                {
                  foreach (FeatureClass member in topology.FeatureClasses)
                  {
                    if (!dependant.Contains(member) && !featureClassesToSearchFor.Contains(member))
                    {
                      if (member.IsJobEnabled)
                      {
                        found.Put(member);
                      }
                      else
                      {
                        // When a topology partner is not job-enabled, the whole topology cannot be
                        // checked: its members and all their child classes are gathered and
                        // unchecked, along with whatever depends on them.
                        Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> topologyFcs = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
                        bool removedFromInput = false;
                        foreach (FeatureClass childFc in topology.FeatureClasses)
                        {
                          topologyFcs.Add(childFc);
                          AdminFormJobSelectFeatureClass.AddAllChildrenFeatureClassesToHashSet(childFc, ref topologyFcs);
                          if (featureClassesToSearchFor.Contains(childFc))
                          {
                            featureClassesToSearchFor.Remove(childFc);
                            removedFromInput = true;
                          }
                        }
                        this.ChangeTreeNodeState(topologyFcs, (TreeNode) null, false);
                        topologyFcs = this.GetDependantFeatureClasses(topologyFcs, false);
                        this.ChangeTreeNodeState(topologyFcs, (TreeNode) null, false);
                        // If the set was reduced, the search restarts on it, and everything found so
                        // far in this call is discarded. Otherwise the topology members are dropped
                        // from what was found so far, and that is returned.
                        if (removedFromInput)
                          return this.GetDependantFeatureClasses(featureClassesToSearchFor, availableFcs);
                        foreach (FeatureClass childFc in topology.FeatureClasses)
                          dependant.Remove(childFc);
                        return dependant;
                      }
                    }
                  }
                }
                else
                {
                  bool anyUnchecked = false;
                  foreach (FeatureClass member in topology.FeatureClasses)
                  {
                    // A topology counts as broken when one of its members is missing from the
                    // checked set or has already been marked for unchecking; its remaining checked
                    // members are then unchecked too.
                    if (!featureClassesToSearchFor.Contains(member) || dependant.Contains(member))
                    {
                      anyUnchecked = true;
                      break;
                    }
                  }
                  if (anyUnchecked)
                  {
                    foreach (FeatureClass member in topology.FeatureClasses)
                    {
                      if (!dependant.Contains(member) && featureClassesToSearchFor.Contains(member))
                        found.Put(member);
                    }
                  }
                }
              }
            }
            // The perimeter class is added when checking if it is not yet checked, or when
            // unchecking if it is still checked.
            if (featureClass.PerimeterFeatureClass != null && !dependant.Contains(featureClass.PerimeterFeatureClass) && (availableFcs && !featureClassesToSearchFor.Contains(featureClass.PerimeterFeatureClass) || !availableFcs && featureClassesToSearchFor.Contains(featureClass.PerimeterFeatureClass)))
              found.Put(featureClass.PerimeterFeatureClass);
          }
        }
        foreach (FeatureClass featureClass in found)
          dependant.Put(featureClass);
        current = found;
      }
      while (found.Count > 0);
      return dependant;
    }

    /// <summary>
    /// Adds every descendant through ChildFeatureClasses, depth first; the Contains test only
    /// prevents a duplicate Add, and the recursion continues either way.
    /// </summary>
    private static void AddAllChildrenFeatureClassesToHashSet(FeatureClass parentFeatureClass, ref Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> childrenHashSet)
    {
      foreach (FeatureClass childFeatureClass in parentFeatureClass.ChildFeatureClasses)
      {
        if (!childrenHashSet.Contains(childFeatureClass))
          childrenHashSet.Add(childFeatureClass);
        AdminFormJobSelectFeatureClass.AddAllChildrenFeatureClassesToHashSet(childFeatureClass, ref childrenHashSet);
      }
    }

    /// <summary>
    /// Sets every descendant node to the given state. Each change raises AfterCheck as a non-mouse
    /// action, which that handler ignores, and BeforeCheck can still refuse a change.
    /// </summary>
    private void CheckChildren(TreeNode node, bool checkNode)
    {
      foreach (TreeNode childNode in node.Nodes)
      {
        childNode.Checked = checkNode;
        this.CheckChildren(childNode, checkNode);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls and wires the AfterCheck, BeforeCheck and TextChanged handlers here, so
    /// the text set in the constructor already runs ValidateTemplateName.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = (System.ComponentModel.IContainer) new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (AdminFormJobSelectFeatureClass));
      this.btnOK = new Button();
      this.btnCancel = new Button();
      this.btnHelp = new Button();
      this.lblTitle = new Label();
      this.sqlTreeViewFeatureClasses = new Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView();
      this.lblJobTemplateName = new Label();
      this.textBox1 = new TextBox();
      this.errorProvider = new ErrorProvider(this.components);
      this.tabControl1 = new TabControl();
      this.tabFeatureClasses = new TabPage();
      this.tabUserGroups = new TabPage();
      this.label2 = new Label();
      this.cbxUserGroups = new CheckedListBox();
      ((System.ComponentModel.ISupportInitialize) this.errorProvider).BeginInit();
      this.tabControl1.SuspendLayout();
      this.tabFeatureClasses.SuspendLayout();
      this.tabUserGroups.SuspendLayout();
      this.SuspendLayout();
      resources.ApplyResources((object) this.btnOK, "btnOK");
      this.btnOK.DialogResult = DialogResult.OK;
      this.btnOK.Name = "btnOK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new EventHandler(this.btnOK_Click);
      resources.ApplyResources((object) this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      resources.ApplyResources((object) this.btnHelp, "btnHelp");
      this.btnHelp.Name = "btnHelp";
      this.btnHelp.UseVisualStyleBackColor = true;
      this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
      resources.ApplyResources((object) this.lblTitle, "lblTitle");
      this.lblTitle.Name = "lblTitle";
      resources.ApplyResources((object) this.sqlTreeViewFeatureClasses, "sqlTreeViewFeatureClasses");
      this.sqlTreeViewFeatureClasses.Application = null;
      this.sqlTreeViewFeatureClasses.CheckParentsChildren = true;
      this.sqlTreeViewFeatureClasses.Connection = null;
      this.sqlTreeViewFeatureClasses.Document = null;
      this.sqlTreeViewFeatureClasses.Name = "sqlTreeViewFeatureClasses";
      this.sqlTreeViewFeatureClasses.ReloadMetaTablesBeforeRefresh = false;
      this.sqlTreeViewFeatureClasses.SelectedGroup = null;
      this.sqlTreeViewFeatureClasses.SelectedTreeItem = null;
      this.sqlTreeViewFeatureClasses.ShowDefaultContextMenu = false;
      this.sqlTreeViewFeatureClasses.ShowDefaultSearchMenu = true;
      this.sqlTreeViewFeatureClasses.ShowWhereClauses = false;
      this.sqlTreeViewFeatureClasses.UserRelevant = false;
      this.sqlTreeViewFeatureClasses.AfterCheck += new TreeViewEventHandler(this.sqlTreeViewFeatureClasses_AfterCheck);
      this.sqlTreeViewFeatureClasses.BeforeCheck += new TreeViewCancelEventHandler(this.sqlTreeViewFeatureClasses_BeforeCheck);
      resources.ApplyResources((object) this.lblJobTemplateName, "lblJobTemplateName");
      this.lblJobTemplateName.Name = "lblJobTemplateName";
      resources.ApplyResources((object) this.textBox1, "textBox1");
      this.textBox1.Name = "textBox1";
      this.textBox1.TextChanged += new EventHandler(this.textBox1_TextChanged);
      this.errorProvider.ContainerControl = (ContainerControl) this;
      resources.ApplyResources((object) this.tabControl1, "tabControl1");
      this.tabControl1.Controls.Add((Control) this.tabFeatureClasses);
      this.tabControl1.Controls.Add((Control) this.tabUserGroups);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabFeatureClasses.Controls.Add((Control) this.sqlTreeViewFeatureClasses);
      this.tabFeatureClasses.Controls.Add((Control) this.lblTitle);
      resources.ApplyResources((object) this.tabFeatureClasses, "tabFeatureClasses");
      this.tabFeatureClasses.Name = "tabFeatureClasses";
      this.tabFeatureClasses.UseVisualStyleBackColor = true;
      this.tabUserGroups.Controls.Add((Control) this.label2);
      this.tabUserGroups.Controls.Add((Control) this.cbxUserGroups);
      resources.ApplyResources((object) this.tabUserGroups, "tabUserGroups");
      this.tabUserGroups.Name = "tabUserGroups";
      this.tabUserGroups.UseVisualStyleBackColor = true;
      resources.ApplyResources((object) this.label2, "label2");
      this.label2.Name = "label2";
      resources.ApplyResources((object) this.cbxUserGroups, "cbxUserGroups");
      this.cbxUserGroups.CheckOnClick = true;
      this.cbxUserGroups.FormattingEnabled = true;
      this.cbxUserGroups.Name = "cbxUserGroups";
      this.AcceptButton = (IButtonControl) this.btnOK;
      resources.ApplyResources((object) this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.CancelButton = (IButtonControl) this.btnCancel;
      this.Controls.Add((Control) this.tabControl1);
      this.Controls.Add((Control) this.textBox1);
      this.Controls.Add((Control) this.lblJobTemplateName);
      this.Controls.Add((Control) this.btnHelp);
      this.Controls.Add((Control) this.btnCancel);
      this.Controls.Add((Control) this.btnOK);
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AdminFormJobSelectFeatureClass";
      this.ShowIcon = false;
      ((System.ComponentModel.ISupportInitialize) this.errorProvider).EndInit();
      this.tabControl1.ResumeLayout(false);
      this.tabFeatureClasses.ResumeLayout(false);
      this.tabUserGroups.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
