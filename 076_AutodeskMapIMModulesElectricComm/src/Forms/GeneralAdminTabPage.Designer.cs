namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    partial class GeneralAdminTabPage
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralAdminTabPage));
            this.chkKeepVertexOnLine = new System.Windows.Forms.CheckBox();
            this.grpGeometrySettings = new System.Windows.Forms.GroupBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpGeometrySettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkKeepVertexOnLine
            // 
            resources.ApplyResources(this.chkKeepVertexOnLine, "chkKeepVertexOnLine");
            this.chkKeepVertexOnLine.Name = "chkKeepVertexOnLine";
            this.toolTip1.SetToolTip(this.chkKeepVertexOnLine, resources.GetString("chkKeepVertexOnLine.ToolTip"));
            this.chkKeepVertexOnLine.UseVisualStyleBackColor = true;
            // 
            // grpGeometrySettings
            // 
            this.grpGeometrySettings.Controls.Add(this.chkKeepVertexOnLine);
            resources.ApplyResources(this.grpGeometrySettings, "grpGeometrySettings");
            this.grpGeometrySettings.Name = "grpGeometrySettings";
            this.grpGeometrySettings.TabStop = false;
            // 
            // GeneralAdminTabPage
            // 
            this.Controls.Add(this.grpGeometrySettings);
            resources.ApplyResources(this, "$this");
            this.grpGeometrySettings.ResumeLayout(false);
            this.grpGeometrySettings.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.CheckBox chkKeepVertexOnLine;
        private System.Windows.Forms.GroupBox grpGeometrySettings;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
