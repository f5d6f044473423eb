namespace Autodesk.Map.IM.JobManager.Web
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Forms;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Jobs3;
    using Autodesk.Map.IM.Events;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.Events;
    using Autodesk.Map.IM.Forms.FlyIns;
    using Autodesk.Map.IM.Forms.OptionPages;
    using Autodesk.Map.IM.ImageResources.Web;
    using Autodesk.Map.IM.Tools;
    using Button = Autodesk.Map.IM.Forms.Button;
    using ComboBox = Autodesk.Map.IM.Forms.ComboBox;
    using ComboBoxEventArgs = Autodesk.Map.IM.Forms.Events.ComboBoxEventArgs;
    using RadioButton = Autodesk.Map.IM.Forms.RadioButton;

    /// <summary>
    /// Job management for the web.
    /// </summary>
    public class JobWebManagerBar : DocumentFlyIn
    {
        #region Private members

        /// <summary>
        /// contains the String that shows as a separator in the job combo.
        /// </summary>
        private readonly string separatorComboBoxItem = @"-";

        /// <summary>
        /// Contains the String that represents the entry in the job combo, that leads to the dialog
        /// where the job-states, that are shown in the combobox, can be set.
        /// </summary>
        private readonly string displaySettingsFormComboBoxItem = Properties.Resources.JobManagerBarDisplaySettings;

        /// <summary>
        /// Contains the String that represents the entry in the job combo, that leads to the EditDialog of the Jobs.
        /// </summary>
        private readonly string filterInFormsComboBoxItem = Properties.Resources.JobManagerBarFilterInForms;

        /// <summary>
        /// Dialog instance for the Job-dialog.
        /// </summary>
        private Autodesk.Map.IM.Forms.Dialog editDialog;

        /// <summary>
        /// Instance of <see cref="WebJobManager"/>
        /// </summary>
        private WebJobManager webJobManager;

        private Autodesk.Map.IM.Forms.Button buttonJobManager;

        private Autodesk.Map.IM.Forms.Label labelSelectedJob;

        private Autodesk.Map.IM.Forms.ComboBox cbxJobManagerBar;

        /// <summary>
        /// HashMap for all job-States with their activation attributes.
        /// </summary>
        private Collections.Generic.HashMap<long, bool> jobStateIdsActive = new Collections.Generic.HashMap<long, bool>();

        #endregion

        #region Constructors

        ///<summary>
        ///Creates a new instance of the <see cref="JobWebManagerBar"/> class.
        ///</summary>
        public JobWebManagerBar()
        {
            this.InitializeComponent();

            this.buttonJobManager.PictureFile = "JobManager";
            this.buttonJobManager.ToolTipText = Properties.Resources.tooltip_ButtonJobManager;
        }
        #endregion

        #region Public member methods

        /// <summary>
        /// Event handler for closing.
        /// </summary>
        public override void OnUnload(object sender, EventArgs e)
        {
            base.OnUnload(sender, e);
        }

        /// <summary>
        /// Event handler for activating.
        /// </summary>
        public override void OnInitComplete(object sender, EventArgs e)
        {
            base.OnInitComplete(sender, e);

            if (!this.IsAvailable)
            {
                return;
            }

            this.refreshJobCombo();
        }
        #endregion

        #region Private member methods

        /// <summary>
        /// Event Handler for loading the control.
        /// </summary>
        private void OnJobManagerBarLoad(object sender, EventArgs e)
        {
            if (!this.IsAvailable)
            {
                return;
            }

            this.Text = Properties.Resources.jobManagementWeb;

            // Add to Connection event
            this.Document.Connection.JobSelected += new JobEventHandler(this.Connection_JobSelected);
            this.Document.Connection.JobDeleted += new JobEventHandler(this.Connection_JobDeleted);
            this.Document.Connection.JobAdded += new JobEventHandler(this.Connection_JobAdded);
            this.Document.Connection.JobUpdated += new JobEventHandler(this.Connection_JobUpdated);
            this.Document.Connection.MetaTablesLoaded += new EventHandler(this.Connection_MetaTablesLoaded);
            this.Document.Connection.JobStateChanged += new JobStateEventHandler(this.Connection_JobStateChanged);

            // init hashmap of job-states and their activated-attribute.
            foreach (JobState js in this.Document.Connection.JobStates)
            {
                // Deleted states are left out of the map, so jobs in those states are never shown
                // by state in the combo.
                if (!js.DeleteState)
                {
                    bool active = JobSettings.GetJobStateActiveInJobBar(this.Document, js);
                    this.jobStateIdsActive.Add(js.ID, active);
                }
            }

            this.refreshJobCombo();

            // Selection events are switched on after the first fill so filling the list cannot
            // trigger a job change.
            this.cbxJobManagerBar.AllowSelectionChangedEvent = true;
        }

        /// <summary>
        /// Event Handler for changing the selected item in comboBox.
        /// </summary>
        private void cbxJobManagerBar_SelectionChanged(object sender, ComboBoxEventArgs e)
        {
            // The first three combo entries are commands, not jobs; picking one runs the command
            // and then reselects the active job by name so the combo never rests on a command
            // entry.
            if (this.cbxJobManagerBar.Items.SelectedTag == this.displaySettingsFormComboBoxItem)
            {
                DisplaySettingsJobBarFormWeb displaySettingsForm = new DisplaySettingsJobBarFormWeb(this.Document, this.jobStateIdsActive);
                displaySettingsForm.Confirmed += new ConfirmedEventHandler(this.displaySettingsForm_Confirmed);
                displaySettingsForm.Show();
                // Resetting the selection raises SelectionChanged again; that second pass finds
                // the already selected job and returns at the ID check below.
                this.cbxJobManagerBar.Items.SelectedValue = this.Document.Connection.Jobs.Selected.Name;
                return;
            }
            else if (this.cbxJobManagerBar.Items.SelectedTag == this.filterInFormsComboBoxItem)
            {
                if (this.editDialog == null)
                {
                    // The job dialog is looked up once and reused on later picks.
                    this.editDialog = this.Document.Dialogs.Item("TB_JOB");
                }

                this.editDialog.Show();
                this.cbxJobManagerBar.Items.SelectedValue = this.Document.Connection.Jobs.Selected.Name;
                return;
            }
            else if (this.cbxJobManagerBar.Items.SelectedTag == this.separatorComboBoxItem)
            {
                // The separator is only a visual divider, so choosing it just restores the active
                // job.
                this.cbxJobManagerBar.Items.SelectedValue = this.Document.Connection.Jobs.Selected.Name;
                return;
            }

            // The combo value is the job ID key set in orderComboItems, not the job name.
            string newSelectedJobId = this.cbxJobManagerBar.SelectedValue;
            if (string.IsNullOrEmpty(newSelectedJobId))
            {
                this.Application.MessageBox(Properties.Resources.errJobNull, Properties.Resources.jobManager);
                return;
            }

            // search the selected job in the hash-map
            Job selectedJob = this.Document.Connection.Jobs[newSelectedJobId];

            // only activate the selected job if found in the hashmap
            if (selectedJob == null)
            {
                this.Application.MessageBox(Properties.Resources.errJobNull, Properties.Resources.jobManager);
                return;
            }

            // Picking the job that is already active is a no-op, so no selection change or
            // last-job setting is written.
            if (this.Document.Connection.Jobs.Selected != null && this.Document.Connection.Jobs.Selected.ID == selectedJob.ID)
            {
                return;
            }

            try
            {
                string errMsg;
                // On refusal the combo is put back to the job that is still selected, so the
                // display matches the connection state.
                if (!this.Document.Connection.Jobs.SetSelectedJob(selectedJob, out errMsg))
                {
                    this.cbxJobManagerBar.Items.SelectedValue = this.Document.Connection.Jobs.Selected.Name;

                    this.Application.MessageBox(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ChangingSelectedJobFailed, Environment.NewLine, errMsg), Config.ProductInfo.CurrentProductName);
                    return;
                }

                // The last selected job is stored only after a successful switch, so a failed or
                // cancelled change never becomes the remembered job.
                JobSettings.SetLastSelectedJobId(this.Document, selectedJob.ID);
            }
            catch (Autodesk.Map.IM.Exception.OperationCanceledException)
            {
                this.cbxJobManagerBar.Items.SelectedValue = this.Document.Connection.Jobs.Selected.Name;

                this.Application.MessageBox(Properties.Resources.ChangingSelectedJobFailed, Config.ProductInfo.CurrentProductName);
            }
            catch (Autodesk.Map.IM.Exception.DbException.NoSuchJobFoundException)
            {
                // we need to update the jobs.
                MessageBox.Show(Properties.Resources.errJobNotFound, Properties.Resources.dlgTitleJobNotFound, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The job no longer exists, so the job list is reset to reload it instead of
                // keeping a stale entry.
                this.Document.Connection.Jobs.Reset();
            }
        }

        /// <summary>
        /// Event Handler for confirming the dialog and refreshing the job combo.
        /// </summary>
        private void displaySettingsForm_Confirmed(object sender, ConfirmedEventArgs e)
        {
            // Any result other than OK leaves the combo as it was.
            if (e.Result == DialogResult.OK)
            {
                this.refreshJobCombo();

                // Do not call Refresh() on session
                this.Application.Documents.Refresh();
            }
        }

        /// <summary>
        /// Event Handler for pressing the Job Manager button.
        /// </summary>
        private void OnButtonJobManagerClick(object sender, EventArgs e)
        {
            string errMsg;
            if (!this.Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errMsg))
            {
                this.Document.ApplicationObject.MessageBox(string.Format(Properties.Resources.JobManagerCouldNotStart, errMsg), Properties.Resources.jobManager);
                return;
            }

            // Any earlier manager window is closed and disposed first, with its Closed handler
            // removed so closing it here does not run webJobManager_Closed, and only one instance
            // is ever kept.
            if (this.webJobManager != null)
            {
                if (this.webJobManager.Visible)
                {
                    this.webJobManager.Closed -= new EventHandler(this.webJobManager_Closed);
                    this.webJobManager.Close();
                }

                if (!this.webJobManager.IsDisposed)
                {
                    this.webJobManager.Dispose();
                }

                this.webJobManager = null;
            }

            this.webJobManager = new WebJobManager(this.Document);
            this.webJobManager.Closed += new EventHandler(this.webJobManager_Closed);
            this.webJobManager.Show();
        }

        /// <summary>
        /// Event Handler for pressing the Dispose button for job dialog.
        /// </summary>
        private void webJobManager_Closed(object sender, EventArgs e)
        {
            // NOTE: Here in this event modifications to this object's instance variables can cause problems
            if (this.webJobManager != null)
            {
                // The handler is detached before Close so closing again cannot re-enter this
                // method.
                this.webJobManager.Closed -= new EventHandler(this.webJobManager_Closed);
                this.webJobManager.Close();

                if (!this.webJobManager.IsDisposed)
                {
                    this.webJobManager.Dispose();
                }

                this.webJobManager = null;
            }
        }

        /// <summary>
        /// Eventhandler that responds to the JobSelected event raised from the database.
        /// </summary>
        private void Connection_JobSelected(object sender, Events.JobEventArgs e)
        {
            this.refreshJobCombo();
        }

        /// <summary>
        /// Eventhandler that responds to the JobDeleted event raised from the database.
        /// </summary>
        private void Connection_JobDeleted(object sender, Events.JobEventArgs e)
        {
            this.refreshJobCombo();
        }

        /// <summary>
        /// Eventhandler that responds to the JobAdded event raised from the database.
        /// </summary>
        private void Connection_JobAdded(object sender, Events.JobEventArgs e)
        {
            this.refreshJobCombo();
        }

        /// <summary>
        /// Eventhandler that responds to the MetaTablesLoaded event raised from the database.
        /// </summary>
        private void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            this.refreshJobCombo();
        }

        /// <summary>
        /// Eventhandler that responds to the JobUpdated event raised from the database.
        /// </summary>
        private void Connection_JobUpdated(object sender, Events.JobEventArgs e)
        {
            this.refreshJobCombo();
        }

        /// <summary>
        /// Eventhandler that responds to the JobStateChanged event raised from the database.
        /// </summary>
        private void Connection_JobStateChanged(object sender, Events.JobStateEventArgs e)
        {
            this.refreshJobCombo();
        }

        /// <summary>
        /// refreshes the combo population as well as display pattern.
        /// </summary>
        private void refreshJobCombo()
        {
            // Every connection event rebuilds the whole list, so this is the single place that
            // decides which jobs appear.
            TBConnection con = this.Document.Connection;
            Jobs jobs = con.Jobs;
            Job currentJob = jobs.Selected;

            // clear the current combo list.
            this.cbxJobManagerBar.Items.Clear();

            // index counts the three command entries; after them the first job entry sits at
            // position 3, which is the selected job.
            int index = 0;

            // add special items..
            this.cbxJobManagerBar.Items.Add(this.displaySettingsFormComboBoxItem, this.displaySettingsFormComboBoxItem, this.displaySettingsFormComboBoxItem);
            index++;

            this.cbxJobManagerBar.Items.Add(this.filterInFormsComboBoxItem, this.filterInFormsComboBoxItem, this.filterInFormsComboBoxItem);
            index++;

            this.cbxJobManagerBar.Items.Add(this.separatorComboBoxItem, this.separatorComboBoxItem, this.separatorComboBoxItem);
            index++;

            Hashtable jobTable = new Hashtable();

            // First pass: a job is shown when its use state is marked active in the display
            // settings. States missing from the map, such as deleted ones, count as inactive.
            foreach (Job job in jobs)
            {
                bool jobStateAct = false;
                if (job.UseState != null)
                {
                    if (this.jobStateIdsActive.TryGetValue(job.UseState.ID, out jobStateAct))
                    {
                        if (jobStateAct)
                        {
                            jobTable.Add(job.ID, job);
                        }
                    }
                }
            }

            // Second pass: jobs not in final state that the current user created and may select
            // are added when any topic has an active, non-final current state. Jobs already in the
            // table are skipped so Hashtable.Add does not throw on a duplicate key.
            foreach (Job job in this.Document.Connection.Jobs.GetJobsNotInFinalState())
            {
                if (jobTable.ContainsKey(job.ID))
                {
                    continue;
                }

                // for each job: check if the user can use the job and if the user is allowed to edit it.
                // show those jobs in the job combo.
                if (job.CanBeSelectedByCurrentUser && job.CreatedByCurrentUser)
                {
                    // for each job in the list fetch the complete job
                    // activate job if one jobtopic is not in final state.
                    foreach (JobTopic jt in job.JobTopics)
                    {
                        bool jobStateAct = false;
                        if (this.jobStateIdsActive.TryGetValue(jt.CurrentJobState.ID, out jobStateAct))
                        {
                            if (jobStateAct && !jt.CurrentJobState.FinalState)
                            {
                                jobTable.Add(job.ID, job);
                                // One matching topic is enough; stopping here also prevents adding
                                // the same job twice.
                                break;
                            }
                        }
                    }
                }
            }

            // The active job is always listed even when its state is hidden, because the command
            // entries fall back to selecting it by name.
            if (!jobTable.ContainsKey(currentJob.ID))
            {
                // if no one is active put the selected job in the table too.
                jobTable.Add(currentJob.ID, currentJob);
            }

            System.Collections.Generic.LinkedList<KeyValueItem> comboItems = orderComboItems(jobTable, currentJob);

            foreach (KeyValueItem item in comboItems)
            {
                this.cbxJobManagerBar.Items.Add(item.Key, item.Value, item.Tag);
            }

            // Selects the active job, which orderComboItems places first after the command
            // entries.
            this.cbxJobManagerBar.Items.SelectedIndex = index;
            this.Refresh();
        }

        /// <summary>
        /// Returns a ordered list.
        /// </summary>
        private static System.Collections.Generic.LinkedList<KeyValueItem> orderComboItems(Hashtable table, Job selected)
        {

            System.Collections.Generic.LinkedList<KeyValueItem> jobList = new System.Collections.Generic.LinkedList<KeyValueItem>();

            KeyValueItem selectedKeyValueItem = null;

            // Hashtable enumeration order is not defined, and AddFirst reverses it, so jobs other
            // than the selected one have no stable order.
            foreach (object key in table.Keys)
            {
                Job job = (Job)table[key];

                KeyValueItem item = new KeyValueItem();
                item.Key = job.ID.ToString();
                item.Value = job.Name;
                item.Tag = job;

                // The key is the boxed job ID, converted back to long to compare with the selected
                // job.
                if (Convert.ToInt64(key).Equals(selected.ID))
                {
                    selectedKeyValueItem = item;
                }
                else
                {
                    jobList.AddFirst(item);
                }
            }

            if (selectedKeyValueItem != null)
            {
                // the selected job is always the first item of the item list
                jobList.AddFirst(selectedKeyValueItem);
            }

            return jobList;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobWebManagerBar));
            this.labelSelectedJob = new Autodesk.Map.IM.Forms.Label();
            this.cbxJobManagerBar = new Autodesk.Map.IM.Forms.ComboBox();
            this.buttonJobManager = new Autodesk.Map.IM.Forms.Button();
            // 
            // labelSelectedJob
            // 
            resources.ApplyResources(this.labelSelectedJob, "labelSelectedJob");
            this.labelSelectedJob.TabIndex = 6;
            // 
            // cbxJobManagerBar
            // 
            this.cbxJobManagerBar.AllowSelectionChangedEvent = true;
            resources.ApplyResources(this.cbxJobManagerBar, "cbxJobManagerBar");
            this.cbxJobManagerBar.SelectionChanged += new Autodesk.Map.IM.Forms.Events.ComboBoxEventHandler(this.cbxJobManagerBar_SelectionChanged);
            // 
            // buttonJobManager
            // 
            resources.ApplyResources(this.buttonJobManager, "buttonJobManager");
            this.buttonJobManager.TabIndex = 1;
            this.buttonJobManager.Click += new System.EventHandler(this.OnButtonJobManagerClick);
            // 
            // JobWebManagerBar
            // 
            this.ContainerName = "buttonJobManager";
            this.Controls.Add(this.cbxJobManagerBar);
            this.Controls.Add(this.labelSelectedJob);
            this.Controls.Add(this.buttonJobManager);
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.OnJobManagerBarLoad);
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Indicates whether the flyin is available or not.
        /// </summary>
        public override bool IsAvailable
        {
            // The bar is usable only when at least one feature class is job enabled; with none,
            // the load and init handlers return before touching the connection.
            get
            {
                foreach (FeatureClass fc in this.Document.Connection.FeatureClasses)
                {
                    if (fc.IsJobEnabled)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        #endregion
    }
}
