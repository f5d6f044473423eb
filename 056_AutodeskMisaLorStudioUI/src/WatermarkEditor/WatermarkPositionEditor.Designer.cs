namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    partial class WatermarkPositionEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WatermarkPositionEditor));
            this.tilePositionUnitLabel = new System.Windows.Forms.Label();
            this.tilePositionRadioButton = new System.Windows.Forms.RadioButton();
            this.horDistanceAlignComboBox = new System.Windows.Forms.ComboBox();
            this.horDistanceFromLabel = new System.Windows.Forms.Label();
            this.horDistanceUnitComboBox = new System.Windows.Forms.ComboBox();
            this.horDistanceLabel = new System.Windows.Forms.Label();
            this.verticalDistanceAlignComboBox = new System.Windows.Forms.ComboBox();
            this.verticalDistanceFromLabel = new System.Windows.Forms.Label();
            this.verticalDistanceUnitComboBox = new System.Windows.Forms.ComboBox();
            this.xyPositionRadioButton = new System.Windows.Forms.RadioButton();
            this.verticalDistanceLabel = new System.Windows.Forms.Label();
            this.vDistanceUpDown = new System.Windows.Forms.NumericUpDown();
            this.hDistanceUpDown = new System.Windows.Forms.NumericUpDown();
            this.tileSizeNumUpDown = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.vDistanceUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hDistanceUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tileSizeNumUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // tilePositionUnitLabel
            // 
            resources.ApplyResources(this.tilePositionUnitLabel, "tilePositionUnitLabel");
            this.tilePositionUnitLabel.Name = "tilePositionUnitLabel";
            // 
            // tilePositionRadioButton
            // 
            resources.ApplyResources(this.tilePositionRadioButton, "tilePositionRadioButton");
            this.tilePositionRadioButton.Name = "tilePositionRadioButton";
            this.tilePositionRadioButton.UseVisualStyleBackColor = true;
            this.tilePositionRadioButton.CheckedChanged += new System.EventHandler(this.tilePositionRadioButton_CheckedChanged);
            // 
            // horDistanceAlignComboBox
            // 
            this.horDistanceAlignComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.horDistanceAlignComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.horDistanceAlignComboBox, "horDistanceAlignComboBox");
            this.horDistanceAlignComboBox.Name = "horDistanceAlignComboBox";
            this.horDistanceAlignComboBox.SelectionChangeCommitted += new System.EventHandler(this.horDistanceAlignComboBox_SelectionChangeCommitted);
            // 
            // horDistanceFromLabel
            // 
            resources.ApplyResources(this.horDistanceFromLabel, "horDistanceFromLabel");
            this.horDistanceFromLabel.Name = "horDistanceFromLabel";
            // 
            // horDistanceUnitComboBox
            // 
            this.horDistanceUnitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.horDistanceUnitComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.horDistanceUnitComboBox, "horDistanceUnitComboBox");
            this.horDistanceUnitComboBox.Name = "horDistanceUnitComboBox";
            this.horDistanceUnitComboBox.SelectedIndexChanged += new System.EventHandler(this.horDistanceUnitComboBox_SelectedIndexChanged);
            // 
            // horDistanceLabel
            // 
            resources.ApplyResources(this.horDistanceLabel, "horDistanceLabel");
            this.horDistanceLabel.Name = "horDistanceLabel";
            // 
            // verticalDistanceAlignComboBox
            // 
            this.verticalDistanceAlignComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.verticalDistanceAlignComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.verticalDistanceAlignComboBox, "verticalDistanceAlignComboBox");
            this.verticalDistanceAlignComboBox.Name = "verticalDistanceAlignComboBox";
            this.verticalDistanceAlignComboBox.SelectionChangeCommitted += new System.EventHandler(this.verticalDistanceAlignComboBox_SelectionChangeCommitted);
            // 
            // verticalDistanceFromLabel
            // 
            resources.ApplyResources(this.verticalDistanceFromLabel, "verticalDistanceFromLabel");
            this.verticalDistanceFromLabel.Name = "verticalDistanceFromLabel";
            // 
            // verticalDistanceUnitComboBox
            // 
            this.verticalDistanceUnitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.verticalDistanceUnitComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.verticalDistanceUnitComboBox, "verticalDistanceUnitComboBox");
            this.verticalDistanceUnitComboBox.Name = "verticalDistanceUnitComboBox";
            this.verticalDistanceUnitComboBox.SelectedIndexChanged += new System.EventHandler(this.verticalDistanceUnitComboBox_SelectedIndexChanged);
            // 
            // xyPositionRadioButton
            // 
            resources.ApplyResources(this.xyPositionRadioButton, "xyPositionRadioButton");
            this.xyPositionRadioButton.Checked = true;
            this.xyPositionRadioButton.Name = "xyPositionRadioButton";
            this.xyPositionRadioButton.TabStop = true;
            this.xyPositionRadioButton.UseVisualStyleBackColor = true;
            this.xyPositionRadioButton.CheckedChanged += new System.EventHandler(this.xyPositionRadioButton_CheckedChanged);
            // 
            // verticalDistanceLabel
            // 
            resources.ApplyResources(this.verticalDistanceLabel, "verticalDistanceLabel");
            this.verticalDistanceLabel.Name = "verticalDistanceLabel";
            // 
            // vDistanceUpDown
            // 
            resources.ApplyResources(this.vDistanceUpDown, "vDistanceUpDown");
            this.vDistanceUpDown.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.vDistanceUpDown.Minimum = new decimal(new int[] {
            99999,
            0,
            0,
            -2147483648});
            this.vDistanceUpDown.Name = "vDistanceUpDown";
            this.vDistanceUpDown.ValueChanged += new System.EventHandler(this.vDistanceUpDown_ValueChanged);
            // 
            // hDistanceUpDown
            // 
            resources.ApplyResources(this.hDistanceUpDown, "hDistanceUpDown");
            this.hDistanceUpDown.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.hDistanceUpDown.Minimum = new decimal(new int[] {
            99999,
            0,
            0,
            -2147483648});
            this.hDistanceUpDown.Name = "hDistanceUpDown";
            this.hDistanceUpDown.ValueChanged += new System.EventHandler(this.hDistanceUpDown_ValueChanged);
            // 
            // tileSizeNumUpDown
            // 
            resources.ApplyResources(this.tileSizeNumUpDown, "tileSizeNumUpDown");
            this.tileSizeNumUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.tileSizeNumUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.tileSizeNumUpDown.Name = "tileSizeNumUpDown";
            this.tileSizeNumUpDown.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.tileSizeNumUpDown.ValueChanged += new System.EventHandler(this.tileSizeNumUpDown_ValueChanged);
            // 
            // WatermarkPositionEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tilePositionUnitLabel);
            this.Controls.Add(this.tileSizeNumUpDown);
            this.Controls.Add(this.tilePositionRadioButton);
            this.Controls.Add(this.horDistanceAlignComboBox);
            this.Controls.Add(this.horDistanceFromLabel);
            this.Controls.Add(this.horDistanceUnitComboBox);
            this.Controls.Add(this.hDistanceUpDown);
            this.Controls.Add(this.horDistanceLabel);
            this.Controls.Add(this.verticalDistanceAlignComboBox);
            this.Controls.Add(this.verticalDistanceFromLabel);
            this.Controls.Add(this.verticalDistanceUnitComboBox);
            this.Controls.Add(this.vDistanceUpDown);
            this.Controls.Add(this.verticalDistanceLabel);
            this.Controls.Add(this.xyPositionRadioButton);
            this.Name = "WatermarkPositionEditor";
            ((System.ComponentModel.ISupportInitialize)(this.vDistanceUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hDistanceUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tileSizeNumUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label tilePositionUnitLabel;
        private System.Windows.Forms.RadioButton tilePositionRadioButton;
        private System.Windows.Forms.ComboBox horDistanceAlignComboBox;
        private System.Windows.Forms.Label horDistanceFromLabel;
        private System.Windows.Forms.ComboBox horDistanceUnitComboBox;
        private System.Windows.Forms.Label horDistanceLabel;
        private System.Windows.Forms.ComboBox verticalDistanceAlignComboBox;
        private System.Windows.Forms.Label verticalDistanceFromLabel;
        private System.Windows.Forms.ComboBox verticalDistanceUnitComboBox;
        private System.Windows.Forms.RadioButton xyPositionRadioButton;
        private System.Windows.Forms.Label verticalDistanceLabel;
        private System.Windows.Forms.NumericUpDown vDistanceUpDown;
        private System.Windows.Forms.NumericUpDown hDistanceUpDown;
        private System.Windows.Forms.NumericUpDown tileSizeNumUpDown;

    }
}
