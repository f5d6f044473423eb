/*
 * Shows a modal alert with Yes and No buttons, a message and a "do not show this again" checkbox.
 * Callers set AlertMessage before showing it. On close, if an ITakeoffInstance was supplied, the
 * checkbox state is written to that instance's setting for the off-screen deletion alert.
 */
using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Entities.UI
{
    public class AlertDlgWithShowAgainOption : Autodesk.Takeoff.Utilities.Controls.BaseDlg
    {
        
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button mButtonYes;
        private System.Windows.Forms.Button mButtonNo;
        private System.Windows.Forms.Label mLabelAlert;
        private System.Windows.Forms.CheckBox mCheckBoxAlertDoNotShowThisAgain;
        private System.Windows.Forms.PictureBox pictureBox1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, layout and image come from the form's resources; Yes returns OK and is the Enter
        /// button, No returns Cancel and answers Esc.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertDlgWithShowAgainOption));
            this.mButtonYes = new System.Windows.Forms.Button();
            this.mButtonNo = new System.Windows.Forms.Button();
            this.mLabelAlert = new System.Windows.Forms.Label();
            this.mCheckBoxAlertDoNotShowThisAgain = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // mButtonYes
            // 
            this.mButtonYes.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.mButtonYes, "mButtonYes");
            this.mButtonYes.Name = "mButtonYes";
            this.mButtonYes.UseVisualStyleBackColor = true;
            // 
            // mButtonNo
            // 
            this.mButtonNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mButtonNo, "mButtonNo");
            this.mButtonNo.Name = "mButtonNo";
            this.mButtonNo.UseVisualStyleBackColor = true;
            // 
            // mLabelAlert
            // 
            resources.ApplyResources(this.mLabelAlert, "mLabelAlert");
            this.mLabelAlert.Name = "mLabelAlert";
            // 
            // mCheckBoxAlertDoNotShowThisAgain
            // 
            resources.ApplyResources(this.mCheckBoxAlertDoNotShowThisAgain, "mCheckBoxAlertDoNotShowThisAgain");
            this.mCheckBoxAlertDoNotShowThisAgain.Name = "mCheckBoxAlertDoNotShowThisAgain";
            this.mCheckBoxAlertDoNotShowThisAgain.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // AlertDlgWithShowAgainOption
            // 
            this.AcceptButton = this.mButtonYes;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.mButtonNo;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.mCheckBoxAlertDoNotShowThisAgain);
            this.Controls.Add(this.mLabelAlert);
            this.Controls.Add(this.mButtonNo);
            this.Controls.Add(this.mButtonYes);
            this.Name = "AlertDlgWithShowAgainOption";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public AlertDlgWithShowAgainOption()
        {
            InitializeComponent();
        }
        public AlertDlgWithShowAgainOption(ITakeoffInstance takeoffInstance)
        {
            InitializeComponent();
            mTakeoffInstance = takeoffInstance;
        }

        /// <summary>
        /// True unless the user ticked the "do not show again" checkbox.
        /// </summary>
        public bool ShowThisDlgAgain
        {
            get
            {
                if (mCheckBoxAlertDoNotShowThisAgain.Checked)
                    return false;
                else
                    return true;
            }
        }

        public string AlertMessage
        {
            get
            {
                return mLabelAlert.Text;
            }
            set
            {
                mLabelAlert.Text = value;
            }
        }

        /// <summary>
        /// Runs on every close, including No or Esc, so the choice is saved whichever button ends
        /// the dialog.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // After the parameterless constructor there is no instance, so callers must read
            // ShowThisDlgAgain themselves.
            if (mTakeoffInstance != null)
            {
                if (mCheckBoxAlertDoNotShowThisAgain.Checked)
                {
                    mTakeoffInstance.TakeoffSettings.ShowAlertForDeletingOffScreenInstance = false;
                }
                else
                {
                    mTakeoffInstance.TakeoffSettings.ShowAlertForDeletingOffScreenInstance = true;
                }
            } 
            
            base.OnClosed(e);
        }

        private void mButtonYes_Click(object sender, EventArgs e)
        {
            Close();
        }

        



        #region member points

        /// <summary>
        /// Stays null unless the second constructor was used.
        /// </summary>
        ITakeoffInstance mTakeoffInstance;

        #endregion
    }
}
