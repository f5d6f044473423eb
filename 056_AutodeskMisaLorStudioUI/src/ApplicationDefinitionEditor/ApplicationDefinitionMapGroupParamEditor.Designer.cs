namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    partial class ApplicationDefinitionMapGroupParamEditor
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button buttonBrowseMaps;
        private System.Windows.Forms.ComboBox comboBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && widget != null)
            {
                DeregisterControls();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionMapGroupParamEditor));
            this.label = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonBrowseMaps = new System.Windows.Forms.Button();
            this.comboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.Name = "label";
            // 
            // buttonBrowseMaps
            // 
            resources.ApplyResources(this.buttonBrowseMaps, "buttonBrowseMaps");
            this.buttonBrowseMaps.Name = "buttonBrowseMaps";
            this.buttonBrowseMaps.Click += new System.EventHandler(this.buttonBrowseMaps_Click);
            // 
            // comboBox
            // 
            this.comboBox.AllowDrop = true;
            this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox, "comboBox");
            this.comboBox.Name = "comboBox";
            this.comboBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.comboBox_DragDrop);
            this.comboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
            this.comboBox.DragOver += new System.Windows.Forms.DragEventHandler(this.comboBox_DragOver);
            // 
            // ApplicationDefinitionMapGroupParamEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBox);
            this.Controls.Add(this.buttonBrowseMaps);
            this.Controls.Add(this.label);
            this.Name = "ApplicationDefinitionMapGroupParamEditor";
            this.Resize += new System.EventHandler(this.ApplicationDefinitionMapGroupParamEditor_Resize);
            this.ResumeLayout(false);
        }
    }
}
