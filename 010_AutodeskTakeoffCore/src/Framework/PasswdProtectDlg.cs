/*
 * Shows a modal dialog that asks for a project protection password twice and keeps it only when
 * both entries match. The two text-change handlers enable OK only while both boxes hold text. OK
 * compares the entries, stores the password and closes with DialogResult.OK, or clears it and
 * stays open on a mismatch. Cancel clears the stored value, so callers should read Password only
 * after an OK result.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.Framework.UI.Resources;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Framework
{
    /// <summary>
    /// Dialog for entering a password of the project protection.
    /// </summary>
    internal class PasswdProtectDlg : Form
    {
        /// <summary>
        /// Stays empty unless OK confirmed two matching entries; a mismatch or cancel resets it.
        /// </summary>
        private string              mPassword = string.Empty;
        private ITakeoffInstance    mTakeoffInstance = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PasswdProtectDlg(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
            InitializeComponent();

            // The settings font is applied only to the form's direct child controls;
            // takeoffInstance must not be null because it is dereferenced here.
            Font dialogFont = mTakeoffInstance.TakeoffSettings.DefaultFont;
            foreach (Control itemControl in Controls)
            {
                itemControl.Font = dialogFont;
            }

            // OK starts disabled until both boxes contain text.
            buttonOK.Enabled = false;
        }

        /// <summary>
        /// Gets or sets the entered password.
        /// </summary>
        public string Password
        {
            get
            {
                return mPassword;
            }
            set
            {
                // Sets only the stored value; the text boxes are not updated from it.
                mPassword = value;
            }
        }

        /// <summary>
        /// Clean-up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region datamember

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Handles 'buttonOK' event.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            string pass1 = PasswordText.Text;
            string pass2 = RePasswordText.Text;
            // The comparison is case-sensitive under the current thread culture, so "abc" and
            // "ABC" count as a mismatch.
            if (string.Compare(pass1, pass2, false, Thread.CurrentThread.CurrentCulture) == 0)
            {
                mPassword = pass1;
                // DialogResult is set before Close so the caller of ShowDialog sees OK.
                DialogResult = DialogResult.OK;

                this.Close();
            }
            else
            {
                mPassword = string.Empty;
                string message = FrameworkRes.STR_NOTMATCH_PASSWORD;
                // The dialog remains open after this message so the user can retype.
                MessageBox.Show(message);
            }
        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            mPassword = string.Empty;

            this.Close();
        }
        /// <summary>
        /// Both text handlers use the same rule, so the order in which the boxes are filled does
        /// not matter.
        /// </summary>
        private void RePasswordText_TextChanged(object sender, EventArgs e)
        {
            if (PasswordText.Text.Length > 0 && RePasswordText.Text.Length > 0)
                buttonOK.Enabled = true;
            else
                buttonOK.Enabled = false;
        }
        private void PasswordText_TextChanged(object sender, EventArgs e)
        {
            if (PasswordText.Text.Length > 0 && RePasswordText.Text.Length > 0)
                buttonOK.Enabled = true;
            else
                buttonOK.Enabled = false;
        }
        /// <summary>
        /// Selecting all on entry lets the next keystroke replace the old text.
        /// </summary>
        private void PasswordText_Enter(object sender, EventArgs e)
        {
            PasswordText.SelectAll();
        }

        private void RePasswordText_Enter(object sender, EventArgs e)
        {
            RePasswordText.SelectAll();
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required UI element.
        /// </summary>
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Label labelRePassword;
        private System.Windows.Forms.TextBox PasswordText;
        private System.Windows.Forms.TextBox RePasswordText;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswdProtectDlg));
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelRePassword = new System.Windows.Forms.Label();
            this.PasswordText = new System.Windows.Forms.TextBox();
            this.RePasswordText = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            // 
            // labelRePassword
            // 
            resources.ApplyResources(this.labelRePassword, "labelRePassword");
            this.labelRePassword.Name = "labelRePassword";
            // 
            // PasswordText
            // 
            resources.ApplyResources(this.PasswordText, "PasswordText");
            this.PasswordText.Name = "PasswordText";
            this.PasswordText.Enter += new System.EventHandler(this.PasswordText_Enter);
            this.PasswordText.TextChanged += new System.EventHandler(this.PasswordText_TextChanged);
            // 
            // RePasswordText
            // 
            resources.ApplyResources(this.RePasswordText, "RePasswordText");
            this.RePasswordText.Name = "RePasswordText";
            this.RePasswordText.Enter += new System.EventHandler(this.RePasswordText_Enter);
            this.RePasswordText.TextChanged += new System.EventHandler(this.RePasswordText_TextChanged);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // PasswdProtectDlg
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.RePasswordText);
            this.Controls.Add(this.PasswordText);
            this.Controls.Add(this.labelRePassword);
            this.Controls.Add(this.labelPassword);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswdProtectDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
