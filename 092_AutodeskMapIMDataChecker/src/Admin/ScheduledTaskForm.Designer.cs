namespace Autodesk.Map.IM.DataChecker.Admin
{
    partial class ScheduledTaskForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpChecks;
        private Autodesk.Map.IM.DataChecker.Desktop.DataChecksTreeView tvwDataChecks;
        private System.Windows.Forms.GroupBox gbxTask;
        private System.Windows.Forms.TextBox tbxTaskName;
        private System.Windows.Forms.Label lblTaskName;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grpSchedule;
        private System.Windows.Forms.TextBox timePicker;
        private System.Windows.Forms.Label lblTimePicker;
        private System.Windows.Forms.CheckBox cbxSunday;
        private System.Windows.Forms.CheckBox cbxSaturday;
        private System.Windows.Forms.CheckBox cbxFriday;
        private System.Windows.Forms.CheckBox cbxThursday;
        private System.Windows.Forms.CheckBox cbxWednesday;
        private System.Windows.Forms.CheckBox cbxTuesday;
        private System.Windows.Forms.CheckBox cbxMonday;
        private System.Windows.Forms.GroupBox gbxReport;
        private System.Windows.Forms.GroupBox gbxSMTP;
        private System.Windows.Forms.TextBox tbxSmtpPassword;
        private System.Windows.Forms.Label lblSmtpPassword;
        private System.Windows.Forms.Label lblSmtpUsername;
        private System.Windows.Forms.Label lblSmtpPort;
        private System.Windows.Forms.TextBox tbxSmtpPort;
        private System.Windows.Forms.TextBox tbxSmtpHost;
        private System.Windows.Forms.TextBox tbxSmtpUsername;
        private System.Windows.Forms.Label lblSmtpHost;
        private System.Windows.Forms.TextBox tbxRecipientEmailAddress;
        private System.Windows.Forms.Label lblRecipientEmailAddress;
        private System.Windows.Forms.CheckBox chkServerAuthentication;
        private System.Windows.Forms.TextBox tbxSmtpPasswordConfirm;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbxOriginatorEmailAddress;
        private System.Windows.Forms.Label lblOriginatorEmailAddress;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduledTaskForm));
            this.grpChecks = new System.Windows.Forms.GroupBox();
            this.tvwDataChecks = new Desktop.DataChecksTreeView();
            this.gbxTask = new System.Windows.Forms.GroupBox();
            this.grpSchedule = new System.Windows.Forms.GroupBox();
            this.timePicker = new System.Windows.Forms.TextBox();
            this.lblTimePicker = new System.Windows.Forms.Label();
            this.cbxSunday = new System.Windows.Forms.CheckBox();
            this.cbxSaturday = new System.Windows.Forms.CheckBox();
            this.cbxFriday = new System.Windows.Forms.CheckBox();
            this.cbxThursday = new System.Windows.Forms.CheckBox();
            this.cbxWednesday = new System.Windows.Forms.CheckBox();
            this.cbxTuesday = new System.Windows.Forms.CheckBox();
            this.cbxMonday = new System.Windows.Forms.CheckBox();
            this.tbxTaskName = new System.Windows.Forms.TextBox();
            this.lblTaskName = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gbxReport = new System.Windows.Forms.GroupBox();
            this.tbxOriginatorEmailAddress = new System.Windows.Forms.TextBox();
            this.lblOriginatorEmailAddress = new System.Windows.Forms.Label();
            this.gbxSMTP = new System.Windows.Forms.GroupBox();
            this.chkServerAuthentication = new System.Windows.Forms.CheckBox();
            this.tbxSmtpPasswordConfirm = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbxSmtpPassword = new System.Windows.Forms.TextBox();
            this.lblSmtpPassword = new System.Windows.Forms.Label();
            this.lblSmtpUsername = new System.Windows.Forms.Label();
            this.lblSmtpPort = new System.Windows.Forms.Label();
            this.tbxSmtpPort = new System.Windows.Forms.TextBox();
            this.tbxSmtpHost = new System.Windows.Forms.TextBox();
            this.tbxSmtpUsername = new System.Windows.Forms.TextBox();
            this.lblSmtpHost = new System.Windows.Forms.Label();
            this.tbxRecipientEmailAddress = new System.Windows.Forms.TextBox();
            this.lblRecipientEmailAddress = new System.Windows.Forms.Label();
            this.grpChecks.SuspendLayout();
            this.gbxTask.SuspendLayout();
            this.grpSchedule.SuspendLayout();
            this.gbxReport.SuspendLayout();
            this.gbxSMTP.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpChecks
            // 
            resources.ApplyResources(this.grpChecks, "grpChecks");
            this.grpChecks.Controls.Add(this.tvwDataChecks);
            this.grpChecks.Name = "grpChecks";
            this.grpChecks.TabStop = false;
            // 
            // tvwDataChecks
            // 
            this.tvwDataChecks.CheckBoxes = true;
            this.tvwDataChecks.Connection = null;
            resources.ApplyResources(this.tvwDataChecks, "tvwDataChecks");
            this.tvwDataChecks.Name = "tvwDataChecks";
            // 
            // gbxTask
            // 
            resources.ApplyResources(this.gbxTask, "gbxTask");
            this.gbxTask.Controls.Add(this.grpSchedule);
            this.gbxTask.Controls.Add(this.tbxTaskName);
            this.gbxTask.Controls.Add(this.lblTaskName);
            this.gbxTask.Name = "gbxTask";
            this.gbxTask.TabStop = false;
            // 
            // grpSchedule
            // 
            resources.ApplyResources(this.grpSchedule, "grpSchedule");
            this.grpSchedule.Controls.Add(this.timePicker);
            this.grpSchedule.Controls.Add(this.lblTimePicker);
            this.grpSchedule.Controls.Add(this.cbxSunday);
            this.grpSchedule.Controls.Add(this.cbxSaturday);
            this.grpSchedule.Controls.Add(this.cbxFriday);
            this.grpSchedule.Controls.Add(this.cbxThursday);
            this.grpSchedule.Controls.Add(this.cbxWednesday);
            this.grpSchedule.Controls.Add(this.cbxTuesday);
            this.grpSchedule.Controls.Add(this.cbxMonday);
            this.grpSchedule.Name = "grpSchedule";
            this.grpSchedule.TabStop = false;
            // 
            // timePicker
            // 
            resources.ApplyResources(this.timePicker, "timePicker");
            this.timePicker.Name = "timePicker";
            // 
            // lblTimePicker
            // 
            resources.ApplyResources(this.lblTimePicker, "lblTimePicker");
            this.lblTimePicker.Name = "lblTimePicker";
            // 
            // cbxSunday
            // 
            resources.ApplyResources(this.cbxSunday, "cbxSunday");
            this.cbxSunday.Name = "cbxSunday";
            this.cbxSunday.UseVisualStyleBackColor = true;
            // 
            // cbxSaturday
            // 
            resources.ApplyResources(this.cbxSaturday, "cbxSaturday");
            this.cbxSaturday.Name = "cbxSaturday";
            this.cbxSaturday.UseVisualStyleBackColor = true;
            // 
            // cbxFriday
            // 
            resources.ApplyResources(this.cbxFriday, "cbxFriday");
            this.cbxFriday.Name = "cbxFriday";
            this.cbxFriday.UseVisualStyleBackColor = true;
            // 
            // cbxThursday
            // 
            resources.ApplyResources(this.cbxThursday, "cbxThursday");
            this.cbxThursday.Name = "cbxThursday";
            this.cbxThursday.UseVisualStyleBackColor = true;
            // 
            // cbxWednesday
            // 
            resources.ApplyResources(this.cbxWednesday, "cbxWednesday");
            this.cbxWednesday.Name = "cbxWednesday";
            this.cbxWednesday.UseVisualStyleBackColor = true;
            // 
            // cbxTuesday
            // 
            resources.ApplyResources(this.cbxTuesday, "cbxTuesday");
            this.cbxTuesday.Name = "cbxTuesday";
            this.cbxTuesday.UseVisualStyleBackColor = true;
            // 
            // cbxMonday
            // 
            resources.ApplyResources(this.cbxMonday, "cbxMonday");
            this.cbxMonday.Name = "cbxMonday";
            this.cbxMonday.UseVisualStyleBackColor = true;
            // 
            // tbxTaskName
            // 
            resources.ApplyResources(this.tbxTaskName, "tbxTaskName");
            this.tbxTaskName.Name = "tbxTaskName";
            // 
            // lblTaskName
            // 
            resources.ApplyResources(this.lblTaskName, "lblTaskName");
            this.lblTaskName.Name = "lblTaskName";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // gbxReport
            // 
            resources.ApplyResources(this.gbxReport, "gbxReport");
            this.gbxReport.Controls.Add(this.tbxOriginatorEmailAddress);
            this.gbxReport.Controls.Add(this.lblOriginatorEmailAddress);
            this.gbxReport.Controls.Add(this.gbxSMTP);
            this.gbxReport.Controls.Add(this.tbxRecipientEmailAddress);
            this.gbxReport.Controls.Add(this.lblRecipientEmailAddress);
            this.gbxReport.Name = "gbxReport";
            this.gbxReport.TabStop = false;
            // 
            // tbxOriginatorEmailAddress
            // 
            resources.ApplyResources(this.tbxOriginatorEmailAddress, "tbxOriginatorEmailAddress");
            this.tbxOriginatorEmailAddress.Name = "tbxOriginatorEmailAddress";
            // 
            // lblOriginatorEmailAddress
            // 
            resources.ApplyResources(this.lblOriginatorEmailAddress, "lblOriginatorEmailAddress");
            this.lblOriginatorEmailAddress.Name = "lblOriginatorEmailAddress";
            // 
            // gbxSMTP
            // 
            resources.ApplyResources(this.gbxSMTP, "gbxSMTP");
            this.gbxSMTP.Controls.Add(this.chkServerAuthentication);
            this.gbxSMTP.Controls.Add(this.tbxSmtpPasswordConfirm);
            this.gbxSMTP.Controls.Add(this.label1);
            this.gbxSMTP.Controls.Add(this.tbxSmtpPassword);
            this.gbxSMTP.Controls.Add(this.lblSmtpPassword);
            this.gbxSMTP.Controls.Add(this.lblSmtpUsername);
            this.gbxSMTP.Controls.Add(this.lblSmtpPort);
            this.gbxSMTP.Controls.Add(this.tbxSmtpPort);
            this.gbxSMTP.Controls.Add(this.tbxSmtpHost);
            this.gbxSMTP.Controls.Add(this.tbxSmtpUsername);
            this.gbxSMTP.Controls.Add(this.lblSmtpHost);
            this.gbxSMTP.Name = "gbxSMTP";
            this.gbxSMTP.TabStop = false;
            // 
            // chkServerAuthentication
            // 
            resources.ApplyResources(this.chkServerAuthentication, "chkServerAuthentication");
            this.chkServerAuthentication.Name = "chkServerAuthentication";
            this.chkServerAuthentication.UseVisualStyleBackColor = true;
            this.chkServerAuthentication.CheckedChanged += new System.EventHandler(this.chkServerAuthentication_CheckedChanged);
            // 
            // tbxSmtpPasswordConfirm
            // 
            resources.ApplyResources(this.tbxSmtpPasswordConfirm, "tbxSmtpPasswordConfirm");
            this.tbxSmtpPasswordConfirm.Name = "tbxSmtpPasswordConfirm";
            this.tbxSmtpPasswordConfirm.UseSystemPasswordChar = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbxSmtpPassword
            // 
            resources.ApplyResources(this.tbxSmtpPassword, "tbxSmtpPassword");
            this.tbxSmtpPassword.Name = "tbxSmtpPassword";
            this.tbxSmtpPassword.UseSystemPasswordChar = true;
            // 
            // lblSmtpPassword
            // 
            resources.ApplyResources(this.lblSmtpPassword, "lblSmtpPassword");
            this.lblSmtpPassword.Name = "lblSmtpPassword";
            // 
            // lblSmtpUsername
            // 
            resources.ApplyResources(this.lblSmtpUsername, "lblSmtpUsername");
            this.lblSmtpUsername.Name = "lblSmtpUsername";
            // 
            // lblSmtpPort
            // 
            resources.ApplyResources(this.lblSmtpPort, "lblSmtpPort");
            this.lblSmtpPort.Name = "lblSmtpPort";
            // 
            // tbxSmtpPort
            // 
            resources.ApplyResources(this.tbxSmtpPort, "tbxSmtpPort");
            this.tbxSmtpPort.Name = "tbxSmtpPort";
            // 
            // tbxSmtpHost
            // 
            resources.ApplyResources(this.tbxSmtpHost, "tbxSmtpHost");
            this.tbxSmtpHost.Name = "tbxSmtpHost";
            // 
            // tbxSmtpUsername
            // 
            resources.ApplyResources(this.tbxSmtpUsername, "tbxSmtpUsername");
            this.tbxSmtpUsername.Name = "tbxSmtpUsername";
            // 
            // lblSmtpHost
            // 
            resources.ApplyResources(this.lblSmtpHost, "lblSmtpHost");
            this.lblSmtpHost.Name = "lblSmtpHost";
            // 
            // tbxRecipientEmailAddress
            // 
            resources.ApplyResources(this.tbxRecipientEmailAddress, "tbxRecipientEmailAddress");
            this.tbxRecipientEmailAddress.Name = "tbxRecipientEmailAddress";
            // 
            // lblRecipientEmailAddress
            // 
            resources.ApplyResources(this.lblRecipientEmailAddress, "lblRecipientEmailAddress");
            this.lblRecipientEmailAddress.Name = "lblRecipientEmailAddress";
            // 
            // ScheduledTaskForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gbxReport);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gbxTask);
            this.Controls.Add(this.grpChecks);
            this.Name = "ScheduledTaskForm";
            this.grpChecks.ResumeLayout(false);
            this.gbxTask.ResumeLayout(false);
            this.gbxTask.PerformLayout();
            this.grpSchedule.ResumeLayout(false);
            this.grpSchedule.PerformLayout();
            this.gbxReport.ResumeLayout(false);
            this.gbxReport.PerformLayout();
            this.gbxSMTP.ResumeLayout(false);
            this.gbxSMTP.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
