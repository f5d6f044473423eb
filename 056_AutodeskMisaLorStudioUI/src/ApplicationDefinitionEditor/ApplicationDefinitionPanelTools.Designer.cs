namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    partial class ApplicationDefinitionPanelTools
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionPanelTools));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAttach = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUnassign = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonManage = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEditXml = new System.Windows.Forms.ToolStripButton();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAttach,
            this.toolStripButtonUnassign,
            this.toolStripButtonManage,
            this.toolStripSeparator1,
            this.toolStripButtonEditXml});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripButtonAttach
            // 
            resources.ApplyResources(this.toolStripButtonAttach, "toolStripButtonAttach");
            this.toolStripButtonAttach.Name = "toolStripButtonAttach";
            this.toolStripButtonAttach.Click += new System.EventHandler(this.existingComponentToolStripMenuItem_Click);
            // 
            // toolStripButtonUnassign
            // 
            resources.ApplyResources(this.toolStripButtonUnassign, "toolStripButtonUnassign");
            this.toolStripButtonUnassign.Name = "toolStripButtonUnassign";
            this.toolStripButtonUnassign.Click += new System.EventHandler(this.toolStripButtonUnassign_Click);
            // 
            // toolStripButtonManage
            // 
            resources.ApplyResources(this.toolStripButtonManage, "toolStripButtonManage");
            this.toolStripButtonManage.Name = "toolStripButtonManage";
            this.toolStripButtonManage.Click += new System.EventHandler(this.toolStripButtonManage_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonEditXml
            // 
            resources.ApplyResources(this.toolStripButtonEditXml, "toolStripButtonEditXml");
            this.toolStripButtonEditXml.Name = "toolStripButtonEditXml";
            this.toolStripButtonEditXml.Click += new System.EventHandler(this.toolStripButtonEditXml_Click);
            // 
            // ApplicationDefinitionPanelTools
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip);
            this.Name = "ApplicationDefinitionPanelTools";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditXml;
        private System.Windows.Forms.ToolStripButton toolStripButtonUnassign;
        private System.Windows.Forms.ToolStripButton toolStripButtonManage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonAttach;
    }
}
