namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    partial class ExtensionProperties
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtensionProperties));
            this.groupBoxExtension = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxPrimaryFeatureSource = new System.Windows.Forms.TextBox();
            this.labelPrimaryFeatureSource = new System.Windows.Forms.Label();
            this.textBoxExtensionName = new System.Windows.Forms.TextBox();
            this.labelExtensionName = new System.Windows.Forms.Label();
            this.comboBoxPrimaryFeatureClass = new System.Windows.Forms.ComboBox();
            this.labelPrimaryFeatureClass = new System.Windows.Forms.Label();
            this.groupBoxExtension.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxExtension
            // 
            this.groupBoxExtension.Controls.Add(this.label1);
            this.groupBoxExtension.Controls.Add(this.textBoxPrimaryFeatureSource);
            this.groupBoxExtension.Controls.Add(this.labelPrimaryFeatureSource);
            this.groupBoxExtension.Controls.Add(this.textBoxExtensionName);
            this.groupBoxExtension.Controls.Add(this.labelExtensionName);
            this.groupBoxExtension.Controls.Add(this.comboBoxPrimaryFeatureClass);
            this.groupBoxExtension.Controls.Add(this.labelPrimaryFeatureClass);
            resources.ApplyResources(this.groupBoxExtension, "groupBoxExtension");
            this.groupBoxExtension.Name = "groupBoxExtension";
            this.groupBoxExtension.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label1.Name = "label1";
            // 
            // textBoxPrimaryFeatureSource
            // 
            resources.ApplyResources(this.textBoxPrimaryFeatureSource, "textBoxPrimaryFeatureSource");
            this.textBoxPrimaryFeatureSource.Name = "textBoxPrimaryFeatureSource";
            this.textBoxPrimaryFeatureSource.ReadOnly = true;
            // 
            // labelPrimaryFeatureSource
            // 
            resources.ApplyResources(this.labelPrimaryFeatureSource, "labelPrimaryFeatureSource");
            this.labelPrimaryFeatureSource.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelPrimaryFeatureSource.Name = "labelPrimaryFeatureSource";
            // 
            // textBoxExtensionName
            // 
            resources.ApplyResources(this.textBoxExtensionName, "textBoxExtensionName");
            this.textBoxExtensionName.Name = "textBoxExtensionName";
            // 
            // labelExtensionName
            // 
            resources.ApplyResources(this.labelExtensionName, "labelExtensionName");
            this.labelExtensionName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelExtensionName.Name = "labelExtensionName";
            // 
            // comboBoxPrimaryFeatureClass
            // 
            resources.ApplyResources(this.comboBoxPrimaryFeatureClass, "comboBoxPrimaryFeatureClass");
            this.comboBoxPrimaryFeatureClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrimaryFeatureClass.FormattingEnabled = true;
            this.comboBoxPrimaryFeatureClass.Name = "comboBoxPrimaryFeatureClass";
            this.comboBoxPrimaryFeatureClass.Sorted = true;
            this.comboBoxPrimaryFeatureClass.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrimaryFeatureClass_SelectedIndexChanged);
            // 
            // labelPrimaryFeatureClass
            // 
            resources.ApplyResources(this.labelPrimaryFeatureClass, "labelPrimaryFeatureClass");
            this.labelPrimaryFeatureClass.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelPrimaryFeatureClass.Name = "labelPrimaryFeatureClass";
            // 
            // ExtensionProperties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxExtension);
            this.Name = "ExtensionProperties";
            this.Resize += new System.EventHandler(this.ExtensionProperties_Resize);
            this.groupBoxExtension.ResumeLayout(false);
            this.groupBoxExtension.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxExtension;
        private System.Windows.Forms.ComboBox comboBoxPrimaryFeatureClass;
        private System.Windows.Forms.Label labelPrimaryFeatureClass;
        private System.Windows.Forms.TextBox textBoxExtensionName;
        private System.Windows.Forms.Label labelExtensionName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxPrimaryFeatureSource;
        private System.Windows.Forms.Label labelPrimaryFeatureSource;
    }
}
