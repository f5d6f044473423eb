/*
 * Shows a wait dialog that polls a caller-supplied completion delegate once a second and closes
 * with whatever DialogResult that delegate reports. The Cancel button calls a caller-supplied
 * cancel delegate, then turns the progress bar into a 60-step countdown and closes the dialog
 * itself if the operation is still not done. CompletedMethod and CancelMethod must be set before
 * the dialog is shown, because the timer and the button invoke them directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    public class PleaseWaitDlg : Form
    {
        public PleaseWaitDlg()
        {
            InitializeComponent();
            // Localisation runs after InitializeComponent, so the key-like texts the designer code
            // sets are already on the controls when LocaliseControl replaces them.
            m_provider = ProjectProviderPrimaveraP6.Provider;
            m_provider.LocaliseControl(this);
            // Both timers tick every 1000 ms, so the cancel fallback's 60 ticks allow about a
            // minute before the dialog is forced shut.
            this.m_ensureCancelCloses.Interval = 1000;
            this.m_ensureCancelCloses.Tick += new EventHandler(CancelCloses_Tick);
            this.m_checkCompleted.Interval = 1000;
            this.m_checkCompleted.Tick += new EventHandler(CheckCompleted);
        }

        void CancelCloses_Tick(object sender, EventArgs e)
        {
            // Cancel_Clicked resets the bar to 0 with a maximum of 60, and each tick adds exactly
            // 1, so the value reaches 60 after the 60th tick.
            m_activity.Value += 1;
            if (m_activity.Value == 60)
            {
                Close();
                m_checkCompleted.Stop();
                m_ensureCancelCloses.Stop();
            }
        }

        void CheckCompleted(object sender, EventArgs e)
        {
            // Abort is the default; the delegate overwrites it through the ref parameter when it
            // reports completion.
            DialogResult theResult = DialogResult.Abort;
            if (Visible)
            {
                if (m_hasCompleted(ref theResult))
                {
                    DialogResult = theResult;
                    Close();
                }
            }
            else
            {
                // Once the form is hidden there is nothing left to poll, so the timer stops
                // itself.
                m_checkCompleted.Stop();
            }
        }

        private void PleaseWaitDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (CancelClicked)
            {
                // After Cancel, the result is forced to Cancel whether the dialog closes through
                // the completion delegate or through the countdown timeout.
                DialogResult = DialogResult.Cancel;
            }
            m_checkCompleted.Stop();
            m_ensureCancelCloses.Stop();
        }

        #region Delegates

        /// <summary>
        /// Returns true when the operation has finished and writes the DialogResult the dialog
        /// should close with.
        /// </summary>
        public delegate bool WaitOperationCompletedDelegate(ref DialogResult result);
        public delegate void CancelMethodDelegate();

        public WaitOperationCompletedDelegate CompletedMethod
        {
            get { return m_hasCompleted;  }
            set { m_hasCompleted = value; }
        }

        public CancelMethodDelegate CancelMethod
        {
            get { return m_cancelMethod; }
            set { m_cancelMethod = value;  }
        }

        #endregion

        void PleaseWaitDlg_Shown(object sender, EventArgs e)
        {
            m_btnCancel.Enabled = true;
            // Polling starts only once the dialog is on screen, so the completion delegate is
            // never called before the dialog is displayed.
            m_checkCompleted.Start();
        }

        private void Cancel_Clicked(object sender, EventArgs e)
        {
            m_lblInfo.Text = m_provider.LocaliseString("tlplug_PrimaveraWS_PleaseWait_Cancelling");
            // The cancel delegate runs on the UI thread; the dialog then stays open until the
            // completion check or the 60-tick timeout closes it.
            m_cancelMethod();
            m_ensureCancelCloses.Start();
            m_btnCancel.Enabled = false;
            m_dialogCancelled = true;
            m_activity.Minimum = 0;
            m_activity.Maximum = 60;
            m_activity.Value = 0;
            // Switches from Marquee to Continuous so the countdown toward the forced close is
            // visible.
            m_activity.Style = ProgressBarStyle.Continuous;
        }

        public bool CancelClicked { get { return m_dialogCancelled; } }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_lblInfo = new System.Windows.Forms.Label();
            this.m_activity = new System.Windows.Forms.ProgressBar();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 0;
            // 
            // m_lblInfo
            // 
            this.m_lblInfo.AutoSize = true;
            this.m_lblInfo.Location = new System.Drawing.Point(10, 14);
            this.m_lblInfo.Name = "m_lblInfo";
            this.m_lblInfo.Size = new System.Drawing.Size(118, 13);
            this.m_lblInfo.TabIndex = 0;
            this.m_lblInfo.Text = "<< Please Wait Text >>";
            // 
            // m_activity
            // 
            this.m_activity.Location = new System.Drawing.Point(13, 35);
            this.m_activity.Name = "m_activity";
            this.m_activity.Size = new System.Drawing.Size(259, 23);
            this.m_activity.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.m_activity.TabIndex = 1;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(197, 70);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "tlplug_PrimaveraWS_PleaseWait_Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.Cancel_Clicked);
            // 
            // PleaseWaitDlg
            // 
            this.ClientSize = new System.Drawing.Size(284, 105);
            this.ControlBox = false;
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_activity);
            this.Controls.Add(this.m_lblInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PleaseWaitDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "tlplug_PrimaveraWS_PleaseWait_Title";
            this.Shown += new System.EventHandler(this.PleaseWaitDlg_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PleaseWaitDlg_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private PleaseWaitDlg.WaitOperationCompletedDelegate m_hasCompleted;
        private PleaseWaitDlg.CancelMethodDelegate m_cancelMethod;
        private System.Windows.Forms.Timer m_checkCompleted = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer m_ensureCancelCloses = new System.Windows.Forms.Timer();
        private bool m_dialogCancelled = false;
        private ProjectProviderPrimaveraP6 m_provider;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar m_activity;
        public System.Windows.Forms.Label m_lblInfo;
        public System.Windows.Forms.Button m_btnCancel;
    }
}
