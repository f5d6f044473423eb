using System;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.JobManager.Properties;

namespace Autodesk.Map.IM.JobManager.Web
{
    /// <summary>
    /// Class for the confirmation dialog before deleting a job.
    /// </summary>
    internal class WebFormDelete : DocumentForm
    {
        private System.ComponentModel.IContainer components;
        private Job job;
        private JobTopic jobtopic;
        private Label lblDeleteTitle;
        private Button btnCancel;
        private Button btnOK;
        private Button btnHelp;

        /// <summary>
        /// Ctor of Job WebFormDelete
        /// </summary>
        /// <param name="doc"><see cref="Document" /></param>
        /// <param name="job"><see cref="Job" />Job do delete.</param>
        /// <param name="labelText">Text for the lblDeleteTitle.</param>
        internal WebFormDelete(
            Document doc,
            Job job,
            string labelText)
            : base(doc)
        {
            // InitializeComponent creates the label, so the title can only be set after it.
            // labelText replaces the text loaded from the resources.
            this.InitializeComponent();
            // Each instance sets only one of job and jobtopic and leaves the other null. That
            // tells the caller which kind of object the confirmation is for.
            this.job = job;
            this.lblDeleteTitle.Text = labelText;
        }

        /// <summary>
        /// Ctor of JobTopic WebFormDelete
        /// </summary>
        /// <param name="doc"> <see cref="Document" /></param>
        /// <param name="jobtopic"><see cref="JobTopic" /></param>
        /// <param name="labelText">Text for the lblDeleteTitle.</param>
        internal WebFormDelete(
            Document doc,
            JobTopic jobtopic,
            string labelText)
            : base(doc)
        {
            // Same order as the job constructor, because the label exists only after
            // InitializeComponent.
            this.InitializeComponent();
            this.jobtopic = jobtopic;
            this.lblDeleteTitle.Text = labelText;
        }

        internal Job Job { get { return this.job; } }

        internal JobTopic JobTopic { get { return this.jobtopic; } }

        /// <summary>
        /// Nothing is deleted here. OK only closes the dialog, and the caller acts on the result
        /// together with Job or JobTopic.
        /// </summary>
        private void btnOK_Click(
            object sender,
            EventArgs e)
        {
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
            this.Application.ShowHelp(Resources.help_WebFormDelete);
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
                new System.ComponentModel.ComponentResourceManager(typeof(WebFormDelete));
            this.lblDeleteTitle = new Label();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.btnHelp = new Button();
            resources.ApplyResources(this.lblDeleteTitle, "lblDeleteTitle");
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.ContainerName = "btnHelp";
            this.Controls.Add(this.lblDeleteTitle);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnHelp);
            resources.ApplyResources(this, "$this");
        }
        #endregion
    }
}
