namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator 
{
    partial class AdvancedSettingsIncrementSizeExceptionPrefix
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox textBoxExceptionPrefix;
        private System.Windows.Forms.Label lblExceptionPrefix;
        private System.Windows.Forms.TextBox textBoxIncrementSize;
        private System.Windows.Forms.Label lblIncrementSize;
        private System.Windows.Forms.ErrorProvider errorProviderIncrementException;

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


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedSettingsIncrementSizeExceptionPrefix));
            this.textBoxExceptionPrefix = new System.Windows.Forms.TextBox();
            this.lblExceptionPrefix = new System.Windows.Forms.Label();
            this.textBoxIncrementSize = new System.Windows.Forms.TextBox();
            this.lblIncrementSize = new System.Windows.Forms.Label();            
            this.errorProviderIncrementException = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderIncrementException)).BeginInit();
            //
            // AdvancedSettingsIncrementSizeExceptionPrefix
            //
            this.SuspendLayout();
            //
            // textBoxExceptionPrefix
            //
            resources.ApplyResources(this.textBoxExceptionPrefix, "textBoxExceptionPrefix");
            this.textBoxExceptionPrefix.Name = "textBoxExceptionPrefix";
            this.textBoxExceptionPrefix.Validated += new System.EventHandler(this.textBoxExceptionPrefix_Validated);
            this.textBoxExceptionPrefix.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left));
            //
            // lblExceptionPrefix
            //
            resources.ApplyResources(this.lblExceptionPrefix, "lblExceptionPrefix");
            this.lblExceptionPrefix.Name = "lblExceptionPrefix";
            //
            // textBoxIncrementSize
            //
            resources.ApplyResources(this.textBoxIncrementSize, "textBoxIncrementSize");
            this.textBoxIncrementSize.Name = "textBoxIncrementSize";
            this.textBoxIncrementSize.Validated += new System.EventHandler(this.textBoxIncrementSize_Validated);
            this.textBoxIncrementSize.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left));
            // 
            // lblIncrementSize
            // 
            resources.ApplyResources(this.lblIncrementSize, "lblIncrementSize");
            this.lblIncrementSize.Name = "lblIncrementSize";            
            // 
            // errorProviderIncrementException
            // 
            this.errorProviderIncrementException.ContainerControl = this;
            //
            // AdvancedSettingsIncrementSizeExceptionPrefix
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.textBoxExceptionPrefix);
            this.Controls.Add(this.lblExceptionPrefix);
            this.Controls.Add(this.textBoxIncrementSize);
            this.Controls.Add(this.lblIncrementSize);
            this.Name = "AdvancedSettingsIncrementSizeExceptionPrefix";
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderIncrementException)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
