namespace Autodesk.Gis.UI.StyleEditor
{
    partial class ThemingSymbolInstanceCollectionEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (fromInstances != null)
            {
                fromInstances.CollectionChanged -= OnInstanceCollectionChanged;
                foreach (Autodesk.Gis.ObjectModels.LayerDefinition.SymbolInstance instance in fromInstances)
                {
                    instance.ModelChanged -= instance_ModelChanged;
                }
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            stylePreview = null;
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemingSymbolInstanceCollectionEditor));
            this.panelExpanded = new System.Windows.Forms.Panel();
            this.listBox = new System.Windows.Forms.ListBox();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelSymbolAndStyle = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButtonAdd = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemBorder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemFill = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDown = new System.Windows.Forms.ToolStripButton();
            this.panelExpanded.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelExpanded
            // 
            resources.ApplyResources(this.panelExpanded, "panelExpanded");
            this.panelExpanded.Controls.Add(this.listBox);
            this.panelExpanded.Controls.Add(this.toolStrip);
            this.panelExpanded.Name = "panelExpanded";
            // 
            // listBox
            // 
            resources.ApplyResources(this.listBox, "listBox");
            this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox.FormattingEnabled = true;
            this.listBox.Name = "listBox";
            this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
            this.listBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox_DrawItem);
            // 
            // toolStrip
            // 
            this.toolStrip.CanOverflow = false;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelSymbolAndStyle,
            this.toolStripButtonDelete,
            this.toolStripDropDownButtonAdd,
            this.toolStripSeparator1,
            this.toolStripButtonUp,
            this.toolStripButtonDown});
            this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            // 
            // toolStripLabelSymbolAndStyle
            // 
            resources.ApplyResources(this.toolStripLabelSymbolAndStyle, "toolStripLabelSymbolAndStyle");
            this.toolStripLabelSymbolAndStyle.Name = "toolStripLabelSymbolAndStyle";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripDropDownButtonAdd
            // 
            this.toolStripDropDownButtonAdd.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripDropDownButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemBorder,
            this.toolStripMenuItemFill});
            resources.ApplyResources(this.toolStripDropDownButtonAdd, "toolStripDropDownButtonAdd");
            this.toolStripDropDownButtonAdd.Name = "toolStripDropDownButtonAdd";
            this.toolStripDropDownButtonAdd.ShowDropDownArrow = false;
            this.toolStripDropDownButtonAdd.Click += new System.EventHandler(this.toolStripDropDownButtonAdd_Click);
            // 
            // toolStripMenuItemBorder
            // 
            this.toolStripMenuItemBorder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripMenuItemBorder.Name = "toolStripMenuItemBorder";
            resources.ApplyResources(this.toolStripMenuItemBorder, "toolStripMenuItemBorder");
            this.toolStripMenuItemBorder.Click += new System.EventHandler(this.toolStripDropDownButtonAdd_Click);
            // 
            // toolStripMenuItemFill
            // 
            this.toolStripMenuItemFill.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripMenuItemFill.Name = "toolStripMenuItemFill";
            resources.ApplyResources(this.toolStripMenuItemFill, "toolStripMenuItemFill");
            this.toolStripMenuItemFill.Click += new System.EventHandler(this.toolStripDropDownButtonAdd_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonUp
            // 
            this.toolStripButtonUp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.toolStripButtonUp, "toolStripButtonUp");
            this.toolStripButtonUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonUp.Name = "toolStripButtonUp";
            this.toolStripButtonUp.Click += new System.EventHandler(this.toolStripButtonUp_Click);
            // 
            // toolStripButtonDown
            // 
            this.toolStripButtonDown.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.toolStripButtonDown, "toolStripButtonDown");
            this.toolStripButtonDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDown.Name = "toolStripButtonDown";
            this.toolStripButtonDown.Click += new System.EventHandler(this.toolStripButtonDown_Click);
            // 
            // ThemingSymbolInstanceCollectionEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelExpanded);
            this.MinimumSize = new System.Drawing.Size(280, 2);
            this.Name = "ThemingSymbolInstanceCollectionEditor";
            this.panelExpanded.ResumeLayout(false);
            this.panelExpanded.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Panel panelExpanded;
        private System.Windows.Forms.ListBox listBox;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripButton toolStripButtonUp;
        private System.Windows.Forms.ToolStripButton toolStripButtonDown;
        private System.Windows.Forms.ToolStripLabel toolStripLabelSymbolAndStyle;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonAdd;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemBorder;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFill;
    }
}
