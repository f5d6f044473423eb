using System;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.JobManager.Properties;

namespace Autodesk.Map.IM.JobManager.Web
{
    /// <summary>
    /// Class for the lease job form.
    /// This form is used to set a new lease time for a Job.
    /// </summary>
    internal class WebFormLeaseJobForm : DocumentForm
    {
        private Job job;
        private System.ComponentModel.IContainer components;
        private Label lblLease;
        private DateTimePicker dateTimePicker;
        private Button btnHelp;
        private Button btnCancel;
        private Button btNok;

        /// <summary>
        /// Ctor of WebFormLeaseJobForm
        /// <param name="doc"><see cref="Document" /></param>
        /// <param name="job"><see cref="Job"/> job which should leasing</param>
        /// </summary>
        internal WebFormLeaseJobForm(
            Document doc,
            Job job)
            : base(doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }
            this.InitializeComponent();

            // Prefill the end of the day reached after the default leasing time.
            DateTime leaseEnd = DateTime.Now + JobSettings.DefaultLeasingTime;
            // Midnight of the following day minus one second gives 23:59:59 on the lease-end day.
            // For example, 10:00 on the 5th plus a three-day default gives the 8th at 23:59:59.
            this.dateTimePicker.Value =
                new DateTime(leaseEnd.Year,
                    leaseEnd.Month,
                    leaseEnd.Day)
                .AddDays(1).Subtract(TimeSpan.FromSeconds(1));
            this.job = job;
        }

        /// <summary>
        /// Computed from DateTime.Now on every read, so the value shrinks while the dialog stays
        /// open. It is negative when the picked time has already passed.
        /// </summary>
        internal TimeSpan NewLeaseTime
        {
            get
            {
                return this.dateTimePicker.Value - DateTime.Now;
            }
        }

        internal Job Job { get { return this.job; } }

        private void btNok_Click(
            object sender,
            EventArgs e)
        {
            // Days truncates toward zero, so a lease of up to 99 days and 23:59:59 passes, and 100
            // days or more is refused.
            if (this.NewLeaseTime.Days > 99)
            {
                this.Application.MessageBox(
                    Resources.TimeSpanMaximumExceeded, Resources.jobManager);
                return;
            }
            this.Close(System.Windows.Forms.DialogResult.OK);
        }

        private void btnCancel_Click(
            object sender,
            EventArgs e)
        {
            this.Close(System.Windows.Forms.DialogResult.Cancel);
        }

        private void btnHelp_Click(
            object sender,
            EventArgs e)
        {
            this.Application.ShowHelp(Resources.help_FormLeaseJob);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(
            bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(WebFormLeaseJobForm));
            this.lblLease = new Label();
            this.dateTimePicker = new DateTimePicker();
            this.btnHelp = new Button();
            this.btnCancel = new Button();
            this.btNok = new Button();
            resources.ApplyResources(this.lblLease, "lblLease");
            this.dateTimePicker.Format = Autodesk.Map.IM.Forms.DateTimePickerFormat.DateAndTime;
            resources.ApplyResources(this.dateTimePicker, "dateTimePicker");
            this.dateTimePicker.Value = new DateTime(2006, 3, 29, 13, 59, 5, 77);
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            resources.ApplyResources(this.btNok, "btNok");
            this.btNok.Click += new EventHandler(this.btNok_Click);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.ContainerName = "dateTimePicker";
            this.Controls.Add(this.lblLease);
            this.Controls.Add(this.dateTimePicker);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btNok);
            resources.ApplyResources(this, "$this");
        }
        #endregion
    }
}
