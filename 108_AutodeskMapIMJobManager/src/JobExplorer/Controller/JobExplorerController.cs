/*
 * Builds the job explorer tree, grouping the selected job's modified features by operation and
 * feature class and listing locked features by class, and supplies the job toolbar actions. Each
 * action pairs an Adapt method, which enables it from the selected job and node, with an Execute
 * method that rechecks those conditions and passes the work to shared job helpers or web variants.
 * Every connection event funnels into DataChanged, which uses the atomic flags field to merge a
 * burst of changes into one rebuild, run at once, through the control's invoke target or after a
 * one-second timer. Suspended holds rebuilds back until RefreshTreeIfNecessary is called.
 */
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.JobManager.Desktop;
using Autodesk.Map.IM.JobManager.Web;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Tools.Localization;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.JobManager.Properties;
using Autodesk.Map.IM.Config;
using System.Linq;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;

namespace Autodesk.Map.IM.JobManager.JobExplorer.Controller
{
  partial class JobExplorerController : UniversalController, IDisposable
  {
    #region Constants

    /// <summary>
    /// Created on first use; the only logging in this class reports job dictionary rows whose
    /// feature class reference can't be resolved while the locked-features branch is built.
    /// </summary>
    private static readonly Lazy<ILog> logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

    /// <summary>
    /// Keys of the actions added in CreateActions; each is passed as the first argument of its
    /// UniversalAction, which pairs it with an Adapt and an Execute handler.
    /// </summary>
    public const string Refresh = "TB_ACT_REFRESH";
    public const string CreateJob = "TB_ACT_CREATE_JOB";
    public const string Lock = "TB_ACT_LOCK_FEATURES";
    public const string Unlock = "TB_ACT_UNLOCK_FEATURES";
    public const string ChangeState = "TB_ACT_CHANGE_JOB_STATE";
    public const string CheckConflicts = "TB_ACT_CHECK_JOB_CONFLICTS";
    public const string PartialPosting = "TB_ACT_PARTIAL_POSTING";
    public const string PartialRollback = "TB_ACT_PARTIAL_ROLLBACK";
    public const string FullRollback = "TB_ACT_FULL_ROLLBACK";

    #endregion

    #region Fields

    #region Private Stuff

    /// <summary>
    /// The hosting control, used as the invoke target: DataChanged and the timer handler move
    /// RefreshTreeIfNecessary onto the control's thread through it whenever they are called from
    /// another thread.
    /// </summary>
    private readonly ISynchronizeInvoke syncInvoke;

    #region Structure / Methods for the (Re)Building of the tree nodes

    /// <summary>
    /// Holds the state flags (refresh needed, suspended)
    /// </summary>
    private int flags;

    /// <summary>
    /// The feature classes whose fids should be ignored
    /// </summary>
    private Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> ignoredFeatureClasses;

    /// <summary>
    /// Flag for <see cref="flags"/>: Indicates whether a refresh of the nodes is necessary
    /// </summary>
    private const int FLAG_REFRESH_NEEDED = 1;

    /// <summary>
    /// Flag for <see cref="flags"/>: Indicates whether refreshes are suspended
    /// </summary>
    private const int FLAG_SUSPENDED = 2;

    /// <summary>
    /// A timer object to refresh the tree nodes after a certain interval
    /// </summary>
    private readonly System.Timers.Timer refreshTimer = new System.Timers.Timer(1000);

    #endregion

    /// <summary>
    /// The tooltip object to display the tooltip of the selected tree node
    /// </summary>
    private readonly ToolTip tooltip = new ToolTip();

    #endregion

    #endregion

    #region Constructors

    /// <summary>
    /// Cosntructor
    /// </summary>
    public JobExplorerController(Document document, FeatureExplorerUserControl control)
      : base(document, control)
    {
      this.syncInvoke = control;
      // The tree's own node tooltips are turned off; control_MouseMove sets the text through the
      // tooltip field instead, so a hovered node's text comes only from that handler.
      control.Controller.TreeView.ShowNodeToolTips = false;
      control.Controller.TreeView.MouseMove += this.control_MouseMove;

      // Must follow the assignment of syncInvoke: Initialize already calls DataChanged, which
      // reads syncInvoke to decide whether the first refresh has to be marshalled.
      this.Initialize();
    }

    /// <summary>
    /// destructor
    /// </summary>
    ~JobExplorerController()
    {
      // With disposing false the timer isn't disposed and the connection handlers stay registered;
      // only Dispose() releases them.
      this.Dispose(false);
    }

    #endregion

    #region Initialization / Dispose

    /// <summary>
    /// Initializes the controller
    /// </summary>
    private void Initialize()
    {
      // Starts as an empty set so lock filtering and rebuilds never see null, even if a connection
      // event arrives before the metadata handler below replaces it.
      this.ignoredFeatureClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);
      this.refreshTimer.Enabled = false;
      // One-shot timer: DataChanged enables it when a new refresh becomes pending on the desktop
      // path without auto-regeneration, and it fires once after 1000 ms instead of repeating.
      this.refreshTimer.AutoReset = false;
      this.refreshTimer.Elapsed += this.refreshTimer_Elapsed;

      this.RegisterEventHandlers();

      // Runs the metadata handler once directly, so the ignored set is computed and the first tree
      // build is requested without waiting for a MetaTablesLoaded event.
      this.connection_MetaTablesLoaded(this.Document.Connection, EventArgs.Empty);
    }

    /// <summary>
    /// Cleans up all used resources
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      // Dispose(true) has already done the cleanup, so the finalizer is skipped.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Cleans up all used resources
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Stops the timer, disposes it, then detaches from the connection; after this, connection
        // events no longer reach DataChanged.
        this.refreshTimer.Enabled = false;
        this.refreshTimer.Dispose();

        this.UnregisterEventHandlers();
      }
    }
    #endregion

    #region Action Handling

    #region Actions

    /// <summary>
    /// Starts from the base actions, drops the inherited delete action and appends the job actions;
    /// the order in the returned list is the order in which they are added below.
    /// </summary>
    public override IList<UniversalAction> CreateActions()
    {
      IList<UniversalAction> actions = base.CreateActions();

      // Remove the TB_ACT_DELETE from the list of actions
      for (int i = actions.Count - 1; i >= 0; --i)
      {
        // Walking backwards keeps the indexes of entries not yet visited valid after RemoveAt, so
        // every entry with this key is removed, not just the first.
        if (actions[i].Key == "TB_ACT_DELETE")
        {
          actions.RemoveAt(i);
        }
      }

      // Add the new actions
      actions.Add(new UniversalAction(
        CreateJob, Resources.JECreateJob, Resources.JECreateJob,
        IconNames.CreateJob.ToString(), false,
        AdaptCreateJob, ExecuteCreateJob));

      // Lock and unlock exist only for manual (pessimistic) feature locking, and the same test later adds
      // partial posting. Automatic (optimistic) locking gets conflict checking instead. With any other locking
      // type, none of these actions appear.
      if (this.Document.Connection.DefaultFeatureLockingType == FeatureLockingType.PessimisticLocking)
      {
        // Lock/Unlock Features

        UniversalActionGroup group = new UniversalActionGroup(Resources.ActionGroupLockUnlockFeatures);

        // Both lock actions share one group; their Adapt methods decide per selected node whether
        // each is enabled.
        UniversalAction lockAction = new UniversalAction(
          Lock, Resources.JELockFeatures, Resources.JELockFeatures,
          IconNames.LockEdit.ToString(), false,
          this.AdaptLockFeatures, this.ExecuteLockFeatures);
        lockAction.Group = group;
        actions.Add(lockAction);

        UniversalAction unlockAction = new UniversalAction(
          Unlock, Resources.JEUnlockFeatures, Resources.JEUnlockFeatures,
          IconNames.LockOpenEdit.ToString(), false,
          this.AdaptUnlockFeatures, this.ExecuteUnlockFeatures);
        unlockAction.Group = group;
        actions.Add(unlockAction);
      }

      // Change state, conflict checking and partial posting share this group, so under either
      // locking type the state action sits beside the one action that depends on the locking type.
      UniversalActionGroup changeStateGroup = new UniversalActionGroup(Resources.ActionGroupChangeJobState);

      UniversalAction transitionAction = new UniversalAction(
          ChangeState, Resources.JEChangeJobState, Resources.JEChangeJobState,
          IconNames.ApplyState.ToString(), false,
          this.AdaptChangeJobState, this.ExecuteChangeJobState);
      transitionAction.Group = changeStateGroup;
      actions.Add(transitionAction);

      if (this.Document.Connection.DefaultFeatureLockingType == FeatureLockingType.OptimisticLocking)
      {
        UniversalAction checkConflictsAction = new UniversalAction(
          CheckConflicts, Resources.JECheckJobConflicts, Resources.JECheckJobConflicts,
          IconNames.Merge.ToString(), false,
          this.AdaptCheckJobConflicts, this.ExecuteCheckJobConflicts);
        checkConflictsAction.Group = changeStateGroup;
        actions.Add(checkConflictsAction);
      }
      else if (this.Document.Connection.DefaultFeatureLockingType == FeatureLockingType.PessimisticLocking)
      {
        // Partial Posting
        UniversalAction partialPostingAction = new UniversalAction(
          PartialPosting, Resources.JEPartialPosting, Resources.JEPartialPosting,
          IconNames.Checked.ToString(), false,
          this.AdaptPartialPosting, this.ExecutePartialPosting);
        partialPostingAction.Group = changeStateGroup;
        actions.Add(partialPostingAction);
      }

      {
        // Partial and Full Rollback

        UniversalActionGroup group = new UniversalActionGroup(Resources.ActionGroupUndoModifications);

        // The rollback pair is added for every locking type; partial rollback works on the
        // selected node, full rollback on all of the job's modifications.
        UniversalAction partialRollbackAction = new UniversalAction(
          PartialRollback, Resources.JEUndoModification, Resources.JEUndoModificationToolTip,
          IconNames.Undo.ToString(), false,
          this.AdaptPartialRollback, this.ExecutePartialRollback);
        partialRollbackAction.Group = group;
        actions.Add(partialRollbackAction);

        UniversalAction fullRollbackAction = new UniversalAction(
          FullRollback, Resources.JEUndoAllModification, Resources.JEUndoAllModificationToolTip,
          IconNames.UnDo_Icon.ToString(), false,
          this.AdaptFullRollback, this.ExecuteFullRollback);
        fullRollbackAction.Group = group;
        actions.Add(fullRollbackAction);
      }

      return actions;
    }

    /// <summary>
    /// Creating a job depends on no selected job or node, so the action is always enabled;
    /// privileges are checked only when it runs.
    /// </summary>
    private void AdaptCreateJob(UniversalController controller, UniversalAction action)
    {
      action.Enabled = true;
    }

    private void ExecuteCreateJob(UniversalController controller, UniversalAction action)
    {
      string errorMsg;

      // The web product shows messages through the application object and uses the
      // web job functions. Every other product uses Windows Forms dialogs. The same split repeats
      // in each action below.
      if (Product.Web == ProductInfo.CurrentlyRunning)
      {
        if (!this.Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errorMsg))
        {
          this.Document.ApplicationObject.MessageBox(errorMsg, ProductInfo.CurrentProductName);
          return;
        }
        this.CreateJobWeb();
      }
      else
      {
        if (!this.Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errorMsg))
        {
          MessageBox.Show(errorMsg, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }

        // Each desktop action builds a fresh CommonJobFunctions bound to this document and the
        // invoke target; no helper instance is kept between actions.
        CommonJobFunctions jobCommon = new CommonJobFunctions(this.Document, this.syncInvoke);
        jobCommon.CreateJob(null);
      }
    }

    /// <summary>
    /// Enables locking only for a selected job that has no use state and isn't locked, and then
    /// only on the locked-features category, a locked feature class node or a single locked feature
    /// node; any other node disables it.
    /// </summary>
    private void AdaptLockFeatures(UniversalController controller, UniversalAction action)
    {
      INodeInformation node = controller.Selected;
      Job job = this.Document.Connection.Jobs.Selected;
      if (job == null || job.UseState != null || job.Locked)
      {
        action.Enabled = false;
        return;
      }

      // Of the category nodes only the locked-features one counts, found by comparing its key with
      // the resource text it is created with in RebuildTreeNodes, and only while at least one
      // topic's current state allows editing.
      if (node is JobExplorerCategoryNodeInformation)
      {
        bool enable = false;
        if (node.Key.Equals(Resources.JELockedFeaturesNodeText))
        {
          foreach (JobTopic jobTopic in job.JobTopics)
          {
            if (jobTopic.CurrentJobState.FeaturesEditable)
            {
              enable = true;
              break;
            }
          }
        }

        action.Enabled = enable;
      }
      else if (node is LockedFcFidsNodeInformation)
      {
        // The node is read as a FeatureClassCategoryNodeInformation to reach its feature class,
        // which must be modifiable in this job.
        FeatureClass fc = ((FeatureClassCategoryNodeInformation)(LockedFcFidsNodeInformation)node).FeatureClass;
        action.Enabled = fc.ModifiableInJob(job);
      }
      else if (node is LockedFcFidsNodeInformation.LockedFcFidNodeInformation)
      {
        FeatureClass fc = ((LockedFcFidsNodeInformation.LockedFcFidNodeInformation)node).FcFidPair.FeatureClass;
        action.Enabled = fc.ModifiableInJob(job);
      }
      else
      {
        action.Enabled = false;
      }
    }

    /// <summary>
    /// Locks the features returned by the map's GetFeatures(false), narrowed to the class of the
    /// selected locked node if there is one; with the category node selected, fc stays null and
    /// every qualifying feature is locked.
    /// </summary>
    private void ExecuteLockFeatures(UniversalController controller, UniversalAction action)
    {
      if (!this.Document.Map.IsConnected(true))
      {
        return;
      }

      Job job = this.Document.Connection.Jobs.Selected;
      // The job conditions of AdaptLockFeatures are checked again, so Execute does nothing for a
      // job that fails them whatever the action's Enabled flag shows.
      if (job == null || job.UseState != null || job.Locked)
      {
        return;
      }

      INodeInformation node = controller.Selected;
      FeatureClass fc = null;
      if (node is LockedFcFidsNodeInformation)
      {
        fc = ((FeatureClassCategoryNodeInformation)(LockedFcFidsNodeInformation)node).FeatureClass;
      }
      else if (node is LockedFcFidsNodeInformation.LockedFcFidNodeInformation)
      {
        FcFidPair fcFidPair = ((LockedFcFidsNodeInformation.LockedFcFidNodeInformation)node).FcFidPair;
        fc = fcFidPair.FeatureClass;
      }

      // A node whose class isn't modifiable in the job cancels the lock; FilterFeaturesToLock
      // would return an empty list for that class anyway.
      if (fc != null && !fc.ModifiableInJob(job))
      {
        return;
      }

      string errorMsg;
      if (Product.Web == ProductInfo.CurrentlyRunning)
      {
        if (!this.Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errorMsg))
        {
          this.Document.ApplicationObject.MessageBox(errorMsg, ProductInfo.CurrentProductName);
          return;
        }

        // On the web, the gathering and locking run inside an Interaction callback; a return in it
        // only leaves the callback.
        this.Document.ApplicationObject.Interaction(delegate
        {
          FeatureList featureList = this.Document.Map.GetFeatures(false);
          List<Feature> features = FilterFeaturesToLock(job, featureList, fc);
          CommonJobExplorerFunctions jobCommon = new CommonJobExplorerFunctions(this.Document);


          // One class that fails IsLockPossible stops the lock for every feature, including those
          // of other classes.
          foreach (Feature feature in features)
          {
            if (!jobCommon.IsLockPossible(feature.FeatureClass))
            {
              return;
            }
          }
          jobCommon.LockFeatures(job, features);
        });
      }
      else
      {
        if (!this.Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errorMsg))
        {
          MessageBox.Show(errorMsg, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }
        FeatureList featureList = this.Document.Map.GetFeatures(false);
        List<Feature> features = this.FilterFeaturesToLock(job, featureList, fc);
        CommonJobExplorerFunctions jobCommon = new CommonJobExplorerFunctions(this.Document);

        // Same all-or-nothing check as the web branch: nothing is locked unless every feature's
        // class passes IsLockPossible.
        foreach (Feature feature in features)
        {
          if (!jobCommon.IsLockPossible(feature.FeatureClass))
          {
            return;
          }
        }

        jobCommon.LockFeatures(job, features);
      }
    }

    /// <summary>
    /// Filters the given features to lock for features of the given featureclass
    /// </summary>
    /// <param name="job">The job to lock the features for</param>
    private List<Feature> FilterFeaturesToLock(Job job, ICollection<Feature> features, FeatureClass fc)
    {
      // Always returns a new list, never null: it is empty for a null input, for an fc not
      // modifiable in the job, or for an fc in ignoredFeatureClasses.
      List<Feature> list = new List<Feature>();

      if (features == null)
        return list;

      if (fc == null)
      {
        // Any feature can be locked
        foreach (Feature feature in features)
        {
          // With no class given, each feature is judged on its own: its class must be modifiable
          // in the job and not be in ignoredFeatureClasses.
          if (feature.FeatureClass.ModifiableInJob(job) && !this.ignoredFeatureClasses.Contains(feature.FeatureClass))
          {
            list.Add(feature);
          }
        }
      }
      else
      {
        if (!fc.ModifiableInJob(job) || this.ignoredFeatureClasses.Contains(fc))
        {
          return list;
        }

        UtilityFeatureClass ufc = fc.IsAttributeTable
          ? UtilityFeatureClassFactory.GetInstance(fc)
          : null;
        // A class that isn't an attribute table, or has no utility feature class, is matched
        // directly by equality against each feature's class.
        if (ufc == null)
        {
          foreach (Feature feature in features)
          {
            if (fc.Equals(feature.FeatureClass))
            {
              list.Add(feature);
            }
          }
        }
        else
        {
          // For an attribute table with a utility class, the features are first filtered against
          // its geometry class by a recursive call, then mapped to utility features whose
          // attribute features of fc are kept. E.g. features of classes G and X with fc an
          // attribute table on G: the recursive call keeps the G features, and their utility
          // features yield the fc attribute features.
          IList<Feature> geomFeatures = FilterFeaturesToLock(job, features, ufc.GeomFeatureClass);
          foreach (UtilityFeature uFeature in ufc.GetUtilityFeaturesFromGeomFeatures(geomFeatures))
          {
            if (fc.Equals(uFeature.AttrFeature.FeatureClass))
            {
              list.Add(uFeature.AttrFeature);
            }
          }
        }
      }

      return list;
    }

    /// <summary>
    /// Enabled when the selected node, other than the root, has at least one locked fc/fid pair
    /// beneath it, for a selected job with no use state that isn't locked.
    /// </summary>
    private void AdaptUnlockFeatures(UniversalController controller, UniversalAction action)
    {
      INodeInformation node = controller.Selected;
      Job job = this.Document.Connection.Jobs.Selected;
      if (job == null || job.UseState != null || job.Locked)
      {
        action.Enabled = false;
        return;
      }

      if (node is RootNodeInformation)
      {
        action.Enabled = false;
        return;
      }

      // The node fills the list itself with the locked pairs it covers; the cast requires every
      // non-root node to implement IJobExplorerNode.
      IList<FcFidPair> ids = new List<FcFidPair>();
      ((IJobExplorerNode)node).GetLockedFcFidPairs(ids);
      action.Enabled = ids.Count != 0;
    }

    /// <summary>
    /// Unlocks the locked features under the selected node topic by topic: the selected pairs are
    /// reduced to a set of fids, and each topic's locked features with one of those fids are
    /// unlocked in one call.
    /// </summary>
    private void ExecuteUnlockFeatures(UniversalController controller, UniversalAction action)
    {
      Job job = this.Document.Connection.Jobs.Selected;
      if (job == null || job.UseState != null || job.Locked)
      {
        return;
      }

      IList<FcFidPair> ids = new List<FcFidPair>();
      ((IJobExplorerNode)this.Selected).GetLockedFcFidPairs(ids);
      action.Enabled = ids.Count != 0;

      // The set drops duplicate fids and serves the lookups below; matching uses the fid alone,
      // not the feature class.
      BTreeSet<long> fids = new BTreeSet<long>(Int64Comparer.Instance);
      foreach (FcFidPair id in ids)
      {
        fids.Put(id.Fid);
      }

      foreach (JobTopic jobTopic in job.JobTopics)
      {
        List<LockedFeature> toUnlock = new List<LockedFeature>();
        foreach (LockedFeature lf in jobTopic.GetLockedFeatures())
        {
          if (fids.Contains(lf.Fid))
          {
            toUnlock.Add(lf);
          }
        }

        if (toUnlock.Count != 0)
        {
          CommonJobExplorerFunctions jobCommon = new CommonJobExplorerFunctions(this.Document);

          foreach (LockedFeature lf in toUnlock)
          {
            // If any class fails IsLockPossible the method returns: topics handled earlier stay
            // unlocked and later topics are left untouched.
            if (!jobCommon.IsLockPossible(lf.FeatureClass))
            {
              return;
            }
          }
          jobTopic.UnlockFeatures(toUnlock);
        }
      }
    }

    /// <summary>
    /// Enabled for any selected job that isn't final and can still reach another state; unlike the
    /// feature actions, use state and job lock aren't tested.
    /// </summary>
    private void AdaptChangeJobState(UniversalController controller, UniversalAction action)
    {
      Job job = this.Document.Connection.Jobs.Selected;
      action.Enabled = job != null && !job.IsInFinalState && job.ReachableJobStates.Length != 0;
    }

    private void ExecuteChangeJobState(UniversalController controller, UniversalAction action)
    {
      Job job = this.Document.Connection.Jobs.Selected;
      if (job == null || job.IsInFinalState || job.ReachableJobStates.Length == 0)
      {
        return;
      }

      string errorMsg;
      if (Product.Web == ProductInfo.CurrentlyRunning)
      {
        if (!this.Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errorMsg))
        {
          this.Document.ApplicationObject.MessageBox(errorMsg, ProductInfo.CurrentProductName);
          return;
        }

        this.Document.ApplicationObject.Interaction(delegate
        {
          this.ChangeStateWeb(job);
        });
      }
      else
      {
        if (!this.Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errorMsg))
        {
          MessageBox.Show(errorMsg, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }
        CommonJobFunctions jobCommon = new CommonJobFunctions(this.Document, this.syncInvoke);

        jobCommon.ChangeState(job);
      }
    }

    /// <summary>
    /// Needs a selected, non-final job with no use state; the job lock isn't part of this test. The
    /// action itself exists only under optimistic locking.
    /// </summary>
    private void AdaptCheckJobConflicts(UniversalController controller, UniversalAction action)
    {
      Job job = this.Document.Connection.Jobs.Selected;
      action.Enabled = job != null && !job.IsInFinalState && job.UseState == null;
    }

    private void ExecuteCheckJobConflicts(UniversalController controller, UniversalAction action)
    {
      Job job = this.Document.Connection.Jobs.Selected;
      if (job == null || job.IsInFinalState || job.UseState != null)
      {
        return;
      }

      string errorMsg;
      if (Product.Web == ProductInfo.CurrentlyRunning)
      {
        if (!this.Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errorMsg))
        {
          this.Document.ApplicationObject.MessageBox(errorMsg, ProductInfo.CurrentProductName);
          return;
        }

        this.Document.ApplicationObject.Interaction(delegate
        {
          this.CheckJobConflictsWeb(job);
        });
      }
      else
      {
        if (!this.Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errorMsg))
        {
          MessageBox.Show(errorMsg, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }
        CommonJobFunctions jobCommon = new CommonJobFunctions(this.Document, this.syncInvoke);

        jobCommon.CheckJobConflics(job);
      }
    }

    /// <summary>
    /// Enabled when the selected node covers modified features of at least one class whose job
    /// topic is present, not final, and in a state that allows editing.
    /// </summary>
    private void AdaptPartialPosting(UniversalController controller, UniversalAction action)
    {
      Job job = this.Document.Connection.Jobs.Selected;
      if (job == null || job.IsInFinalState || job.UseState != null || job.Locked)
      {
        action.Enabled = false;
        return;
      }

      IList<FcFidPair> ids = new List<FcFidPair>();
      ((IJobExplorerNode)this.Selected).GetModifiedFcFidPairs(ids);
      IDictionary<FeatureClass, ICollection<long>> fcFidMap = ids.ToFcFidMap();
      // The keys are copied first because entries are removed from fcFidMap inside the loop, which
      // must not disturb an enumeration of the map's own keys.
      var keysCopy = new List<FeatureClass>(fcFidMap.Keys);
      foreach (FeatureClass fc in keysCopy)
      {
        JobTopic jobTopic = null;
        foreach (JobTopic topic in job.JobTopics)
        {
          // A class's topic is the first job topic whose TopicID equals the class's ParentTopicID.
          if (topic.TopicID == fc.ParentTopicID)
          {
            jobTopic = topic;
            break;
          }
        }

        // E.g. classes A and B selected with B's topic final: B is dropped and the action stays
        // enabled for A; if A's topic also disallows editing, the map empties and the action is
        // disabled.
        if (jobTopic == null || jobTopic.InFinalState || !jobTopic.CurrentJobState.FeaturesEditable)
        {
          fcFidMap.Remove(fc);
        }
      }

      action.Enabled = fcFidMap.Count != 0;
    }

    /// <summary>
    /// Repeats the Adapt filtering, then turns the remaining fids into JobConflictFeature entries
    /// and hands them to the web variant or the shared desktop helper.
    /// </summary>
    private void ExecutePartialPosting(UniversalController controller, UniversalAction action)
    {
      Job job = this.Document.Connection.Jobs.Selected;
      if (job == null || job.IsInFinalState || job.UseState != null || job.Locked)
      {
        return;
      }

      string errorMsg;
      // Privileges are checked before any node data is read, for both products; only the way the
      // error is shown differs.
      if (!this.Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errorMsg))
      {
        if (Product.Web == ProductInfo.CurrentlyRunning)
        {
          this.Document.ApplicationObject.MessageBox(errorMsg, ProductInfo.CurrentProductName);
        }
        else
        {
          MessageBox.Show(errorMsg, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return;
      }

      INodeInformation node = this.Selected;
      IList<FcFidPair> ids = new List<FcFidPair>();
      ((IJobExplorerNode)node).GetModifiedFcFidPairs(ids);
      IDictionary<FeatureClass, ICollection<long>> fcFidMap = ids.ToFcFidMap();
      var keyList1 = new List<FeatureClass>(fcFidMap.Keys);
      foreach (FeatureClass fc in keyList1)
      {
        JobTopic jobTopic = null;
        foreach (JobTopic topic in job.JobTopics)
        {
          if (topic.TopicID == fc.ParentTopicID)
          {
            jobTopic = topic;
            break;
          }
        }

        if (jobTopic == null || jobTopic.InFinalState || !jobTopic.CurrentJobState.FeaturesEditable)
        {
          fcFidMap.Remove(fc);
        }
      }

      if (fcFidMap.Count == 0)
      {
        return;
      }

      List<JobConflictFeature> conflictFeatures = new List<JobConflictFeature>();

      foreach (JobTopic jobTopic in job.JobTopics)
      {
        foreach (FeatureClass fc in jobTopic.FeatureClasses)
        {
          ICollection<long> fids;
          if (fcFidMap.TryGetValue(fc, out fids))
          {
            // Only classes of the job's topics are looked up; a set built from the selected fids
            // lets each modified feature be tested without scanning the fid collection.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> fidSet = Autodesk.Map.IM.Collections.Generic.HashSet<long>.Items(EqualityComparers.Int64EqualityComparer.Instance, fids);
            foreach (JobConflictFeature e in jobTopic.GetModifiedFeatures(fc))
            {
              if (fidSet.Contains(e.FID))
              {
                conflictFeatures.Add(e);
              }
            }
          }
        }
      }

      // Unlike the other web actions, the web partial post isn't wrapped in an Interaction
      // callback here.
      if (Product.Web == ProductInfo.CurrentlyRunning)
      {
        this.PartialPostWeb(job, conflictFeatures);
      }
      else
      {
        CommonJobFunctions jobCommon = new CommonJobFunctions(this.Document, this.syncInvoke);
        jobCommon.PartialPost(job, conflictFeatures);
      }
    }

    /// <summary>
    /// Enabled only when the selected non-root node has modifications and every affected class
    /// belongs to a topic whose current state allows editing; a single non-editable class disables
    /// it.
    /// </summary>
    private void AdaptPartialRollback(UniversalController controller, UniversalAction action)
    {
      Job job = this.Document.Connection.Jobs.Selected;
      if (job == null || job.IsInFinalState || job.UseState != null || job.Locked)
      {
        action.Enabled = false;
        return;
      }

      INodeInformation node = this.Selected;
      if (node is RootNodeInformation)
      {
        action.Enabled = false;
        return;
      }

      IList<FcFidPair> ids = new List<FcFidPair>();
      ((IJobExplorerNode)node).GetModifiedFcFidPairs(ids);
      IDictionary<FeatureClass, ICollection<long>> fcFidMap = ids.ToFcFidMap();
      if (fcFidMap.Count == 0)
      {
        action.Enabled = false;
        return;
      }

      // Maps each feature class ID to its job topic, so each modified class's topic state can be
      // looked up by its ID below.
      HashMap<long, JobTopic> id2TopicMap = new HashMap<long, JobTopic>();
      foreach (JobTopic jobTopic in job.JobTopics)
      {
        foreach (FeatureClass fc in jobTopic.FeatureClasses)
        {
          id2TopicMap.Add(fc.ID, jobTopic);
        }
      }

      foreach (KeyValuePair<FeatureClass, ICollection<long>> kv in fcFidMap)
      {
        FeatureClass fc = kv.Key;
        if (!id2TopicMap[fc.ID].CurrentJobState.FeaturesEditable)
        {
          action.Enabled = false;
          return;
        }
      }

      action.Enabled = true;
    }

    /// <summary>
    /// Unlike its Adapt method, this drops only classes with no topic or a final topic; editability
    /// isn't tested again before the modifications are gathered and rolled back.
    /// </summary>
    private void ExecutePartialRollback(UniversalController controller, UniversalAction action)
    {
      Job job = this.Document.Connection.Jobs.Selected;
      if (job == null || job.IsInFinalState || job.UseState != null || job.Locked)
      {
        return;
      }

      string errorMsg;
      if (!this.Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errorMsg))
      {
        if (Product.Web == ProductInfo.CurrentlyRunning)
        {
          this.Document.ApplicationObject.MessageBox(errorMsg, ProductInfo.CurrentProductName);
        }
        else
        {
          MessageBox.Show(errorMsg, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return;
      }

      INodeInformation node = this.Selected;
      IList<FcFidPair> ids = new List<FcFidPair>();
      ((IJobExplorerNode)node).GetModifiedFcFidPairs(ids);
      IDictionary<FeatureClass, ICollection<long>> fcFidMap = ids.ToFcFidMap();
      var keyList1 = new List<FeatureClass>(fcFidMap.Keys);
      foreach (FeatureClass fc in keyList1)
      {
        JobTopic jobTopic = null;
        foreach (JobTopic topic in job.JobTopics)
        {
          if (topic.TopicID == fc.ParentTopicID)
          {
            jobTopic = topic;
            break;
          }
        }

        if (jobTopic == null || jobTopic.InFinalState)
        {
          fcFidMap.Remove(fc);
        }
      }

      if (fcFidMap.Count == 0)
      {
        return;
      }


      List<JobConflictFeature> conflictFeatures = new List<JobConflictFeature>();

      foreach (JobTopic jobTopic in job.JobTopics)
      {
        foreach (FeatureClass fc in jobTopic.FeatureClasses)
        {
          ICollection<long> fids;
          if (fcFidMap.TryGetValue(fc, out fids))
          {
            // Same gathering as in ExecutePartialPosting: a topic's modified features are kept
            // when their FID is among the selected ones.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> fidSet = Autodesk.Map.IM.Collections.Generic.HashSet<long>.Items(EqualityComparers.Int64EqualityComparer.Instance, fids);
            foreach (JobConflictFeature e in jobTopic.GetModifiedFeatures(fc))
            {
              if (fidSet.Contains(e.FID))
              {
                conflictFeatures.Add(e);
              }
            }
          }
        }
      }

      // The web path confirms and reports through the application object inside an Interaction
      // callback; the desktop path uses message boxes.
      if (Product.Web == ProductInfo.CurrentlyRunning)
      {
        this.Document.ApplicationObject.Interaction(delegate
        {
          this.PartialRollbackWeb(conflictFeatures);
        });
      }
      else
      {
        this.PartialRollbackDesktop(conflictFeatures);
      }
    }

    /// <summary>
    /// Asks for confirmation showing the number of entries, then rolls each back. A false result is
    /// reported at once; canceled operations and database-operation failures are collected and
    /// shown together at the end; any other IndustryModelException propagates after that report.
    /// </summary>
    private void PartialRollbackDesktop(IList<JobConflictFeature> conflictFeatures)
    {
      if (MessageBox.Show(
        string.Format(CultureInfo.CurrentCulture, Resources.JERollbackConfirmQuestion, conflictFeatures.Count),
        ProductInfo.CurrentProductName,
        MessageBoxButtons.YesNo,
        MessageBoxIcon.Question) == DialogResult.Yes
        )
      {
        int failureCount = 0;
        // The header resource starts the report; after the loop the whole text is passed through
        // string.Format with failureCount as its only argument.
        StringBuilder message = new StringBuilder(Resources.errOnDeleteModifications);
        message.AppendLine();
        try
        {
          foreach (JobConflictFeature e in conflictFeatures)
          {
            if (!e.FeatureClass.IsJobEnabled)
            {
              // Leaves the method at the first entry whose class isn't job-enabled; later entries
              // aren't rolled back, while the finally block still reports failures gathered so
              // far.
              return;
            }

            try
            {
              if (!e.Rollback())
              {
                string errorMsg = string.Format(
                  CultureInfo.CurrentCulture,
                  Resources.JERollbackFailed,
                  e.Feature == null ? e.FID.ToString(CultureInfo.CurrentCulture) : e.Feature.GetStringForUser());

                MessageBox.Show(errorMsg, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
              }
            }
            catch (Autodesk.Map.IM.Exception.OperationCanceledException ex)
            {
              // Messages are appended while failureCount is 0 through 10, so at most eleven
              // appear; e.g. 14 failures give eleven messages followed by an ellipsis line.
              if (failureCount <= 10)
              {
                message.AppendLine(ex.Message);
              }
              ++failureCount;
            }
            catch (IndustryModelException ex)
            {
              // Only database-operation exceptions are collected; others are rethrown, and the
              // finally block shows the collected failures before the exception leaves the method.
              if (!IndustryModelException.IsDatabaseOperationException(ex))
              {
                throw;
              }

              if (failureCount <= 10)
              {
                message.AppendLine(ex.Message);
              }
              ++failureCount;
            }
          }
        }
        finally
        {
          if (failureCount > 10)
          {
            message.AppendLine("...");
          }
          if (failureCount > 0)
          {
            string text = message.ToString();
            text = string.Format(CultureInfo.CurrentCulture, text, failureCount);
            MessageBox.Show(text, Resources.rollbackFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
        }
      }
    }

    // The web product runs these through the web job functions (JobExplorerController.Web.cs, built with the web half).
    partial void CreateJobWeb();
    partial void ChangeStateWeb(Job job);
    partial void CheckJobConflictsWeb(Job job);
    partial void PartialPostWeb(Job job, ICollection<JobConflictFeature> conflictFeatures);
    /// <summary>
    /// ExecuteFullRollback calls this for the web product instead of the shared helper's
    /// DeleteAllModification.
    /// </summary>
    partial void DeleteAllModificationsWeb(Job job);

    /// <summary>
    /// Same flow as PartialRollbackDesktop, with the confirmation and all messages going through
    /// the application object's ConfirmBox and MessageBox.
    /// </summary>
    private void PartialRollbackWeb(IList<JobConflictFeature> conflictFeatures)
    {
      if (this.Document.ApplicationObject.ConfirmBox(
        string.Format(CultureInfo.CurrentCulture, Resources.JERollbackConfirmQuestion, conflictFeatures.Count)))
      {
        int failureCount = 0;
        StringBuilder message = new StringBuilder(Resources.errOnDeleteModifications);
        message.AppendLine();
        try
        {
          foreach (JobConflictFeature e in conflictFeatures)
          {
            if (!e.FeatureClass.IsJobEnabled)
            {
              return;
            }

            try
            {
              if (!e.Rollback())
              {
                string errorMsg = string.Format(
                  CultureInfo.CurrentCulture,
                  Resources.JERollbackFailed,
                  e.Feature == null ? e.FID.ToString(CultureInfo.CurrentCulture) : e.Feature.GetStringForUser());

                this.Document.ApplicationObject.MessageBox(errorMsg);
              }
            }
            catch (Autodesk.Map.IM.Exception.OperationCanceledException ex)
            {
              if (failureCount <= 10)
              {
                message.AppendLine(ex.Message);
              }
              ++failureCount;
            }
            catch (IndustryModelException ex)
            {
              if (!IndustryModelException.IsDatabaseOperationException(ex))
              {
                throw;
              }

              if (failureCount <= 10)
              {
                message.AppendLine(ex.Message);
              }
              ++failureCount;
            }
          }
        }
        finally
        {
          if (failureCount > 10)
          {
            message.AppendLine("...");
          }
          if (failureCount > 0)
          {
            string text = message.ToString();
            text = string.Format(CultureInfo.CurrentCulture, text, failureCount);
            this.Document.ApplicationObject.MessageBox(text);
          }
        }
      }
    }

    /// <summary>
    /// Judges the whole job, not the selected node: enabled when the job has any modified fids and
    /// every modified class's topic is in a state that allows editing.
    /// </summary>
    private void AdaptFullRollback(UniversalController controller, UniversalAction action)
    {
      Job job = this.Document.Connection.Jobs.Selected;
      if (job == null || job.IsInFinalState || job.UseState != null || job.Locked)
      {
        action.Enabled = false;
        return;
      }

      ITbDictionary<FeatureClass, ICollection<long>> allFids = job.GetModifiedFids();
      if (allFids.Count == 0)
      {
        action.Enabled = false;
        return;
      }

      HashMap<long, JobTopic> id2TopicMap = new HashMap<long, JobTopic>();
      foreach (JobTopic jobTopic in job.JobTopics)
      {
        foreach (FeatureClass fc in jobTopic.FeatureClasses)
        {
          id2TopicMap.Add(fc.ID, jobTopic);
        }
      }

      foreach (KeyValuePair<FeatureClass, ICollection<long>> kv in allFids)
      {
        FeatureClass fc = kv.Key;
        if (!id2TopicMap[fc.ID].CurrentJobState.FeaturesEditable)
        {
          action.Enabled = false;
          return;
        }
      }

      action.Enabled = true;
    }

    /// <summary>
    /// Guards on the job and on privileges only; the editability test of AdaptFullRollback isn't
    /// repeated before the helper or the web variant deletes all modifications.
    /// </summary>
    private void ExecuteFullRollback(UniversalController controller, UniversalAction action)
    {
      Job job = this.Document.Connection.Jobs.Selected;
      if (job == null || job.IsInFinalState || job.UseState != null || job.Locked)
      {
        return;
      }

      string errorMsg;
      if (Product.Web == ProductInfo.CurrentlyRunning)
      {
        if (!this.Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errorMsg))
        {
          this.Document.ApplicationObject.MessageBox(errorMsg, ProductInfo.CurrentProductName);
          return;
        }

        this.DeleteAllModificationsWeb(job);
      }
      else
      {
        if (!this.Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errorMsg))
        {
          MessageBox.Show(errorMsg, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }
        CommonJobFunctions jobCommon = new CommonJobFunctions(this.Document, this.syncInvoke);
        jobCommon.DeleteAllModification(job);
      }
    }

    #endregion

    #endregion

    #region Internal / private methods

    /// <summary>
    /// Sets the <see cref="ignoredFeatureClasses"/>
    /// </summary>
    /// <param name="featureClasses">The new ignored feature classes</param>
    public void SetIgnoredFeatureClasses(ICollection<FeatureClass> featureClasses)
    {
      // The field always gets a new set and is never changed in place, so a null or empty argument
      // clears it. The new set is used from the next rebuild or lock filtering on; this method
      // requests no refresh itself.
      if (featureClasses == null || featureClasses.Count == 0)
      {
        this.ignoredFeatureClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>(
          EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);
      }
      else
      {
        this.ignoredFeatureClasses = Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>.Items(
          EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
          featureClasses);
      }
    }

    /// <summary>
    /// Rebuilds the tree nodes without refreshing the explorer
    /// </summary>
    private void RebuildTreeNodes()
    {
      BTreeSet<long> jobState;
      IList<INodeInformation> rootNodes;
      Job selectedJob;

      // Atomically set & get the flags
      int oldFlags, newFlags;
      // While refreshes are suspended, only FLAG_REFRESH_NEEDED is recorded and the method
      // returns, so the rebuild happens after resuming; the compare-exchange retries if another
      // thread changed flags in between.
      do
      {
        oldFlags = this.flags;
        if ((flags & FLAG_SUSPENDED) == 0)
        {
          break;
        }
        newFlags = oldFlags | FLAG_REFRESH_NEEDED;
        if (Interlocked.CompareExchange(ref this.flags, newFlags, oldFlags) == oldFlags)
        {
          return;
        }
      } while (true);

      // Remove them all
      rootNodes = this.Nodes;
      // The base controller's node list is rebuilt in place; this method doesn't display it,
      // RefreshExplorer does.
      rootNodes.Clear();

      selectedJob = this.Document.Connection.Jobs.Selected;
      // With no selected job, or while its use state is set, the tree holds only the system-job
      // root node.
      if (selectedJob == null || selectedJob.UseState != null)
      {
        rootNodes.Add(new RootNodeInformation(Resources.JERootNodeSystemJobText));
        return;
      }

      // Distinct topic state IDs, highest first by the reverse comparer. E.g. topics in states 3,
      // 7 and 3 give 7 then 3, so the caption shows state 7's name joined to state 3's by the
      // separator format.
      jobState = new BTreeSet<long>(Int64ReverseComparer.Instance);
      foreach (JobTopic topic in selectedJob.JobTopics)
      {
        jobState.Put(topic.CurrentJobStateID);
      }

      string jobStates = string.Empty;
      foreach (long jobStateID in jobState)
      {
        // IDs with no JobState object are skipped and leave no trace in the caption.
        JobState jobStateObject = this.Document.Connection.JobStates[jobStateID];
        if (jobStateObject != null)
        {
          if (string.IsNullOrEmpty(jobStates))
          {
            jobStates = jobStateObject.Name;
          }
          else
          {
            jobStates = string.Format(Resources.JEJobStateSeparatorRootNode, jobStates, jobStateObject.Name);
          }
        }
      }

      RootNodeInformation rootNode = new RootNodeInformation(
        string.Format(Resources.JERootNodeText, selectedJob.Name, jobStates),
        "Topics");

      rootNodes.Add(rootNode);

      // Maps each operation to its category node so the modified pairs below can be routed to it.
      HashMap<JobOperation, JobExplorerCategoryNodeInformation> opNodeMap = new HashMap<JobOperation, JobExplorerCategoryNodeInformation>();

      // A category node is added for every JobOperation except Unchanged, even if it ends up with no
      // feature classes.
      foreach (JobOperation op in Enum.GetValues(typeof(JobOperation)))
      {
        if (op == JobOperation.Unchanged)
        {
          continue;
        }

        string opName = EnumLocalize.GetEnumDescription(op);

        JobExplorerCategoryNodeInformation opNode = new JobExplorerCategoryNodeInformation(opName);
        opNode.CountDisplay = JobExplorerCategoryNodeInformation.CountDisplayType.FcFidPairs;

        // Categories appear in Enum.GetValues order, which is the ascending order of the enum's
        // values.
        opNodeMap.Add(op, opNode);

        rootNode.GetSubnodes().Add(opNode);
      }

      IDictionary<JobOperation, ICollection<FcFidPair>> opFids =
        selectedJob.GetModifiedFcFidPairs();

      foreach (var item in opFids)
      {
        JobOperation op = item.Key;
        JobExplorerCategoryNodeInformation opNode;

        // Operations that have no category node, which means Unchanged, are skipped.
        if (!opNodeMap.TryGetValue(op, out opNode))
        {
          continue;
        }

        // One operation's pairs are grouped by feature class, and the class nodes are added sorted
        // by caption, case-insensitively in the current culture.
        IDictionary<FeatureClass, ICollection<long>> fcFids = item.Value.ToFcFidMap();

        List<FeatureClass> fcList = new List<FeatureClass>(fcFids.Keys);

        fcList.Sort(delegate(FeatureClass x, FeatureClass y) { return System.StringComparer.CurrentCultureIgnoreCase.Compare(x.Caption, y.Caption); });

        foreach (FeatureClass fc in fcList)
        {
          // An ignored class gets no node, though its operation category still exists.
          if (this.ignoredFeatureClasses.Contains(fc))
          {
            continue;
          }

          ICollection<long> fids = fcFids[fc];

          ModifiedFcFidsNodeInformation fcNode = new ModifiedFcFidsNodeInformation(
                        fc, fids);

          fcNode.CountDisplay = JobExplorerCategoryNodeInformation.CountDisplayType.FcFidPairs;

          opNode.GetSubnodes().Add(fcNode);
        }
      }

      {
        // Locked Features


        JobExplorerCategoryNodeInformation lockCategoryNode = new JobExplorerCategoryNodeInformation(Resources.JELockedFeaturesNodeText);
        lockCategoryNode.CountDisplay = JobExplorerCategoryNodeInformation.CountDisplayType.FcFidPairs;

        AVLTree<FeatureClass, BTreeSet<long>> featureClassLockMap = new AVLTree<FeatureClass, BTreeSet<long>>(
          FeatureClass.FeatureClassByCaptionComparer.Instance);

        foreach (JobDictionaryEntry dictEntry in this.Document.Connection.JobDictionary)
        {
          // Every pessimistically locked class in the job dictionary is seeded with an empty fid
          // set, so it is listed even when the job holds no lock on it.
          if (dictEntry.FeatureLockingType == FeatureLockingType.PessimisticLocking)
          {
            FeatureClass fc = dictEntry.FeatureClass;
            if (fc != null)
            {
              featureClassLockMap.Put(
                fc, new BTreeSet<long>(Int64Comparer.Instance));
            }
            else
            {
              // A dictionary row whose class can't be resolved is logged and skipped instead of
              // stopping the rebuild.
              logger.Value.ErrorFormat(
                "The table '{0}' contains an invalid reference to a feature class: Row ID = {1}; invalid F_CLASS_ID = {2}",
                "TB_JOB_DICTIONARY", dictEntry.ID, dictEntry.FeatureClassID);
            }
          }
        }

        IList<FcFidPair> allFcFidPairs = selectedJob.GetAdditionallyLockedFcFidPairs();

        BTreeSet<long> fids = null;
        foreach (FcFidPair fcFid in allFcFidPairs)
        {
          // Additional locks are merged in: a class not seeded from the dictionary gets its own
          // set here, and each class's set drops duplicate fids.
          if (!featureClassLockMap.TryGetValue(fcFid.FeatureClass, out fids))
          {
            fids = new BTreeSet<long>(Int64Comparer.Instance);
            featureClassLockMap.Add(fcFid.FeatureClass, fids);
          }

          fids.Put(fcFid.Fid);
        }


        foreach (KeyValuePair<FeatureClass, BTreeSet<long>> kv in featureClassLockMap)
        {
          FeatureClass fc = kv.Key;
          // Ignored classes are left out even when they hold locks.
          if (this.ignoredFeatureClasses.Contains(fc))
          {
            continue;
          }

          ICollection<long> lockedFids = kv.Value;

          var lockedFcFidsNodeInformation = new LockedFcFidsNodeInformation(fc, lockedFids);
          { lockedFcFidsNodeInformation.CountDisplay = JobExplorerCategoryNodeInformation.CountDisplayType.FcFidPairs; }
          lockCategoryNode.GetSubnodes().Add(lockedFcFidsNodeInformation);
        }

        // Only if at least one node is there
        if (lockCategoryNode.HasSubnodes)
        {
          rootNode.GetSubnodes().Add(lockCategoryNode);
        }
      }
    }

    #region Set / Refresh flags


    /// <summary>
    /// Sets atomically the <see cref="FLAG_REFRESH_NEEDED"/> flag
    /// </summary>
    /// <returns>true, if neither a refresh was pending nor refreshes were suspended before; false otherwise</returns>
    public bool SetRefreshFlag()
    {
      // The compare-exchange loop retries until flags is updated without interference. E.g. flags
      // 0 returns true and leaves 1; a second call then sees 1 and returns false; with flags 2
      // (suspended) it leaves 3 and returns false. DataChanged uses a true result to start one
      // refresh per burst of events.
      int oldValue, newValue;
      do
      {
        oldValue = this.flags;
        newValue = oldValue | FLAG_REFRESH_NEEDED;
      } while (Interlocked.CompareExchange(ref this.flags, newValue, oldValue) != oldValue);

      return (oldValue & (FLAG_SUSPENDED | FLAG_REFRESH_NEEDED)) == 0;
    }

    /// <summary>
    /// Checks the <see cref="FLAG_REFRESH_NEEDED"/> and refreshs the tree nodes
    /// if necessary.
    /// </summary>
    public void RefreshTreeIfNecessary()
    {
      int oldValue, newValue;
      do
      {
        oldValue = this.flags;

        // Proceeds only when the refresh bit is set and the suspended bit isn't: flags 1 is
        // cleared to 0 and rebuilt, while flags 0, 2 or 3 return at once. Clearing the bit before
        // the rebuild lets events during the rebuild request another refresh.
        if ((flags & (FLAG_SUSPENDED | FLAG_REFRESH_NEEDED)) != FLAG_REFRESH_NEEDED)
        {
          return;
        }

        newValue = oldValue & (~FLAG_REFRESH_NEEDED);
      } while (Interlocked.CompareExchange(ref this.flags, newValue, oldValue) != oldValue);

      // The node list is filled first; RefreshExplorer then displays it, or only sets the refresh
      // bit again if refreshes were suspended in the meantime.
      this.RebuildTreeNodes();
      this.RefreshExplorer();
    }

    /// <summary>
    /// Gets or sets whether refreshes of the explorer are suspended.
    /// 
    /// After setting this property to false, you should call <see cref="RefreshTreeIfNecessary"/> manually
    /// </summary>
    public bool Suspended
    {
      get { return (this.flags & FLAG_SUSPENDED) != 0; }
      set
      {
        int oldValue, newValue;
        do
        {
          oldValue = this.flags;
          // Only the suspended bit changes and a pending refresh bit survives; e.g. flags 3 become
          // 1, and the next RefreshTreeIfNecessary performs the delayed rebuild.
          newValue = value ? (oldValue | FLAG_SUSPENDED) : (oldValue & ~FLAG_SUSPENDED);
        } while (Interlocked.CompareExchange(ref this.flags, newValue, oldValue) != oldValue);
      }
    }

    /// <summary>
    /// Refreshs the tree nodes, if not suspended. Otherwise delays
    /// the refresh by setting the refresh flags
    /// </summary>
    public override void RefreshExplorer()
    {
      // Atomically set & get the flags
      int oldFlags, newFlags;
      // Same pattern as in RebuildTreeNodes: while suspended, the request is recorded as
      // FLAG_REFRESH_NEEDED and dropped; otherwise the base display refresh runs.
      do
      {
        oldFlags = this.flags;
        if ((flags & FLAG_SUSPENDED) != 0)
        {
          newFlags = oldFlags | FLAG_REFRESH_NEEDED;
          if (Interlocked.CompareExchange(ref this.flags, newFlags, oldFlags) == oldFlags)
          {
            return;
          }
        }
        else
        {
          break;
        }
      } while (true);

      base.RefreshExplorer();
    }
    #endregion

    #region Event Handling

    /// <summary>
    /// Register the event handlers
    /// </summary>
    private void RegisterEventHandlers()
    {
      // Every handler registered here ends in DataChanged, so feature, job, lock, rollback and
      // metadata changes only request a refresh; none of them touches the tree directly.
      TBConnection conn = this.Document.Connection;
      conn.MetaTablesLoaded += new EventHandler(this.connection_MetaTablesLoaded);
      conn.FeatureDeleted += new FidEventHandler(this.connection_FeatureDeleted);
      conn.FeatureInserted += new FeatureEventHandler(this.connection_FeatureInserted);
      conn.FeatureUpdated += new FeatureEventHandler(this.connection_FeatureUpdated);
      conn.JobSelected += new JobEventHandler(this.connection_JobSelected);
      conn.JobUpdated += new JobEventHandler(this.connection_JobUpdated);
      conn.JobStateChanged += new JobStateEventHandler(this.connection_JobStateChanged);
      conn.Jobs.JobTopicStateChanged += this.Jobs_JobTopicStateChanged;
      conn.JobAfterRollback += new JobAfterRollbackHandler(this.connection_JobAfterRollback);
      conn.FeatureLockedManually += this.connection_FeatureLockedManually;
      conn.FeatureUnLockedManually += this.connection_FeatureUnLockedManually;
      conn.LabelFeatureInserted += new FeatureEventHandler(connection_LabelFeatureInserted);
    }

    /// <summary>
    /// Unregisters the event handlers
    /// </summary>
    private void UnregisterEventHandlers()
    {
      TBConnection conn = this.Document.Connection;
      // Nothing is detached when the document no longer has a connection.
      if (conn != null)
      {
        // Removing through a new delegate instance works because delegates with the same target
        // and method compare equal.
        conn.MetaTablesLoaded -= new EventHandler(this.connection_MetaTablesLoaded);
        conn.FeatureDeleted -= new FidEventHandler(this.connection_FeatureDeleted);
        conn.FeatureInserted -= new FeatureEventHandler(this.connection_FeatureInserted);
        conn.FeatureUpdated -= new FeatureEventHandler(this.connection_FeatureUpdated);
        conn.JobSelected -= new JobEventHandler(this.connection_JobSelected);
        conn.JobUpdated -= new JobEventHandler(this.connection_JobUpdated);
        conn.JobStateChanged -= new JobStateEventHandler(this.connection_JobStateChanged);
        conn.Jobs.JobTopicStateChanged -= this.Jobs_JobTopicStateChanged;
        conn.JobAfterRollback -= new JobAfterRollbackHandler(this.connection_JobAfterRollback);
        conn.FeatureLockedManually -= this.connection_FeatureLockedManually;
        conn.FeatureUnLockedManually -= this.connection_FeatureUnLockedManually;
        conn.LabelFeatureInserted -= new FeatureEventHandler(connection_LabelFeatureInserted);
      }
    }

    /// <summary>
    /// The connection's meta tables are loaded
    /// </summary>
    private void connection_MetaTablesLoaded(object sender, EventArgs e)
    {
      // Collects the support feature classes of every area topology; other topology types add
      // nothing. The result replaces the ignored set, and a refresh is requested so the tree is
      // rebuilt without those classes.
      List<FeatureClass> ignoredFeatureClasses = new List<FeatureClass>();

      foreach (Topology topology in this.Document.Connection.Topologies)
      {
        TopologyType t = topology.Type;
        if (t == TopologyType.Area)
        {
          // Support feature classes of area topologies are kept out of the tree and out of locking.
          ignoredFeatureClasses.AddRange(topology.SupportFeatureClasses);
        }
      }

      this.SetIgnoredFeatureClasses(ignoredFeatureClasses);

      this.DataChanged();
    }

    /// <summary>
    /// An Feature was deleted permanently
    /// </summary>
    private void connection_FeatureDeleted(object sender, FidEventArgs e)
    {
      this.DataChanged();
    }

    /// <summary>
    /// A feature was inserted
    /// </summary>
    private void connection_FeatureInserted(object sender, FeatureEventArgs e)
    {
      this.DataChanged();
    }

    /// <summary>
    /// A feature was updated
    /// </summary>
    private void connection_FeatureUpdated(object sender, FeatureEventArgs e)
    {
      this.DataChanged();
    }

    /// <summary>
    /// A job was selected / unselected
    /// </summary>
    private void connection_JobSelected(object sender, JobEventArgs e)
    {
      this.DataChanged();
    }

    /// <summary>
    /// A job was updated
    /// </summary>
    private void connection_JobUpdated(object sender, JobEventArgs e)
    {
      this.DataChanged();
    }

    /// <summary>
    /// A job state was changed
    /// </summary>
    private void connection_JobStateChanged(object sender, JobStateEventArgs e)
    {
      this.DataChanged();
    }

    private void Jobs_JobTopicStateChanged(object sender, JobTopicStateEventArgs e)
    {
      if (e.TopicsJobEventFired)
        return;
      this.DataChanged();
    }

    private void connection_JobAfterRollback(TBConnection sender, JobRollbackEventArgs e)
    {
      this.DataChanged();
    }

    /// <summary>
    /// A feature was locked
    /// </summary>
    private void connection_FeatureLockedManually(object sender, FeatureLockedManuallyEventArgs e)
    {
      this.DataChanged();
    }

    /// <summary>
    /// A feature was unlocked
    /// </summary>
    private void connection_FeatureUnLockedManually(object sender, FeatureUnLockedManuallyEventArgs e)
    {
      this.DataChanged();
    }

    private void connection_LabelFeatureInserted(object sender, FeatureEventArgs e)
    {
      this.DataChanged();
    }

    /// <summary>
    /// Actions to perform when data has changed
    /// </summary>
    private void DataChanged()
    {
      // Only the call that sets the refresh bit from a clear, unsuspended state starts a refresh;
      // later calls before the rebuild find the bit set and do nothing. E.g. ten feature updates
      // in quick succession cause one rebuild.
      if (this.SetRefreshFlag())
      {
        // With auto-regeneration the rebuild happens now, queued with BeginInvoke onto the
        // control's thread when the caller is on another thread.
        if (this.Document.Map.AutoRegenerate)
        {
          if (this.syncInvoke != null && this.syncInvoke.InvokeRequired)
          {
            this.syncInvoke.BeginInvoke(new GenericDelegate(this.RefreshTreeIfNecessary), null);
            return;
          }
          else
          {
            this.RefreshTreeIfNecessary();
            return;
          }
        }
        else
        {
          // Without auto-regeneration the web product still rebuilds at once, while the desktop
          // enables the one-shot timer, so its rebuild follows about one second after the first
          // change.
          if (Product.Web == ProductInfo.CurrentlyRunning)
          {
            this.RefreshTreeIfNecessary();
            return;
          }
          else
          {
            // Desktop-desktop: use timer
            this.refreshTimer.Enabled = true;
          }
        }
      }
    }

    /// <summary>
    /// More than 1 sec elapsed since the last change event; Refresh the explorer
    /// </summary>
    private void refreshTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      // The timer has no synchronizing object, so Elapsed is raised on a thread-pool thread and
      // the refresh is marshalled onto the control's thread when required.
      if (this.syncInvoke != null && this.syncInvoke.InvokeRequired)
      {
        this.syncInvoke.BeginInvoke(new GenericDelegate(this.RefreshTreeIfNecessary), null);
        return;
      }
      else
      {
        this.RefreshTreeIfNecessary();
        return;
      }
    }

    /// <summary>
    /// The mouse has been moved
    /// </summary>
    private void control_MouseMove(object sender, MouseEventArgs e)
    {
      // The sender is the tree view this handler was attached to in the constructor.
      System.Windows.Forms.TreeView treeView = (System.Windows.Forms.TreeView)sender;
      System.Windows.Forms.TreeNode node = treeView.GetNodeAt(e.Location);
      if (node == null)
      {
        // Over empty space nothing changes: the cached node and the current tooltip stay as they
        // were.
        return;
      }

      System.Windows.Forms.TreeNode lastUsedNode = null;
      if (treeView.Tag is System.Windows.Forms.TreeNode)
      {
        lastUsedNode = (System.Windows.Forms.TreeNode)treeView.Tag;
      }

      // The tree's Tag caches the last hovered node, so the tooltip text is loaded only when the
      // mouse enters a different node, not on every move within one.
      if (lastUsedNode != null && lastUsedNode.Equals(node))
      {
        return;
      }

      treeView.Tag = node;

      IJobExplorerNode jeNode = node.Tag as IJobExplorerNode;
      // The text comes from the node's Tag taken as an IJobExplorerNode and is loaded through the
      // document's connection.
      tooltip.SetToolTip(treeView, jeNode.LoadTooltipText(this.Document.Connection));
    }
    #endregion

    #endregion
  }
}
