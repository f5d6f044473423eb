namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    partial class PreCacheTiles
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreCacheTiles));
            this.groupBox_ScaleList = new System.Windows.Forms.GroupBox();
            this.treeView_ScaleList = new System.Windows.Forms.TreeView();
            this.lbl_WarningInfo = new System.Windows.Forms.Label();
            this.groupBox_Threading = new System.Windows.Forms.GroupBox();
            this.cbx_RandomizeOrder = new System.Windows.Forms.CheckBox();
            this.lbl_ThreadCount = new System.Windows.Forms.Label();
            this.numericUpDown_ThreadCount = new System.Windows.Forms.NumericUpDown();
            this.lbl_ThreadingInfo = new System.Windows.Forms.Label();
            this.groupBox_Bounds = new System.Windows.Forms.GroupBox();
            this.btn_DrawBounds = new System.Windows.Forms.CheckBox();
            this.lbl_DefineBounds = new System.Windows.Forms.Label();
            this.tbx_Bounds = new System.Windows.Forms.TextBox();
            this.btn_ClearBounds = new System.Windows.Forms.Button();
            this.btn_SaveScript = new System.Windows.Forms.Button();
            this.btn_Generate = new System.Windows.Forms.Button();
            this.panel_warningMessage = new System.Windows.Forms.Panel();
            this.picBox_Warning = new System.Windows.Forms.PictureBox();
            this.panel_FunctionControls = new System.Windows.Forms.Panel();
            this.panel_Viewer = new System.Windows.Forms.Panel();
            this.tbx_ViewerContainer = new System.Windows.Forms.TextBox();
            this.saveBatchFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.timerBounds = new System.Windows.Forms.Timer(this.components);
            this.groupBox_ScaleList.SuspendLayout();
            this.groupBox_Threading.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ThreadCount)).BeginInit();
            this.groupBox_Bounds.SuspendLayout();
            this.panel_warningMessage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBox_Warning)).BeginInit();
            this.panel_FunctionControls.SuspendLayout();
            this.panel_Viewer.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox_ScaleList
            // 
            this.groupBox_ScaleList.Controls.Add(this.treeView_ScaleList);
            resources.ApplyResources(this.groupBox_ScaleList, "groupBox_ScaleList");
            this.groupBox_ScaleList.Name = "groupBox_ScaleList";
            this.groupBox_ScaleList.TabStop = false;
            // 
            // treeView_ScaleList
            // 
            this.treeView_ScaleList.BackColor = System.Drawing.SystemColors.Window;
            this.treeView_ScaleList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView_ScaleList.CheckBoxes = true;
            resources.ApplyResources(this.treeView_ScaleList, "treeView_ScaleList");
            this.treeView_ScaleList.Name = "treeView_ScaleList";
            this.treeView_ScaleList.ShowLines = false;
            this.treeView_ScaleList.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView_ScaleList_AfterCheck);
            // 
            // lbl_WarningInfo
            // 
            resources.ApplyResources(this.lbl_WarningInfo, "lbl_WarningInfo");
            this.lbl_WarningInfo.Name = "lbl_WarningInfo";
            // 
            // groupBox_Threading
            // 
            this.groupBox_Threading.Controls.Add(this.cbx_RandomizeOrder);
            this.groupBox_Threading.Controls.Add(this.lbl_ThreadCount);
            this.groupBox_Threading.Controls.Add(this.numericUpDown_ThreadCount);
            this.groupBox_Threading.Controls.Add(this.lbl_ThreadingInfo);
            resources.ApplyResources(this.groupBox_Threading, "groupBox_Threading");
            this.groupBox_Threading.Name = "groupBox_Threading";
            this.groupBox_Threading.TabStop = false;
            // 
            // cbx_RandomizeOrder
            // 
            resources.ApplyResources(this.cbx_RandomizeOrder, "cbx_RandomizeOrder");
            this.cbx_RandomizeOrder.Name = "cbx_RandomizeOrder";
            this.cbx_RandomizeOrder.UseVisualStyleBackColor = true;
            // 
            // lbl_ThreadCount
            // 
            resources.ApplyResources(this.lbl_ThreadCount, "lbl_ThreadCount");
            this.lbl_ThreadCount.Name = "lbl_ThreadCount";
            // 
            // numericUpDown_ThreadCount
            // 
            resources.ApplyResources(this.numericUpDown_ThreadCount, "numericUpDown_ThreadCount");
            this.numericUpDown_ThreadCount.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDown_ThreadCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_ThreadCount.Name = "numericUpDown_ThreadCount";
            this.numericUpDown_ThreadCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lbl_ThreadingInfo
            // 
            resources.ApplyResources(this.lbl_ThreadingInfo, "lbl_ThreadingInfo");
            this.lbl_ThreadingInfo.Name = "lbl_ThreadingInfo";
            // 
            // groupBox_Bounds
            // 
            this.groupBox_Bounds.Controls.Add(this.btn_DrawBounds);
            this.groupBox_Bounds.Controls.Add(this.lbl_DefineBounds);
            this.groupBox_Bounds.Controls.Add(this.tbx_Bounds);
            this.groupBox_Bounds.Controls.Add(this.btn_ClearBounds);
            resources.ApplyResources(this.groupBox_Bounds, "groupBox_Bounds");
            this.groupBox_Bounds.Name = "groupBox_Bounds";
            this.groupBox_Bounds.TabStop = false;
            // 
            // btn_DrawBounds
            // 
            resources.ApplyResources(this.btn_DrawBounds, "btn_DrawBounds");
            this.btn_DrawBounds.Name = "btn_DrawBounds";
            this.btn_DrawBounds.UseVisualStyleBackColor = true;
            this.btn_DrawBounds.Click += new System.EventHandler(this.btn_DrawBounds_Click);
            // 
            // lbl_DefineBounds
            // 
            resources.ApplyResources(this.lbl_DefineBounds, "lbl_DefineBounds");
            this.lbl_DefineBounds.Name = "lbl_DefineBounds";
            // 
            // tbx_Bounds
            // 
            resources.ApplyResources(this.tbx_Bounds, "tbx_Bounds");
            this.tbx_Bounds.Name = "tbx_Bounds";
            // 
            // btn_ClearBounds
            // 
            resources.ApplyResources(this.btn_ClearBounds, "btn_ClearBounds");
            this.btn_ClearBounds.Name = "btn_ClearBounds";
            this.btn_ClearBounds.UseVisualStyleBackColor = true;
            this.btn_ClearBounds.Click += new System.EventHandler(this.btn_ClearBounds_Click);
            // 
            // btn_SaveScript
            // 
            resources.ApplyResources(this.btn_SaveScript, "btn_SaveScript");
            this.btn_SaveScript.Name = "btn_SaveScript";
            this.btn_SaveScript.UseVisualStyleBackColor = true;
            this.btn_SaveScript.Click += new System.EventHandler(this.btn_SaveScript_Click);
            // 
            // btn_Generate
            // 
            resources.ApplyResources(this.btn_Generate, "btn_Generate");
            this.btn_Generate.Name = "btn_Generate";
            this.btn_Generate.UseVisualStyleBackColor = true;
            this.btn_Generate.Click += new System.EventHandler(this.btn_Generate_Click);
            // 
            // panel_warningMessage
            // 
            this.panel_warningMessage.Controls.Add(this.lbl_WarningInfo);
            this.panel_warningMessage.Controls.Add(this.picBox_Warning);
            resources.ApplyResources(this.panel_warningMessage, "panel_warningMessage");
            this.panel_warningMessage.Name = "panel_warningMessage";
            // 
            // picBox_Warning
            // 
            this.picBox_Warning.Image = global::Autodesk.MisaLor.Studio.UI.Properties.Resources.warning16;
            resources.ApplyResources(this.picBox_Warning, "picBox_Warning");
            this.picBox_Warning.InitialImage = null;
            this.picBox_Warning.Name = "picBox_Warning";
            this.picBox_Warning.TabStop = false;
            // 
            // panel_FunctionControls
            // 
            this.panel_FunctionControls.Controls.Add(this.panel_Viewer);
            this.panel_FunctionControls.Controls.Add(this.groupBox_ScaleList);
            this.panel_FunctionControls.Controls.Add(this.btn_SaveScript);
            this.panel_FunctionControls.Controls.Add(this.btn_Generate);
            this.panel_FunctionControls.Controls.Add(this.groupBox_Threading);
            this.panel_FunctionControls.Controls.Add(this.groupBox_Bounds);
            resources.ApplyResources(this.panel_FunctionControls, "panel_FunctionControls");
            this.panel_FunctionControls.Name = "panel_FunctionControls";
            // 
            // panel_Viewer
            // 
            this.panel_Viewer.Controls.Add(this.tbx_ViewerContainer);
            resources.ApplyResources(this.panel_Viewer, "panel_Viewer");
            this.panel_Viewer.Name = "panel_Viewer";
            // 
            // tbx_ViewerContainer
            // 
            this.tbx_ViewerContainer.BackColor = System.Drawing.SystemColors.Control;
            this.tbx_ViewerContainer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbx_ViewerContainer, "tbx_ViewerContainer");
            this.tbx_ViewerContainer.Name = "tbx_ViewerContainer";
            // 
            // saveBatchFileDialog
            // 
            resources.ApplyResources(this.saveBatchFileDialog, "saveBatchFileDialog");
            // 
            // timerBounds
            // 
            this.timerBounds.Interval = 300;
            this.timerBounds.Tick += new System.EventHandler(this.timerBounds_Tick);
            // 
            // PreCacheTiles
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel_warningMessage);
            this.Controls.Add(this.panel_FunctionControls);
            this.Name = "PreCacheTiles";
            this.groupBox_ScaleList.ResumeLayout(false);
            this.groupBox_Threading.ResumeLayout(false);
            this.groupBox_Threading.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ThreadCount)).EndInit();
            this.groupBox_Bounds.ResumeLayout(false);
            this.groupBox_Bounds.PerformLayout();
            this.panel_warningMessage.ResumeLayout(false);
            this.panel_warningMessage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBox_Warning)).EndInit();
            this.panel_FunctionControls.ResumeLayout(false);
            this.panel_Viewer.ResumeLayout(false);
            this.panel_Viewer.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox_ScaleList;
        private System.Windows.Forms.Label lbl_WarningInfo;
        private System.Windows.Forms.PictureBox picBox_Warning;
        private System.Windows.Forms.GroupBox groupBox_Threading;
        private System.Windows.Forms.GroupBox groupBox_Bounds;
        private System.Windows.Forms.Button btn_SaveScript;
        private System.Windows.Forms.Button btn_Generate;
        private System.Windows.Forms.TreeView treeView_ScaleList;
        private System.Windows.Forms.NumericUpDown numericUpDown_ThreadCount;
        private System.Windows.Forms.Label lbl_ThreadingInfo;
        private System.Windows.Forms.Label lbl_ThreadCount;
        private System.Windows.Forms.CheckBox cbx_RandomizeOrder;
        private System.Windows.Forms.TextBox tbx_Bounds;
        private System.Windows.Forms.Button btn_ClearBounds;
        private System.Windows.Forms.Label lbl_DefineBounds;
        private System.Windows.Forms.Panel panel_warningMessage;
        private System.Windows.Forms.Panel panel_FunctionControls;
        private System.Windows.Forms.SaveFileDialog saveBatchFileDialog;
        private System.Windows.Forms.Timer timerBounds;
        private System.Windows.Forms.Panel panel_Viewer;
        private System.Windows.Forms.CheckBox btn_DrawBounds;
        private System.Windows.Forms.TextBox tbx_ViewerContainer;
    }
}
