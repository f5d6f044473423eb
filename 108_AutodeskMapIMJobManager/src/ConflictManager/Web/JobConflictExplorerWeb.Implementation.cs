/*
 * Shows each conflicting feature of a pending job state change on its own tab, and each tab holds
 * a web feature explorer whose tree puts the feature under a category for this job and categories
 * for the other jobs involved. On load it builds one explorer per conflict feature and records
 * which tab belongs to which feature. It also sets the headline and buttons, depending on whether
 * the form only inspects conflicts or gates the change. When a controller reports a deleted node,
 * the form removes that feature's tab and list entry and refreshes the count. Once the list is
 * empty it adds a placeholder tab and, outside check-only mode, enables OK. The conflictFeatures
 * list passed in is stored by reference, so the caller's list shrinks as conflicts are removed
 * here.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DialogResult = System.Windows.Forms.DialogResult;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.JobManager.ConflictManager.Data;
using Autodesk.Map.IM.JobManager.Properties;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.JobManager.ConflictManager.Web {
  class FormJobConflictExplorerWeb : DocumentForm {

    private Job job;
    private List<JobConflictFeature> conflictFeatures;
    /// <summary>
    /// Target state of the change; compared with each feature's topic to choose the forward or
    /// backward/delete category layout.
    /// </summary>
    private JobState newJobState;
    /// <summary>
    /// Filled during Load, so NodeDeleted can find and remove the tab of a deleted feature; a
    /// feature without an entry only loses its list entry.
    /// </summary>
    private HashMap<JobConflictFeature, TabPage> jobConflictFeatureToTabPage;
    /// <summary>
    /// When true, OK is hidden and the cancel button closes with OK instead of Cancel.
    /// </summary>
    private bool checkOnly;

    private IContainer components;
    private TabControl jobTabControl;
    private Label lblConflicts;
    private Button btnHelp;
    private Button btnCancelClose;
    private Button btnOK;
    private GroupBox grpBoxConflictEx;
        
    /// <summary>
    /// Every reference argument is checked for null before any state is stored; checkOnly only
    /// selects the mode.
    /// </summary>
    internal FormJobConflictExplorerWeb(Document doc, List<JobConflictFeature> conflictFeatures, Job job, JobState newState, bool checkOnly)
      : base(doc) {
      if (doc == null) {
        throw new ArgumentNullException("doc");
      }

      if (conflictFeatures == null) {
        throw new ArgumentNullException("conflictFeatures");
      }

      if (job == null) {
        throw new ArgumentNullException("job");
      }
      if (newState == null) {
        throw new ArgumentNullException("newState");
      }

      this.job = job;
      this.conflictFeatures = conflictFeatures;
      newJobState = newState;
      this.checkOnly = checkOnly;

      InitializeComponent();

      // Removes any designer-created tab pages, so the only tabs are the ones Load adds per
      // conflict feature.
      jobTabControl.Controls.Clear();
    }
    
    /// <summary>
    /// The tab name and its caption are the same string, and the explorer is the tab's only child
    /// control.
    /// </summary>
    private TabPage CreateTabPage(string tabname, WebFeatureExplorerUserControl explorer) {
      TabPage tab = new TabPage();
      tab.Name = tabname;
      tab.Text = tabname;
      tab.Controls.Add(explorer);
      return tab;
    }

    /// <summary>
    /// Builds the category tree data for one feature, wraps it in a controller wired to
    /// NodeDeleted, and returns an explorer bound to that controller.
    /// </summary>
    private WebFeatureExplorerUserControl CreateConflictsFeatureExplorer(JobConflictFeature conflictFeature) {
      // The controller stays unset until the category data is complete.
      var nextExplorer = new WebFeatureExplorerUserControl {
                                Controller = null,
                                ShowZoomOnClickButton = true
                            };

      ConflictExplorerData<ConflictExplorerCategory<ConflictExplorerNode>> data = new ConflictExplorerData<ConflictExplorerCategory<ConflictExplorerNode>>(conflictFeature);

      data.RootNodeText = string.Format(CultureInfo.CurrentCulture, Resources.jobConflictExplorerRootNode);
      
      // A forward change and a backward or delete change lay out the categories differently; any
      // other change type leaves the category list empty, so the tree gets only its root.
      switch (JobSupport.GetJobStateChangeType(conflictFeature.JobTopic, newJobState)) {
        case StateChangeType.forward:
          {

            // The feature belongs to this job: the "my job" category shows the current operation,
            // and the other category names the job and operation of the old feature.
            if (conflictFeature.Job == job) {
              ConflictExplorerCategory<ConflictExplorerNode> myCategory = new ConflictExplorerCategory<ConflictExplorerNode>(
                  String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerCategoryNodeName, Resources.categoryMyJob, EnumLocalize.GetEnumDescription(conflictFeature.JobOperation)));

              // The node gets true as its second argument only when the topic's current state
              // allows editing and the job is not locked.
              if ((conflictFeature.JobTopic.CurrentJobState.FeaturesEditable == false) || job.Locked) { // locked flag prevents deletion of the job...
                myCategory.NodeList.Add(new ConflictExplorerNode(conflictFeature, false, true));
              }
              else if (conflictFeature.JobTopic.CurrentJobState.FeaturesEditable == true) {
                myCategory.NodeList.Add(new ConflictExplorerNode(conflictFeature, true, true));
              }

              data.CategoryList.Add(myCategory);

              ConflictExplorerCategory<ConflictExplorerNode> otherCategory = new ConflictExplorerCategory<ConflictExplorerNode>(
                  String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerCategoryNodeName, conflictFeature.GetOldFeatureJob().Name, EnumLocalize.GetEnumDescription(conflictFeature.GetOldOperation())));

              otherCategory.NodeList.Add(new ConflictExplorerNode(conflictFeature, false, false));

              data.CategoryList.Add(otherCategory);
            }
            else {

              // The feature belongs to another job: one "my job" category is added for each child
              // entry whose job is this job, each with that entry's operation. If no entry
              // matches, only the owning job's category appears.
              foreach (var featureJobsInfo in conflictFeature.ChildFeatureJobInfo) {
                if (featureJobsInfo.Job == job) {
                  ConflictExplorerCategory<ConflictExplorerNode> myCategory = new ConflictExplorerCategory<ConflictExplorerNode>(
                             String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerCategoryNodeName, Resources.categoryMyJob, EnumLocalize.GetEnumDescription(featureJobsInfo.Operation)));

                  myCategory.NodeList.Add(new ConflictExplorerNode(conflictFeature, false, true));

                  data.CategoryList.Add(myCategory);
                }
              }
              

              ConflictExplorerCategory<ConflictExplorerNode> otherCategory = new ConflictExplorerCategory<ConflictExplorerNode>(
                String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerCategoryNodeName, conflictFeature.Job.Name, EnumLocalize.GetEnumDescription(conflictFeature.JobOperation)));

              otherCategory.NodeList.Add(new ConflictExplorerNode(conflictFeature, false, false));

              data.CategoryList.Add(otherCategory);
            }

          }
          break;
        // Backward moves and deletions share one layout.
        case StateChangeType.backward:
        case StateChangeType.delete:
          {

            // This job owns the feature, so after the "my job" category every child entry adds a
            // category for its job, whichever job that is.
            if (conflictFeature.Job == job) {
              ConflictExplorerCategory<ConflictExplorerNode> myCategory = new ConflictExplorerCategory<ConflictExplorerNode>(
                  String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerCategoryNodeName, Resources.categoryMyJob, EnumLocalize.GetEnumDescription(conflictFeature.JobOperation)));

              myCategory.NodeList.Add(new ConflictExplorerNode(conflictFeature, false, true));

              data.CategoryList.Add(myCategory);


              foreach (var featureJobsInfo in conflictFeature.ChildFeatureJobInfo) {

                // ReSharper  disable PossibleNullReferenceException
                ConflictExplorerCategory<ConflictExplorerNode> otherCategory = new ConflictExplorerCategory<ConflictExplorerNode>(
                String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerCategoryNodeName, featureJobsInfo.Job.Name, EnumLocalize.GetEnumDescription(featureJobsInfo.Operation)));

                otherCategory.NodeList.Add(new ConflictExplorerNode(conflictFeature, false, false));

                data.CategoryList.Add(otherCategory);
                // ReSharper restore PossibleNullReferenceException
              }
            }
            else {
              

              // Another job owns the feature: the "my job" category uses the old operation, and
              // the owner's category uses the feature's job and current operation.
              ConflictExplorerCategory<ConflictExplorerNode> myCategory = new ConflictExplorerCategory<ConflictExplorerNode>(
                  String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerCategoryNodeName, Resources.categoryMyJob, EnumLocalize.GetEnumDescription(conflictFeature.GetOldOperation())));

              myCategory.NodeList.Add(new ConflictExplorerNode(conflictFeature, false, true));

              data.CategoryList.Add(myCategory);

              ConflictExplorerCategory<ConflictExplorerNode> otherCategory = new ConflictExplorerCategory<ConflictExplorerNode>(
                  String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerCategoryNodeName, conflictFeature.Job.Name, EnumLocalize.GetEnumDescription(conflictFeature.JobOperation)));

              otherCategory.NodeList.Add(new ConflictExplorerNode(conflictFeature, false, false));

              data.CategoryList.Add(otherCategory);
            }

          }
          break;
        
        default:
          break;
      }

      var controller = new ConflictExplorerControllerWeb(Document, data);
      controller.Data.ShowCategories = true;
      // Subscribing here routes every deletion in this tab's tree to controller_NodeDeleted, which
      // keeps the tabs, the list and the headline in step.
      controller.NodeDeleted += controller_NodeDeleted;

      nextExplorer.Controller = controller;
      controller.InitTree();
      return nextExplorer;
    }

    /// <summary>
    /// Sets the headline and the buttons for the mode, then adds one tab per conflict feature in
    /// list order.
    /// </summary>
    private void FormJobConflictExplorer_Load(object sender, EventArgs e) {
      String mainExplorerTitle;
      if (checkOnly) {
        mainExplorerTitle = String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerMainTitleCheck, conflictFeatures.Count);
        
        btnOK.Visible = false;
        btnCancelClose.Text = String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerbtnCanelClose_close);
      }
      else {
        mainExplorerTitle = String.Format(CultureInfo.CurrentCulture, Resources.jobConflictExplorerMessage, conflictFeatures.Count, job.Name, Environment.NewLine);
        btnOK.Enabled = false; // Cannot complete unresolved conflicts
      }
      lblConflicts.Text = mainExplorerTitle;


      // Created before the explorers are built, so each tab is recorded as soon as it exists.
      jobConflictFeatureToTabPage = new HashMap<JobConflictFeature, TabPage>();

      foreach (var conflictFeature in conflictFeatures) {
        WebFeatureExplorerUserControl featureExplorer = CreateConflictsFeatureExplorer(conflictFeature);
        if (featureExplorer != null) {
          // The tab name combines the feature class caption and the FID, so two conflicts in the
          // same class still get different tabs.
          TabPage tab = CreateTabPage(String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerTabName, conflictFeature.FeatureClass.Caption, conflictFeature.FID), featureExplorer);
          jobTabControl.Controls.Add(tab);
          jobConflictFeatureToTabPage.Add(conflictFeature, tab);
        }
      }

      // With no conflicts no tab exists, so nothing is selected.
      if (jobTabControl.Controls.Count > 0) {
        jobTabControl.SelectedIndex = 0;
      }
    }

    private void btnHelp_Click(object sender, EventArgs e) {
      Document.ApplicationObject.ShowHelp(Resources.help_FormFeatureConflictExplorer);
    }

    /// <summary>
    /// In check-only mode there is no change to refuse, so closing counts as OK; otherwise this
    /// button cancels the change.
    /// </summary>
    private void btnCancelClose_Click(object sender, EventArgs e) {
      if (checkOnly) {
        Close(DialogResult.OK);
      }
      else {
        Close(DialogResult.Cancel);
      }
    }

    /// <summary>
    /// Reachable only outside check-only mode, after the last conflict is removed and OK is
    /// enabled.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e) {
      Close(DialogResult.OK);
    }

    /// <summary>
    /// Called by a tab's controller after a node is deleted: it removes the feature's tab and list
    /// entry, then updates the placeholder, the OK button and the headline.
    /// </summary>
    private void controller_NodeDeleted(object sender, ConflictExplorerControllerWeb.DeleteNotificationArgument e) {
      TabPage currentTab;
      if (jobConflictFeatureToTabPage.TryGetValue(e.JobConflictFeature, out currentTab)) {
        jobTabControl.Controls.Remove(currentTab);
      }
      // List removal by equality; a feature that is not in the list leaves the count unchanged.
      conflictFeatures.Remove(e.JobConflictFeature);
      // Example: with three conflicts, the third deletion brings the count to 0, which adds the
      // placeholder tab and, outside check-only mode, enables OK.
      if (conflictFeatures.Count == 0) {
        TabPage nextTab = new TabPage();
        nextTab.Name = String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerNoMoreConflictTab);
        nextTab.Text = String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerNoMoreConflictTab);
        Label label = new Label();
        if (checkOnly) {
          label.Text = String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerNoConflictscheck);
        }
        else {
          label.Text = String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerNoConflictsChange);
        }
        nextTab.Controls.Add(label);
        jobTabControl.Controls.Add(nextTab);
        // In check-only mode OK stays hidden, and the cancel button already closes with OK.
        if (!checkOnly) {
          btnOK.Enabled = true;
        }
      }

      // The headline is rebuilt with the new count, so after one of three conflicts is removed it
      // shows 2.
      String mainExplorerTitle;
      if (checkOnly) {
        mainExplorerTitle = String.Format(CultureInfo.CurrentCulture, Resources.conflictExplorerMainTitleCheck, conflictFeatures.Count);
      }
      else {
        mainExplorerTitle = String.Format(CultureInfo.CurrentCulture, Resources.jobConflictExplorerMessage, conflictFeatures.Count, job.Name, Environment.NewLine);
      }
      lblConflicts.Text = mainExplorerTitle;
    }

    /// <summary>
    /// Disposes the designer container only for an explicit dispose, then lets the base form
    /// release its own resources.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Applies localized layout from the form's resources, wires the click and load handlers, and
    /// names the group box as the form's container.
    /// </summary>
    private void InitializeComponent() {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(FormJobConflictExplorerWeb));
      this.jobTabControl = new TabControl();
      this.lblConflicts = new Label();
      this.btnHelp = new Button();
      this.btnCancelClose = new Button();
      this.btnOK = new Button();
      this.grpBoxConflictEx = new GroupBox();
      // 
      // jobTabControl
      // 
      resources.ApplyResources(this.jobTabControl, "jobTabControl");
      // 
      // lblConflicts
      // 
      resources.ApplyResources(this.lblConflicts, "lblConflicts");
      // 
      // btnHelp
      // 
      resources.ApplyResources(this.btnHelp, "btnHelp");
      this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
      // 
      // btnCancelClose
      // 
      resources.ApplyResources(this.btnCancelClose, "btnCancelClose");
      this.btnCancelClose.Click += new EventHandler(this.btnCancelClose_Click);
      // 
      // btnOK
      // 
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.Click += new EventHandler(this.btnOK_Click);
      // 
      // grpBoxConflictEx
      // 
      this.grpBoxConflictEx.Controls.Add(this.jobTabControl);
      resources.ApplyResources(this.grpBoxConflictEx, "grpBoxConflictEx");
      // 
      // FormJobConflictExplorerWeb
      // 
      this.AutoSize = false;
      this.ContainerName = "grpBoxConflictEx";
      this.Controls.Add(this.lblConflicts);
      this.Controls.Add(this.btnHelp);
      this.Controls.Add(this.btnCancelClose);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.grpBoxConflictEx);
      resources.ApplyResources(this, "$this");
      this.Load += new EventHandler(this.FormJobConflictExplorer_Load);
    }

  }// class
} // namespace
