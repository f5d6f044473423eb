using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Profile
{
    partial class InvalidMainFeaturesListForm
    {
        private System.ComponentModel.IContainer components = null;
        private TreeView invalidMainFeaturesTreeView;
        private Button closeButton;
        private TableLayoutPanel tableLayoutPanel1;
        private ToolStrip toolStrip1;
        private ToolStripButton openGenericFormToolStripButton;
        private ToolStripButton highlightToolStripButton;
        private ToolStripButton unhighlightToolStripButton;
        private ToolStripButton zoomToolStripButton;
        private ToolStripButton zoomToToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private Button helpButton;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InvalidMainFeaturesListForm));
            this.invalidMainFeaturesTreeView = new System.Windows.Forms.TreeView();
            this.closeButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.openGenericFormToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.highlightToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.unhighlightToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.zoomToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomToToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.helpButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // invalidMainFeaturesTreeView
            // 
            resources.ApplyResources(this.invalidMainFeaturesTreeView, "invalidMainFeaturesTreeView");
            this.tableLayoutPanel1.SetColumnSpan(this.invalidMainFeaturesTreeView, 2);
            this.invalidMainFeaturesTreeView.Name = "invalidMainFeaturesTreeView";
            this.tableLayoutPanel1.SetRowSpan(this.invalidMainFeaturesTreeView, 2);
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.invalidMainFeaturesTreeView, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.closeButton, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.toolStrip1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.helpButton, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // toolStrip1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.toolStrip1, 2);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openGenericFormToolStripButton,
            this.highlightToolStripButton,
            this.unhighlightToolStripButton,
            this.zoomToolStripButton,
            this.toolStripSeparator1,
            this.zoomToToolStripButton});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // openGenericFormToolStripButton
            // 
            this.openGenericFormToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.openGenericFormToolStripButton, "openGenericFormToolStripButton");
            this.openGenericFormToolStripButton.Name = "openGenericFormToolStripButton";
            this.openGenericFormToolStripButton.Click += new System.EventHandler(this.openGenericFormToolStripButton_Click);
            // 
            // highlightToolStripButton
            // 
            this.highlightToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.highlightToolStripButton, "highlightToolStripButton");
            this.highlightToolStripButton.Name = "highlightToolStripButton";
            this.highlightToolStripButton.Click += new System.EventHandler(this.highlightToolStripButton_Click);
            // 
            // unhighlightToolStripButton
            // 
            this.unhighlightToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.unhighlightToolStripButton, "unhighlightToolStripButton");
            this.unhighlightToolStripButton.Name = "unhighlightToolStripButton";
            this.unhighlightToolStripButton.Click += new System.EventHandler(this.unhighlightToolStripButton_Click);
            // 
            // zoomToolStripButton
            // 
            this.zoomToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.zoomToolStripButton, "zoomToolStripButton");
            this.zoomToolStripButton.Name = "zoomToolStripButton";
            this.zoomToolStripButton.Click += new System.EventHandler(this.zoomToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // zoomToToolStripButton
            // 
            this.zoomToToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.zoomToToolStripButton, "zoomToToolStripButton");
            this.zoomToToolStripButton.Name = "zoomToToolStripButton";
            this.zoomToToolStripButton.Click += new System.EventHandler(this.zoomToToolStripButton_Click);
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // InvalidMainFeaturesListForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InvalidMainFeaturesListForm";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
