namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator
{
    public partial class AdvancedSettingsDocumentPointNumberType
    {
        private System.ComponentModel.IContainer components = null;
        
        private AdvancedSettingsIncrementSizeExceptionPrefix advancedSettingsIncrementSizeExceptionPrefix;
        private System.Windows.Forms.Label lblStandardPrefix;
        private System.Windows.Forms.TextBox textBoxStandardPrefix;
        private System.Windows.Forms.ErrorProvider errorProviderDocumentType;
        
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new
                    System.ComponentModel.ComponentResourceManager(typeof(AdvancedSettingsDocumentPointNumberType));
            advancedSettingsIncrementSizeExceptionPrefix = new AdvancedSettingsIncrementSizeExceptionPrefix();
            lblStandardPrefix = new System.Windows.Forms.Label();
            textBoxStandardPrefix = new System.Windows.Forms.TextBox();
            errorProviderDocumentType = new System.Windows.Forms.ErrorProvider(components);
            ((System.ComponentModel.ISupportInitialize)(errorProviderDocumentType)).BeginInit();
            SuspendLayout();
            //
            // advancedSettingsIncrementSizeExceptionPrefix
            //
            resources.ApplyResources(advancedSettingsIncrementSizeExceptionPrefix, "advancedSettingsIncrementSizeExceptionPrefix");
            advancedSettingsIncrementSizeExceptionPrefix.Name = "advancedSettingsIncrementSizeExceptionPrefix";
            //
            // lblStandardPrefix
            //
            resources.ApplyResources(lblStandardPrefix, "lblStandardPrefix");
            lblStandardPrefix.Name = "lblStandardPrefix";
            //
            // textBoxStandardPrefix
            //
            resources.ApplyResources(textBoxStandardPrefix, "textBoxStandardPrefix");
            textBoxStandardPrefix.Name = "textBoxStandardPrefix";
            textBoxStandardPrefix.Validated += new System.EventHandler(textBoxStandardPrefix_Validated);
            textBoxStandardPrefix.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top |
                    System.Windows.Forms.AnchorStyles.Left);
            //
            // errorProviderDocumentType
            //
            this.errorProviderDocumentType.ContainerControl = this;
            //
            // AdvancedSettingsDocumentPointNumberType
            //
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(textBoxStandardPrefix);
            Controls.Add(lblStandardPrefix);
            Controls.Add(advancedSettingsIncrementSizeExceptionPrefix);
            Name = "AdvancedSettingsDocumentPointNumberType";
            Load += new System.EventHandler(AdvancedSettingsDocumentPointNumberType_Load);
            ((System.ComponentModel.ISupportInitialize)(errorProviderDocumentType)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
