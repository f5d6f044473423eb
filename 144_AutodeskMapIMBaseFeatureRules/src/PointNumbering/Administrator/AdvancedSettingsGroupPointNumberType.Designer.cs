namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator 
{
    partial class AdvancedSettingsGroupPointNumberType
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private AdvancedSettingsIncrementSizeExceptionPrefix advancedSettingsIncrementSizeExceptionPrefix;


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedSettingsGroupPointNumberType));
            this.advancedSettingsIncrementSizeExceptionPrefix = new AdvancedSettingsIncrementSizeExceptionPrefix();
            //
            // AdvancedSettingsGroupPointNumberType
            //
            this.SuspendLayout();
            //
            // advancedSettingsIncrementSizeExceptionPrefix
            // 
            resources.ApplyResources(this.advancedSettingsIncrementSizeExceptionPrefix, "advancedSettingsIncrementSizeExceptionPrefix");
            this.advancedSettingsIncrementSizeExceptionPrefix.Name = "advancedSettingsIncrementSizeExceptionPrefix";
            // 
            // AdvancedSettingsGroupPointNumberType
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.advancedSettingsIncrementSizeExceptionPrefix);
            this.Name = "AdvancedSettingsGroupPointNumberType";
            this.Load += new System.EventHandler(this.AdvancedSettingsGroupPointNumberType_Load);
            this.ResumeLayout(false);

        }

    }
}
