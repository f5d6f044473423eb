/*
 * Presents the connection's jobs in a lazily loaded web SQL tree view and gives each node a
 * context menu built from the state of the job or job topic behind it and from whether the current
 * user may select that job. A menu click maps the selected tree item back to a Job or JobTopic
 * through its StatementID and Key, then hands the work to CommonJobFunctionsWeb, JobSupport or a
 * separate web form. Job events from the connection reload the tree and rebuild every menu, so the
 * menus follow the data. All node menus share the same MenuItem instances, which are created and
 * wired once in the constructor. Connection subscriptions are added on Load and removed on Closed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.JobManager.Properties;

namespace Autodesk.Map.IM.JobManager.Web
{
    /// <summary>
    /// Implements IRefreshableWebControl through RefreshWebControl and EnabledWebControl.
    /// </summary>
    internal class WebJobManager : Autodesk.Map.IM.Forms.DocumentForm, IRefreshableWebControl
    {
        /// <summary>
        /// Fetched on the first edit click and reused by later clicks.
        /// </summary>
        private Autodesk.Map.IM.Forms.Dialog editDialog;

        #region menu definition
        /// <summary>
        /// Each item is a single instance added to the menu of every node that offers it, so a
        /// change to one item shows in all those menus.
        /// </summary>
        private Autodesk.Map.IM.Forms.MenuItem miCtxCreateJob;
        private Autodesk.Map.IM.Forms.MenuItem miCtxSelectJob;
        private Autodesk.Map.IM.Forms.MenuItem miCtxEditJob;
        private Autodesk.Map.IM.Forms.MenuItem miCtxLease;
        private Autodesk.Map.IM.Forms.MenuItem miCtxRelease;
        private Autodesk.Map.IM.Forms.MenuItem miCtxSelectPerimeter;
        private Autodesk.Map.IM.Forms.MenuItem miCtxDeleteAllModifications;
        private Autodesk.Map.IM.Forms.MenuItem miCtxDeleteSomeModifications;
        private Autodesk.Map.IM.Forms.MenuItem miCtxDeleteJob;
        private Autodesk.Map.IM.Forms.MenuItem miCtxChangeState;
        private Autodesk.Map.IM.Forms.MenuItem miCtxChangeStatePerTopic;
        private Autodesk.Map.IM.Forms.MenuItem miCtxChangeStateTopic;
        private Autodesk.Map.IM.Forms.MenuItem miCtxSortByState;
        private Autodesk.Map.IM.Forms.MenuItem miCtxSortByDate;
        private Autodesk.Map.IM.Forms.MenuItem miCtxHistoricalView;
        private Autodesk.Map.IM.Forms.MenuItem miCtxCheckJobConflict;
        /// <summary>
        /// Hold the delegates subscribed to the Click events of miCtxChangeState and
        /// miCtxChangeStateTopic.
        /// </summary>
        private Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler changeStateMi;
        private Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler changeStateTopicMi;
        #endregion

        private const int DefaultLeasingTime = 172800;
        /// <summary>
        /// HTML line-break markup, exposed to other types in the assembly.
        /// </summary>
        internal const string WebNewLine = "<br />";

        /// <summary>
        /// Returns early in the designer, where Document and its connection cannot be used.
        /// Document is assigned to the tree view before any definition is added.
        /// </summary>
        private void WebJobManager_Load(object sender, System.EventArgs e)
        {
            if(DesignMode)
            {
                return;
            }

            // The null check covers a missing definition, in which case the tree is refreshed with
            // whatever definitions it already holds.
            Autodesk.Map.IM.Data.Explorer.TreeDefinition treeDef = Document.Connection.TreeExplorer.Definitions[401L];
            TreeView.Document = Document;
            if (treeDef != null)
            {
                TreeView.Definitions.Add(treeDef);
            }

            // These subscriptions are removed again in WebJobManager_Closed, so each Load must be
            // matched by a Closed.
            AddEventHandlers();

            // Lazy mode is switched on before RefreshTree so that the refresh loads only the upper
            // levels of the tree.
            TreeView.LazyLoadMode = true;
            TreeView.RefreshTree();
            // Menus are attached only to nodes that exist at this point. With lazy loading, deeper
            // levels receive their menus when the LazyLoad event of their parent node fires
            // (AddContextMenu subscribes each node not loaded yet).
            AddContextMenu(TreeView.Nodes);
        }

        /// <summary>
        /// The sender is the node raising LazyLoad. Its children are loaded first and only then get
        /// menus, because AddContextMenu sees only nodes that already exist.
        /// </summary>
        void TreeView_NodeLoading(object sender, EventArgs e)
        {
            Autodesk.Map.IM.Forms.TreeNode node = (Autodesk.Map.IM.Forms.TreeNode)sender;
            TreeView.LazyLoad(node);
            AddContextMenu(node.Nodes);
        }

        /// <summary>
        /// Stops connection events from reaching a closed form.
        /// </summary>
        private void WebJobManager_Closed(object sender, EventArgs e)
        {
            RemoveEventHandlers();
        }

        /// <summary>
        /// Created in the constructor with this form and used by the create, delete, perimeter,
        /// conflict and state-change handlers.
        /// </summary>
        private CommonJobFunctionsWeb commonJobFunctions;

        /// <summary>
        /// Order matters: InitializeMenus must create the items before InitializeMenusAndToolbar
        /// subscribes to their Click events, or those subscriptions would dereference null fields.
        /// </summary>
        internal WebJobManager(Autodesk.Map.IM.Forms.Document doc)
            : base(doc)
        {
            InitializeComponent();
            InitializeMenus();
            InitializeMenusAndToolbar();
            commonJobFunctions = new CommonJobFunctionsWeb(doc, this);
        }

        #region initialize and manage menus

        /// <summary>
        /// Sets localized text on each item. miCtxRelease gets its final text later, from
        /// AddContextMenu.
        /// </summary>
        private void InitializeMenus()
        {
            // initialize menus
            miCtxCreateJob = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxCreateJob.Text = Autodesk.Map.IM.JobManager.Properties.Resources.menuItemCreate;
            miCtxSelectJob = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxSelectJob.Text = Autodesk.Map.IM.JobManager.Properties.Resources.menuItemSelect;
            miCtxEditJob = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxEditJob.Text = Autodesk.Map.IM.JobManager.Properties.Resources.menuItemEdit;
            miCtxLease = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxLease.Text = Autodesk.Map.IM.JobManager.Properties.Resources.menuItemLease;
            miCtxRelease = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxRelease.Text = Autodesk.Map.IM.JobManager.Properties.Resources.menuItemRelease;
            miCtxSelectPerimeter = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxSelectPerimeter.Text = Autodesk.Map.IM.JobManager.Properties.Resources.menuItemPerimeter;
            miCtxDeleteAllModifications = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxDeleteAllModifications.Text = Autodesk.Map.IM.JobManager.Properties.Resources.menuItemDeleteAllModification;
            miCtxDeleteSomeModifications = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxDeleteSomeModifications.Text = Autodesk.Map.IM.JobManager.Properties.Resources.menuItemDeleteSomeModification;
            miCtxDeleteJob = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxDeleteJob.Text = Autodesk.Map.IM.JobManager.Properties.Resources.menuItemDeleteJob;
            miCtxChangeState = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxChangeState.Text = Autodesk.Map.IM.JobManager.Properties.Resources.menuItemChangeState;
            miCtxChangeStateTopic = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxChangeStateTopic.Text = Autodesk.Map.IM.JobManager.Properties.Resources.menuItemChangeStateTopic;
            miCtxCheckJobConflict = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxCheckJobConflict.Text = Autodesk.Map.IM.JobManager.Properties.Resources.CheckJobConflict;
            miCtxChangeStatePerTopic = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxChangeStatePerTopic.Text = Autodesk.Map.IM.JobManager.Properties.Resources.menuItemChangeStatePerTopic;
            miCtxSortByState = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxSortByState.Text = Autodesk.Map.IM.JobManager.Properties.Resources.menuItemSortState;
            miCtxSortByDate = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxSortByDate.Text = Autodesk.Map.IM.JobManager.Properties.Resources.menuItemSortDate;
            miCtxHistoricalView = new Autodesk.Map.IM.Forms.MenuItem();
            miCtxHistoricalView.Text = Autodesk.Map.IM.JobManager.Properties.Resources.historicalView;
        }

        /// <summary>
        /// Runs once per form, so each item has exactly one Click handler even though it appears in
        /// many menus.
        /// </summary>
        private void InitializeMenusAndToolbar()
        {
            // Wire up event handlers for context menu
            miCtxCreateJob.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.OnCreateJob_Click);
            miCtxSelectJob.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.OnSelectJob_Click);
            miCtxEditJob.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.OnEditJob_Click);
            miCtxLease.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.OnLeaseJob_Click);
            miCtxRelease.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.OnReleaseJob_Click);
            miCtxSelectPerimeter.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.OnJobPerimeter_Click);
            miCtxDeleteAllModifications.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.OnDeleteAllModifications_Click);
            miCtxDeleteSomeModifications.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.OnDeleteSomeModifications_Click);
            miCtxDeleteJob.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.OnDelete_Click);
            miCtxChangeStatePerTopic.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(onChangeStatePerTopicClicked);
            miCtxSortByState.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(onSortByStateClicked);
            miCtxSortByDate.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(onSortByDateClicked);

            changeStateMi = new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(onChangeStateJobClicked);
            changeStateTopicMi = new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(onChangeStateTopicClicked);
            miCtxChangeStateTopic.Click += changeStateTopicMi;
            miCtxChangeState.Click += changeStateMi;

            miCtxCheckJobConflict.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.miCtxCheckJobConflict_Click);
            miCtxHistoricalView.Click += new MenuItemClickEventHandler(miCtxHistoricalView_Click);
        }

        /// <summary>
        /// Every job event on the connection goes to onTreeChanged. Topic state changes go through
        /// JobTopics_JobTopicStateChanged, which can filter them out.
        /// </summary>
        private void AddEventHandlers()
        {
            if (editDialog != null)
            {
                editDialog.Closing += onTreeChanged;
            }
            Document.Connection.JobDeleted += onTreeChanged;
            Document.Connection.JobAdded += onTreeChanged;
            Document.Connection.JobUpdated += onTreeChanged;
            Document.Connection.JobStateChanged += onTreeChanged;
            Document.Connection.Jobs.JobTopicStateChanged += JobTopics_JobTopicStateChanged;
        }

        /// <summary>
        /// Mirrors AddEventHandlers handler for handler, because removal only takes effect for the
        /// same handler that was added.
        /// </summary>
        private void RemoveEventHandlers()
        {
            if (editDialog != null)
            {
                editDialog.Closing -= onTreeChanged;
            }
            Document.Connection.JobDeleted -= onTreeChanged;
            Document.Connection.JobAdded -= onTreeChanged;
            Document.Connection.JobUpdated -= onTreeChanged;
            Document.Connection.JobStateChanged -= onTreeChanged;
            Document.Connection.Jobs.JobTopicStateChanged -= JobTopics_JobTopicStateChanged;
        }


        /// <summary>
        /// Walks the nodes recursively and gives each node whose Tag is a TreeItem a new menu: sort
        /// items, a separator and create, then optional groups each led by a separator, and the
        /// historical view at the end. Nodes without a TreeItem tag get no menu but their children
        /// are still visited.
        /// </summary>
        private void AddContextMenu(Autodesk.Map.IM.Forms.TreeNodes nodes)
        {
            foreach (Autodesk.Map.IM.Forms.TreeNode node in nodes)
            {
                // A node asks for its children through LazyLoad only while they are not loaded.
                node.LazyLoad -= TreeView_NodeLoading;
                node.LazyLoad += TreeView_NodeLoading;
                // Only children that are already loaded are visited. Unloaded ones are reached
                // later through TreeView_NodeLoading.
                if (node.Nodes.Count > 0)
                {
                    AddContextMenu(node.Nodes);
                }

                Autodesk.Map.IM.Data.Explorer.TreeItem treeItem = node.Tag as Autodesk.Map.IM.Data.Explorer.TreeItem;
                if (treeItem != null)
                {
                    Autodesk.Map.IM.Forms.Menu menu = new Autodesk.Map.IM.Forms.Menu();
                    menu.Name = node.Text;

                    // One separator instance is reused for every separator in this menu.
                    Autodesk.Map.IM.Forms.MenuItem menuItemSep = new Autodesk.Map.IM.Forms.MenuItem();
                    menuItemSep.Text = "-";

                    // These four items appear on every tagged node, including nodes that are
                    // neither a job nor a topic.
                    menu.MenuItems.Add(miCtxSortByDate);
                    menu.MenuItems.Add(miCtxSortByState);
                    menu.MenuItems.Add(menuItemSep);
                    menu.MenuItems.Add(miCtxCreateJob);

                    // Each check resolves the item to a job and returns false when the node is not
                    // a job node.
                    if (CheckSelectValidity(treeItem)) menu.MenuItems.Add(this.miCtxSelectJob);
                    if (CheckEditValidity(treeItem)) menu.MenuItems.Add(this.miCtxEditJob);
                    if (CheckDeleteValidity(treeItem))
                        menu.MenuItems.Add(this.miCtxDeleteJob);

                    // Lease and Release Job
                    bool isLease = CheckLeaseValidity(treeItem);
                    string text;
                    // isRelease is true only when JobSupport reports a release text and the node
                    // is a job.
                    bool isRelease = CheckReleaseJobValidity(treeItem, out text);
                    if (isLease || isRelease)
                    {
                        menu.MenuItems.Add(menuItemSep);

                        if (isLease) menu.MenuItems.Add(this.miCtxLease);
                        if (isRelease)
                        {
                            // Since miCtxRelease is shared, this text replaces the text in every
                            // menu holding it, so the node processed last decides what all menus
                            // show.
                            this.miCtxRelease.Text = text;
                            menu.MenuItems.Add(this.miCtxRelease);
                        }
                    }

                    // Change State
                    bool canChangeState = CheckChangeStateValidity(treeItem);
                    // Job nodes can offer whole-job and per-topic state changes. For example, a
                    // job with no reachable states of its own but one topic that has reachable
                    // states gets only the per-topic item.
                    if (GetJobOfTreeItem(treeItem) != null)
                    {
                        bool canChangeStatePerTopic = CheckChangeStatePerTopicValidity(treeItem);
                        if (canChangeState && canChangeStatePerTopic)
                        {
                            menu.MenuItems.Add(menuItemSep);
                            menu.MenuItems.Add(this.miCtxChangeState);
                            menu.MenuItems.Add(this.miCtxChangeStatePerTopic);
                        }
                        else if (canChangeState)
                        {
                            menu.MenuItems.Add(menuItemSep);
                            menu.MenuItems.Add(this.miCtxChangeState);
                        }
                        else if (canChangeStatePerTopic)
                        {
                            menu.MenuItems.Add(menuItemSep);
                            menu.MenuItems.Add(this.miCtxChangeStatePerTopic);
                        }
                        
                    }
                    else if (GetJobTopicOfTreeItem(treeItem) != null)
                    {
                        if(canChangeState)
                        {
                            menu.MenuItems.Add(menuItemSep);
                            menu.MenuItems.Add(this.miCtxChangeStateTopic);
                        }
                    }

                    // Select Perimeter
                    if (CheckSelectPerimeterValidity(treeItem))
                    {
                        menu.MenuItems.Add(menuItemSep);
                        menu.MenuItems.Add(this.miCtxSelectPerimeter);
                    }

                    // A topic qualifies through its own state and its job's lock. A job qualifies
                    // only when every one of its topics allows feature edits.
                    if (CheckDeleteModificationsValidity(treeItem))
                    {
                        menu.MenuItems.Add(menuItemSep);
                        menu.MenuItems.Add(this.miCtxDeleteAllModifications);
                        menu.MenuItems.Add(this.miCtxDeleteSomeModifications);
                    }

                    // The conflict check is offered only under optimistic locking, and only
                    // on job nodes where the state can change.
                    if (base.Document.Connection.DefaultFeatureLockingType == FeatureLockingType.OptimisticLocking)
                    {
                        if (canChangeState && GetJobOfTreeItem(treeItem) != null)
                        {
                            menu.MenuItems.Add(menuItemSep);
                            menu.MenuItems.Add(this.miCtxCheckJobConflict);
                        }
                    }

                    // The historical view is always the last item.
                    menu.MenuItems.Add(menuItemSep);
                    menu.MenuItems.Add(this.miCtxHistoricalView);

                    // Replaces any menu assigned to this node in an earlier pass.
                    node.ContextMenu = menu;
                }
            }
        }

        #region validities for context menu

        /// <summary>
        /// A job with a non-null UseState is selectable whatever the user's rights. Otherwise the
        /// user must be allowed to select it and at least one topic must not be final. Example:
        /// UseState null and both topics final gives false.
        /// </summary>
        bool CheckSelectValidity(Autodesk.Map.IM.Data.Explorer.TreeItem item)
        {
            Job job = GetJobOfTreeItem(item);
            if (job != null)
            {
                if (job.UseState != null) return true;
                if (!job.CanBeSelectedByCurrentUser) return false;
                foreach (JobTopic jobTopic in job.JobTopics)
                {
                    if (!jobTopic.InFinalState) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Editing needs only the current user's right to select the job.
        /// </summary>
        bool CheckEditValidity(Autodesk.Map.IM.Data.Explorer.TreeItem item)
        {
            Job job = GetJobOfTreeItem(item);
            if (job == null) return false;
            return job.CanBeSelectedByCurrentUser;
        }

        /// <summary>
        /// Leasing uses the same rule as editing.
        /// </summary>
        bool CheckLeaseValidity(Autodesk.Map.IM.Data.Explorer.TreeItem item)
        {
            Job job = GetJobOfTreeItem(item);
            if (job == null) return false;
            
            return job.CanBeSelectedByCurrentUser;
        }

        /// <summary>
        /// The JobSupport call runs before the job check, so text is set for every node, including
        /// non-job nodes.
        /// </summary>
        bool CheckReleaseJobValidity(Autodesk.Map.IM.Data.Explorer.TreeItem item, out string text)
        {
            Job job = GetJobOfTreeItem(item);
            return JobSupport.GetReleaseJobText(Document, out text) && job != null;
        }

        /// <summary>
        /// Deletion needs the user's right plus at least one reachable state marked DeleteState. A
        /// job with no reachable states gives false.
        /// </summary>
        bool CheckDeleteValidity(Autodesk.Map.IM.Data.Explorer.TreeItem item)
        {
            Job job = GetJobOfTreeItem(item);
            if (job == null) return false;
            if (!job.CanBeSelectedByCurrentUser) return false;
            foreach (JobState jobState in job.ReachableJobStates)
            {
                if (jobState.DeleteState) return true;
            }
            return false;
        }

        bool CheckSelectPerimeterValidity(Autodesk.Map.IM.Data.Explorer.TreeItem item)
        {
            return IsJobEditable(GetJobOfTreeItem(item));
        }

        /// <summary>
        /// Topic nodes are checked first, and a node that is not a topic falls back to the
        /// whole-job rule of IsJobEditable.
        /// </summary>
        bool CheckDeleteModificationsValidity(Autodesk.Map.IM.Data.Explorer.TreeItem item)
        {
            JobTopic jobTopic = GetJobTopicOfTreeItem(item);
            if (jobTopic != null)
            {
                if (!jobTopic.Job.CanBeSelectedByCurrentUser) return false;
                return jobTopic.CurrentJobState.FeaturesEditable && !jobTopic.Job.Locked;
            }
            return IsJobEditable(GetJobOfTreeItem(item));
        }

        /// <summary>
        /// A topic wins over a job when an item resolves to both. In either case at least one
        /// reachable state is required.
        /// </summary>
        bool CheckChangeStateValidity(Autodesk.Map.IM.Data.Explorer.TreeItem item)
        {
            JobTopic jobTopic = GetJobTopicOfTreeItem(item);
            if (jobTopic != null)
            {
                if (!jobTopic.Job.CanBeSelectedByCurrentUser) return false;
                return jobTopic.ReachableJobStates.Length != 0;
            }
            Job job = GetJobOfTreeItem(item);
            if (job != null)
            {
                if (!job.CanBeSelectedByCurrentUser) return false;
                return job.ReachableJobStates.Length != 0;
            }
            return false;
        }

        /// <summary>
        /// True when the user may select the job and at least one of its topics has a reachable
        /// state.
        /// </summary>
        bool CheckChangeStatePerTopicValidity(Autodesk.Map.IM.Data.Explorer.TreeItem item)
        {
            Job job = GetJobOfTreeItem(item);
            if (job != null)
            {
                if (!job.CanBeSelectedByCurrentUser) return false;
                foreach (JobTopic jobTopic in job.JobTopics)
                {
                    if (jobTopic.ReachableJobStates.Length != 0) return true;
                }
            }
            return false;
        }

        #endregion

        #endregion

        /// <summary>
        /// False for null, for a locked job, for a user without select rights, or when any topic's
        /// current state forbids feature edits. A job with zero topics passes.
        /// </summary>
        private bool IsJobEditable(Autodesk.Map.IM.Data.Jobs3.Job job)
        {
            if (job == null) return false;
            if (job.Locked) return false;
            if (!job.CanBeSelectedByCurrentUser) return false;
            foreach (Autodesk.Map.IM.Data.Jobs3.JobTopic jobTopic in job.JobTopics)
            {
                if (!jobTopic.CurrentJobState.FeaturesEditable) return false;
            }
            return true;
        }

        /// <summary>
        /// Only items whose StatementID is in TreeConstants.StatementIdsOfJob count as jobs. Their
        /// Key is converted with the current culture and used as the job id.
        /// </summary>
        private Autodesk.Map.IM.Data.Jobs3.Job GetJobOfTreeItem(Autodesk.Map.IM.Data.Explorer.TreeItem item)
        {
            if (item == null) return null;
            Autodesk.Map.IM.Data.Jobs3.Job job;
            if (TreeConstants.StatementIdsOfJob.Contains(item.StatementID))
            {
                try
                {
                    long jobId = System.Convert.ToInt64(item.Key, System.Globalization.CultureInfo.CurrentCulture);
                    job = Document.Connection.Jobs[jobId];
                }
                catch (System.InvalidCastException)
                {
                    job = null;
                }
            }
            else
            {
                return null;
            }
            return job;
        }

        /// <summary>
        /// Only items with StatementID 405 are looked up as topics, through FindJobTopic on the
        /// converted Key.
        /// </summary>
        private Autodesk.Map.IM.Data.Jobs3.JobTopic GetJobTopicOfTreeItem(Autodesk.Map.IM.Data.Explorer.TreeItem item)
        {
            if (item == null) return null;
            if (item.StatementID != 405L) return null;
            try
            {
                long jobTopicId = System.Convert.ToInt64(item.Key, System.Globalization.CultureInfo.CurrentCulture);
                return Document.Connection.Jobs.FindJobTopic(jobTopicId);
            }
            catch (System.InvalidCastException)
            {
                return null;
            }
        }

        #region Web-specific workaround ################################################################

        /// <summary>
        /// Refreshes every application document so that views outside this form pick up the changed
        /// job selection.
        /// </summary>
        private void RefreshJobManagerBar()
        {
            Document.ApplicationObject.Documents.Refresh();
        }


        /// <summary>
        /// Redraws the form and reattaches menus to the nodes already loaded without reloading tree
        /// data, then refreshes the documents.
        /// </summary>
        public void RefreshWebControl()
        {
            Refresh();
            AddContextMenu(TreeView.Nodes);
            RefreshJobManagerBar();
        }

        /// <summary>
        /// Passes straight through to the form's Enabled property.
        /// </summary>
        public bool EnabledWebControl
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        #endregion

        /// <summary>
        /// Gives the designer field a shorter name for the rest of the class.
        /// </summary>
        private Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeViewWeb TreeView
        {
            get { return sqlTreeViewWeb; }
        }

        /// <summary>
        /// Resolved again on each access from the current selection. It is null when the selected
        /// node is not a job.
        /// </summary>
        private Autodesk.Map.IM.Data.Jobs3.Job SelectedJob
        {
            get
            {
                return GetJobOfTreeItem(TreeView.SelectedTreeItem);
            }
        }

        /// <summary>
        /// Null unless the selected node is a topic node.
        /// </summary>
        private Autodesk.Map.IM.Data.Jobs3.JobTopic SelectedJobTopic
        {
            get
            {
                return GetJobTopicOfTreeItem(TreeView.SelectedTreeItem);
            }
        }

        //fires when sortbystate menu item is clicked
        private void onSortByStateClicked(object sender, EventArgs args)
        {
            // Clearing before adding leaves exactly one definition in the tree. When the
            // definition is missing, the current definitions stay and the tree simply reloads.
            Autodesk.Map.IM.Data.Explorer.TreeDefinition treeDef = Document.Connection.TreeExplorer.Definitions[401L];
            TreeView.Document = Document;
            if (treeDef != null)
            {
                TreeView.Definitions.Clear();
                TreeView.Definitions.Add(treeDef);
            }
            TreeView.RefreshTree();
            Refresh();
            // RefreshTree rebuilds the nodes, so menus must be attached again.
            AddContextMenu(TreeView.Nodes);
        }

        //fires when sortbydate menu item is clicked
        private void onSortByDateClicked(object sender, EventArgs args)
        {
            // Same steps as onSortByStateClicked, with the other tree definition.
            Autodesk.Map.IM.Data.Explorer.TreeDefinition treeDef = Document.Connection.TreeExplorer.Definitions[402L];
            TreeView.Document = Document;
            if (treeDef != null)
            {
                TreeView.Definitions.Clear();
                TreeView.Definitions.Add(treeDef);
            }
            TreeView.RefreshTree();
            Refresh();
            AddContextMenu(TreeView.Nodes);
        }

        //fires when miCtxHistoricalView is clicked.
        //opens a new window with the historical view
        void miCtxHistoricalView_Click(object sender, MenuItemClickEventArgs e)
        {

            // Each click opens a new, independent history form.
            WebFormHistoricalView historyForm = new WebFormHistoricalView(Document);

            historyForm.Show();
        }

        #region event handlers for context menu

        private void OnCreateJob_Click(object sender, System.EventArgs args)
        {
            commonJobFunctions.CreateJob();
        }

        private void OnSelectJob_Click(object sender, System.EventArgs args)
        {
            // A click on a node that is not a job does nothing and skips the bar refresh.
            Autodesk.Map.IM.Data.Jobs3.Job job = SelectedJob;
            if (job == null) return;

            try
            {
                string message;
                // If the job is already selected, SetSelectedJob is skipped and the last-selected
                // id is just stored again. When no job is selected, SetSelectedJob is called.
                if ((Document.Connection.Jobs.Selected != null && Document.Connection.Jobs.Selected.ID == job.ID) || Document.Connection.Jobs.SetSelectedJob(job, out message))
                {
                    // Stores the id only after the job is, or already was, the selected job.
                    JobSettings.SetLastSelectedJobId(Document, job.ID);
                }
                else
                {
                    // The resource format receives a line break and the failure message given by
                    // SetSelectedJob.
                    Document.ApplicationObject.MessageBox(string.Format(System.Globalization.CultureInfo.CurrentCulture, Autodesk.Map.IM.JobManager.Properties.Resources.ChangingSelectedJobFailed, System.Environment.NewLine, message), this.Text);
                }
            }
            catch (Autodesk.Map.IM.Exception.DbException.NoSuchJobFoundException)
            {
                // Raised when the job no longer exists in the database.
                Document.ApplicationObject.MessageBox(Autodesk.Map.IM.JobManager.Properties.Resources.errJobNotInDB, this.Text);
            }
            // Runs after success, failure and the not-found case alike.
            RefreshJobManagerBar();
        }

        private void OnEditJob_Click(object sender, System.EventArgs args)
        {
            Autodesk.Map.IM.Data.Jobs3.Job job = SelectedJob;
            if (job != null)
            {
                // The dialog is shown before Filter is set. For job ID 42 the filter reads "id =
                // 42".
                if (this.editDialog == null) this.editDialog = Document.Dialogs.Item("TB_JOB");
                this.editDialog.Show();
                this.editDialog.Filter = "id = " + job.ID.ToString();
            }
        }

        private void OnLeaseJob_Click(object sender, System.EventArgs args)
        {
            // The form keeps the job taken from the selection at click time. The lease itself
            // happens later, in OnLeaseJob_Confirmed.
            WebFormLeaseJobForm formLeaseJob = new WebFormLeaseJobForm(Document, SelectedJob);
            formLeaseJob.Confirmed += new Autodesk.Map.IM.Forms.Events.ConfirmedEventHandler(OnLeaseJob_Confirmed);
            formLeaseJob.Show();
        }

        private void OnLeaseJob_Confirmed(object sender, ConfirmedEventArgs e)
        {
            // Any result other than OK leaves the job untouched and skips the tree refresh.
            if (e.Result != DialogResult.OK) return;
            WebFormLeaseJobForm form = sender as WebFormLeaseJobForm;
            System.TimeSpan newLeaseTime = form.NewLeaseTime;
            // A zero or negative lease time skips the lease, but the tree is still reloaded below.
            // The job comes from the form, not from the current selection.
            if (System.TimeSpan.Zero < newLeaseTime)
            {
                Autodesk.Map.IM.Data.Jobs3.Job job = form.Job;
                JobSupport.LeaseJob(Document.ApplicationObject, job, newLeaseTime);
            }
            this.TreeView.RefreshTree();
            Refresh();
            AddContextMenu(TreeView.Nodes);
        }

        /// <summary>
        /// ReleaseJob is given the document only, not the selected node, and the tree is reloaded
        /// whatever the outcome.
        /// </summary>
        private void OnReleaseJob_Click(object sender, System.EventArgs args)
        {
            JobSupport.ReleaseJob(this.Document);
            this.TreeView.RefreshTree();
            Refresh();
            AddContextMenu(TreeView.Nodes);
        }

        private void OnJobPerimeter_Click(object sender, System.EventArgs args)
        {
            Autodesk.Map.IM.Data.Jobs3.Job job = SelectedJob;
            if (job != null)
            {
                commonJobFunctions.SetPerimeter(job);
            }
        }

        /// <summary>
        /// A job node takes precedence. Otherwise a topic node has only its own modifications
        /// deleted.
        /// </summary>
        private void OnDeleteAllModifications_Click(object sender, System.EventArgs args)
        {
            if (SelectedJob != null)
            {
                commonJobFunctions.DeleteAllModifications(SelectedJob);
            }
            else if (SelectedJobTopic != null)
            {
                commonJobFunctions.DeleteModifications(SelectedJobTopic);
            }
        }

        /// <summary>
        /// Collects modified features without topology from all topics of the selected job, or from
        /// the selected topic only, groups them by operation and opens FormUndoJob so the user can
        /// pick which to undo.
        /// </summary>
        private void OnDeleteSomeModifications_Click(object sender, System.EventArgs args)
        {
            Autodesk.Map.IM.Data.Jobs3.Job job = SelectedJob;
            Autodesk.Map.IM.Data.Jobs3.JobTopic jobTopic = SelectedJobTopic;

            string title;
            List<Autodesk.Map.IM.Data.Jobs3.JobConflictFeature> changedFeatures = new List<Autodesk.Map.IM.Data.Jobs3.JobConflictFeature>();

            if (job != null)
            {
                title = String.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Autodesk.Map.IM.JobManager.Properties.Resources.selectedJob,
                    job.Name);
                foreach (Autodesk.Map.IM.Data.Jobs3.JobTopic jt in job.JobTopics)
                {
                    changedFeatures.AddRange(JobSupport.GetModifiedFeaturesWithoutTopo(Document.Connection, jt));
                }
            }
            else if (jobTopic != null)
            {
                title = String.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Autodesk.Map.IM.JobManager.Properties.Resources.selectedTopic,
                    jobTopic.Topic.Name);
                changedFeatures.AddRange(JobSupport.GetModifiedFeaturesWithoutTopo(Document.Connection, jobTopic));
                // The controller always needs the owning job, even when a single topic was
                // selected.
                job = jobTopic.Job;
            }
            else
            {
                return;
            }

            Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerData treeItems =
                new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerData();

            treeItems.RootNodeText = Autodesk.Map.IM.JobManager.Properties.Resources.undoRootTitle;

            // Maps each operation to its category so features can be sorted into categories in the
            // loop below.
            HashMap<Autodesk.Map.IM.Data.Jobs3.JobOperation, Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Category> catList = new HashMap<Autodesk.Map.IM.Data.Jobs3.JobOperation, Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Category>();

            // One category is built per JobOperation except Unchanged, so features whose operation is
            // Unchanged are dropped below.
            foreach (Autodesk.Map.IM.Data.Jobs3.JobOperation jype in Enum.GetValues(typeof(Autodesk.Map.IM.Data.Jobs3.JobOperation)))
            {
                if (jype != Autodesk.Map.IM.Data.Jobs3.JobOperation.Unchanged)
                {
                    // Category captions are the localized descriptions of the enum values.
                    String catName = Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription(jype);
                    Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Category currentCat = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Category(catName);
                    catList.Add(jype, currentCat);
                    treeItems.CategoryList.Add(currentCat);
                }
            }

            foreach (Autodesk.Map.IM.Data.Jobs3.JobConflictFeature jcf in changedFeatures)
            {
                String catName = Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription(jcf.JobOperation);
                Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Category ctg;
                // Features go to the category of their operation, in the order returned by
                // GetModifiedFeaturesWithoutTopo.
                if (catList.TryGetValue(jcf.JobOperation, out ctg))
                {
                    ctg.FeatureList.Add(new JobContainer(jcf));
                }
            }

            // The controller receives the grouped data together with the job whose modifications
            // are undone.
            DeleteModificationsFeatureExplorerControllerWeb controller = new DeleteModificationsFeatureExplorerControllerWeb(this.Document, treeItems, job);
            controller.Data.ShowCategories = true;
            FormUndoJob undoForm = new FormUndoJob(this.Document);
            undoForm.Advice = title;
            undoForm.Controller = controller;

            // InitTree runs after the controller is assigned to the form and before the form is
            // shown.
            controller.InitTree();

            undoForm.Show();
        }

        private void OnDelete_Click(object sender, System.EventArgs args)
        {
            // Nothing happens unless a job node is selected.
            Autodesk.Map.IM.Data.Jobs3.Job job = SelectedJob;
            if (job != null)
            {
                commonJobFunctions.DeleteJob(job);
            }
        }

        /// <summary>
        /// Offered only on job nodes under optimistic locking, as set up in AddContextMenu.
        /// </summary>
        private void miCtxCheckJobConflict_Click(object sender, MenuItemClickEventArgs e)
        {
            Job job = SelectedJob;
            if (job != null)
            {
                commonJobFunctions.CheckJobConflicts(job);
            }
        }

        #endregion

        /// <summary>
        /// Changes the state of the whole job. The per-topic variant below lets
        /// CommonJobFunctionsWeb handle the topics one by one.
        /// </summary>
        private void onChangeStateJobClicked(object sender, System.EventArgs args)
        {
            Job job = SelectedJob;
            if (job != null)
            {
                commonJobFunctions.ChangeState(job);
            }
        }

        private void onChangeStatePerTopicClicked(object sender, System.EventArgs args)
        {
            Job job = SelectedJob;
            if (job != null)
            {
                commonJobFunctions.ChangeStatePerTopic(job);
            }
        }

        /// <summary>
        /// Changes the state of a single topic selected in the tree.
        /// </summary>
        private void onChangeStateTopicClicked(object sender, System.EventArgs args)
        {
            JobTopic jobTopic = SelectedJobTopic;
            if (jobTopic != null)
            {
                commonJobFunctions.ChangeState(jobTopic);
            }
        }

        #region buttons click event

        /// <summary>
        /// Closing raises Closed, which removes the connection subscriptions.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Reattaches menus only. Tree data is not reloaded, unlike in onTreeChanged.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            AddContextMenu(TreeView.Nodes);
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            base.Application.ShowHelp(Autodesk.Map.IM.JobManager.Properties.Resources.help_WebJobManager);
        }

        #endregion

        /// <summary>
        /// Refreshes only when e.TopicsJobEventFired is false. Otherwise this event causes no
        /// refresh.
        /// </summary>
        private void JobTopics_JobTopicStateChanged(object sender, JobTopicStateEventArgs e)
        {
            if (!e.TopicsJobEventFired)
            {
                onTreeChanged(sender, e);
            }
        }

        /// <summary>
        /// Shared handler for all job events and for edit dialog closing. Menus are attached again
        /// after every reload.
        /// </summary>
        private void onTreeChanged(object sender, System.EventArgs e)
        {
            TreeView.RefreshTree();
            AddContextMenu(TreeView.Nodes);
        }

        #region designer

        /// <summary>
        /// Designer-created fields. sqlTreeViewWeb is the control behind the TreeView property.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeViewWeb sqlTreeViewWeb;
        private Autodesk.Map.IM.Forms.Button btnClose;
        private Autodesk.Map.IM.Forms.Button btnHelp;
        private Autodesk.Map.IM.Forms.Button btnRefresh;

        /// <summary>
        /// Marked obsolete with error set, so any use in code fails to compile. It leaves Document
        /// unset.
        /// </summary>
        [System.Obsolete("Only for the designer", true)]
        public WebJobManager()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Load and Closed are subscribed here, so the setup in WebJobManager_Load and the teardown
        /// in WebJobManager_Closed depend on this method having run.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebJobManager));
            this.sqlTreeViewWeb = new Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeViewWeb();
            this.btnHelp = new Autodesk.Map.IM.Forms.Button();
            this.btnClose = new Autodesk.Map.IM.Forms.Button();
            this.btnRefresh = new Autodesk.Map.IM.Forms.Button();
            //
            // sqlTreeViewWeb
            //
            this.sqlTreeViewWeb.Document = null;
            resources.ApplyResources(this.sqlTreeViewWeb, "sqlTreeViewWeb");
            this.sqlTreeViewWeb.MenuFilter = ((System.Collections.Hashtable)(resources.GetObject("sqlTreeViewWeb.MenuFilter")));
            this.sqlTreeViewWeb.NodeClickable = false;
            this.sqlTreeViewWeb.RootClickable = false;
            this.sqlTreeViewWeb.SelectedGroup = null;
            this.sqlTreeViewWeb.ShowDefaultContextMenu = true;
            //
            // btnHelp
            //
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            //
            // btnClose
            //
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // btnRefresh
            //
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            //
            // WebJobManager
            //
            this.ContainerName = "sqlTreeViewWeb";
            this.Controls.Add(this.sqlTreeViewWeb);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnRefresh);
            resources.ApplyResources(this, "$this");
            this.Closed += new System.EventHandler(this.WebJobManager_Closed);
            this.Load += new System.EventHandler(this.WebJobManager_Load);
        }

        #endregion

    }
}
