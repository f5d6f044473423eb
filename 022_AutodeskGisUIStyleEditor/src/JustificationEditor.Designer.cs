namespace Autodesk.Gis.UI.StyleEditor
{
    partial class JustificationEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JustificationEditor));
            this.toolStripMenuItemLeft = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCenter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRight = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemJustified = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemFromAlignment = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownMenu = new System.Windows.Forms.ToolStripDropDownMenu();
            this.toolStripDropDownMenu.SuspendLayout();

            this.toolStripMenuItemLeft.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.toolStripMenuItemLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripMenuItemLeft.Name = "toolStripMenuItemLeft";
            resources.ApplyResources(this.toolStripMenuItemLeft, "toolStripMenuItemLeft");

            this.toolStripMenuItemCenter.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.toolStripMenuItemCenter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripMenuItemCenter.Name = "toolStripMenuItemCenter";
            resources.ApplyResources(this.toolStripMenuItemCenter, "toolStripMenuItemCenter");

            this.toolStripMenuItemRight.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.toolStripMenuItemRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripMenuItemRight.Name = "toolStripMenuItemRight";
            resources.ApplyResources(this.toolStripMenuItemRight, "toolStripMenuItemRight");

            this.toolStripMenuItemJustified.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.toolStripMenuItemJustified.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripMenuItemJustified.Name = "toolStripMenuItemJustified";
            resources.ApplyResources(this.toolStripMenuItemJustified, "toolStripMenuItemJustified");

            this.toolStripMenuItemFromAlignment.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.toolStripMenuItemFromAlignment.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripMenuItemFromAlignment.Name = "toolStripMenuItemFromAlignment";
            resources.ApplyResources(this.toolStripMenuItemFromAlignment, "toolStripMenuItemFromAlignment");

            resources.ApplyResources(this.toolStripDropDownMenu, "toolStripDropDownMenu");
            this.toolStripDropDownMenu.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.toolStripDropDownMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripMenuItemLeft,
                this.toolStripMenuItemCenter,
                this.toolStripMenuItemRight,
                this.toolStripMenuItemJustified,
                this.toolStripMenuItemFromAlignment});
            this.toolStripDropDownMenu.Name = "toolStripDropDownMenu";
            this.toolStripDropDownMenu.ShowCheckMargin = true;
            this.toolStripDropDownMenu.ShowImageMargin = false;

            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DropDown = this.toolStripDropDownMenu;
            this.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.alignJustifyt_16;
            resources.ApplyResources(this, "$this");
            this.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.JustificationEditor_DropDownItemClicked);
            this.toolStripDropDownMenu.ResumeLayout(false);
        }

        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLeft;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCenter;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRight;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemJustified;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFromAlignment;
        private System.Windows.Forms.ToolStripDropDownMenu toolStripDropDownMenu;
    }
}
