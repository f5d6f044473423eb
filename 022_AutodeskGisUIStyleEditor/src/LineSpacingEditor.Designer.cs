namespace Autodesk.Gis.UI.StyleEditor
{
    partial class LineSpacingEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineSpacingEditor));
            this.spacing1_0 = new System.Windows.Forms.ToolStripMenuItem();
            this.spacing1_15 = new System.Windows.Forms.ToolStripMenuItem();
            this.spacing1_5 = new System.Windows.Forms.ToolStripMenuItem();
            this.spacing2_0 = new System.Windows.Forms.ToolStripMenuItem();
            this.spacing2_5 = new System.Windows.Forms.ToolStripMenuItem();
            this.spacing3_0 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripDropDownMenu = new System.Windows.Forms.ToolStripDropDownMenu();
            this.toolStripDropDownMenu.SuspendLayout();

            resources.ApplyResources(this.spacing1_0, "spacing1_0");
            this.spacing1_0.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.spacing1_0.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.spacing1_0.Name = "spacing1_0";

            resources.ApplyResources(this.spacing1_15, "spacing1_15");
            this.spacing1_15.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.spacing1_15.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.spacing1_15.Name = "spacing1_15";

            resources.ApplyResources(this.spacing1_5, "spacing1_5");
            this.spacing1_5.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.spacing1_5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.spacing1_5.Name = "spacing1_5";

            resources.ApplyResources(this.spacing2_0, "spacing2_0");
            this.spacing2_0.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.spacing2_0.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.spacing2_0.Name = "spacing2_0";

            resources.ApplyResources(this.spacing2_5, "spacing2_5");
            this.spacing2_5.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.spacing2_5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.spacing2_5.Name = "spacing2_5";

            resources.ApplyResources(this.spacing3_0, "spacing3_0");
            this.spacing3_0.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.spacing3_0.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.spacing3_0.Name = "spacing3_0";

            this.toolStripTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolStripTextBox.Name = "toolStripTextBox";
            resources.ApplyResources(this.toolStripTextBox, "toolStripTextBox");

            resources.ApplyResources(this.toolStripDropDownMenu, "toolStripDropDownMenu");
            this.toolStripDropDownMenu.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.toolStripDropDownMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.spacing1_0,
                this.spacing1_15,
                this.spacing1_5,
                this.spacing2_0,
                this.spacing2_5,
                this.spacing3_0,
                this.toolStripTextBox});
            this.toolStripDropDownMenu.Name = "toolStripDropDownMenu";
            this.toolStripDropDownMenu.ShowCheckMargin = true;
            this.toolStripDropDownMenu.ShowImageMargin = false;

            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DropDown = this.toolStripDropDownMenu;
            this.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.lineSpacing_16;
            resources.ApplyResources(this, "$this");
            this.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.LineSpacingEditor_DropDownItemClicked);
            this.toolStripDropDownMenu.ResumeLayout(false);
            this.toolStripDropDownMenu.PerformLayout();
        }

        private System.Windows.Forms.ToolStripMenuItem spacing1_0;
        private System.Windows.Forms.ToolStripMenuItem spacing1_15;
        private System.Windows.Forms.ToolStripMenuItem spacing1_5;
        private System.Windows.Forms.ToolStripMenuItem spacing2_0;
        private System.Windows.Forms.ToolStripMenuItem spacing2_5;
        private System.Windows.Forms.ToolStripMenuItem spacing3_0;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox;
        private System.Windows.Forms.ToolStripDropDownMenu toolStripDropDownMenu;
    }
}
