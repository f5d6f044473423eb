/*
 * Toolbar fly-in with a job combo box and a button that opens the job manager form. After the
 * fly-in finishes initializing, and if it is available, it subscribes to the connection's job
 * events; each handler moves to the UI thread through a cached delegate and then adds, removes,
 * reselects or reloads combo entries. refreshJobCombo rebuilds the whole list from the connection.
 * Picking an entry asks the connection to select that job and, on success, stores its ID as the
 * last selected job; on failure the combo is reset to the connection's current selection.
 */
using System;
using System.Windows.Forms;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using ComboBox = System.Windows.Forms.ComboBox;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.JobManager.Properties;
using Autodesk.Map.IM.ExceptionDialog;
using AcMapThemeUtilMgd;
using Autodesk.Map.IM.ImageResources.Desktop;
using OperationCanceledException = Autodesk.Map.IM.Exception.OperationCanceledException;

namespace Autodesk.Map.IM.JobManager.Desktop
{
    /// <summary>
    /// User Interface Class for the Job Manager Bar
    /// </summary>
    public partial class JobManagerBar : DocumentFlyIn
    {
        private System.Windows.Forms.Button buttonJobManager;
        private System.Windows.Forms.Label labelSelectedJob;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip tipSelectedJob;
        private ComboBox cbxJobManagerBar;

        /// <summary>
        /// One delegate type per event signature, so BeginInvoke can replay a handler on the UI
        /// thread with its original sender and arguments.
        /// </summary>
        private delegate void JobStateChanged(object sender, JobStateEventArgs e);
        private delegate void JobTopicStateChanged(object sender, JobTopicStateCancelEventArgs e);
        private delegate void JobUpdated(object sender, JobEventArgs e);
        private delegate void JobDeleted(object sender, JobEventArgs e);
        private delegate void JobAdded(object sender, JobEventArgs e);
        private delegate void JobSelected(object sender, JobEventArgs e);
        private delegate void MetatablesLoaded(object sender, EventArgs e);
        private delegate void RefreshCombo();
        private JobAdded barJobAdded;
        private JobDeleted barJobDeleted;
        private JobSelected barJobSelected;
        private JobUpdated barJobUpdated;
        private JobStateChanged barJobStateChanged;
        private MetatablesLoaded barMetaTablesLoaded;
        private RefreshCombo refreshcombo;

        //form for manage jobs
        private FormJobManager jobManager;

        /// <summary>
        /// Constructor
        /// </summary>
        public JobManagerBar()
        {
            InitializeComponent();

            //Addition for button icon from IconAsImage class
            this.buttonJobManager.Image = IconAsImage.JobManager;

            // The delegates are created once here and reused for every BeginInvoke call from the
            // Connection_* handlers.
            barJobAdded = new JobAdded(this.jobAdded);
            barJobDeleted = new JobDeleted(this.jobDeleted);
            barJobSelected = new JobSelected(this.jobSelected);
            barJobUpdated = new JobUpdated(this.jobUpdated);
            barJobStateChanged = new JobStateChanged(this.jobStateChanged);
            barMetaTablesLoaded = new MetatablesLoaded(this.metaTablesLoaded);
            refreshcombo = new RefreshCombo(this.refreshJobCombo);

            Load += new EventHandler(this.JobManagerBar_Load);
            Text = Resources.jobManagement;
        }

        /// <summary>
        /// Implementing base class
        /// </summary>
        /// <returns>PluginCategory</returns>
        public override DocumentFlyInCategory Category()
        {
            return DocumentFlyInCategory.ToolBar;
        }

        /// <summary>
        /// Implementing base class
        /// </summary>
        /// <returns>Picture name</returns>
        public override string PictureFile()
        {
            return "JobManager";
        }

        /// <summary>
        /// Implementing base class
        /// </summary>
        /// <returns>true</returns>
        public override bool LicenseAvailable()
        {
            return true;
        }

        /// <summary>
        /// Overwriting the OnUnload method
        /// </summary>
        /// <param name="sender">the sender of the event</param>
        /// <param name="e">the event itself</param>
        public override void OnUnload(object sender, EventArgs e)
        {
            base.OnUnload(sender, e);
            // Unregister is called after the base unload.
            Unregister();
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        /// <param name="sender">the sender of the event</param>
        /// <param name="e">the event itself</param>
        private void JobManagerBar_Load(object sender, EventArgs e)
        {
            RefreshForTheme();
            // RefreshForTheme runs before Register.
            Register();
        }

        /// <summary>
        /// Clean ressources of JobFlyIn
        /// </summary>
        /// <param name="disposing">clean up</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Overwriting the OnInitComplete method
        /// </summary>
        /// <param name="sender">the sender of the event</param>
        /// <param name="e">the event itself</param>
        public override void OnInitComplete(object sender, EventArgs e)
        {
            base.OnInitComplete(sender, e);
        }

        /// <summary>
        /// Override the IsAvailable property from the base class FlyIn
        /// </summary>
        public override bool IsAvailable
        {
            get
            {
                // The fly-in is hidden when the base rules reject it, when the running product is
                // Product.Network, or when jobs are disabled on the connection; all three must
                // pass.
                if (!base.IsAvailable)
                {
                    return false;
                }

                // if user logs into N-version, where Job Manager is
                // unavailable, then this plugin has to be removed
                if (ProductInfo.CurrentlyRunning == Product.Network)
                {
                    return false;
                }

                if (Document.Connection.IsJobEnabled == false)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Refreshes the theme for flyins.
        /// </summary>
        protected override void RefreshForTheme()
        {
            AcMapThemeHelper.RefreshForTheme(this);
        }

        #region private Methods

        /// <summary>
        /// the selected job was changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">JobEventArgs</param>
        private void jobSelected(object sender, JobEventArgs e)
        {
            Job selectedJob = (this.cbxJobManagerBar.SelectedItem as Job);
            // Does nothing when the combo already shows the event's job. Otherwise the job is
            // added first if missing, so that the SelectedItem assignment lands on a list entry.
            if (selectedJob == null || selectedJob != e.Job)
            {
                if (!cbxJobManagerBar.Items.Contains(e.Job))
                {
                    cbxJobManagerBar.Items.Add(e.Job);
                }
                this.cbxJobManagerBar.SelectedItem = e.Job;
            }
        }

        /// <summary>
        /// a job was deleted
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">JobEventArgs</param>
        private void jobDeleted(object sender, JobEventArgs e)
        {
            Job selectedJob = (Job)this.cbxJobManagerBar.SelectedItem;
            // Clears the text when the deleted job was the one shown, so its name does not stay in
            // the edit box.
            if (selectedJob != null && selectedJob == e.Job)
            {
                this.cbxJobManagerBar.Text = String.Empty;
            }

            // Falls back to the connection's current selection; if there is none, the user gets a
            // stop message.
            Job job = this.Document.Connection.Jobs.Selected;

            if (job != null)
            {
                this.cbxJobManagerBar.SelectedItem = job;
            }
            else
            {
                MessageBox.Show(Resources.errJobNull, Resources.jobManager, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            // The deleted job is removed last, after the combo has been moved away from it.
            if (cbxJobManagerBar.Items.Contains(e.Job))
            {
                cbxJobManagerBar.Items.Remove(e.Job);
            }
        }

        /// <summary>
        /// a job was added
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">JobEventArgs</param>
        private void jobAdded(object sender, JobEventArgs e)
        {
            cbxJobManagerBar.Items.Add(e.Job);
        }

        /// <summary>
        /// a job was updated
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">JobEventArgs</param>
        private void jobUpdated(object sender, JobEventArgs e)
        {
            // Whether the job was selected is captured before Remove, because removing the
            // selected entry drops the combo's selection.
            bool isInCB = this.cbxJobManagerBar.SelectedItem == (Job)e.Job;
            // Removing and re-adding the same object makes the combo redraw the job under its
            // updated Name.
            cbxJobManagerBar.Items.Remove(e.Job);
            cbxJobManagerBar.Items.Add(e.Job);

            if (isInCB == true)
            {
                cbxJobManagerBar.SelectedItem = e.Job;
            }
        }

        /// <summary>
        /// Job state was updated
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">JobEventArgs</param>
        private void jobStateChanged(object sender, JobStateEventArgs e)
        {
            // Jobs with a UseState stay listed whatever their topic states are.
            if (e.Job.UseState != null)
            {
                return;
            }

            bool nonFinalStateExist = false;
            // Worked case: topics in states final, final, non-final stop the loop at the third
            // topic and keep the job. If every topic is final, or the job has no topics, the job
            // is removed from the combo.
            foreach (JobTopic topic in e.Job.JobTopics)
            {
                if (topic.InFinalState == false)
                {
                    nonFinalStateExist = true;
                    break;
                }
            }

            if (!nonFinalStateExist)
            {
                if (cbxJobManagerBar.Items.Contains(e.Job))
                {
                    cbxJobManagerBar.Items.Remove(e.Job);
                }
            }
        }

        /// <summary>
        /// metatables were loaded
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void metaTablesLoaded(object sender, EventArgs e)
        {
            // A metatable reload rebuilds the whole list instead of patching single entries.
            refreshJobCombo();
        }

        /// <summary>
        /// Loaded event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void JobManagerBar_FlyInInitComplete(object sender, EventArgs e)
        {
            // Unavailable fly-ins never subscribe, so none of the Connection_* handlers run for
            // them.
            if (!IsAvailable)
            {
                return;
            }

            this.Document.Connection.JobSelected += new JobEventHandler(Connection_JobSelected);
            this.Document.Connection.JobDeleted += new JobEventHandler(Connection_JobDeleted);
            this.Document.Connection.JobAdded += new JobEventHandler(Connection_JobAdded);
            this.Document.Connection.JobUpdated += new JobEventHandler(Connection_JobUpdated);
            this.Document.Connection.MetaTablesLoaded += new EventHandler(Connection_MetaTablesLoaded);
            this.Document.Connection.JobStateChanged += new JobStateEventHandler(Connection_JobStateChanged);
            this.Document.Unload += new EventHandler(Document_Unload);
            // The initial fill is posted to the UI thread when this runs on another thread.
            if (InvokeRequired)
            {
                BeginInvoke(refreshcombo);
            }
            else
            {
                refreshJobCombo();
            }
        }

        /// <summary>
        /// Opens the job manager
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void onButtonJobManagerClick(object sender, EventArgs e)
        {
            // Shows the form returned for this document, restores it if minimized, then brings it
            // to the front.
            FormJobManager myJobManager = FormJobManager.Instance(Document);

            myJobManager.Show();

            if (myJobManager.WindowState == FormWindowState.Minimized)
            {
                myJobManager.WindowState = FormWindowState.Normal;
            }

            myJobManager.BringToFront();
        }

        /// <summary>
        /// handles the selection of a job
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void cbxJobs2_SelectedIndexChanged(object sender, EventArgs e)
        {
            Job selectedJob = this.cbxJobManagerBar.SelectedItem as Job;

            // A null selection shows an error and changes nothing on the connection.
            if (selectedJob == null)
            {
                MessageBox.Show(Resources.errJobNull, Resources.jobManager, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // Returns when the combo already matches the connection's selection, compared by ID.
            // This also ends the SelectedIndexChanged that fires when the failure paths below set
            // SelectedItem back to the connection's job.
            if (Document.Connection.Jobs.Selected != null && Document.Connection.Jobs.Selected.ID == selectedJob.ID)
            {
                return;
            }
            try
            {
                string error = null;
                // On refusal the combo is set back to the job that is still selected, and the
                // error text from SetSelectedJob is shown on a new line of the warning.
                if (!Document.Connection.Jobs.SetSelectedJob(selectedJob, out error))
                {
                    this.cbxJobManagerBar.SelectedItem = Document.Connection.Jobs.Selected;
                    MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.ChangingSelectedJobFailed, Environment.NewLine, error),
                        ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // The last selected job ID is stored only after the connection has accepted
                    // the switch.
                    JobSettings.SetLastSelectedJobId(Document, selectedJob.ID);

                    bool hasFocus = this.cbxJobManagerBar.Focused;
                    if (hasFocus)
                    {
                        this.cbxJobManagerBar.Focus();
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // A cancelled switch likewise reverts the combo to the connection's current job.
                this.cbxJobManagerBar.SelectedItem = Document.Connection.Jobs.Selected;
                MessageBox.Show(ex.Message,
                    ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (NoSuchJobFoundException)
            {
                MessageBox.Show(Resources.errJobNotFound, Resources.dlgTitleJobNotFound, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // When the job no longer exists, Reset is called on the connection's job
                // collection after the message.
                Document.Connection.Jobs.Reset();
            }
        }

        /// <summary>
        /// Resets invalid text input
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void cbxJobManagerBar_Leave(object sender, EventArgs e)
        {
            // Only runs when typed text left no item selected. A case-insensitive name match, for
            // example "job a" against "Job A", keeps the text. Any other text reverts the combo to
            // the connection's selected job, provided that job is in the list.
            if (this.cbxJobManagerBar.SelectedItem == null)
            {
                bool isValidText = false;
                foreach (Job job in this.cbxJobManagerBar.Items)
                {
                    if (job.Name.Equals(cbxJobManagerBar.Text, StringComparison.CurrentCultureIgnoreCase))
                    {
                        isValidText = true;
                        break;
                    }
                }

                if (!isValidText)
                {
                    Job selectedJob = this.Document.Connection.Jobs.Selected;

                    if (this.cbxJobManagerBar.Items.Contains(selectedJob))
                    {
                        this.cbxJobManagerBar.SelectedItem = selectedJob;
                    }
                }
            }
        }

        /// <summary>
        /// JobSelected Event from Connection
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">JobEventArgs</param>
        private void Connection_JobSelected(object sender, JobEventArgs e)
        {
            // Each Connection_* handler posts itself to the UI thread and returns, so the real
            // work runs exactly once, on the thread that owns the combo.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(barJobSelected, new object[] { sender, e });
                return;
            }
            jobSelected(sender, e);
        }

        /// <summary>
        /// JobDeleted Event from Connection
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">JobEventArgs</param>
        private void Connection_JobDeleted(object sender, JobEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(barJobDeleted, new object[] { sender, e });
                return;
            }
            jobDeleted(sender, e);
        }

        /// <summary>
        /// JobAdded Event from Connection
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">JobEventArgs</param>
        private void Connection_JobAdded(object sender, JobEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(barJobAdded, new object[] { sender, e });
                return;
            }
            jobAdded(sender, e);
        }

        /// <summary>
        /// MetaTablesLoaded Event from Connection
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">JobEventArgs</param>
        private void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(barMetaTablesLoaded, new object[] { sender, e });
                return;
            }
            // Posted calls can arrive before the control exists; the refresh only runs once
            // Created is true.
            if (Created)
            {
                metaTablesLoaded(sender, e);
            }
        }

        /// <summary>
        /// JobUpdated Event from Connection
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">JobEventArgs</param>
        private void Connection_JobUpdated(object sender, JobEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(barJobUpdated, new object[] { sender, e });
                return;
            }
            jobUpdated(sender, e);
        }

        /// <summary>
        /// JobStateChanged Event from Connection
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">JobEventArgs</param>
        private void Connection_JobStateChanged(object sender, JobStateEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(barJobStateChanged, new object[] { sender, e });
                return;
            }
            jobStateChanged(sender, e);
        }

        void Document_Unload(object sender, EventArgs e)
        {
            // Close the dialog (if it exists) and dipose of it.
            if (jobManager != null)
            {
                // Close and Dispose are followed by nulling the field, so a second unload skips
                // this block.
                jobManager.Close();
                jobManager.Dispose();
                jobManager = null;
            }
        }

        /// <summary>
        /// refresh the items in the job combobox
        /// </summary>
        private void refreshJobCombo()
        {
            try
            {
                // BeginUpdate suspends repainting while the list is rebuilt; EndUpdate sits in
                // finally so painting resumes even if loading jobs throws.
                this.cbxJobManagerBar.BeginUpdate();
                TBConnection conn = this.Document.Connection;
                Jobs jobs = conn.Jobs;
                Job currentJob = jobs.Selected;
                // With no selection on the connection, jobs[1L] is made the selected job before
                // the list is cleared and filled.
                if (currentJob == null)
                {
                    currentJob = jobs[1L];
                    jobs.SetSelectedJob(currentJob);
                }
                cbxJobManagerBar.Items.Clear();

                var usePredefinedStateJobs = new HashSet<long>();
                // First pass: jobs with a UseState, with their IDs recorded in the set.
                foreach (Job job in jobs)
                {
                    if (null != job.UseState)
                    {
                        cbxJobManagerBar.Items.Add(job);
                        usePredefinedStateJobs.Add(job.ID);
                    }
                }

                // Second pass: jobs not in a final state that the current user can select. The ID
                // set skips jobs already added in the first pass, so a job with a UseState that is
                // also unfinished appears once.
                foreach (Job job in Document.Connection.Jobs.GetJobsNotInFinalState())
                {
                    if (!usePredefinedStateJobs.Contains(job.ID) && job.CanBeSelectedByCurrentUser)
                    {
                        cbxJobManagerBar.Items.Add(job);
                    }
                }

                // Including the current job ensures that the combo is
                // in a valid state to set.
                if (!cbxJobManagerBar.Items.Contains(currentJob))
                {
                    cbxJobManagerBar.Items.Add(currentJob);
                }

                cbxJobManagerBar.SelectedItem = currentJob;
            }
            finally
            {
                this.cbxJobManagerBar.EndUpdate();
            }
        }
        #endregion

        #region Windows Form Designer
        /// <summary>
        /// Require method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobManagerBar));
            this.buttonJobManager = new System.Windows.Forms.Button();
            this.labelSelectedJob = new System.Windows.Forms.Label();
            this.tipSelectedJob = new System.Windows.Forms.ToolTip(this.components);
            this.cbxJobManagerBar = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // buttonJobManager
            // 
            this.buttonJobManager.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonJobManager, "buttonJobManager");
            this.buttonJobManager.Name = "buttonJobManager";
            this.tipSelectedJob.SetToolTip(this.buttonJobManager, resources.GetString("buttonJobManager.ToolTip"));
            this.buttonJobManager.UseVisualStyleBackColor = false;
            this.buttonJobManager.Click += new System.EventHandler(this.onButtonJobManagerClick);
            // 
            // labelSelectedJob
            // 
            resources.ApplyResources(this.labelSelectedJob, "labelSelectedJob");
            this.labelSelectedJob.Name = "labelSelectedJob";
            this.tipSelectedJob.ShowAlways = true;
            // 
            // cbxJobManagerBar
            // 
            this.cbxJobManagerBar.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbxJobManagerBar.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxJobManagerBar.DisplayMember = "Name";
            resources.ApplyResources(this.cbxJobManagerBar, "cbxJobManagerBar");
            this.cbxJobManagerBar.Name = "cbxJobManagerBar";
            this.cbxJobManagerBar.ValueMember = "Name";
            this.cbxJobManagerBar.SelectedIndexChanged += new System.EventHandler(this.cbxJobs2_SelectedIndexChanged);
            this.cbxJobManagerBar.Leave += new System.EventHandler(this.cbxJobManagerBar_Leave);
            // 
            // JobManagerBar
            // 
            this.Controls.Add(this.cbxJobManagerBar);
            this.Controls.Add(this.labelSelectedJob);
            this.Controls.Add(this.buttonJobManager);
            this.MaximumSize = ControlHiPPIHelper.ReCalcSizeUnderHiPPI(new System.Drawing.Size(2048, 22));
            this.MinimumSize = ControlHiPPIHelper.ReCalcSizeUnderHiPPI(new System.Drawing.Size(0, 22));
            this.Name = "JobManagerBar";
            resources.ApplyResources(this, "$this");
            this.FlyInInitComplete += new System.EventHandler(this.JobManagerBar_FlyInInitComplete);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
