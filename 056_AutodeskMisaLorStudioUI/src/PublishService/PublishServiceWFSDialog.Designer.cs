using System;
using System.Windows.Forms;

using Autodesk.Gis.Map;
using Autodesk.MisaLor.Studio.ImageEngine;
using Autodesk.MisaLor.Studio.Load.Serializer;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;

namespace Autodesk.MisaLor.Studio.UI.PublishService
{
    partial class PublishServiceWFSDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( PublishServiceWFSDialog ) );
            this.tableLayoutPanelFull = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelButton = new System.Windows.Forms.TableLayoutPanel();
            this.buttonFinish = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelContent = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanelLeft = new System.Windows.Forms.TableLayoutPanel();
            this.labelLineV = new System.Windows.Forms.Label();
            this.labelLine = new System.Windows.Forms.Label();
            this.labelLayerInfo = new System.Windows.Forms.Label();
            this.checkBoxPublish = new System.Windows.Forms.CheckBox();
            this.labelDes = new System.Windows.Forms.Label();
            this.labelLine2 = new System.Windows.Forms.Label();
            this.linkLabelAddCRS = new System.Windows.Forms.LinkLabel();
            this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
            this.linkLabelRemoveCRS = new System.Windows.Forms.LinkLabel();
            this.panelCRS = new System.Windows.Forms.Panel();
            this.tableLayoutPanelPreview = new System.Windows.Forms.TableLayoutPanel();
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
            this.tableLayoutPanelPrefix = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxConfig = new System.Windows.Forms.CheckBox();
            this.labelPrefix = new System.Windows.Forms.Label();
            this.textBoxPrefix = new System.Windows.Forms.TextBox();
            this.labelURL = new System.Windows.Forms.Label();
            this.textBoxURL = new System.Windows.Forms.TextBox();
            this.panelValid = new System.Windows.Forms.Panel();
            this.buttonValid = new System.Windows.Forms.Button();
            this.labelValid = new System.Windows.Forms.Label();
            this.pictureBoxPrefix = new System.Windows.Forms.PictureBox();
            this.pictureBoxURL = new System.Windows.Forms.PictureBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.tableLayoutPanelFull.SuspendLayout();
            this.tableLayoutPanelButton.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanelLeft.SuspendLayout();
            this.tableLayoutPanelPreview.SuspendLayout();
            this.groupBoxMetadata.SuspendLayout();
            this.tableLayoutPanelMetadata.SuspendLayout();
            this.tableLayoutPanelPrefix.SuspendLayout();
            this.panelValid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrefix)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxURL)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelFull
            // 
            resources.ApplyResources(this.tableLayoutPanelFull, "tableLayoutPanelFull");
            this.tableLayoutPanelFull.Controls.Add(this.tableLayoutPanelButton, 0, 1);
            this.tableLayoutPanelFull.Controls.Add(this.panelContent, 0, 0);
            this.helpProvider.SetHelpNavigator(this.tableLayoutPanelFull, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tableLayoutPanelFull.HelpNavigator"))));
            this.tableLayoutPanelFull.Name = "tableLayoutPanelFull";
            this.helpProvider.SetShowHelp(this.tableLayoutPanelFull, ((bool)(resources.GetObject("tableLayoutPanelFull.ShowHelp"))));
            // 
            // tableLayoutPanelButton
            // 
            resources.ApplyResources(this.tableLayoutPanelButton, "tableLayoutPanelButton");
            this.tableLayoutPanelButton.Controls.Add(this.buttonFinish, 4, 0);
            this.tableLayoutPanelButton.Controls.Add(this.buttonHelp, 5, 0);
            this.tableLayoutPanelButton.Controls.Add(this.buttonCancel, 3, 0);
            this.tableLayoutPanelButton.Name = "tableLayoutPanelButton";
            // 
            // buttonFinish
            // 
            resources.ApplyResources(this.buttonFinish, "buttonFinish");
            this.buttonFinish.Name = "buttonFinish";
            this.buttonFinish.UseVisualStyleBackColor = true;
            this.buttonFinish.Click += new System.EventHandler(this.buttonFinish_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Name = "panelContent";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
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
            this.tableLayoutPanelLeft.Controls.Add(this.labelLineV, 3, 0);
            this.tableLayoutPanelLeft.Controls.Add(this.labelLine, 1, 2);
            this.tableLayoutPanelLeft.Controls.Add(this.labelLayerInfo, 1, 1);
            this.tableLayoutPanelLeft.Controls.Add(this.checkBoxPublish, 1, 0);
            this.tableLayoutPanelLeft.Controls.Add(this.labelDes, 1, 3);
            this.tableLayoutPanelLeft.Controls.Add(this.labelLine2, 1, 5);
            this.tableLayoutPanelLeft.Controls.Add(this.linkLabelAddCRS, 1, 4);
            this.tableLayoutPanelLeft.Controls.Add(this.linkLabelRemoveCRS, 2, 4);
            this.tableLayoutPanelLeft.Controls.Add(this.panelCRS, 1, 6);
            this.tableLayoutPanelLeft.Name = "tableLayoutPanelLeft";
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
            this.tableLayoutPanelLeft.SetColumnSpan(this.labelLine, 2);
            resources.ApplyResources(this.labelLine, "labelLine");
            this.labelLine.Name = "labelLine";
            // 
            // labelLayerInfo
            // 
            this.tableLayoutPanelLeft.SetColumnSpan(this.labelLayerInfo, 2);
            resources.ApplyResources(this.labelLayerInfo, "labelLayerInfo");
            this.labelLayerInfo.Name = "labelLayerInfo";
            // 
            // checkBoxPublish
            // 
            resources.ApplyResources(this.checkBoxPublish, "checkBoxPublish");
            this.tableLayoutPanelLeft.SetColumnSpan(this.checkBoxPublish, 2);
            this.checkBoxPublish.Name = "checkBoxPublish";
            this.checkBoxPublish.UseVisualStyleBackColor = true;
            // 
            // labelDes
            // 
            resources.ApplyResources(this.labelDes, "labelDes");
            this.tableLayoutPanelLeft.SetColumnSpan(this.labelDes, 2);
            this.labelDes.Name = "labelDes";
            // 
            // labelLine2
            // 
            this.labelLine2.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.tableLayoutPanelLeft.SetColumnSpan(this.labelLine2, 2);
            resources.ApplyResources(this.labelLine2, "labelLine2");
            this.labelLine2.Name = "labelLine2";
            // 
            // linkLabelAddCRS
            // 
            resources.ApplyResources(this.linkLabelAddCRS, "linkLabelAddCRS");
            this.linkLabelAddCRS.ImageList = this.imageListIcons;
            this.linkLabelAddCRS.Name = "linkLabelAddCRS";
            this.linkLabelAddCRS.TabStop = true;
            this.linkLabelAddCRS.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAddCRS_LinkClicked);
            // 
            // imageListIcons
            // 
            this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
            this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcons.Images.SetKeyName(0, "AddCRS.ico");
            this.imageListIcons.Images.SetKeyName(1, "RemoveCRS.ico");
            this.imageListIcons.Images.SetKeyName(2, "Complete.ico");
            this.imageListIcons.Images.SetKeyName(3, "Warning.ico");
            // 
            // linkLabelRemoveCRS
            // 
            resources.ApplyResources(this.linkLabelRemoveCRS, "linkLabelRemoveCRS");
            this.linkLabelRemoveCRS.ImageList = this.imageListIcons;
            this.linkLabelRemoveCRS.Name = "linkLabelRemoveCRS";
            this.linkLabelRemoveCRS.TabStop = true;
            this.linkLabelRemoveCRS.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelRemoveCRS_LinkClicked);
            // 
            // panelCRS
            // 
            resources.ApplyResources(this.panelCRS, "panelCRS");
            this.tableLayoutPanelLeft.SetColumnSpan(this.panelCRS, 2);
            this.panelCRS.Name = "panelCRS";
            // 
            // tableLayoutPanelPreview
            // 
            resources.ApplyResources(this.tableLayoutPanelPreview, "tableLayoutPanelPreview");
            this.tableLayoutPanelPreview.Controls.Add(this.groupBoxMetadata, 1, 1);
            this.tableLayoutPanelPreview.Controls.Add(this.tableLayoutPanelPrefix, 1, 2);
            this.tableLayoutPanelPreview.Name = "tableLayoutPanelPreview";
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
            // 
            // textBoxAbstract
            // 
            this.textBoxAbstract.AcceptsReturn = true;
            this.textBoxAbstract.AcceptsTab = true;
            resources.ApplyResources(this.textBoxAbstract, "textBoxAbstract");
            this.textBoxAbstract.Name = "textBoxAbstract";
            // 
            // textBoxKeywords
            // 
            this.textBoxKeywords.AcceptsReturn = true;
            this.textBoxKeywords.AcceptsTab = true;
            resources.ApplyResources(this.textBoxKeywords, "textBoxKeywords");
            this.textBoxKeywords.Name = "textBoxKeywords";
            // 
            // textBoxMetadata
            // 
            resources.ApplyResources(this.textBoxMetadata, "textBoxMetadata");
            this.textBoxMetadata.Name = "textBoxMetadata";
            // 
            // tableLayoutPanelPrefix
            // 
            resources.ApplyResources(this.tableLayoutPanelPrefix, "tableLayoutPanelPrefix");
            this.tableLayoutPanelPrefix.Controls.Add(this.checkBoxConfig, 0, 0);
            this.tableLayoutPanelPrefix.Controls.Add(this.labelPrefix, 1, 1);
            this.tableLayoutPanelPrefix.Controls.Add(this.textBoxPrefix, 2, 1);
            this.tableLayoutPanelPrefix.Controls.Add(this.labelURL, 1, 3);
            this.tableLayoutPanelPrefix.Controls.Add(this.textBoxURL, 2, 3);
            this.tableLayoutPanelPrefix.Controls.Add(this.panelValid, 2, 4);
            this.tableLayoutPanelPrefix.Controls.Add(this.pictureBoxPrefix, 3, 1);
            this.tableLayoutPanelPrefix.Controls.Add(this.pictureBoxURL, 3, 3);
            this.tableLayoutPanelPrefix.Name = "tableLayoutPanelPrefix";
            // 
            // checkBoxConfig
            // 
            resources.ApplyResources(this.checkBoxConfig, "checkBoxConfig");
            this.tableLayoutPanelPrefix.SetColumnSpan(this.checkBoxConfig, 3);
            this.checkBoxConfig.Name = "checkBoxConfig";
            this.checkBoxConfig.UseVisualStyleBackColor = true;
            this.checkBoxConfig.CheckedChanged += new System.EventHandler(this.checkBoxConfig_CheckedChanged);
            // 
            // labelPrefix
            // 
            resources.ApplyResources(this.labelPrefix, "labelPrefix");
            this.labelPrefix.Name = "labelPrefix";
            // 
            // textBoxPrefix
            // 
            resources.ApplyResources(this.textBoxPrefix, "textBoxPrefix");
            this.textBoxPrefix.Name = "textBoxPrefix";
            this.textBoxPrefix.TextChanged += new System.EventHandler(this.textBoxPrefix_TextChanged);
            this.textBoxPrefix.Leave += new System.EventHandler(this.textBoxPrefix_Leave);
            this.textBoxPrefix.Enter += new System.EventHandler(this.textBoxPrefix_Enter);
            // 
            // labelURL
            // 
            resources.ApplyResources(this.labelURL, "labelURL");
            this.labelURL.Name = "labelURL";
            // 
            // textBoxURL
            // 
            resources.ApplyResources(this.textBoxURL, "textBoxURL");
            this.textBoxURL.Name = "textBoxURL";
            this.textBoxURL.TextChanged += new System.EventHandler(this.textBoxURL_TextChanged);
            this.textBoxURL.Leave += new System.EventHandler(this.textBoxURL_Leave);
            this.textBoxURL.Enter += new System.EventHandler(this.textBoxURL_Enter);
            // 
            // panelValid
            // 
            this.panelValid.Controls.Add(this.buttonValid);
            this.panelValid.Controls.Add(this.labelValid);
            resources.ApplyResources(this.panelValid, "panelValid");
            this.panelValid.Name = "panelValid";
            // 
            // buttonValid
            // 
            resources.ApplyResources(this.buttonValid, "buttonValid");
            this.buttonValid.Name = "buttonValid";
            this.buttonValid.UseVisualStyleBackColor = true;
            this.buttonValid.Click += new System.EventHandler(this.buttonValid_Click);
            // 
            // labelValid
            // 
            resources.ApplyResources(this.labelValid, "labelValid");
            this.labelValid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.labelValid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelValid.Name = "labelValid";
            // 
            // pictureBoxPrefix
            // 
            resources.ApplyResources(this.pictureBoxPrefix, "pictureBoxPrefix");
            this.pictureBoxPrefix.Name = "pictureBoxPrefix";
            this.pictureBoxPrefix.TabStop = false;
            // 
            // pictureBoxURL
            // 
            resources.ApplyResources(this.pictureBoxURL, "pictureBoxURL");
            this.pictureBoxURL.Name = "pictureBoxURL";
            this.pictureBoxURL.TabStop = false;
            // 
            // PublishServiceWFSDialog
            // 
            this.AcceptButton = this.buttonFinish;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tableLayoutPanelFull);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.Name = "PublishServiceWFSDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Load += new System.EventHandler(this.PublishServiceWFSDialog_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PublishServiceWFSDialog_FormClosing);
            this.tableLayoutPanelFull.ResumeLayout(false);
            this.tableLayoutPanelButton.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanelLeft.ResumeLayout(false);
            this.tableLayoutPanelLeft.PerformLayout();
            this.tableLayoutPanelPreview.ResumeLayout(false);
            this.groupBoxMetadata.ResumeLayout(false);
            this.tableLayoutPanelMetadata.ResumeLayout(false);
            this.tableLayoutPanelMetadata.PerformLayout();
            this.tableLayoutPanelPrefix.ResumeLayout(false);
            this.tableLayoutPanelPrefix.PerformLayout();
            this.panelValid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrefix)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxURL)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private TableLayoutPanel tableLayoutPanelFull;
        private TableLayoutPanel tableLayoutPanelButton;
        private Button buttonCancel;
        private Button buttonFinish;
        private Button buttonHelp;
        private Panel panelContent;
        private TableLayoutPanel tableLayoutPanel1;
        private SplitContainer splitContainer1;
        private TableLayoutPanel tableLayoutPanelLeft;
        private Label labelLineV;
        private Label labelLine;
        private Label labelLayerInfo;
        private CheckBox checkBoxPublish;
        private Label labelDes;
        private Label labelLine2;
        private LinkLabel linkLabelAddCRS;
        private ImageList imageListIcons;
        private LinkLabel linkLabelRemoveCRS;
        private Panel panelCRS;
        private TableLayoutPanel tableLayoutPanelPreview;
        private GroupBox groupBoxMetadata;
        private TableLayoutPanel tableLayoutPanelMetadata;
        private Label labelTitle;
        private Label labelAbstract;
        private Label labelKeywords;
        private Label labelMetadata;
        private TextBox textBoxTitle;
        private TextBox textBoxAbstract;
        private TextBox textBoxKeywords;
        private TextBox textBoxMetadata;
        private TableLayoutPanel tableLayoutPanelPrefix;
        private CheckBox checkBoxConfig;
        private Label labelPrefix;
        private TextBox textBoxPrefix;
        private Label labelURL;
        private TextBox textBoxURL;
        private Panel panelValid;
        private Label labelValid;
        private Button buttonValid;
        private PictureBox pictureBoxPrefix;
        private PictureBox pictureBoxURL;
        private HelpProvider helpProvider;
    }
}
