/*
 * Lets the user choose whether opening a document preselects a fixed default job or the last
 * opened job, and which job is the default. On load, jobs that have a use state are sorted by name
 * into the combo, the lease warning is shown only while a leased job exists, and the combo stays
 * enabled only for admins; the stored settings are then read into the controls. On an uncancelled
 * unload the radio choice and the selected job are written back through JobSettings. The admin
 * flag set on load decides whether the radio button handler may later toggle the combo.
 */
namespace Autodesk.Map.IM.JobManager.Web
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Map.IM.Collections.Comparers;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Jobs3;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.Events;
    using Autodesk.Map.IM.Forms.OptionPages;
    using Autodesk.Map.IM.ImageResources.Web;
    using Button = Autodesk.Map.IM.Forms.Button;
    using ComboBox = Autodesk.Map.IM.Forms.ComboBox;
    using Label = Autodesk.Map.IM.Forms.Label;
    using RadioButton = Autodesk.Map.IM.Forms.RadioButton;

    /// <summary>
    /// Web Job Option Page in Option Manager Dialog.
    /// </summary>
    public class JobWebOptionPage : DocumentOptionPage
    {
        #region Member variables

        private Autodesk.Map.IM.Forms.GroupBox grpJobLeaseOptions;
        private Autodesk.Map.IM.Forms.RadioButton radioButtonOpenDefaultJobState;
        private Autodesk.Map.IM.Forms.RadioButton radioButtonOpenLastOpenedJob;
        private Autodesk.Map.IM.Forms.ComboBox comboBoxJobStates;
        private Autodesk.Map.IM.Forms.Panel panelLeaseOption;
        private Autodesk.Map.IM.Forms.Label label2;
        private Autodesk.Map.IM.Forms.GroupBox groupBoxWarning;
        private Autodesk.Map.IM.Forms.PictureBox pictureBoxWarning;
        private Autodesk.Map.IM.Forms.Label label3;

        /// <summary>
        /// Set true only for admins during load; without it the radio handler does nothing, so the
        /// combo disabled for non-admins stays disabled whichever radio button is checked.
        /// </summary>
        private bool mantainCbxJobStatesEnabled;
        #endregion

        #region Event handlers

        /// <summary>
        /// Event Handler for page load.
        /// </summary>
        private void JobOptions_Load(object sender, EventArgs e)
        {
            this.Text = Properties.Resources.job;
            this.HelpUrl = Properties.Resources.help_JobDesktopOptionPage;
            // With no leased job the warning box is hidden and the lease panel takes over its
            // location, so no empty gap is left above the options.
            if (this.Document.Connection.Jobs.GetLeasedJob() != null)
            {
                this.pictureBoxWarning.PictureFile = "warning_16";
            }
            else
            {
                this.panelLeaseOption.Location = this.groupBoxWarning.Location;
                this.groupBoxWarning.Visible = false;
            }

            if (!this.Application.User.IsAdmin)
            {
                this.comboBoxJobStates.Enabled = false;
            }
            else
            {
                this.mantainCbxJobStatesEnabled = true;
            }

            // Only jobs with a use state are offered; each is keyed by its ID as a string so
            // readOptions can later select the stored default by key.
            List<Job> items = new List<Job>();
            foreach (Job job in this.Document.Connection.Jobs)
            {
                if (job.UseState != null)
                {
                    items.Add(job);
                }
            }

            // Sorting by name before adding gives the combo alphabetical order, since items appear
            // in the order added.
            items.Sort((x, y) => Autodesk.Map.IM.Collections.Comparers.StringComparer.Instance.Compare(x.Name, y.Name));

            foreach (Job job in items)
            {
                this.comboBoxJobStates.Items.Add(job.ID.ToString(), job.Name, job);
            }

            // Options are read only after the combo is filled, because selecting the default job
            // by key needs the items to exist.
            this.readOptions();
            this.Refresh();
        }

        /// <summary>
        /// Event Handler for unloading the page.
        /// </summary>
        private void JobOptions_Unload(object sender, CancelEventArgs e)
        {
            // A cancelled unload skips saving, leaving the stored settings untouched.
            if (e.Cancel)
            {
                return;
            }

            this.saveOptions();
        }

        /// <summary>
        /// Event Handler for changing the checked radio button.
        /// </summary>
        private void radioButtonOpenDefaultJobState_CheckedChanged(object sender, EventArgs e)
        {
            if (this.mantainCbxJobStatesEnabled)
            {
                this.comboBoxJobStates.Enabled = this.radioButtonOpenDefaultJobState.Checked;
                this.Refresh();
            }
        }
        #endregion

        #region Private members

        /// <summary>
        /// Reads options from the DataBase.
        /// </summary>
        private void readOptions()
        {
            JobSettings.PreselectJobOption preselect = JobSettings.GetPreselectJobOption(this.Document);

            // A stored value matching neither case checks no radio button here, leaving the
            // designer's state in place.
            switch (preselect)
            {
                case JobSettings.PreselectJobOption.OpenDefaultJob:
                    this.radioButtonOpenDefaultJobState.Checked = true;
                    break;
                case JobSettings.PreselectJobOption.OpenLastOpenedJob:
                    this.radioButtonOpenLastOpenedJob.Checked = true;
                    break;
            }

            long defaultJobId = JobSettings.GetDefaultJobId(this.Document);
            // The key is the ID in string form, matching the keys added on load; for example a
            // stored ID 42 selects the item keyed "42".
            this.comboBoxJobStates.Items.SelectedKey = Convert.ToString(defaultJobId);
        }

        /// <summary>
        /// Saves options to the DataBase.
        /// </summary>
        private void saveOptions()
        {
            // OpenDefaultJob is the fallback when neither radio button is checked.
            JobSettings.PreselectJobOption val = JobSettings.PreselectJobOption.OpenDefaultJob;

            if (this.radioButtonOpenDefaultJobState.Checked)
            {
                val = JobSettings.PreselectJobOption.OpenDefaultJob;
            }
            else if (this.radioButtonOpenLastOpenedJob.Checked)
            {
                val = JobSettings.PreselectJobOption.OpenLastOpenedJob;
            }

            JobSettings.SetPreselectJobOption(this.Document, val);

            // The tag holds the Job added on load; when nothing is selected the default job ID is
            // not written, so the previously stored one remains.
            Job job = (Job)this.comboBoxJobStates.Items.SelectedTag;
            if (job != null)
            {
                JobSettings.SetDefaultJobId(this.Document, job.ID);
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobWebOptionPage));
            this.grpJobLeaseOptions = new Autodesk.Map.IM.Forms.GroupBox();
            this.panelLeaseOption = new Autodesk.Map.IM.Forms.Panel();
            this.comboBoxJobStates = new Autodesk.Map.IM.Forms.ComboBox();
            this.radioButtonOpenDefaultJobState = new Autodesk.Map.IM.Forms.RadioButton();
            this.label2 = new Autodesk.Map.IM.Forms.Label();
            this.radioButtonOpenLastOpenedJob = new Autodesk.Map.IM.Forms.RadioButton();
            this.groupBoxWarning = new Autodesk.Map.IM.Forms.GroupBox();
            this.pictureBoxWarning = new Autodesk.Map.IM.Forms.PictureBox();
            this.label3 = new Autodesk.Map.IM.Forms.Label();
            // 
            // grpJobLeaseOptions
            // 
            this.grpJobLeaseOptions.Controls.Add(this.panelLeaseOption);
            this.grpJobLeaseOptions.Controls.Add(this.groupBoxWarning);
            resources.ApplyResources(this.grpJobLeaseOptions, "grpJobLeaseOptions");
            // 
            // panelLeaseOption
            // 
            this.panelLeaseOption.Controls.Add(this.comboBoxJobStates);
            this.panelLeaseOption.Controls.Add(this.radioButtonOpenDefaultJobState);
            this.panelLeaseOption.Controls.Add(this.label2);
            this.panelLeaseOption.Controls.Add(this.radioButtonOpenLastOpenedJob);
            resources.ApplyResources(this.panelLeaseOption, "panelLeaseOption");
            // 
            // comboBoxJobStates
            // 
            this.comboBoxJobStates.AllowSelectionChangedEvent = null;
            resources.ApplyResources(this.comboBoxJobStates, "comboBoxJobStates");
            // 
            // radioButtonOpenDefaultJobState
            // 
            this.radioButtonOpenDefaultJobState.AllowCheckedChangedEvent = null;
            this.radioButtonOpenDefaultJobState.AllowClickEvent = null;
            resources.ApplyResources(this.radioButtonOpenDefaultJobState, "radioButtonOpenDefaultJobState");
            this.radioButtonOpenDefaultJobState.CheckedChanged += new System.EventHandler(this.radioButtonOpenDefaultJobState_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            // 
            // radioButtonOpenLastOpenedJob
            // 
            this.radioButtonOpenLastOpenedJob.AllowCheckedChangedEvent = true;
            this.radioButtonOpenLastOpenedJob.AllowClickEvent = null;
            resources.ApplyResources(this.radioButtonOpenLastOpenedJob, "radioButtonOpenLastOpenedJob");
            // 
            // groupBoxWarning
            // 
            this.groupBoxWarning.Controls.Add(this.pictureBoxWarning);
            this.groupBoxWarning.Controls.Add(this.label3);
            resources.ApplyResources(this.groupBoxWarning, "groupBoxWarning");
            // 
            // pictureBoxWarning
            // 
            this.pictureBoxWarning.IconSize = 16;
            resources.ApplyResources(this.pictureBoxWarning, "pictureBoxWarning");
            this.pictureBoxWarning.PictureFile = null;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            // 
            // JobWebOptionPage
            // 
            this.ContainerName = "radioButtonOpenLastOpenedJob";
            this.Controls.Add(this.grpJobLeaseOptions);
            resources.ApplyResources(this, "$this");
        }
        #endregion

        #region Public overrides

        /// <summary>
        /// Indicates if this plug-in is available or not.
        /// </summary>
        public override bool IsPlugInAvailable
        {
            get
            {
                // The page is offered only when the document's connection supports jobs.
                return this.Document.Connection.SupportsJobs;
            }
        }
        #endregion
    }
}
