namespace Autodesk.Takeoff.Core.Entities.UI
{
    public partial class UndefinedTakeoffObjectPropertyControl
    {
        #region Component Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UndefinedTakeoffObjectPropertyControl));
            this.mGroupBoxVisualDisplay = new System.Windows.Forms.GroupBox();
            this.mComboBoxOpacity = new Autodesk.Takeoff.Utilities.Controls.PercentageComboBox();
            this.mLabelOpacity = new System.Windows.Forms.Label();
            this.mPanelColor = new System.Windows.Forms.Panel();
            this.mLabelColor = new System.Windows.Forms.Label();
            this.mGroupBoxUndefinedDimension = new System.Windows.Forms.GroupBox();
            this.mLabelUndefinedDimension = new System.Windows.Forms.Label();
            this.mGroupBoxVisualDisplay.SuspendLayout();
            this.mGroupBoxUndefinedDimension.SuspendLayout();
            this.SuspendLayout();
            // 
            // mGroupBoxVisualDisplay
            // 
            this.mGroupBoxVisualDisplay.Controls.Add(this.mComboBoxOpacity);
            this.mGroupBoxVisualDisplay.Controls.Add(this.mLabelOpacity);
            this.mGroupBoxVisualDisplay.Controls.Add(this.mPanelColor);
            this.mGroupBoxVisualDisplay.Controls.Add(this.mLabelColor);
            resources.ApplyResources(this.mGroupBoxVisualDisplay, "mGroupBoxVisualDisplay");
            this.mGroupBoxVisualDisplay.Name = "mGroupBoxVisualDisplay";
            this.mGroupBoxVisualDisplay.TabStop = false;
            // 
            // mComboBoxOpacity
            // 
            this.mComboBoxOpacity.DefaultValue = 30;
            resources.ApplyResources(this.mComboBoxOpacity, "mComboBoxOpacity");
            this.mComboBoxOpacity.FormattingEnabled = true;
            this.mComboBoxOpacity.Items.AddRange(new object[] {
            resources.GetString("mComboBoxOpacity.Items")});
            this.mComboBoxOpacity.Name = "mComboBoxOpacity";
            // 
            // mLabelOpacity
            // 
            resources.ApplyResources(this.mLabelOpacity, "mLabelOpacity");
            this.mLabelOpacity.Name = "mLabelOpacity";
            // 
            // mPanelColor
            // 
            this.mPanelColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.mPanelColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.mPanelColor, "mPanelColor");
            this.mPanelColor.Name = "mPanelColor";
            // 
            // mLabelColor
            // 
            resources.ApplyResources(this.mLabelColor, "mLabelColor");
            this.mLabelColor.Name = "mLabelColor";
            // 
            // mGroupBoxUndefinedDimension
            // 
            this.mGroupBoxUndefinedDimension.Controls.Add(this.mLabelUndefinedDimension);
            resources.ApplyResources(this.mGroupBoxUndefinedDimension, "mGroupBoxUndefinedDimension");
            this.mGroupBoxUndefinedDimension.Name = "mGroupBoxUndefinedDimension";
            this.mGroupBoxUndefinedDimension.TabStop = false;
            // 
            // mLabelUndefinedDimension
            // 
            resources.ApplyResources(this.mLabelUndefinedDimension, "mLabelUndefinedDimension");
            this.mLabelUndefinedDimension.Name = "mLabelUndefinedDimension";
            // 
            // UndefinedTakeoffObjectPropertyControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mGroupBoxUndefinedDimension);
            this.Controls.Add(this.mGroupBoxVisualDisplay);
            this.Name = "UndefinedTakeoffObjectPropertyControl";
            this.mGroupBoxVisualDisplay.ResumeLayout(false);
            this.mGroupBoxVisualDisplay.PerformLayout();
            this.mGroupBoxUndefinedDimension.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox mGroupBoxVisualDisplay;
        private Autodesk.Takeoff.Utilities.Controls.PercentageComboBox mComboBoxOpacity;
        private System.Windows.Forms.Label mLabelOpacity;
        private System.Windows.Forms.Panel mPanelColor;
        private System.Windows.Forms.Label mLabelColor;
        private System.Windows.Forms.GroupBox mGroupBoxUndefinedDimension;
        private System.Windows.Forms.Label mLabelUndefinedDimension;

    }
}
