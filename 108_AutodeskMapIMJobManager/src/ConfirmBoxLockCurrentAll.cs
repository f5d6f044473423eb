/*
 * Asks the user how far a lock should reach: the current item only, all filtered items, or
 * nothing. Each button handler stores its choice in confirmBoxResult and closes the form. The
 * caller reads ConfirmBoxResult once the form has closed. If the form closes without a button
 * press, the result stays Cancel.
 */
namespace Autodesk.Map.IM.JobManager
{
    using System;

    /// <summary>
    /// summary description for FormConfirmBox.
    /// </summary>
    public class ConfirmBoxLockCurrentAll : Autodesk.Map.IM.Forms.DocumentForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Autodesk.Map.IM.Forms.Label label1;

        private Autodesk.Map.IM.Forms.Button btnLockCurrent;

        private Autodesk.Map.IM.Forms.Button btnLockAll;

        private Autodesk.Map.IM.Forms.Button btnCancel;

        /// <summary>
        /// Starts as Cancel, so closing the window without pressing a button reports Cancel.
        /// </summary>
        private Result confirmBoxResult = Result.Cancel;

        public enum Result
        {
            LockCurrent,
            LockAllFiltered,
            Cancel,
        }

        /// <summary>
        /// Only meaningful after the form has closed, since it holds the last button pressed.
        /// </summary>
        public Result ConfirmBoxResult
        {
            get
            {
                return confirmBoxResult;
            }
        }

        public ConfirmBoxLockCurrentAll(Autodesk.Map.IM.Forms.Document document)
            : base(document)
        {
            InitializeComponent();
        }

        private void btnLockCurrent_Click(object sender, EventArgs e)
        {
            this.confirmBoxResult = Result.LockCurrent;
            this.Close();
        }

        private void btnLockAll_Click(object sender, EventArgs e)
        {
            this.confirmBoxResult = Result.LockAllFiltered;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.confirmBoxResult = Result.Cancel;
            this.Close();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts and layout come from the resources, keyed by each control's name. The click
        /// handlers are wired here, so the constructor must call this before the form is used.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmBoxLockCurrentAll));
            this.label1 = new Autodesk.Map.IM.Forms.Label();
            this.btnLockCurrent = new Autodesk.Map.IM.Forms.Button();
            this.btnLockAll = new Autodesk.Map.IM.Forms.Button();
            this.btnCancel = new Autodesk.Map.IM.Forms.Button();
            resources.ApplyResources(this.label1, "label1");
            resources.ApplyResources(this.btnLockCurrent, "btnLockCurrent");
            this.btnLockCurrent.Click += new System.EventHandler(btnLockCurrent_Click);
            resources.ApplyResources(this.btnLockAll, "btnLockAll");
            this.btnLockAll.Click += new System.EventHandler(btnLockAll_Click);
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Click += new System.EventHandler(btnCancel_Click);
            this.ContainerName = "btnCancel";
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnLockCurrent);
            this.Controls.Add(this.btnLockAll);
            this.Controls.Add(this.btnCancel);
            resources.ApplyResources(this, "$this");
        }

        #endregion
    }
}
