/*
 * Hosts the job manager window for one document: a tree of jobs and job topics, with menu strip,
 * toolbar and context-menu commands that act on the selected row. Instance keeps one form per
 * document and replaces a cached form once it has been disposed. Every tree selection change runs
 * SetUiEnableState, which works out each command's enabled flag from SelectedJob or
 * SelectedJobTopic. Click handlers from all three command sources call the same Function… methods,
 * which do the work and route errors through the document's exception handler or the exception
 * dialog. Connection and job events trigger RefreshTree, which moves the refresh onto the UI
 * thread when needed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;
using Autodesk.Map.IM.Forms.SqlTreeView;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;
using Dialog = Autodesk.Map.IM.ExceptionDialog.Dialog;

namespace Autodesk.Map.IM.JobManager.Desktop
{
  /// <summary>
  /// JobManager desktop default view implementation.
  /// </summary>
  public partial class FormJobManager : DocumentForm
  {
    /// <summary>
    /// Maps each document to its job manager form. Instance reads and fills this map, and replaces
    /// entries whose form is already disposed.
    /// </summary>
    [NotNull]
    private static readonly WeakReferenceHashMap<Document, FormJobManager> documentToJobManager = new();

    /// <summary>
    /// Fetched from the document's dialogs on the first edit and then reused; FunctionEditJob sets
    /// a new filter on it for each edit.
    /// </summary>
    private Autodesk.Map.IM.Forms.Dialog editDialog;

    /// <summary>
    /// Holds the shared job operations used by this form (create, change state, delete, conflict
    /// check). It is built in the constructor with this form as its owner, before
    /// InitializeComponent runs.
    /// </summary>
    private readonly CommonJobFunctions commonJobFunctions;

    /// <summary>
    /// The context-menu items are separate instances from the designer's menu-strip items, because
    /// a ToolStripItem can belong to only one strip at a time. CreateContextMenu adds these same
    /// objects to each popup.
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem miCreateJob;

    private System.Windows.Forms.ToolStripMenuItem miSelectJob;

    private System.Windows.Forms.ToolStripMenuItem miEditJob;

    private System.Windows.Forms.ToolStripMenuItem miLeaseJob;

    /// <summary>
    /// Its text is not fixed: each SetUiEnableState call overwrites it with the text returned by
    /// JobSupport.GetReleaseJobText.
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem miReleaseJob;

    private System.Windows.Forms.ToolStripMenuItem miChangeState;

    private System.Windows.Forms.ToolStripMenuItem miChangeStatePerTopic;

    private System.Windows.Forms.ToolStripMenuItem miSelectPerimeter;

    private System.Windows.Forms.ToolStripMenuItem miDeleteAllModifications;

    private System.Windows.Forms.ToolStripMenuItem miDeleteSomeModifications;

    private System.Windows.Forms.ToolStripMenuItem miDeleteJob;

    private System.Windows.Forms.ToolStripMenuItem miSortByDate;

    private System.Windows.Forms.ToolStripMenuItem miSortByState;

    /// <summary>
    /// Added to the context menu only under optimistic locking. Its enabled flag is the
    /// change-state flag.
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem miCheckJobConflicts;

    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Button btnHelp;

    private System.Windows.Forms.Button btnClose;

    private Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView treeView;

    private System.Windows.Forms.ToolStrip toolStrip;

    private System.Windows.Forms.ToolStripButton toolStripBtnSelectJob;

    private System.Windows.Forms.MenuStrip menuStrip;

    private System.Windows.Forms.ToolStripButton toolStripBtnCreateJob;

    private System.Windows.Forms.ToolStripButton toolStripBtnEditJob;

    private System.Windows.Forms.ToolStripButton toolStripBtnSelectPerimeter;

    private System.Windows.Forms.ToolStripButton toolStripBtnDeleteModifications;

    private System.Windows.Forms.ToolStripButton toolStripBtnDeleteJob;

    private System.Windows.Forms.ToolStripMenuItem toolStripMiCreateJob;

    private System.Windows.Forms.ToolStripMenuItem toolStripMiSelectJob;

    private System.Windows.Forms.ToolStripMenuItem toolStripMiEditJob;

    private System.Windows.Forms.ToolStripMenuItem toolStripMiLeaseJob;

    private System.Windows.Forms.ToolStripMenuItem toolStripMiSelectPerimeter;

    private System.Windows.Forms.ToolStripMenuItem toolStripMiDeleteAllModifications;

    private System.Windows.Forms.ToolStripMenuItem toolStripMiDeleteSomeModifications;

    private System.Windows.Forms.ToolStripMenuItem toolStripMiDeleteJob;

    private System.Windows.Forms.ToolStripMenuItem toolStripMiChangeState;

    private System.Windows.Forms.ToolStripMenuItem toolStripMiChangeStatePerTopic;

    private System.Windows.Forms.ToolStripMenuItem toolStripMiSortByState;

    private System.Windows.Forms.ToolStripMenuItem toolStripMiSortByDate;

    private System.Windows.Forms.ToolStripMenuItem toolStripMiHistoricalView;

    private System.Windows.Forms.ToolStripButton toolStripBtnChangeState;

    /// <summary>
    /// Returns the cached form for the document. A new form is built on the first call, or when the
    /// cached form has been disposed, for example after a shown modeless form was closed. A null
    /// document throws ArgumentNullException.
    /// </summary>
    [NotNull]
    public static FormJobManager Instance([NotNull] Document document)
    {
      if(document == null)
      {
        throw new ArgumentNullException(nameof(document));
      }

      // A disposed form can't be shown again, so its entry is removed and jobManager is cleared,
      // which forces a new instance below.
      if(documentToJobManager.TryGetValue(document, out var jobManager) && jobManager.IsDisposed)
      {
        documentToJobManager.Remove(document);
        jobManager = null;
      }

      if(jobManager == null)
      {
        jobManager = new FormJobManager(document);
        documentToJobManager.Add(document, jobManager);
      }

      return jobManager;
    }

    /// <summary>
    /// Private, so forms are only obtained through Instance. The order of steps matters:
    /// SetUiEnableState sets the context-menu items that InitializeContextMenuItems creates, so it
    /// must run after them.
    /// </summary>
    private FormJobManager([NotNull] Document doc)
      : base(doc)
    {
      if(doc == null)
      {
        throw new ArgumentNullException(nameof(doc));
      }

      // CommonJobFunctions gets this form both as a constructor argument and as its Owner.
      this.commonJobFunctions = new CommonJobFunctions(doc, this)
      {
        Owner = this
      };

      this.InitializeComponent();

      this.InitializeStripMenuItemsImage();
      this.InitializeToolButtonsImage();

      this.InitializeContextMenuItems();

      // Sets the initial enabled state before any tree row is selected, so the selection-dependent
      // commands start out matching an empty selection.
      this.SetUiEnableState();
      this.Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetWindowIcon(IconNames.Window_Explorer_Jobs);

      // Each subscription here is removed in FormJobManager_FormClosed, and any handler added here
      // needs a matching removal there. Added, updated and deleted jobs share one handler, and
      // each of them rebuilds the whole tree.
      base.Document.Connection.JobUpdated += this.Connection_JobUpdated;
      base.Document.Connection.JobAdded += this.Connection_JobUpdated;
      base.Document.Connection.JobDeleted += this.Connection_JobUpdated;
      base.Document.Connection.MetaTablesLoaded += this.Connection_MetaTablesLoaded;

      base.Document.Connection.JobStateChanged += this.Connection_JobStateChanged;
      base.Document.Connection.Jobs.JobTopicStateChanged += this.Jobs_JobTopicStateChanged;

      // Windows versions below 5.1 get the classic menu renderer. Later versions keep the system
      // render mode that the designer sets.
      if(Environment.OSVersion.Version < new System.Version(5, 1))
      {
        this.menuStrip.Renderer = new ClassicMenuToolStripRenderer();
      }
    }

    /// <summary>
    /// Does nothing in the designer. The tree gets its document before the definition is added, and
    /// RefreshTree then fills it.
    /// </summary>
    private void FormJobManager_Load(object sender, EventArgs e)
    {
      if(DesignMode)
      {
        return;
      }

      // define tree definition
      this.treeView.Document = base.Document;

      // This is the same definition that FunctionSortByState loads. If it is missing, the tree
      // starts with no definitions and the refresh runs anyway.
      TreeDefinition definition = base.Document.Connection.TreeExplorer.Definitions[401];

      if(definition != null)
      {
        this.treeView.Definitions.Add(definition);
      }

      this.RefreshTree();
    }

    /// <summary>
    /// Toolbar buttons draw their images from the shared provider image list by index, looked up by
    /// icon name. Dispose detaches this list from the strip again.
    /// </summary>
    private void InitializeToolButtonsImage()
    {
      this.toolStrip.ImageList = ImageListProvider.Imagelist;
      this.toolStripBtnChangeState.ImageIndex = ImageListProvider.GetImageIndex(IconNames.ApplyState.ToString());
      this.toolStripBtnCreateJob.ImageIndex = ImageListProvider.GetImageIndex(IconNames.CreateJob.ToString());
      this.toolStripBtnDeleteJob.ImageIndex = ImageListProvider.GetImageIndex(IconNames.DeleteJob.ToString());
      this.toolStripBtnDeleteModifications.ImageIndex = ImageListProvider.GetImageIndex(IconNames.UnDo_Icon.ToString());
      this.toolStripBtnEditJob.ImageIndex = ImageListProvider.GetImageIndex(IconNames.EditJob.ToString());
      this.toolStripBtnSelectJob.ImageIndex = ImageListProvider.GetImageIndex(IconNames.Map_Select.ToString());
      this.toolStripBtnSelectPerimeter.ImageIndex = ImageListProvider.GetImageIndex(IconNames.Map_Select2.ToString());
    }

    /// <summary>
    /// Only the menu-strip items for create, select, edit, delete, perimeter, undo-all and change
    /// state get images. The lease, delete-some, per-topic state, sort and historical view items
    /// stay without one.
    /// </summary>
    private void InitializeStripMenuItemsImage()
    {
      this.toolStripMiChangeState.Image = IconAsImage.ChangeJobState;
      this.toolStripMiCreateJob.Image = IconAsImage.CreateJob;

      this.toolStripMiDeleteAllModifications.Image = IconAsImage.UndoAllJobModifications;
      this.toolStripMiDeleteJob.Image = IconAsImage.DeleteJob;
      this.toolStripMiEditJob.Image = IconAsImage.EditJob;
      this.toolStripMiSelectJob.Image = IconAsImage.SelectJob;
      this.toolStripMiSelectPerimeter.Image = IconAsImage.SelectJobPerimeter;
    }

    /// <summary>
    /// Builds each context-menu item once, with localized text and a click handler that calls the
    /// same Function… methods as the toolbar and menu strip. The lease, release, per-topic state,
    /// delete-some and both sort items get no image.
    /// </summary>
    private void InitializeContextMenuItems()
    {
      this.miCreateJob = new System.Windows.Forms.ToolStripMenuItem(
        global::Autodesk.Map.IM.JobManager.Properties.Resources.menuItemCreate,
        null,
        this.miCreate_Click);

      this.miSelectJob = new System.Windows.Forms.ToolStripMenuItem(
        global::Autodesk.Map.IM.JobManager.Properties.Resources.menuItemSelect,
        null,
        this.miSelect_Click);

      this.miEditJob = new System.Windows.Forms.ToolStripMenuItem(
        global::Autodesk.Map.IM.JobManager.Properties.Resources.menuItemEdit,
        null,
        this.miEdit_Click);

      this.miLeaseJob = new System.Windows.Forms.ToolStripMenuItem(
        global::Autodesk.Map.IM.JobManager.Properties.Resources.menuItemLease,
        null,
        this.miLease_Click);

      this.miReleaseJob = new System.Windows.Forms.ToolStripMenuItem(
        global::Autodesk.Map.IM.JobManager.Properties.Resources.menuItemRelease,
        null,
        this.miRelease_Click);

      this.miChangeState = new System.Windows.Forms.ToolStripMenuItem(
        global::Autodesk.Map.IM.JobManager.Properties.Resources.menuItemChangeState,
        null,
        this.miChangeState_Click);

      this.miChangeStatePerTopic = new System.Windows.Forms.ToolStripMenuItem(
       global::Autodesk.Map.IM.JobManager.Properties.Resources.menuItemChangeStatePerTopic,
       null,
       this.miChangeStatePerTopic_Click);

      this.miSelectPerimeter = new System.Windows.Forms.ToolStripMenuItem(
        global::Autodesk.Map.IM.JobManager.Properties.Resources.menuItemPerimeter,
        null,
        this.miSelectPerimeter_Click);

      this.miDeleteAllModifications = new System.Windows.Forms.ToolStripMenuItem(
        global::Autodesk.Map.IM.JobManager.Properties.Resources.menuItemDeleteAllModification,
        null,
        this.miDeleteAllModifications_Click);

      this.miDeleteSomeModifications = new System.Windows.Forms.ToolStripMenuItem(
        global::Autodesk.Map.IM.JobManager.Properties.Resources.menuItemDeleteSomeModification,
        null,
        this.miDeleteSomeModifications_Click);

      this.miDeleteJob = new System.Windows.Forms.ToolStripMenuItem(
       global::Autodesk.Map.IM.JobManager.Properties.Resources.menuItemDeleteJob,
       null,
       this.miDeleteJob_Click);

      this.miSortByDate = new System.Windows.Forms.ToolStripMenuItem(
       global::Autodesk.Map.IM.JobManager.Properties.Resources.menuItemSortDate,
       null,
       this.miSortByDate_Click);

      this.miSortByState = new System.Windows.Forms.ToolStripMenuItem(
        global::Autodesk.Map.IM.JobManager.Properties.Resources.menuItemSortState,
        null,
        this.miSortByState_Click);

      this.miCheckJobConflicts = new System.Windows.Forms.ToolStripMenuItem(
        global::Autodesk.Map.IM.JobManager.Properties.Resources.CheckJobConflict,
        null,
        this.miCheckJobConflicts_Click);

      this.miChangeState.Image = IconAsImage.ChangeJobState;
      this.miCreateJob.Image = IconAsImage.CreateJob;
      this.miDeleteAllModifications.Image = IconAsImage.UndoAllJobModifications;
      this.miDeleteJob.Image = IconAsImage.DeleteJob;
      this.miEditJob.Image = IconAsImage.EditJob;
      this.miSelectJob.Image = IconAsImage.SelectJob;
      this.miSelectPerimeter.Image = IconAsImage.SelectJobPerimeter;
      this.miCheckJobConflicts.Image = IconAsImage.ProblemChecker;
    }

    /// <summary>
    /// Computes every flag before it changes any control, so an exception thrown by one check
    /// leaves all controls in their previous state. Each flag drives the matching item in the
    /// context menu, on the toolbar and in the menu strip. Create, sort and historical view are
    /// never disabled here. Both delete-modifications items share one flag, and conflict checking
    /// reuses the change-state flag.
    /// </summary>
    private void SetUiEnableState()
    {
      try
      {
        bool selectJob = CheckSelectJobValidity();
        bool editJob = CheckEditJobValidity();
        bool leaseJob = CheckLeaseJobValidity();
        bool selectPerimeter = CheckSelectPerimeterValidity();
        bool changeState = CheckChangeStateValidity();
        bool changeStateofTopics = CheckChangeStatePerTopicValidity();
        bool deleteModifications = CheckDeleteModificationsValidity();
        bool deleteJob = CheckDeleteJobValidity();
        // Also returns the release item's text, which is applied before the item's enabled flag.
        bool releaseJob = CheckReleaseJobValidity(out string releaseJobText);

        this.miSelectJob.Enabled = selectJob;
        this.miEditJob.Enabled = editJob;
        this.miLeaseJob.Enabled = leaseJob;
        this.miReleaseJob.Text = releaseJobText;
        this.miReleaseJob.Enabled = releaseJob;
        this.miSelectPerimeter.Enabled = selectPerimeter;
        this.miChangeState.Enabled = changeState;
        this.miChangeStatePerTopic.Enabled = changeStateofTopics;
        this.miDeleteAllModifications.Enabled = deleteModifications;
        this.miDeleteSomeModifications.Enabled = deleteModifications;
        this.miDeleteJob.Enabled = deleteJob;
        this.miCheckJobConflicts.Enabled = changeState;

        this.toolStripBtnSelectJob.Enabled = selectJob;
        this.toolStripBtnEditJob.Enabled = editJob;
        this.toolStripBtnSelectPerimeter.Enabled = selectPerimeter;
        this.toolStripBtnChangeState.Enabled = changeState;
        this.toolStripBtnDeleteModifications.Enabled = deleteModifications;
        this.toolStripBtnDeleteJob.Enabled = deleteJob;

        this.toolStripMiSelectJob.Enabled = selectJob;
        this.toolStripMiEditJob.Enabled = editJob;
        this.toolStripMiLeaseJob.Enabled = leaseJob;
        this.toolStripMiSelectPerimeter.Enabled = selectPerimeter;
        this.toolStripMiDeleteAllModifications.Enabled = deleteModifications;
        this.toolStripMiDeleteSomeModifications.Enabled = deleteModifications;
        this.toolStripMiDeleteJob.Enabled = deleteJob;
        this.toolStripMiChangeState.Enabled = changeState;
        this.toolStripMiChangeStatePerTopic.Enabled = changeStateofTopics;
      }
      catch(JobObjectNotExistOnDb)
      {
        MessageBox.Show(this, Properties.Resources.errJobObjectNotInDB, this.Text, MessageBoxButtons.OK,
            MessageBoxIcon.Error);
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    [NotNull]
    private Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView TreeView
    {
      get
      {
        return this.treeView;
      }
    }

    /// <summary>
    /// Resolves the tree selection to a job. It returns null when nothing is selected, when the
    /// row's statement id is not in TreeConstants.StatementIdsOfJob, or when the key can't be cast.
    /// The key is the job id: a key of "17" returns Jobs[17]. The getter runs again on every
    /// access, so each read queries the tree and the job collection.
    /// </summary>
    [CanBeNull]
    private Job SelectedJob
    {
      get
      {
        TreeItem ti = this.TreeView.SelectedTreeItem;

        if(ti == null)
        {
          return null;
        }

        if(!TreeConstants.StatementIdsOfJob.Contains(ti.StatementID))
        {
          return null;
        }

        try
        {
          long jobId = Convert.ToInt64(ti.Key, CultureInfo.CurrentCulture);

          return base.Document.Connection.Jobs[jobId];
        }
        catch(InvalidCastException)
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Same lookup for a topic row. Only statement id 405 counts, and the key is read as a topic id
    /// for FindJobTopic.
    /// </summary>
    [CanBeNull]
    private JobTopic SelectedJobTopic
    {
      get
      {
        TreeItem ti = this.TreeView.SelectedTreeItem;

        if(ti == null)
        {
          return null;
        }

        if(ti.StatementID != 405)
        {
          return null;
        }

        try
        {
          long topicId = Convert.ToInt64(ti.Key, CultureInfo.CurrentCulture);
          return base.Document.Connection.Jobs.FindJobTopic(topicId);
        }
        catch(InvalidCastException)
        {
          return null;
        }
      }
    }

    private void Connection_MetaTablesLoaded(object sender, EventArgs e)
    {
      this.RefreshTree();
    }

    /// <summary>
    /// Shared by the JobUpdated, JobAdded and JobDeleted subscriptions, so every job change
    /// rebuilds the whole tree.
    /// </summary>
    private void Connection_JobUpdated(object sender, JobEventArgs e)
    {
      this.RefreshTree();
    }

    /// <summary>
    /// A topic state change raised on its own, not as part of a job event, still refreshes the tree
    /// here.
    /// </summary>
    private void Jobs_JobTopicStateChanged(object sender, JobTopicStateEventArgs e)
    {
      if(e.TopicsJobEventFired)
      {
        // refresh is handled in Connection_JobStateChanged
        return;
      }

      this.RefreshTree();
    }

    private void Connection_JobStateChanged(object sender, JobStateEventArgs e)
    {
      this.RefreshTree();
    }

    /// <summary>
    /// Sets Cancel explicitly before closing, matching the DialogResult the designer gives this
    /// button.
    /// </summary>
    private void btnClose_Click(object sender, EventArgs e)
    {
      base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      base.Close();
    }

    private void btnHelp_Click(object sender, EventArgs e)
    {
      base.Document.ApplicationObject.ShowHelp(global::Autodesk.Map.IM.JobManager.Properties.Resources.help_FormDesktopJobManager);
    }

    /// <summary>
    /// Each selection change recomputes which commands are enabled.
    /// </summary>
    private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
      this.SetUiEnableState();
    }

    /// <summary>
    /// No menu is built without a selected item, because CreateContextMenu reads that item's
    /// statement id and node types.
    /// </summary>
    private void treeView_ContextMenuPopUp(object sender, ContextMenuEventArgs e)
    {
      TreeItem ti = this.treeView.SelectedTreeItem;

      if (ti == null)
      {
         return;
      }

      this.CreateContextMenu(sender, e);
    }

    /// <summary>
    /// Removes exactly the subscriptions made in the constructor, so the connection stops calling
    /// into a closed form.
    /// </summary>
    private void FormJobManager_FormClosed(object sender, FormClosedEventArgs e)
    {
      base.Document.Connection.JobUpdated -= this.Connection_JobUpdated;
      base.Document.Connection.JobAdded -= this.Connection_JobUpdated;
      base.Document.Connection.JobDeleted -= this.Connection_JobUpdated;

      base.Document.Connection.MetaTablesLoaded -= this.Connection_MetaTablesLoaded;

      base.Document.Connection.JobStateChanged -= Connection_JobStateChanged;
      base.Document.Connection.Jobs.JobTopicStateChanged -= Jobs_JobTopicStateChanged;
    }

    /// <summary>
    /// Calls made through a FormJobManager reference reach this method instead of
    /// Control.BringToFront. ShowDialogNonBlocking keeps this form disabled while a child form is
    /// open, and in that case the first owned form is raised instead, so the user lands on the open
    /// child form.
    /// </summary>
    internal void BringToFront()
    {
      if(!this.Enabled
        && this.OwnedForms.Length > 0)
      {
        // the modal dialog should have the focus
        this.OwnedForms[0].BringToFront();
      }
      else
      {
        base.BringToFront();
      }
    }

    /// <summary>
    /// A job with a use state is always selectable, whoever the user is. Otherwise the current user
    /// must be allowed to select it, and at least one of its topics must not be in a final state.
    /// For example, with UseState null and two topics that are both final, the result is false; if
    /// one topic is still open, it is true. No selected job gives false.
    /// </summary>
    private bool CheckSelectJobValidity()
    {
      if(this.SelectedJob != null)
      {
        if(this.SelectedJob.UseState != null)
        {
          return true;
        }

        if(!this.SelectedJob.CanBeSelectedByCurrentUser)
        {
          return false;
        }

        foreach(JobTopic jt in this.SelectedJob.JobTopics)
        {
          if(!jt.InFinalState)
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Edit and lease follow the same rule: any selected job that the current user may select.
    /// </summary>
    private bool CheckEditJobValidity()
    {
      if(this.SelectedJob == null)
      {
        return false;
      }

      return SelectedJob.CanBeSelectedByCurrentUser;
    }

    private bool CheckLeaseJobValidity()
    {
      if(this.SelectedJob == null)
      {
        return false;
      }

      return SelectedJob.CanBeSelectedByCurrentUser;
    }

    /// <summary>
    /// Does not depend on the tree selection. The flag and the menu text both come from JobSupport
    /// for the whole document.
    /// </summary>
    private bool CheckReleaseJobValidity(out string text)
    {
      return JobSupport.GetReleaseJobText(base.Document, out text);
    }

    /// <summary>
    /// Deletion is offered only when at least one of the job's reachable states is marked as a
    /// delete state. A job whose workflow reaches no delete state can't be deleted from here.
    /// </summary>
    private bool CheckDeleteJobValidity()
    {
      Job job = this.SelectedJob;

      if(job == null)
      {
        return false;
      }

      if(!job.CanBeSelectedByCurrentUser)
      {
        return false;
      }

      foreach(JobState js in job.ReachableJobStates)
      {
        if(js.DeleteState)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// The whole job must be editable; see IsJobEditable.
    /// </summary>
    private bool CheckSelectPerimeterValidity()
    {
      return IsJobEditable(this.SelectedJob);
    }

    /// <summary>
    /// A selected topic is judged on its own: the user may select its job, the job is not locked,
    /// and the topic's current state allows feature edits. Without a topic, the whole job must be
    /// editable. For example, take a job with topics A (editable) and B (not editable): selecting
    /// the job gives false, while selecting topic A gives true.
    /// </summary>
    private bool CheckDeleteModificationsValidity()
    {
      JobTopic jobTopic = this.SelectedJobTopic;

      if(jobTopic != null)
      {
        if(!jobTopic.Job.CanBeSelectedByCurrentUser)
        {
          return false;
        }

        return (jobTopic.CurrentJobState.FeaturesEditable && !jobTopic.Job.Locked);
      }

      return IsJobEditable(this.SelectedJob);
    }

    /// <summary>
    /// The topic is checked first, then the job. Either one is enabled when the user may select the
    /// owning job and at least one reachable state exists. Nothing selected, or a row that is
    /// neither a job nor a topic, gives false.
    /// </summary>
    private bool CheckChangeStateValidity()
    {
      JobTopic jobTopic = this.SelectedJobTopic;

      if(jobTopic != null)
      {
        if(!jobTopic.Job.CanBeSelectedByCurrentUser)
        {
          return false;
        }

        return (jobTopic.ReachableJobStates.Length > 0);
      }

      Job job = this.SelectedJob;

      if(job != null)
      {
        if(!job.CanBeSelectedByCurrentUser)
        {
          return false;
        }

        return (job.ReachableJobStates.Length > 0);
      }

      return false;
    }

    /// <summary>
    /// Enabled when at least one topic of the selected job can still move to another state. A job
    /// without topics gives false.
    /// </summary>
    private bool CheckChangeStatePerTopicValidity()
    {
      Job job = this.SelectedJob;

      if(job != null)
      {
        if(!job.CanBeSelectedByCurrentUser)
        {
          return false;
        }

        foreach(JobTopic jobTopic in job.JobTopics)
        {
          if(jobTopic.ReachableJobStates.Length > 0)
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// True only for an unlocked job that the user may select and whose every topic is in a
    /// feature-editable state. A job with no topics passes the loop and returns true.
    /// </summary>
    private static bool IsJobEditable(Job job)
    {
      if(job == null
        || job.Locked
        || !job.CanBeSelectedByCurrentUser)
      {
        return false;
      }

      foreach(JobTopic jobTopic in job.JobTopics)
      {
        if(!jobTopic.CurrentJobState.FeaturesEditable)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Only for the designer.
    /// </summary>
    [Obsolete("Only for the designer.", true)]
    public FormJobManager()
    {

      // Builds only the designer controls: no document, event handlers or context-menu items are
      // set up. The error flag on Obsolete turns any call from code into a compile error.
      this.InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // The toolbar's image list comes from ImageListProvider and is not owned by this form, so it
      // is detached from the strip before the components are disposed.
      if(disposing)
      {
        this.toolStrip.ImageList = null;

        if(components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Shows the form modelessly but disables this window until that form closes, so the caller is
    /// not blocked. The close handler re-enables this window and raises it. If Show throws, this
    /// window is re-enabled before the exception is rethrown, so it is not left disabled. A
    /// disposed form is not passed as the owner.
    /// </summary>
    private void ShowDialogNonBlocking(Form form)
    {
      form.FormClosed += delegate(object sender, FormClosedEventArgs e)
      {
        base.Enabled = true;
        this.BringToFront();
      };

      this.Enabled = false;

      try
      {
        form.Show(this.IsDisposed ? null : this);
      }
      catch
      {
        this.Enabled = true;
        throw;
      }
    }

    /// <summary>
    /// Creates the <see cref="ContextMenuStrip"/>.
    /// </summary>
    private void CreateContextMenu([NotNull] object sender, [NotNull] ContextMenuEventArgs e)
    {
      // The sender is the tree that raised the popup. The caller has already checked that an item
      // is selected.
      SqlTreeView treeView = (SqlTreeView)sender;
      TreeItem ti = treeView.SelectedTreeItem;

      // Sort and create are offered on every node. The other items depend on the kind of node.
      e.ContextMenuStrip.Items.Add(this.miSortByDate);
      e.ContextMenuStrip.Items.Add(this.miSortByState);
      e.ContextMenuStrip.Items.Add(new System.Windows.Forms.ToolStripSeparator());

      e.ContextMenuStrip.Items.Add(this.miCreateJob);

      // A job row, or a node whose NodeTypes contain 401, gets the full set of job commands.
      if(TreeConstants.StatementIdsOfJob.Contains(ti.StatementID)
        || ti.NodeTypes.Contains(401))
      {
        e.ContextMenuStrip.Items.Add(this.miSelectJob);
        e.ContextMenuStrip.Items.Add(this.miEditJob);
        e.ContextMenuStrip.Items.Add(this.miDeleteJob);
        // On a drop-down menu, an item added with the text "-" is created as a separator.
        e.ContextMenuStrip.Items.Add("-");

        e.ContextMenuStrip.Items.Add(this.miLeaseJob);
        e.ContextMenuStrip.Items.Add(this.miReleaseJob);
        e.ContextMenuStrip.Items.Add("-");

        e.ContextMenuStrip.Items.Add(this.miChangeState);
        e.ContextMenuStrip.Items.Add(this.miChangeStatePerTopic);
        e.ContextMenuStrip.Items.Add("-");

        e.ContextMenuStrip.Items.Add(this.miSelectPerimeter);
        e.ContextMenuStrip.Items.Add("-");

        e.ContextMenuStrip.Items.Add(this.miDeleteAllModifications);
        e.ContextMenuStrip.Items.Add(this.miDeleteSomeModifications);
        if(base.Document.Connection.DefaultFeatureLockingType == FeatureLockingType.OptimisticLocking)
        {
          e.ContextMenuStrip.Items.Add("-");
          e.ContextMenuStrip.Items.Add(this.miCheckJobConflicts);
        }
      }
      else if(ti.StatementID == 405)
      {
        // Topic rows get only the state change and the two delete-modifications items. Lease,
        // perimeter, edit and the other job-level commands stay off the menu.
        e.ContextMenuStrip.Items.Add("-");
        e.ContextMenuStrip.Items.Add(this.miChangeState);
        e.ContextMenuStrip.Items.Add("-");
        e.ContextMenuStrip.Items.Add(this.miDeleteAllModifications);
        e.ContextMenuStrip.Items.Add(this.miDeleteSomeModifications);
      }
    }

#region private methods

    /// <summary>
    /// When called from a thread other than the one that owns the form's handle, the refresh is
    /// queued onto the UI thread through BeginInvoke and this call returns at once. Otherwise the
    /// tree refreshes directly.
    /// </summary>
    private void RefreshTree()
    {
      if(this.InvokeRequired)
      {
        EventHandler methode = (object e, EventArgs o) =>
        {
          this.treeView.RefreshTree();
        };

        this.BeginInvoke(methode);
      }
      else
      {
        this.treeView.RefreshTree();
      }
    }

    #region ToolStrip EventHandler

    /// <summary>
    /// The toolbar, menu strip and context menu handlers all delegate to the same Function…
    /// methods, passing the current selection where one is needed.
    /// </summary>
    private void toolStripBtnSelectJob_Click(object sender, EventArgs e)
    {
      this.FunctionSelectJob(this.SelectedJob);
    }

    private void toolStripBtnCreateJob_Click(object sender, EventArgs e)
    {
      this.FunctionCreateJob();
    }

    private void toolStripBtnEditJob_Click(object sender, EventArgs e)
    {
      this.FunctionEditJob(this.SelectedJob);
    }


    private void toolStripBtnSelectPerimeter_Click(object sender, EventArgs e)
    {
      this.FunctionSelectPerimeter(this.SelectedJob);
    }

    private void toolStripBtnChangeState_Click(object sender, EventArgs e)
    {
      this.FunctionChangeStateOfSelectedJobItem();
    }

    private void toolStripBtnDeleteModifications_Click(object sender, EventArgs e)
    {
      this.FunctionDeleteAllModificationOfSelectedJobItem();
    }

    private void toolStripBtnDeleteJob_Click(object sender, EventArgs e)
    {
      this.FunctionDeleteSelectedJob();
    }
    #endregion

    #region Menuitem EventHandler

    private void tsMiCreateJob_Click(object sender, EventArgs e)
    {
      this.FunctionCreateJob();
    }

    private void tsMiSelectJob_Click(object sender, EventArgs e)
    {
      this.FunctionSelectJob(this.SelectedJob);
    }

    private void tsMiEditJob_Click(object sender, EventArgs e)
    {
      this.FunctionEditJob(this.SelectedJob);
    }

    private void tsMiLeaseJob_Click(object sender, EventArgs e)
    {
      this.FunctionLeaseJob(this.SelectedJob);
    }

    private void tsMiDelete_Click(object sender, EventArgs e)
    {
      this.FunctionDeleteSelectedJob();
    }

    private void tsMiSelectPerimeter_Click(object sender, EventArgs e)
    {
      this.FunctionSelectPerimeter(this.SelectedJob);
    }

    private void tsMiDeleteAllModifications_Click(object sender, EventArgs e)
    {
      this.FunctionDeleteAllModificationOfSelectedJobItem();
    }

    private void tsMiDeleteSomeModifications_Click(object sender, EventArgs e)
    {
      this.FunctionDeleteSomeModificationOfSelectedJobItem();
    }

    private void tsMiChangeState_Click(object sender, EventArgs e)
    {
      this.FunctionChangeStateOfSelectedJobItem();
    }

    private void tsMiChangeStatePerTopic_Click(object sender, EventArgs e)
    {
      this.FunctionChangeStatePerTopicOfSelectedJob();
    }

    private void tsMiSortByState_Click(object sender, EventArgs e)
    {
      this.FunctionSortByState();
    }

    private void tsMiSortByDate_Click(object sender, EventArgs e)
    {
      this.FunctionSortByDate();
    }

    private void tsMiHistoricalView_Click(object sender, EventArgs e)
    {
      this.FunctionHistoricalView();
    }

    #endregion
    #region ContextMenu EventHandler

    private void miCreate_Click(object sender, EventArgs e)
    {
      this.FunctionCreateJob();
    }

    private void miSelect_Click(object sender, EventArgs e)
    {
      this.FunctionSelectJob(this.SelectedJob);
    }

    private void miEdit_Click(object sender, EventArgs e)
    {
      this.FunctionEditJob(this.SelectedJob);
    }

    /// <summary>
    /// Recomputes the UI state right away, because otherwise SetUiEnableState runs only on a
    /// selection change, at construction and after a delete.
    /// </summary>
    private void miLease_Click(object sender, EventArgs e)
    {
      this.FunctionLeaseJob(this.SelectedJob);
      this.SetUiEnableState();
    }

    private void miRelease_Click(object sender, EventArgs e)
    {
      this.FunctionReleaseJob();
      this.SetUiEnableState();
    }

    private void miChangeState_Click(object sender, EventArgs e)
    {
      this.FunctionChangeStateOfSelectedJobItem();
    }

    private void miChangeStatePerTopic_Click(object sender, EventArgs e)
    {
      this.FunctionChangeStatePerTopicOfSelectedJob();
    }

    private void miSelectPerimeter_Click(object sender, EventArgs e)
    {
      this.FunctionSelectPerimeter(this.SelectedJob);
    }

    private void miDeleteAllModifications_Click(object sender, EventArgs e)
    {
      this.FunctionDeleteAllModificationOfSelectedJobItem();
    }

    private void miDeleteSomeModifications_Click(object sender, EventArgs e)
    {
      this.FunctionDeleteSomeModificationOfSelectedJobItem();
    }

    private void miDeleteJob_Click(object sender, EventArgs e)
    {
      this.FunctionDeleteSelectedJob();
    }

    private void miSortByDate_Click(object sender, EventArgs e)
    {
      this.FunctionSortByDate();
    }

    private void miSortByState_Click(object sender, EventArgs e)
    {
      this.FunctionSortByState();
    }

    private void miCheckJobConflicts_Click(object sender, EventArgs e)
    {
      this.FunctionCheckJobConflictsOfSelectedJob();
    }

    #endregion

    /// <summary>
    /// Builds the undo browser for a whole job. It creates one category per JobOperation except
    /// Unchanged, in enum order, and then files every modified feature of each topic under its
    /// operation. The form gets advice text that names the job and a controller over the collected
    /// data. Its tree is initialized before the form is shown non-blocking.
    /// </summary>
    private void FunctionDeleteSomeModification([CanBeNull] Job job)
    {
      if(job == null)
      {
        return;
      }

      try
      {
        FeatureExplorerData data = new FeatureExplorerData();
        data.RootNodeText = global::Autodesk.Map.IM.JobManager.Properties.Resources.undoRootTitle;

        HashMap<JobOperation, Category> category = new HashMap<JobOperation, Category>();

        // loop over all possible job operations
        foreach(JobOperation jobOperation in Enum.GetValues(typeof(JobOperation)))
        {
          if(jobOperation != JobOperation.Unchanged)
          {
            string jobOperationName = EnumLocalize.GetEnumDescription(jobOperation);
            Category fec = new Category(jobOperationName);

            category.Add(jobOperation, fec);
            data.CategoryList.Add(fec);
          }
        }

        foreach(JobTopic jobTopic in job.JobTopics)
        {
          ReadOnlyCollection<JobConflictFeature> modifiedFeaturesOfTopic =
            JobSupport.GetModifiedFeaturesWithoutTopo(base.Document.Connection, jobTopic);

          foreach(JobConflictFeature feature in modifiedFeaturesOfTopic)
          {
            // Unchanged has no category, so features with that operation are dropped here.
            if(!category.TryGetValue(feature.JobOperation, out Category cat))
            {
              continue;
            }

            JobContainer jc = new JobContainer(feature);
            cat.FeatureList.Add(jc);
          }
        }

        FormUndoJob fUndoJob = new FormUndoJob(base.Document)
        {
          Advice = string.Format(
            CultureInfo.CurrentCulture,
            global::Autodesk.Map.IM.JobManager.Properties.Resources.selectedJob,
            job.Name),
          Controller =
              new DeleteModificationsFeatureExplorerController(base.Document, data, job)
              {
                Data = { ShowCategories = true }
              }
        };

        // The tree is built from the collected categories before the form is shown.
        fUndoJob.Controller.InitTree();

        this.ShowDialogNonBlocking(fUndoJob);
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    /// <summary>
    /// Works like the job overload, but collects only this topic's features and names the topic's
    /// caption in the advice text. The controller still receives the topic's job.
    /// </summary>
    private void FunctionDeleteSomeModification([CanBeNull] JobTopic jobTopic)
    {
      if(jobTopic == null)
      {
        return;
      }

      try
      {
        FeatureExplorerData data = new FeatureExplorerData();
        data.RootNodeText = global::Autodesk.Map.IM.JobManager.Properties.Resources.undoRootTitle;

        HashMap<JobOperation, Category> category = new HashMap<JobOperation, Category>();

        // loop over all possible job operations
        foreach(JobOperation jobOperation in Enum.GetValues(typeof(JobOperation)))
        {
          if(jobOperation != JobOperation.Unchanged)
          {
            string jobOperationName = EnumLocalize.GetEnumDescription(jobOperation);
            Category fec = new Category(jobOperationName);

            category.Add(jobOperation, fec);
            data.CategoryList.Add(fec);
          }
        }

        ReadOnlyCollection<JobConflictFeature> modifiedFeaturesOfTopic =
          JobSupport.GetModifiedFeaturesWithoutTopo(base.Document.Connection, jobTopic);

        foreach(JobConflictFeature feature in modifiedFeaturesOfTopic)
        {
          if(!category.TryGetValue(feature.JobOperation, out Category cat))
          {
            continue;
          }

          JobContainer jc = new JobContainer(feature);
          cat.FeatureList.Add(jc);
        }

        FormUndoJob fUndoJob = new FormUndoJob(base.Document)
        {
          Advice = string.Format(
            CultureInfo.CurrentCulture,
            global::Autodesk.Map.IM.JobManager.Properties.Resources.selectedTopic,
            jobTopic.Topic.Caption),
          Controller =
              new DeleteModificationsFeatureExplorerController(base.Document, data, jobTopic.Job)
              {
                Data = { ShowCategories = true }
              }
        };

        fUndoJob.Controller.InitTree();

        this.ShowDialogNonBlocking(fUndoJob);
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    /// <summary>
    /// SetSelectedJob runs only when no job, or a different job, is currently selected; reselecting
    /// the current job skips the call. A failed switch shows the returned error and stops. On
    /// success, or when the job was already selected, its id is stored as the last selected job and
    /// the window is raised.
    /// </summary>
    private void FunctionSelectJob([CanBeNull] Job job)
    {
      if(job == null)
      {
        return;
      }

      try
      {
        string error;

        if((base.Document.Connection.Jobs.Selected == null || base.Document.Connection.Jobs.Selected.ID != job.ID)
          && !base.Document.Connection.Jobs.SetSelectedJob(job, out error))
        {
          // The format arguments are a line break followed by the error text that SetSelectedJob
          // returned.
          MessageBox.Show(
            this,
            string.Format(
              CultureInfo.CurrentCulture,
              Properties.Resources.ChangingSelectedJobFailed,
              Environment.NewLine,
              error),
            this.Text,
            MessageBoxButtons.OK,
            MessageBoxIcon.Error);

          return;
        }

        // set selected Job as last used job
        JobSettings.SetLastSelectedJobId(base.Document, job.ID);
        this.BringToFront();
      }
      catch(NoSuchJobFoundException)
      {
        MessageBox.Show(this, Properties.Resources.errJobNotInDB, this.Text, MessageBoxButtons.OK,
            MessageBoxIcon.Error);
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    private void FunctionCreateJob()
    {
      try
      {
        // Passes ShowDialogNonBlocking for CommonJobFunctions to call with the form it builds.
        this.commonJobFunctions.CreateJob(this.ShowDialogNonBlocking);
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    private void FunctionEditJob([CanBeNull] Job job)
    {
      if(job == null)
      {
        return;
      }

      try
      {
        if(this.editDialog == null)
        {
          editDialog = base.Document.Dialogs.Item("TB_JOB");
        }

        // Limits the cached dialog to the job's row: job ID 42 gives the filter "id = 42". Each
        // edit sets the filter again on the same dialog instance.
        this.editDialog.Filter = "id = " + job.ID;
        this.editDialog.Show();
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    /// <summary>
    /// Unlike the other child forms, the lease form is shown modally and blocks until it closes.
    /// The job is leased only on OK with a positive duration, so a zero or negative time does
    /// nothing.
    /// </summary>
    private void FunctionLeaseJob([CanBeNull] Job job)
    {
      if(job == null)
      {
        return;
      }

      try
      {
        FormLeaseJob leaseTimeForm = new FormLeaseJob(base.Document);
        leaseTimeForm.Owner = this;
        leaseTimeForm.ShowDialog();

        if(leaseTimeForm.DialogResult == DialogResult.OK)
        {
          TimeSpan newLease = leaseTimeForm.NewLeaseTime;

          if(TimeSpan.Zero < newLease)
          {
            JobSupport.LeaseJob(base.Application, job, newLease);
          }
        }
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    private void FunctionReleaseJob()
    {
      try
      {
        // Releases through the document and does not depend on the tree selection.
        JobSupport.ReleaseJob(base.Document);
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    private void FunctionCheckJobConflictsOfSelectedJob()
    {
      try
      {
        // Passes the selected job as it is, including null.
        this.commonJobFunctions.CheckJobConflics(this.SelectedJob);
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    private void FunctionSelectPerimeter([CanBeNull] Job job)
    {
      if(job == null)
      {
        return;
      }

      try
      {
        // Perimeter selection is refused while a historical view is set on the job collection, and
        // an error message is shown instead.
        if(base.Document.Connection.Jobs.HistoricalView is object)
        {
          MessageBox.Show(
            this,
            Autodesk.Map.IM.JobManager.Properties.Resources.ErrJobPerimHistoricalView,
            Autodesk.Map.IM.Config.ProductInfo.CurrentProductName,
            MessageBoxButtons.OK,
            MessageBoxIcon.Error);
          return;
        }

        FormPerimeterJob formPerimeterJob = new FormPerimeterJob(job, base.Document);

        this.ShowDialogNonBlocking(formPerimeterJob);
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    /// <summary>
    /// A selected job takes precedence, and the topic is used only when no job resolves. If neither
    /// resolves, nothing happens.
    /// </summary>
    private void FunctionChangeStateOfSelectedJobItem()
    {
      try
      {
        Job job = this.SelectedJob;

        if(job != null)
        {
          this.commonJobFunctions.ChangeState(job);
        }
        else
        {
          JobTopic topic = this.SelectedJobTopic;

          if(topic != null)
          {
            this.commonJobFunctions.ChangeState(topic);
          }
        }
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    private void FunctionChangeStatePerTopicOfSelectedJob()
    {
      try
      {
        // Passes the selected job as it is, including null.
        this.commonJobFunctions.ChangeStatePerTopic(this.SelectedJob);
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    /// <summary>
    /// Same precedence as the state change: the job first, then the topic.
    /// </summary>
    private void FunctionDeleteAllModificationOfSelectedJobItem()
    {
      try
      {
        Job job = this.SelectedJob;

        if(job != null)
        {
          this.commonJobFunctions.DeleteAllModification(job);
        }
        else
        {
          JobTopic topic = this.SelectedJobTopic;

          if(topic != null)
          {
            // delete all modifications of the topic
            this.commonJobFunctions.DeleteAllModification(topic);
          }
        }
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    /// <summary>
    /// No try block is needed here, because each overload catches its own exceptions.
    /// </summary>
    private void FunctionDeleteSomeModificationOfSelectedJobItem()
    {
      Job job = this.SelectedJob;

      if(job != null)
      {
        this.FunctionDeleteSomeModification(job);
      }
      else
      {
        JobTopic topic = this.SelectedJobTopic;

        if(topic != null)
        {
          this.FunctionDeleteSomeModification(topic);
        }
      }
    }

    private void FunctionDeleteSelectedJob()
    {
      try
      {
        Job job = this.SelectedJob;

        if(job != null)
        {
          this.commonJobFunctions.DeleteJob(job);
          // Recomputes the enabled states right after the delete.
          this.SetUiEnableState();
        }
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    /// <summary>
    /// Replaces the tree's definitions with definition 401 and rebuilds the tree. If that
    /// definition is missing, the current definitions stay and the tree is only refreshed.
    /// </summary>
    private void FunctionSortByState()
    {
      try
      {
        TreeDefinition definition = base.Document.Connection.TreeExplorer.Definitions[401];

        if(definition != null)
        {
          this.TreeView.Definitions.Clear();
          this.treeView.Definitions.Add(definition);
        }

        this.RefreshTree();
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    /// <summary>
    /// Same as FunctionSortByState, but loads the date definition.
    /// </summary>
    private void FunctionSortByDate()
    {
      try
      {
        TreeDefinition definition = base.Document.Connection.TreeExplorer.Definitions[402 /* Tree definition for jobs by date */];

        if(definition != null)
        {
          this.TreeView.Definitions.Clear();
          this.treeView.Definitions.Add(definition);
        }

        this.RefreshTree();
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    /// <summary>
    /// Opens the historical view form through ShowDialogNonBlocking, so this window stays disabled
    /// until that form closes.
    /// </summary>
    private void FunctionHistoricalView()
    {
      try
      {
        FormHistoricalView formHistoricalView = new FormHistoricalView(base.Document);
        this.ShowDialogNonBlocking(formHistoricalView);
      }
      catch(System.Exception ex)
      {
        if(!ex.HandleException(base.Document, this.Text))
        {
          Dialog.ShowExceptionDialog(this, ex, false, true);
        }
      }
    }

    #endregion
  }
}
