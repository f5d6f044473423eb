using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    internal partial class MaintainOptionCtrlDesktop
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private AcMapThemedGroupBox groupBoxMain;
        private AcMapThemedButton buttonChooseFromExisting;
        private System.Windows.Forms.ComboBox comboBoxModelFromExisting;
        private AcMapThemedRadioButton radioButtonFromExisting;
        private AcMapThemedLabel labelFromScratch;
        private AcMapThemedRadioButton radioButtonFromScratch;
        private AcMapThemedLabel labelFromExisting;
        private System.Windows.Forms.ComboBox comboBoxModelRedefine;
        private AcMapThemedRadioButton radioButtonRedefine;
        private System.Windows.Forms.Label labelWarnMessage;
        private AcMapThemedLabel labelRedefine;
        private AcMapThemedGroupBox groupBoxSelectSegments;
        private AcMapDisabledListView listViewSegments;
        private AcMapThemedToolStrip toolStripRight;
        private ToolStripButton toolStripButtonZoom;
        private ToolStripButton toolStripButtonHighlight;
        private ToolStripButton toolStripButtonRemove;
        private AcMapThemedToolStrip toolStripLeft;
        private ToolStripButton toolStripButtonSelect;
        private ColumnHeader columnHeaderTitle;
        private ColumnHeader columnHeaderFid;
        private ColumnHeader columnHeaderModel;
        private System.Windows.Forms.Label labelWarnIcon;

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
            var resources = new ComponentResourceManager(typeof(MaintainOptionCtrlDesktop));
            this.groupBoxMain = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox();
            this.labelWarnIcon = new System.Windows.Forms.Label();
            this.groupBoxSelectSegments = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox();
            this.toolStripRight = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedToolStrip();
            this.toolStripButtonZoom = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHighlight = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripLeft = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedToolStrip();
            this.toolStripButtonSelect = new System.Windows.Forms.ToolStripButton();
            this.listViewSegments = new Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms.AcMapDisabledListView();
            this.columnHeaderTitle = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderFid = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderModel = new System.Windows.Forms.ColumnHeader();
            this.labelRedefine = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedLabel();
            this.labelWarnMessage = new System.Windows.Forms.Label();
            this.labelFromExisting = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedLabel();
            this.comboBoxModelRedefine = new System.Windows.Forms.ComboBox();
            this.radioButtonRedefine = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedRadioButton();
            this.buttonChooseFromExisting = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedButton();
            this.comboBoxModelFromExisting = new System.Windows.Forms.ComboBox();
            this.radioButtonFromExisting = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedRadioButton();
            this.labelFromScratch = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedLabel();
            this.radioButtonFromScratch = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedRadioButton();
            this.groupBoxMain.SuspendLayout();
            this.groupBoxSelectSegments.SuspendLayout();
            this.toolStripRight.SuspendLayout();
            this.toolStripLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Controls.Add(this.labelWarnIcon);
            this.groupBoxMain.Controls.Add(this.groupBoxSelectSegments);
            this.groupBoxMain.Controls.Add(this.labelRedefine);
            this.groupBoxMain.Controls.Add(this.labelWarnMessage);
            this.groupBoxMain.Controls.Add(this.labelFromExisting);
            this.groupBoxMain.Controls.Add(this.comboBoxModelRedefine);
            this.groupBoxMain.Controls.Add(this.radioButtonRedefine);
            this.groupBoxMain.Controls.Add(this.buttonChooseFromExisting);
            this.groupBoxMain.Controls.Add(this.comboBoxModelFromExisting);
            this.groupBoxMain.Controls.Add(this.radioButtonFromExisting);
            this.groupBoxMain.Controls.Add(this.labelFromScratch);
            this.groupBoxMain.Controls.Add(this.radioButtonFromScratch);
            resources.ApplyResources(this.groupBoxMain, "groupBoxMain");
            this.groupBoxMain.MinimumSize = new System.Drawing.Size(300, 500);
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.TabStop = false;
            // 
            // labelWarnIcon
            // 
            resources.ApplyResources(this.labelWarnIcon, "labelWarnIcon");
            this.labelWarnIcon.Name = "labelWarnIcon";
            // 
            // groupBoxSelectSegments
            // 
            resources.ApplyResources(this.groupBoxSelectSegments, "groupBoxSelectSegments");
            this.groupBoxSelectSegments.Controls.Add(this.toolStripRight);
            this.groupBoxSelectSegments.Controls.Add(this.toolStripLeft);
            this.groupBoxSelectSegments.Controls.Add(this.listViewSegments);
            this.groupBoxSelectSegments.Name = "groupBoxSelectSegments";
            this.groupBoxSelectSegments.TabStop = false;
            // 
            // toolStripRight
            // 
            resources.ApplyResources(this.toolStripRight, "toolStripRight");
            this.toolStripRight.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripRight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonZoom,
            this.toolStripButtonHighlight,
            this.toolStripButtonRemove});
            this.toolStripRight.Name = "toolStripRight";
            this.toolStripRight.AutoSize = true;
            // 
            // toolStripButtonZoom
            // 
            this.toolStripButtonZoom.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonZoom, "toolStripButtonZoom");
            this.toolStripButtonZoom.Name = "toolStripButtonZoom";
            this.toolStripButtonZoom.Click += new System.EventHandler(this.toolStripButtonZoom_Click);
            // 
            // toolStripButtonHighlight
            // 
            this.toolStripButtonHighlight.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonHighlight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHighlight, "toolStripButtonHighlight");
            this.toolStripButtonHighlight.Name = "toolStripButtonHighlight";
            this.toolStripButtonHighlight.Click += new System.EventHandler(this.toolStripButtonHighlight_Click);
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRemove, "toolStripButtonRemove");
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Click += new System.EventHandler(this.toolStripButtonRemove_Click);
            // 
            // toolStripLeft
            // 
            resources.ApplyResources(this.toolStripLeft, "toolStripLeft");
            this.toolStripLeft.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripLeft.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSelect});
            this.toolStripLeft.Name = "toolStripLeft";
            this.toolStripLeft.AutoSize = true;
            // 
            // toolStripButtonSelect
            // 
            this.toolStripButtonSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSelect, "toolStripButtonSelect");
            this.toolStripButtonSelect.Name = "toolStripButtonSelect";
            this.toolStripButtonSelect.Click += new System.EventHandler(this.toolStripButtonSelect_Click);
            // 
            // listViewSegments
            // 
            resources.ApplyResources(this.listViewSegments, "listViewSegments");
            this.listViewSegments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTitle,
            this.columnHeaderFid,
            this.columnHeaderModel});
            this.listViewSegments.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewSegments.FullRowSelect = true;
            this.listViewSegments.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewSegments.MultiSelect = false;
            this.listViewSegments.Name = "listViewSegments";
            this.listViewSegments.OwnerDraw = true;
            this.listViewSegments.UseCompatibleStateImageBehavior = false;
            this.listViewSegments.View = System.Windows.Forms.View.Details;
            this.listViewSegments.SelectedIndexChanged += new System.EventHandler(this.listViewSegments_SelectedIndexChanged);
            this.listViewSegments.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listViewSegments_DrawItem);
            this.listViewSegments.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listViewSegments_DrawSubItem);
            // 
            // columnHeaderTitle
            // 
            resources.ApplyResources(this.columnHeaderTitle, "columnHeaderTitle");
            // 
            // columnHeaderModel
            // 
            resources.ApplyResources(this.columnHeaderModel, "columnHeaderModel");
            // 
            // labelRedefine
            // 
            resources.ApplyResources(this.labelRedefine, "labelRedefine");
            this.labelRedefine.MinimumSize = new System.Drawing.Size(200, 30);
            this.labelRedefine.Name = "labelRedefine";
            // 
            // labelWarnMessage
            // 
            resources.ApplyResources(this.labelWarnMessage, "labelWarnMessage");
            this.labelWarnMessage.MinimumSize = new System.Drawing.Size(200, 30);
            this.labelWarnMessage.Name = "labelWarnMessage";
            // 
            // labelFromExisting
            // 
            resources.ApplyResources(this.labelFromExisting, "labelFromExisting");
            this.labelFromExisting.MaximumSize = new System.Drawing.Size(400, 150);
            this.labelFromExisting.MinimumSize = new System.Drawing.Size(200, 80);
            this.labelFromExisting.Name = "labelFromExisting";
            // 
            // comboBoxModelRedefine
            // 
            resources.ApplyResources(this.comboBoxModelRedefine, "comboBoxModelRedefine");
            this.comboBoxModelRedefine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxModelRedefine.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxModelRedefine.FormattingEnabled = true;
            this.comboBoxModelRedefine.Name = "comboBoxModelRedefine";
            this.comboBoxModelRedefine.SelectedIndexChanged += new System.EventHandler(this.comboBoxModel_SelectedIndexChanged);
            this.comboBoxModelRedefine.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxModel_DrawItem);
            // 
            // radioButtonRedefine
            // 
            resources.ApplyResources(this.radioButtonRedefine, "radioButtonRedefine");
            this.radioButtonRedefine.Name = "radioButtonRedefine";
            this.radioButtonRedefine.TabStop = true;
            this.radioButtonRedefine.UseVisualStyleBackColor = true;
            this.radioButtonRedefine.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // buttonChooseFromExisting
            // 
            resources.ApplyResources(this.buttonChooseFromExisting, "buttonChooseFromExisting");
            this.buttonChooseFromExisting.Name = "buttonChooseFromExisting";
            this.buttonChooseFromExisting.UseVisualStyleBackColor = true;
            this.buttonChooseFromExisting.Click += new System.EventHandler(this.buttonChooseFromExisting_Click);
            // 
            // comboBoxModelFromExisting
            // 
            resources.ApplyResources(this.comboBoxModelFromExisting, "comboBoxModelFromExisting");
            this.comboBoxModelFromExisting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxModelFromExisting.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxModelFromExisting.FormattingEnabled = true;
            this.comboBoxModelFromExisting.Name = "comboBoxModelFromExisting";
            this.comboBoxModelFromExisting.SelectedIndexChanged += new System.EventHandler(this.comboBoxModel_SelectedIndexChanged);
            this.comboBoxModelFromExisting.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxModel_DrawItem);
            // 
            // radioButtonFromExisting
            // 
            resources.ApplyResources(this.radioButtonFromExisting, "radioButtonFromExisting");
            this.radioButtonFromExisting.Name = "radioButtonFromExisting";
            this.radioButtonFromExisting.TabStop = true;
            this.radioButtonFromExisting.UseVisualStyleBackColor = true;
            this.radioButtonFromExisting.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // labelFromScratch
            // 
            resources.ApplyResources(this.labelFromScratch, "labelFromScratch");
            this.labelFromScratch.MinimumSize = new System.Drawing.Size(200, 19);
            this.labelFromScratch.Name = "labelFromScratch";
            // 
            // radioButtonFromScratch
            // 
            resources.ApplyResources(this.radioButtonFromScratch, "radioButtonFromScratch");
            this.radioButtonFromScratch.Name = "radioButtonFromScratch";
            this.radioButtonFromScratch.TabStop = true;
            this.radioButtonFromScratch.UseVisualStyleBackColor = true;
            this.radioButtonFromScratch.Click += new System.EventHandler(this.radioButton_Click);
            this.addImagesResources();
            // 
            // MaintainOptionCtrlDesktop
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            this.Controls.Add(this.groupBoxMain);
            this.MinimumSize = new System.Drawing.Size(300, 500);
            this.Name = "MaintainOptionCtrlDesktop";
            this.groupBoxMain.ResumeLayout(false);
            this.groupBoxMain.PerformLayout();
            this.groupBoxSelectSegments.ResumeLayout(false);
            this.groupBoxSelectSegments.PerformLayout();
            this.toolStripRight.ResumeLayout(false);
            this.toolStripRight.PerformLayout();
            this.toolStripLeft.ResumeLayout(false);
            this.toolStripLeft.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
