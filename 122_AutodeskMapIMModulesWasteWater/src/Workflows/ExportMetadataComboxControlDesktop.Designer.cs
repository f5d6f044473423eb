namespace Autodesk.Map.IM.Modules.WasteWater.Workflows
{
    partial class ExportMetadataComboxControlDesktop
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportMetadataComboxControlDesktop));
            this.labelName = new System.Windows.Forms.Label();
            this.comboBoxMetadata = new System.Windows.Forms.ComboBox();
            this.btnPrompt = new System.Windows.Forms.Button();
            this.labelPropNumberTitle = new System.Windows.Forms.Label();
            this.labelPropertyNameTitle = new System.Windows.Forms.Label();
            this.labelPropNumber = new System.Windows.Forms.Label();
            this.labelPropName = new System.Windows.Forms.Label();
            this.comboBoxFeatureList = new System.Windows.Forms.ComboBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // comboBoxMetadata
            // 
            resources.ApplyResources(this.comboBoxMetadata, "comboBoxMetadata");
            this.comboBoxMetadata.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMetadata.FormattingEnabled = true;
            this.errorProvider.SetIconPadding(this.comboBoxMetadata, ((int)(resources.GetObject("comboBoxMetadata.IconPadding"))));
            this.comboBoxMetadata.Name = "comboBoxMetadata";
            this.comboBoxMetadata.SelectionChangeCommitted += new System.EventHandler(this.comboBoxMetadata_SelectionChangeCommitted);
            // 
            // btnPrompt
            // 
            resources.ApplyResources(this.btnPrompt, "btnPrompt");
            this.btnPrompt.Name = "btnPrompt";
            this.btnPrompt.UseVisualStyleBackColor = true;
            this.btnPrompt.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnPrompt_MouseClick);
            // 
            // labelPropNumberTitle
            // 
            resources.ApplyResources(this.labelPropNumberTitle, "labelPropNumberTitle");
            this.labelPropNumberTitle.Name = "labelPropNumberTitle";
            // 
            // labelPropertyNameTitle
            // 
            resources.ApplyResources(this.labelPropertyNameTitle, "labelPropertyNameTitle");
            this.labelPropertyNameTitle.Name = "labelPropertyNameTitle";
            // 
            // labelPropNumber
            // 
            resources.ApplyResources(this.labelPropNumber, "labelPropNumber");
            this.labelPropNumber.Name = "labelPropNumber";
            // 
            // labelPropName
            // 
            resources.ApplyResources(this.labelPropName, "labelPropName");
            this.labelPropName.Name = "labelPropName";
            // 
            // comboBoxFeatureList
            // 
            resources.ApplyResources(this.comboBoxFeatureList, "comboBoxFeatureList");
            this.comboBoxFeatureList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFeatureList.FormattingEnabled = true;
            this.comboBoxFeatureList.Name = "comboBoxFeatureList";
            this.comboBoxFeatureList.SelectionChangeCommitted += new System.EventHandler(this.comboBoxFeatureList_SelectionChangeCommitted);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // ExportMetadataComboxControlDesktop
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.labelPropName);
            this.Controls.Add(this.labelPropNumber);
            this.Controls.Add(this.labelPropertyNameTitle);
            this.Controls.Add(this.labelPropNumberTitle);
            this.Controls.Add(this.btnPrompt);
            this.Controls.Add(this.comboBoxFeatureList);
            this.Controls.Add(this.comboBoxMetadata);
            this.Controls.Add(this.labelName);
            this.Name = "ExportMetadataComboxControlDesktop";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.ComboBox comboBoxMetadata;
        private System.Windows.Forms.Button btnPrompt;
        private System.Windows.Forms.Label labelPropNumberTitle;
        private System.Windows.Forms.Label labelPropertyNameTitle;
        private System.Windows.Forms.Label labelPropNumber;
        private System.Windows.Forms.Label labelPropName;
        private System.Windows.Forms.ComboBox comboBoxFeatureList;
        private System.Windows.Forms.ErrorProvider errorProvider;
    }
}
