namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator 
{
    partial class AdvancedSettingsGrid100PointNumberType
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private AdvancedSettingsIncrementSizeExceptionPrefix advancedSettingsIncrementSizeExceptionPrefix;


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedSettingsGrid100PointNumberType));
            this.advancedSettingsIncrementSizeExceptionPrefix = new AdvancedSettingsIncrementSizeExceptionPrefix();
            //
            // AdvancedSettingsGrid100PointNumberType
            //
            this.SuspendLayout();
            //
            // advancedSettingsIncrementSizeExceptionPrefix
            // 
            resources.ApplyResources(this.advancedSettingsIncrementSizeExceptionPrefix, "advancedSettingsIncrementSizeExceptionPrefix");
            this.advancedSettingsIncrementSizeExceptionPrefix.Name = "advancedSettingsIncrementSizeExceptionPrefix";
            // 
            // AdvancedSettingsGrid100PointNumberType
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.advancedSettingsIncrementSizeExceptionPrefix);
            this.Name = "AdvancedSettingsGrid100PointNumberType";
            this.Load += new System.EventHandler(this.AdvancedSettingsGrid100PointNumberType_Load);
            this.ResumeLayout(false);

        }

    }
}
