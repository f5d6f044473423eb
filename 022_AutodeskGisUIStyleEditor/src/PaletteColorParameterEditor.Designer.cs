namespace Autodesk.Gis.UI.StyleEditor
{
    partial class PaletteColorParameterEditor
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaletteColorParameterEditor));
            this.panelRadioButtons = new System.Windows.Forms.Panel();
            this.radioButtonRamp = new System.Windows.Forms.RadioButton();
            this.radioButtonPalette = new System.Windows.Forms.RadioButton();
            this.labelName = new System.Windows.Forms.Label();
            this.panelPalettes = new System.Windows.Forms.Panel();
            this.comboBoxPalettes = new System.Windows.Forms.ComboBox();
            this.themingParameterEditor = new ThemingParameterEditor();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelRadioButtons.SuspendLayout();
            this.panelPalettes.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelRadioButtons
            // 
            this.panelRadioButtons.Controls.Add(this.radioButtonRamp);
            this.panelRadioButtons.Controls.Add(this.radioButtonPalette);
            this.panelRadioButtons.Controls.Add(this.labelName);
            resources.ApplyResources(this.panelRadioButtons, "panelRadioButtons");
            this.panelRadioButtons.Name = "panelRadioButtons";
            // 
            // radioButtonRamp
            // 
            resources.ApplyResources(this.radioButtonRamp, "radioButtonRamp");
            this.radioButtonRamp.Checked = true;
            this.radioButtonRamp.Name = "radioButtonRamp";
            this.radioButtonRamp.TabStop = true;
            this.toolTip.SetToolTip(this.radioButtonRamp, resources.GetString("radioButtonRamp.ToolTip"));
            this.radioButtonRamp.UseVisualStyleBackColor = true;
            this.radioButtonRamp.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonPalette
            // 
            resources.ApplyResources(this.radioButtonPalette, "radioButtonPalette");
            this.radioButtonPalette.Name = "radioButtonPalette";
            this.radioButtonPalette.TabStop = true;
            this.toolTip.SetToolTip(this.radioButtonPalette, resources.GetString("radioButtonPalette.ToolTip"));
            this.radioButtonPalette.UseVisualStyleBackColor = true;
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            this.toolTip.SetToolTip(this.labelName, resources.GetString("labelName.ToolTip"));
            // 
            // panelPalettes
            // 
            this.panelPalettes.Controls.Add(this.comboBoxPalettes);
            resources.ApplyResources(this.panelPalettes, "panelPalettes");
            this.panelPalettes.Name = "panelPalettes";
            // 
            // comboBoxPalettes
            // 
            resources.ApplyResources(this.comboBoxPalettes, "comboBoxPalettes");
            this.comboBoxPalettes.FormattingEnabled = true;
            this.comboBoxPalettes.Name = "comboBoxPalettes";
            this.toolTip.SetToolTip(this.comboBoxPalettes, resources.GetString("comboBoxPalettes.ToolTip"));
            this.comboBoxPalettes.SelectedIndexChanged += new System.EventHandler(this.comboBoxPalettes_SelectedIndexChanged);
            // 
            // themingParameterEditor
            // 
            this.themingParameterEditor.AllowMerge = false;
            this.themingParameterEditor.CanOverflow = false;
            this.themingParameterEditor.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            resources.ApplyResources(this.themingParameterEditor, "themingParameterEditor");
            this.themingParameterEditor.Name = "themingParameterEditor";
            this.themingParameterEditor.Stretch = true;
            this.themingParameterEditor.TabStop = true;
            // 
            // PaletteColorParameterEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelPalettes);
            this.Controls.Add(this.themingParameterEditor);
            this.Controls.Add(this.panelRadioButtons);
            this.Name = "PaletteColorParameterEditor";
            this.panelRadioButtons.ResumeLayout(false);
            this.panelRadioButtons.PerformLayout();
            this.panelPalettes.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panelRadioButtons;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.RadioButton radioButtonPalette;
        private ThemingParameterEditor themingParameterEditor;
        private System.Windows.Forms.Panel panelPalettes;
        private System.Windows.Forms.ComboBox comboBoxPalettes;
        private System.Windows.Forms.RadioButton radioButtonRamp;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
