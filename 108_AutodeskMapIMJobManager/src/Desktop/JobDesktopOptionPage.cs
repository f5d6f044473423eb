/*
 * Job Manager page of the document options dialog. On Load it shows a lease warning only when a
 * leased job exists, fills the combo with the connection's jobs that have a UseState (sorted by
 * name), and then reads the stored preselect option and default job ID into the controls. On
 * Unload, unless the dialog was cancelled, it writes the radio choice and the combo's job ID back
 * through JobSettings. Only admins can change the combo, and then only while the default-job radio
 * button is checked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using StringComparer = Autodesk.Map.IM.Collections.Comparers.StringComparer;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.JobManager.Properties;

using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.JobManager.Desktop
{
    /// <summary>
    /// Options dialog for the Job Manager
    /// </summary>
    public partial class JobDesktopOptionPage : DocumentOptionPage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JobDesktopOptionPage()
        {
            InitializeComponent();

            // The scaling base is set after InitializeComponent so the designer's layout is
            // rescaled from the standard DPI to the current one.
            AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            AutoScaleMode = AutoScaleMode.Dpi;

            PerformLayout();

            Load += new EventHandler(JobOptions_Load);
            Unload += new UnloadEventHandler(JobOptions_Unload);
        }


        /// <summary>
        /// The option page is only available if the connection supports jobs.
        /// Use <see cref="Document.Connection"/> to get this information.
        /// </summary>
        public override bool IsPlugInAvailable
        {
            get
            {
                // Hides the page entirely when the document's connection has no job support.
                return Document.Connection.SupportsJobs;
            }
        }

        /// <summary>
        /// Clean ressources of JobDesktopOptionPage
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

        #region private Methods
        private void JobOptions_Load(object sender, EventArgs e)
        {
            Text = Resources.jobOptionTitle;
            groupBoxMain.Text = Resources.jobOptionTitle;
            HelpContext = Resources.help_JobDesktopOptionPage;
            // With no leased job the whole warning group box is hidden instead of showing an empty
            // icon.
            if (Document.Connection.Jobs.GetLeasedJob() != null)
            {
                pictureBoxWarning.Image = IconAsImage.Warning;
            }
            else
            {
                groupBoxJobLeasedWarning.Visible = false;
            }

            if (!Application.User.IsAdmin)
            {
                comboBoxJobStates.Enabled = false;
            }
            else
            {
                // Binding Enabled to the radio's Checked keeps the combo usable only while the
                // default-job option is chosen; it follows the radio in both directions without
                // extra handlers.
                comboBoxJobStates.DataBindings.Add("Enabled", radioButtonOpenDefaultJobState, "Checked");
            }

            // Only jobs whose UseState is not null can be picked as the default job.
            List<Job> jobList = new List<Job>();
            foreach (Job job in Document.Connection.Jobs)
            {
                if (job.UseState != null)
                {
                    jobList.Add(job);
                }
            }

            jobList.Sort(delegate(Job x, Job y) { return StringComparer.Instance.Compare(x.Name, y.Name); });
            comboBoxJobStates.DataSource = jobList;
            // Must run after DataSource is assigned, because readOptions matches the stored ID
            // against the combo's Items.
            readOptions();
        }

        private void JobOptions_Unload(object sender, CancelEventArgs e)
        {
            //if the form was cancelled, do not process
            if (e.Cancel)
            {
                return;
            }
            saveOptions();
        }

        /// <summary>
        /// readOptions reads the job options and sets the controls accordingly.
        /// </summary>
        private void readOptions()
        {
            JobSettings.PreselectJobOption preselectJobOption = JobSettings.GetPreselectJobOption(Document);
            // Any other stored value leaves both radio buttons unchecked.
            if (preselectJobOption == JobSettings.PreselectJobOption.OpenDefaultJob)
            {
                radioButtonOpenDefaultJobState.Checked = true;
            }
            else if (preselectJobOption == JobSettings.PreselectJobOption.OpenLastOpenedJob)
            {
                radioButtonOpenLastOpenedJob.Checked = true;
            }

            long defaultJob = JobSettings.GetDefaultJobId(Document);
            // If no listed job has the stored ID, for example when it is 42 and no job in the list
            // has ID 42, the combo keeps the selection it got from the data binding.
            foreach (Job job in comboBoxJobStates.Items)
            {
                if (job.ID == defaultJob)
                {
                    comboBoxJobStates.SelectedItem = job;
                }
            }
        }

        /// <summary>
        /// saveOptions saves all UI options.
        /// </summary>
        private void saveOptions()
        {
            // Falls back to OpenDefaultJob when neither radio button is checked.
            JobSettings.PreselectJobOption preselectJobOption = JobSettings.PreselectJobOption.OpenDefaultJob;
            if (radioButtonOpenDefaultJobState.Checked)
            {
                preselectJobOption = JobSettings.PreselectJobOption.OpenDefaultJob;
            }
            else if (radioButtonOpenLastOpenedJob.Checked)
            {
                preselectJobOption = JobSettings.PreselectJobOption.OpenLastOpenedJob;
            }

            JobSettings.SetPreselectJobOption(Document, preselectJobOption);

            Job selectedJob = (Job)comboBoxJobStates.SelectedItem;
            // SelectedItem is null when no job qualified for the list; the stored default job ID
            // is then left as it was.
            if (selectedJob != null)
            {
                JobSettings.SetDefaultJobId(Document, selectedJob.ID);
            }
        }
        #endregion
    }
}
