namespace Autodesk.Map.IM.JobManager.Desktop
{
    partial class JobDesktopOptionPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobDesktopOptionPage));
            this.groupBoxMain = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxJobLeasedWarning = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxJobStates = new System.Windows.Forms.ComboBox();
            this.radioButtonOpenDefaultJobState = new System.Windows.Forms.RadioButton();
            this.radioButtonOpenLastOpenedJob = new System.Windows.Forms.RadioButton();
            this.lineLabel1 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this.groupBoxMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxJobLeasedWarning.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.groupBoxMain, "groupBoxMain");
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxJobLeasedWarning, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxJobStates, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.radioButtonOpenDefaultJobState, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.radioButtonOpenLastOpenedJob, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lineLabel1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBoxJobLeasedWarning
            // 
            resources.ApplyResources(this.groupBoxJobLeasedWarning, "groupBoxJobLeasedWarning");
            this.groupBoxJobLeasedWarning.Controls.Add(this.tableLayoutPanel2);
            this.groupBoxJobLeasedWarning.Name = "groupBoxJobLeasedWarning";
            this.groupBoxJobLeasedWarning.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label2, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.pictureBoxWarning, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // pictureBoxWarning
            // 
            resources.ApplyResources(this.pictureBoxWarning, "pictureBoxWarning");
            this.pictureBoxWarning.Name = "pictureBoxWarning";
            this.pictureBoxWarning.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxJobStates
            // 
            this.comboBoxJobStates.DisplayMember = "Name";
            this.comboBoxJobStates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxJobStates.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxJobStates, "comboBoxJobStates");
            this.comboBoxJobStates.Name = "comboBoxJobStates";
            // 
            // radioButtonOpenDefaultJobState
            // 
            resources.ApplyResources(this.radioButtonOpenDefaultJobState, "radioButtonOpenDefaultJobState");
            this.radioButtonOpenDefaultJobState.Name = "radioButtonOpenDefaultJobState";
            this.radioButtonOpenDefaultJobState.TabStop = true;
            this.radioButtonOpenDefaultJobState.UseVisualStyleBackColor = true;
            // 
            // radioButtonOpenLastOpenedJob
            // 
            resources.ApplyResources(this.radioButtonOpenLastOpenedJob, "radioButtonOpenLastOpenedJob");
            this.radioButtonOpenLastOpenedJob.Name = "radioButtonOpenLastOpenedJob";
            this.radioButtonOpenLastOpenedJob.TabStop = true;
            this.radioButtonOpenLastOpenedJob.UseVisualStyleBackColor = true;
            // 
            // lineLabel1
            // 
            resources.ApplyResources(this.lineLabel1, "lineLabel1");
            this.lineLabel1.LineColor = System.Drawing.SystemColors.ControlLight;
            this.lineLabel1.LineWidth = 1F;
            this.lineLabel1.Name = "lineLabel1";
            this.lineLabel1.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
            this.lineLabel1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // JobDesktopOptionPage
            // 
            this.Controls.Add(this.groupBoxMain);
            this.MinimumSize = new System.Drawing.Size(505, 157);
            this.Name = "JobDesktopOptionPage";
            resources.ApplyResources(this, "$this");
            this.groupBoxMain.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxJobLeasedWarning.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        private System.Windows.Forms.GroupBox groupBoxMain;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox comboBoxJobStates;
        private System.Windows.Forms.RadioButton radioButtonOpenLastOpenedJob;
        private System.Windows.Forms.RadioButton radioButtonOpenDefaultJobState;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBoxJobLeasedWarning;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.PictureBox pictureBoxWarning;
        private System.Windows.Forms.Label label2;
        private Autodesk.Map.IM.Forms.UserControls.LineLabel lineLabel1;
    }
}
