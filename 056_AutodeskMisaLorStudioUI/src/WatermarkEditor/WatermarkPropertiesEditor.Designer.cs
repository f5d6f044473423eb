namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    partial class WatermarkPropertiesEditor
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WatermarkPropertiesEditor));
            this.sourceGroupBox = new System.Windows.Forms.GroupBox();
            this.textSizeNumUpDown = new System.Windows.Forms.NumericUpDown();
            this.alignPanel = new System.Windows.Forms.Panel();
            this.textRightAlignRadioButton = new System.Windows.Forms.RadioButton();
            this.textCenterAlignRadioButton = new System.Windows.Forms.RadioButton();
            this.textLeftAlignRadioButton = new System.Windows.Forms.RadioButton();
            this.textUnderlinedCheckBox = new System.Windows.Forms.CheckBox();
            this.textColorButton = new System.Windows.Forms.Button();
            this.textItalicCheckBox = new System.Windows.Forms.CheckBox();
            this.textColorTextBox = new System.Windows.Forms.TextBox();
            this.textBoldCheckBox = new System.Windows.Forms.CheckBox();
            this.textColorLabel = new System.Windows.Forms.Label();
            this.textAlignLabel = new System.Windows.Forms.Label();
            this.textSizeLabel = new System.Windows.Forms.Label();
            this.textFontComboBox = new System.Windows.Forms.ComboBox();
            this.textFontLabel = new System.Windows.Forms.Label();
            this.textFormatLabel = new System.Windows.Forms.Label();
            this.textContentTextBox = new System.Windows.Forms.TextBox();
            this.textContentRadioButton = new System.Windows.Forms.RadioButton();
            this.imageBrowseButton = new System.Windows.Forms.Button();
            this.imageFileTextBox = new System.Windows.Forms.TextBox();
            this.imageContentRadioButton = new System.Windows.Forms.RadioButton();
            this.previewGoupBox = new System.Windows.Forms.GroupBox();
            this.appearanceGroupBox = new System.Windows.Forms.GroupBox();
            this.positionGroupBox = new System.Windows.Forms.GroupBox();
            this.watermarkPositionEditor = new Autodesk.MisaLor.Studio.UI.WatermarkEditor.WatermarkPositionEditor();
            this.watermarkAppearanceEditor = new Autodesk.MisaLor.Studio.UI.WatermarkEditor.WatermarkAppearanceEditor();
            this.watermarkAppearancePreview = new Autodesk.MisaLor.Studio.UI.WatermarkEditor.WatermarkAppearancePreview();
            this.sourceGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textSizeNumUpDown)).BeginInit();
            this.alignPanel.SuspendLayout();
            this.previewGoupBox.SuspendLayout();
            this.appearanceGroupBox.SuspendLayout();
            this.positionGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // sourceGroupBox
            // 
            this.sourceGroupBox.Controls.Add(this.textColorButton);
            this.sourceGroupBox.Controls.Add(this.textColorTextBox);
            this.sourceGroupBox.Controls.Add(this.textColorLabel);
            this.sourceGroupBox.Controls.Add(this.alignPanel);
            this.sourceGroupBox.Controls.Add(this.textAlignLabel);
            this.sourceGroupBox.Controls.Add(this.textSizeNumUpDown);
            this.sourceGroupBox.Controls.Add(this.textSizeLabel);
            this.sourceGroupBox.Controls.Add(this.textFontComboBox);
            this.sourceGroupBox.Controls.Add(this.textFontLabel);
            this.sourceGroupBox.Controls.Add(this.textUnderlinedCheckBox);
            this.sourceGroupBox.Controls.Add(this.textItalicCheckBox);
            this.sourceGroupBox.Controls.Add(this.textBoldCheckBox);
            this.sourceGroupBox.Controls.Add(this.textFormatLabel);
            this.sourceGroupBox.Controls.Add(this.textContentTextBox);
            this.sourceGroupBox.Controls.Add(this.textContentRadioButton);
            this.sourceGroupBox.Controls.Add(this.imageBrowseButton);
            this.sourceGroupBox.Controls.Add(this.imageFileTextBox);
            this.sourceGroupBox.Controls.Add(this.imageContentRadioButton);
            resources.ApplyResources(this.sourceGroupBox, "sourceGroupBox");
            this.sourceGroupBox.Name = "sourceGroupBox";
            this.sourceGroupBox.TabStop = false;
            // 
            // textSizeNumUpDown
            // 
            resources.ApplyResources(this.textSizeNumUpDown, "textSizeNumUpDown");
            this.textSizeNumUpDown.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.textSizeNumUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.textSizeNumUpDown.Name = "textSizeNumUpDown";
            this.textSizeNumUpDown.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.textSizeNumUpDown.ValueChanged += new System.EventHandler(this.textSizeNumUpDown_ValueChanged);
            // 
            // alignPanel
            // 
            this.alignPanel.Controls.Add(this.textRightAlignRadioButton);
            this.alignPanel.Controls.Add(this.textCenterAlignRadioButton);
            this.alignPanel.Controls.Add(this.textLeftAlignRadioButton);
            resources.ApplyResources(this.alignPanel, "alignPanel");
            this.alignPanel.Name = "alignPanel";
            // 
            // textRightAlignRadioButton
            // 
            resources.ApplyResources(this.textRightAlignRadioButton, "textRightAlignRadioButton");
            this.textRightAlignRadioButton.Name = "textRightAlignRadioButton";
            this.textRightAlignRadioButton.TabStop = true;
            this.textRightAlignRadioButton.UseVisualStyleBackColor = true;
            this.textRightAlignRadioButton.CheckedChanged += new System.EventHandler(this.textRightAlignRadioButton_CheckedChanged);
            // 
            // textCenterAlignRadioButton
            // 
            resources.ApplyResources(this.textCenterAlignRadioButton, "textCenterAlignRadioButton");
            this.textCenterAlignRadioButton.Name = "textCenterAlignRadioButton";
            this.textCenterAlignRadioButton.TabStop = true;
            this.textCenterAlignRadioButton.UseVisualStyleBackColor = true;
            this.textCenterAlignRadioButton.CheckedChanged += new System.EventHandler(this.textCenterAlignRadioButton_CheckedChanged);
            // 
            // textLeftAlignRadioButton
            // 
            resources.ApplyResources(this.textLeftAlignRadioButton, "textLeftAlignRadioButton");
            this.textLeftAlignRadioButton.Name = "textLeftAlignRadioButton";
            this.textLeftAlignRadioButton.TabStop = true;
            this.textLeftAlignRadioButton.UseVisualStyleBackColor = true;
            this.textLeftAlignRadioButton.CheckedChanged += new System.EventHandler(this.textLeftAlignRadioButton_CheckedChanged);
            // 
            // textUnderlinedCheckBox
            // 
            resources.ApplyResources(this.textUnderlinedCheckBox, "textUnderlinedCheckBox");
            this.textUnderlinedCheckBox.Name = "textUnderlinedCheckBox";
            this.textUnderlinedCheckBox.UseVisualStyleBackColor = true;
            this.textUnderlinedCheckBox.CheckedChanged += new System.EventHandler(this.textUnderlinedCheckBox_CheckedChanged);
            // 
            // textColorButton
            // 
            this.textColorButton.BackColor = System.Drawing.Color.Black;
            this.textColorButton.FlatAppearance.BorderSize = 3;
            resources.ApplyResources(this.textColorButton, "textColorButton");
            this.textColorButton.Name = "textColorButton";
            this.textColorButton.UseVisualStyleBackColor = false;
            this.textColorButton.Click += new System.EventHandler(this.textColorButton_Click);
            // 
            // textItalicCheckBox
            // 
            resources.ApplyResources(this.textItalicCheckBox, "textItalicCheckBox");
            this.textItalicCheckBox.Name = "textItalicCheckBox";
            this.textItalicCheckBox.UseVisualStyleBackColor = true;
            this.textItalicCheckBox.CheckedChanged += new System.EventHandler(this.textItalicCheckBox_CheckedChanged);
            // 
            // textColorTextBox
            // 
            resources.ApplyResources(this.textColorTextBox, "textColorTextBox");
            this.textColorTextBox.Name = "textColorTextBox";
            // 
            // textBoldCheckBox
            // 
            resources.ApplyResources(this.textBoldCheckBox, "textBoldCheckBox");
            this.textBoldCheckBox.Name = "textBoldCheckBox";
            this.textBoldCheckBox.UseVisualStyleBackColor = true;
            this.textBoldCheckBox.CheckedChanged += new System.EventHandler(this.textBoldCheckBox_CheckedChanged);
            // 
            // textColorLabel
            // 
            resources.ApplyResources(this.textColorLabel, "textColorLabel");
            this.textColorLabel.Name = "textColorLabel";
            // 
            // textAlignLabel
            // 
            resources.ApplyResources(this.textAlignLabel, "textAlignLabel");
            this.textAlignLabel.Name = "textAlignLabel";
            // 
            // textSizeLabel
            // 
            resources.ApplyResources(this.textSizeLabel, "textSizeLabel");
            this.textSizeLabel.Name = "textSizeLabel";
            // 
            // textFontComboBox
            // 
            this.textFontComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.textFontComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.textFontComboBox, "textFontComboBox");
            this.textFontComboBox.Name = "textFontComboBox";
            this.textFontComboBox.SelectedIndexChanged += new System.EventHandler(this.textFontComboBox_SelectedIndexChanged);
            // 
            // textFontLabel
            // 
            resources.ApplyResources(this.textFontLabel, "textFontLabel");
            this.textFontLabel.Name = "textFontLabel";
            // 
            // textFormatLabel
            // 
            resources.ApplyResources(this.textFormatLabel, "textFormatLabel");
            this.textFormatLabel.Name = "textFormatLabel";
            // 
            // textContentTextBox
            // 
            resources.ApplyResources(this.textContentTextBox, "textContentTextBox");
            this.textContentTextBox.Name = "textContentTextBox";
            this.textContentTextBox.TextChanged += new System.EventHandler(this.textContentTextBox_TextChanged);
            // 
            // textContentRadioButton
            // 
            resources.ApplyResources(this.textContentRadioButton, "textContentRadioButton");
            this.textContentRadioButton.Checked = true;
            this.textContentRadioButton.Name = "textContentRadioButton";
            this.textContentRadioButton.TabStop = true;
            this.textContentRadioButton.UseVisualStyleBackColor = true;
            this.textContentRadioButton.CheckedChanged += new System.EventHandler(this.textContentRadioButton_CheckedChanged);
            // 
            // imageBrowseButton
            // 
            resources.ApplyResources(this.imageBrowseButton, "imageBrowseButton");
            this.imageBrowseButton.Name = "imageBrowseButton";
            this.imageBrowseButton.UseVisualStyleBackColor = true;
            this.imageBrowseButton.Click += new System.EventHandler(this.imageBrowseButton_Click);
            // 
            // imageFileTextBox
            // 
            resources.ApplyResources(this.imageFileTextBox, "imageFileTextBox");
            this.imageFileTextBox.Name = "imageFileTextBox";
            this.imageFileTextBox.ReadOnly = true;
            // 
            // imageContentRadioButton
            // 
            resources.ApplyResources(this.imageContentRadioButton, "imageContentRadioButton");
            this.imageContentRadioButton.Name = "imageContentRadioButton";
            this.imageContentRadioButton.UseVisualStyleBackColor = true;
            this.imageContentRadioButton.CheckedChanged += new System.EventHandler(this.imageContentRadioButton_CheckedChanged);
            // 
            // previewGoupBox
            // 
            this.previewGoupBox.Controls.Add(this.watermarkAppearancePreview);
            resources.ApplyResources(this.previewGoupBox, "previewGoupBox");
            this.previewGoupBox.Name = "previewGoupBox";
            this.previewGoupBox.TabStop = false;
            // 
            // appearanceGroupBox
            // 
            this.appearanceGroupBox.Controls.Add(this.watermarkAppearanceEditor);
            resources.ApplyResources(this.appearanceGroupBox, "appearanceGroupBox");
            this.appearanceGroupBox.Name = "appearanceGroupBox";
            this.appearanceGroupBox.TabStop = false;
            // 
            // positionGroupBox
            // 
            this.positionGroupBox.Controls.Add(this.watermarkPositionEditor);
            resources.ApplyResources(this.positionGroupBox, "positionGroupBox");
            this.positionGroupBox.Name = "positionGroupBox";
            this.positionGroupBox.TabStop = false;
            // 
            // watermarkPositionEditor
            // 
            resources.ApplyResources(this.watermarkPositionEditor, "watermarkPositionEditor");
            this.watermarkPositionEditor.Name = "watermarkPositionEditor";
            // 
            // watermarkAppearanceEditor
            // 
            resources.ApplyResources(this.watermarkAppearanceEditor, "watermarkAppearanceEditor");
            this.watermarkAppearanceEditor.Name = "watermarkAppearanceEditor";
            // 
            // watermarkAppearancePreview
            // 
            resources.ApplyResources(this.watermarkAppearancePreview, "watermarkAppearancePreview");
            this.watermarkAppearancePreview.Name = "watermarkAppearancePreview";
            // 
            // WatermarkPropertiesEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.positionGroupBox);
            this.Controls.Add(this.appearanceGroupBox);
            this.Controls.Add(this.previewGoupBox);
            this.Controls.Add(this.sourceGroupBox);
            this.Name = "WatermarkPropertiesEditor";
            this.sourceGroupBox.ResumeLayout(false);
            this.sourceGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textSizeNumUpDown)).EndInit();
            this.alignPanel.ResumeLayout(false);
            this.alignPanel.PerformLayout();
            this.previewGoupBox.ResumeLayout(false);
            this.appearanceGroupBox.ResumeLayout(false);
            this.positionGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox sourceGroupBox;
        private System.Windows.Forms.TextBox imageFileTextBox;
        private System.Windows.Forms.RadioButton imageContentRadioButton;
        private System.Windows.Forms.RadioButton textContentRadioButton;
        private System.Windows.Forms.Button imageBrowseButton;
        private System.Windows.Forms.Label textFormatLabel;
        private System.Windows.Forms.TextBox textContentTextBox;
        private System.Windows.Forms.Label textSizeLabel;
        private System.Windows.Forms.ComboBox textFontComboBox;
        private System.Windows.Forms.Label textFontLabel;
        private System.Windows.Forms.Label textAlignLabel;
        private System.Windows.Forms.Label textColorLabel;
        private System.Windows.Forms.Button textColorButton;
        private System.Windows.Forms.TextBox textColorTextBox;
        private System.Windows.Forms.GroupBox previewGoupBox;
        private System.Windows.Forms.GroupBox appearanceGroupBox;
        private System.Windows.Forms.GroupBox positionGroupBox;
        private System.Windows.Forms.CheckBox textBoldCheckBox;
        private System.Windows.Forms.CheckBox textItalicCheckBox;
        private System.Windows.Forms.CheckBox textUnderlinedCheckBox;
        private System.Windows.Forms.Panel alignPanel;
        private System.Windows.Forms.RadioButton textRightAlignRadioButton;
        private System.Windows.Forms.RadioButton textCenterAlignRadioButton;
        private System.Windows.Forms.RadioButton textLeftAlignRadioButton;
        private WatermarkPositionEditor watermarkPositionEditor;
        private WatermarkAppearanceEditor watermarkAppearanceEditor;
        private WatermarkAppearancePreview watermarkAppearancePreview;
        private System.Windows.Forms.NumericUpDown textSizeNumUpDown;
    }
}
