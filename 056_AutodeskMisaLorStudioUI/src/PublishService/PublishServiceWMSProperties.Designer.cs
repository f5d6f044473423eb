namespace Autodesk.MisaLor.Studio.UI.PublishService
{
    partial class PublishServiceWMSProperties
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishServiceWMSProperties));
            this.tableLayoutPanelFull = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanelLeft = new System.Windows.Forms.TableLayoutPanel();
            this.panelNavigation = new System.Windows.Forms.Panel();
            this.labelLineV = new System.Windows.Forms.Label();
            this.labelLine = new System.Windows.Forms.Label();
            this.checkBoxWatermark = new System.Windows.Forms.CheckBox();
            this.listBoxLayers = new System.Windows.Forms.ListView();
            this.labelLayerInfo = new System.Windows.Forms.Label();
            this.labelPropertyInfo = new System.Windows.Forms.Label();
            this.tableLayoutPanelPreview = new System.Windows.Forms.TableLayoutPanel();
            this.labelLayerName = new System.Windows.Forms.Label();
            this.groupBoxMetadata = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelMetadata = new System.Windows.Forms.TableLayoutPanel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelAbstract = new System.Windows.Forms.Label();
            this.labelKeywords = new System.Windows.Forms.Label();
            this.labelMetadata = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.textBoxAbstract = new System.Windows.Forms.TextBox();
            this.textBoxKeywords = new System.Windows.Forms.TextBox();
            this.textBoxMetadata = new System.Windows.Forms.TextBox();
            this.groupBoxAttributes = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelAttributes = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxOpaque = new System.Windows.Forms.CheckBox();
            this.checkBoxQueryable = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanelFull.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanelLeft.SuspendLayout();
            this.tableLayoutPanelPreview.SuspendLayout();
            this.groupBoxMetadata.SuspendLayout();
            this.tableLayoutPanelMetadata.SuspendLayout();
            this.groupBoxAttributes.SuspendLayout();
            this.tableLayoutPanelAttributes.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelFull
            // 
            resources.ApplyResources(this.tableLayoutPanelFull, "tableLayoutPanelFull");
            this.tableLayoutPanelFull.Controls.Add(this.splitContainer1, 0, 0);
            this.tableLayoutPanelFull.Name = "tableLayoutPanelFull";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanelLeft);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanelPreview);
            // 
            // tableLayoutPanelLeft
            // 
            resources.ApplyResources(this.tableLayoutPanelLeft, "tableLayoutPanelLeft");
            this.tableLayoutPanelLeft.Controls.Add(this.panelNavigation, 0, 0);
            this.tableLayoutPanelLeft.Controls.Add(this.labelLineV, 2, 0);
            this.tableLayoutPanelLeft.Controls.Add(this.labelLine, 1, 2);
            this.tableLayoutPanelLeft.Controls.Add(this.checkBoxWatermark, 1, 5);
            this.tableLayoutPanelLeft.Controls.Add(this.listBoxLayers, 1, 4);
            this.tableLayoutPanelLeft.Controls.Add(this.labelLayerInfo, 1, 3);
            this.tableLayoutPanelLeft.Controls.Add(this.labelPropertyInfo, 1, 1);
            this.tableLayoutPanelLeft.Name = "tableLayoutPanelLeft";
            // 
            // panelNavigation
            // 
            this.tableLayoutPanelLeft.SetColumnSpan(this.panelNavigation, 2);
            resources.ApplyResources(this.panelNavigation, "panelNavigation");
            this.panelNavigation.Name = "panelNavigation";
            // 
            // labelLineV
            // 
            this.labelLineV.BackColor = System.Drawing.SystemColors.ButtonShadow;
            resources.ApplyResources(this.labelLineV, "labelLineV");
            this.labelLineV.Name = "labelLineV";
            this.tableLayoutPanelLeft.SetRowSpan(this.labelLineV, 7);
            // 
            // labelLine
            // 
            this.labelLine.BackColor = System.Drawing.SystemColors.ButtonShadow;
            resources.ApplyResources(this.labelLine, "labelLine");
            this.labelLine.Name = "labelLine";
            // 
            // checkBoxWatermark
            // 
            resources.ApplyResources(this.checkBoxWatermark, "checkBoxWatermark");
            this.checkBoxWatermark.Name = "checkBoxWatermark";
            this.checkBoxWatermark.UseVisualStyleBackColor = true;
            // 
            // listBoxLayers
            // 
            this.listBoxLayers.BackColor = System.Drawing.SystemColors.Control;
            this.listBoxLayers.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.listBoxLayers, "listBoxLayers");
            this.listBoxLayers.FullRowSelect = true;
            this.listBoxLayers.MultiSelect = false;
            this.listBoxLayers.Name = "listBoxLayers";
            this.listBoxLayers.UseCompatibleStateImageBehavior = false;
            this.listBoxLayers.View = System.Windows.Forms.View.List;
            this.listBoxLayers.SelectedIndexChanged += new System.EventHandler(this.listBoxLayers_SelectedIndexChanged);
            this.listBoxLayers.Click += new System.EventHandler(this.listBoxLayers_Click);
            // 
            // labelLayerInfo
            // 
            resources.ApplyResources(this.labelLayerInfo, "labelLayerInfo");
            this.labelLayerInfo.Name = "labelLayerInfo";
            // 
            // labelPropertyInfo
            // 
            resources.ApplyResources(this.labelPropertyInfo, "labelPropertyInfo");
            this.labelPropertyInfo.Name = "labelPropertyInfo";
            // 
            // tableLayoutPanelPreview
            // 
            resources.ApplyResources(this.tableLayoutPanelPreview, "tableLayoutPanelPreview");
            this.tableLayoutPanelPreview.Controls.Add(this.labelLayerName, 0, 0);
            this.tableLayoutPanelPreview.Controls.Add(this.groupBoxMetadata, 0, 1);
            this.tableLayoutPanelPreview.Controls.Add(this.groupBoxAttributes, 0, 2);
            this.tableLayoutPanelPreview.Name = "tableLayoutPanelPreview";
            // 
            // labelLayerName
            // 
            resources.ApplyResources(this.labelLayerName, "labelLayerName");
            this.labelLayerName.Name = "labelLayerName";
            // 
            // groupBoxMetadata
            // 
            this.groupBoxMetadata.Controls.Add(this.tableLayoutPanelMetadata);
            resources.ApplyResources(this.groupBoxMetadata, "groupBoxMetadata");
            this.groupBoxMetadata.Name = "groupBoxMetadata";
            this.groupBoxMetadata.TabStop = false;
            // 
            // tableLayoutPanelMetadata
            // 
            resources.ApplyResources(this.tableLayoutPanelMetadata, "tableLayoutPanelMetadata");
            this.tableLayoutPanelMetadata.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanelMetadata.Controls.Add(this.labelAbstract, 0, 1);
            this.tableLayoutPanelMetadata.Controls.Add(this.labelKeywords, 0, 2);
            this.tableLayoutPanelMetadata.Controls.Add(this.labelMetadata, 0, 3);
            this.tableLayoutPanelMetadata.Controls.Add(this.textBoxTitle, 1, 0);
            this.tableLayoutPanelMetadata.Controls.Add(this.textBoxAbstract, 1, 1);
            this.tableLayoutPanelMetadata.Controls.Add(this.textBoxKeywords, 1, 2);
            this.tableLayoutPanelMetadata.Controls.Add(this.textBoxMetadata, 1, 3);
            this.tableLayoutPanelMetadata.Name = "tableLayoutPanelMetadata";
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // labelAbstract
            // 
            resources.ApplyResources(this.labelAbstract, "labelAbstract");
            this.labelAbstract.Name = "labelAbstract";
            // 
            // labelKeywords
            // 
            resources.ApplyResources(this.labelKeywords, "labelKeywords");
            this.labelKeywords.Name = "labelKeywords";
            // 
            // labelMetadata
            // 
            resources.ApplyResources(this.labelMetadata, "labelMetadata");
            this.labelMetadata.Name = "labelMetadata";
            // 
            // textBoxTitle
            // 
            resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.TextChanged += new System.EventHandler(this.textBoxTitle_TextChanged);
            // 
            // textBoxAbstract
            // 
            this.textBoxAbstract.AcceptsReturn = true;
            this.textBoxAbstract.AcceptsTab = true;
            resources.ApplyResources(this.textBoxAbstract, "textBoxAbstract");
            this.textBoxAbstract.Name = "textBoxAbstract";
            this.textBoxAbstract.TextChanged += new System.EventHandler(this.textBoxAbstract_TextChanged);
            // 
            // textBoxKeywords
            // 
            this.textBoxKeywords.AcceptsReturn = true;
            this.textBoxKeywords.AcceptsTab = true;
            resources.ApplyResources(this.textBoxKeywords, "textBoxKeywords");
            this.textBoxKeywords.Name = "textBoxKeywords";
            this.textBoxKeywords.TextChanged += new System.EventHandler(this.textBoxKeywords_TextChanged);
            // 
            // textBoxMetadata
            // 
            resources.ApplyResources(this.textBoxMetadata, "textBoxMetadata");
            this.textBoxMetadata.Name = "textBoxMetadata";
            this.textBoxMetadata.TextChanged += new System.EventHandler(this.textBoxMetadata_TextChanged);
            // 
            // groupBoxAttributes
            // 
            this.groupBoxAttributes.Controls.Add(this.tableLayoutPanelAttributes);
            resources.ApplyResources(this.groupBoxAttributes, "groupBoxAttributes");
            this.groupBoxAttributes.Name = "groupBoxAttributes";
            this.groupBoxAttributes.TabStop = false;
            // 
            // tableLayoutPanelAttributes
            // 
            resources.ApplyResources(this.tableLayoutPanelAttributes, "tableLayoutPanelAttributes");
            this.tableLayoutPanelAttributes.Controls.Add(this.checkBoxOpaque, 1, 1);
            this.tableLayoutPanelAttributes.Controls.Add(this.checkBoxQueryable, 1, 2);
            this.tableLayoutPanelAttributes.Name = "tableLayoutPanelAttributes";
            // 
            // checkBoxOpaque
            // 
            resources.ApplyResources(this.checkBoxOpaque, "checkBoxOpaque");
            this.checkBoxOpaque.Name = "checkBoxOpaque";
            this.checkBoxOpaque.UseVisualStyleBackColor = true;
            this.checkBoxOpaque.CheckedChanged += new System.EventHandler(this.checkBoxOpaque_CheckedChanged);
            // 
            // checkBoxQueryable
            // 
            resources.ApplyResources(this.checkBoxQueryable, "checkBoxQueryable");
            this.checkBoxQueryable.Name = "checkBoxQueryable";
            this.checkBoxQueryable.UseVisualStyleBackColor = true;
            this.checkBoxQueryable.CheckedChanged += new System.EventHandler(this.checkBoxQueryable_CheckedChanged);
            // 
            // PublishServiceWMSProperties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelFull);
            this.Name = "PublishServiceWMSProperties";
            this.Load += new System.EventHandler(this.PublishServiceWMSProperties_Load);
            this.tableLayoutPanelFull.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanelLeft.ResumeLayout(false);
            this.tableLayoutPanelLeft.PerformLayout();
            this.tableLayoutPanelPreview.ResumeLayout(false);
            this.tableLayoutPanelPreview.PerformLayout();
            this.groupBoxMetadata.ResumeLayout(false);
            this.tableLayoutPanelMetadata.ResumeLayout(false);
            this.tableLayoutPanelMetadata.PerformLayout();
            this.groupBoxAttributes.ResumeLayout(false);
            this.tableLayoutPanelAttributes.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelFull;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLeft;
        private System.Windows.Forms.Panel panelNavigation;
        private System.Windows.Forms.Label labelLineV;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPreview;
        private System.Windows.Forms.Label labelLine;
        private System.Windows.Forms.Label labelLayerInfo;
        private System.Windows.Forms.CheckBox checkBoxWatermark;
        private System.Windows.Forms.Label labelLayerName;
        private System.Windows.Forms.GroupBox groupBoxMetadata;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMetadata;
        private System.Windows.Forms.GroupBox groupBoxAttributes;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelAttributes;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelAbstract;
        private System.Windows.Forms.Label labelKeywords;
        private System.Windows.Forms.Label labelMetadata;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.TextBox textBoxAbstract;
        private System.Windows.Forms.TextBox textBoxKeywords;
        private System.Windows.Forms.TextBox textBoxMetadata;
        private System.Windows.Forms.CheckBox checkBoxOpaque;
        private System.Windows.Forms.CheckBox checkBoxQueryable;
        private System.Windows.Forms.ListView listBoxLayers;
        private System.Windows.Forms.Label labelPropertyInfo;
    }
}
