namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
   partial class FeatureTypeStyleEditor
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      #region Component Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureTypeStyleEditor));
         this.groupBox = new Autodesk.Spatial.Studio.UI.Forms.AcMapGroupBox();
         this.advancedPanel = new System.Windows.Forms.Panel();
         this.ruleGrid = new System.Windows.Forms.DataGridView();
         this.toolBar = new System.Windows.Forms.ToolStrip();
         this.imageList = new System.Windows.Forms.ImageList(this.components);
         this.themeButton = new System.Windows.Forms.ToolStripButton();
         this.separator1 = new System.Windows.Forms.ToolStripSeparator();
         this.addButton = new System.Windows.Forms.ToolStripButton();
         this.duplicateButton = new System.Windows.Forms.ToolStripButton();
         this.deleteButton = new System.Windows.Forms.ToolStripButton();
         this.deleteAllButton = new System.Windows.Forms.ToolStripButton();
         this.separator2 = new System.Windows.Forms.ToolStripSeparator();
         this.moveUpButton = new System.Windows.Forms.ToolStripButton();
         this.moveDownButton = new System.Windows.Forms.ToolStripButton();
         this.showInLegendCheckBox = new Autodesk.Spatial.Studio.UI.StyleEditor.FeatureTypeStyleEditor.ToolStripCheckBox();
         this.resetPanel = new System.Windows.Forms.Panel();
         this.checkBoxFixedLabelAdvanced = new System.Windows.Forms.CheckBox();
         this.checkBoxOverpostAdvanced = new System.Windows.Forms.CheckBox();
         this.resetToBasicButton = new System.Windows.Forms.Button();
         this.basicPanel = new System.Windows.Forms.Panel();
         this.allPointPanel = new System.Windows.Forms.Panel();
         this.checkBoxFixedLabel = new System.Windows.Forms.CheckBox();
         this.checkBoxOverpost = new System.Windows.Forms.CheckBox();
         this.allBasicPanel = new System.Windows.Forms.Panel();
         this.symbolPreview = new Autodesk.Spatial.Studio.UI.StyleEditor.SymbolizationPreview();
         this.editSymbolButton = new System.Windows.Forms.Button();
         this.symbolLabel = new System.Windows.Forms.Label();
         this.labelLabel = new System.Windows.Forms.Label();
         this.labelPreview = new Autodesk.Spatial.Studio.UI.StyleEditor.SymbolizationPreview();
         this.advancedButton = new System.Windows.Forms.Button();
         this.editLabelButton = new System.Windows.Forms.Button();
         this.groupBox.SuspendLayout();
         this.advancedPanel.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.ruleGrid)).BeginInit();
         this.toolBar.SuspendLayout();
         this.resetPanel.SuspendLayout();
         this.basicPanel.SuspendLayout();
         this.allPointPanel.SuspendLayout();
         this.allBasicPanel.SuspendLayout();
         this.SuspendLayout();
         // 
         // advancedPanel
         // 
         this.advancedPanel.Controls.Add(this.ruleGrid);
         this.advancedPanel.Controls.Add(this.toolBar);
         this.advancedPanel.Controls.Add(this.resetPanel);
         resources.ApplyResources(this.advancedPanel, "advancedPanel");
         this.advancedPanel.Name = "advancedPanel";
         // 
         // ruleGrid
         // 

         this.ruleGrid.BackgroundColor = AcMapThemeUtilMgd.AcMapLightTheme.StyleEditorBackColor;
         resources.ApplyResources(this.ruleGrid, "ruleGrid");
         this.ruleGrid.MultiSelect = false;
         this.ruleGrid.AutoGenerateColumns = false;
         this.ruleGrid.AllowUserToAddRows = false;
         this.ruleGrid.Name = "ruleGrid";
         this.ruleGrid.Dock = System.Windows.Forms.DockStyle.Fill;
         // 
         // toolBar
         // 
         resources.ApplyResources(this.toolBar, "toolBar");
         this.toolBar.Renderer = new Autodesk.Spatial.Studio.UI.AcMapToolStripNoBorderRenderer();
         this.toolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolBar.ImageList = this.imageList;
		 this.toolBar.ImageScalingSize = new System.Drawing.Size(perferImageWidth, perferImageHeight);
         this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.themeButton,
            this.separator1,
            this.addButton,
            this.duplicateButton,
            this.deleteButton,
            this.deleteAllButton,
            this.separator2,
            this.moveUpButton,
            this.moveDownButton,
            this.showInLegendCheckBox});
         this.toolBar.Name = "toolBar";
		 this.toolBar.TabStop = true;
         this.toolBar.MouseEnter += new System.EventHandler(this.toolBar_MouseEnter);
         this.toolBar.Dock = System.Windows.Forms.DockStyle.Top;
         // 
         // imageList
         // 
         this.imageList.ImageSize = new System.Drawing.Size(perferImageWidth, perferImageHeight);
         this.imageList.TransparentColor = System.Drawing.Color.Transparent;

         this.imageList.Images.Add(AcMapThemeUtilMgd.AcMapTifImage.LoadFromResourceThemeAware(resources, "uifeaturethemeone", null, false));
         this.imageList.Images.Add(AcMapThemeUtilMgd.AcMapTifImage.LoadFromResourceThemeAware(resources, "uifeaturethemetwo", null, false));
         this.imageList.Images.Add(AcMapThemeUtilMgd.AcMapTifImage.LoadFromResourceThemeAware(resources, "uicopy", null, false));
         this.imageList.Images.Add(AcMapThemeUtilMgd.AcMapTifImage.LoadFromResourceThemeAware(resources, "uidelete", null, false));
         this.imageList.Images.Add(AcMapThemeUtilMgd.AcMapTifImage.LoadFromResourceThemeAware(resources, "uiup", null, false));
         this.imageList.Images.Add(AcMapThemeUtilMgd.AcMapTifImage.LoadFromResourceThemeAware(resources, "uidown", null, false));
         this.imageList.Images.Add(AcMapThemeUtilMgd.AcMapTifImage.LoadFromResourceThemeAware(resources, "uideletetheme", null, false));
         // 
         // themeButton
         // 
         resources.ApplyResources(this.themeButton, "themeButton");
         this.themeButton.Name = "themeButton";
         this.themeButton.Click += new System.EventHandler(this.toolBar_ButtonClick);
         // 
         // separator1
         // 
         this.separator1.Name = "separator1";
         resources.ApplyResources(this.separator1, "separator1");
         // 
         // addButton
         // 
         resources.ApplyResources(this.addButton, "addButton");
         this.addButton.Name = "addButton";
         this.addButton.Click += new System.EventHandler(this.toolBar_ButtonClick);
         // 
         // duplicateButton
         // 
         resources.ApplyResources(this.duplicateButton, "duplicateButton");
         this.duplicateButton.Name = "duplicateButton";
         this.duplicateButton.ImageIndex = 2;
         this.duplicateButton.Click += new System.EventHandler(this.toolBar_ButtonClick);
         // 
         // deleteButton
         // 
         resources.ApplyResources(this.deleteButton, "deleteButton");
         this.deleteButton.Name = "deleteButton";
         this.deleteButton.ImageIndex = 3;
         this.deleteButton.Click += new System.EventHandler(this.toolBar_ButtonClick);
         // 
         // deleteAllButton
         // 
         resources.ApplyResources(this.deleteAllButton, "deleteAllButton");
         this.deleteAllButton.Name = "deleteAllButton";
         this.deleteAllButton.ImageIndex = 6;
         this.deleteAllButton.Click += new System.EventHandler(this.toolBar_ButtonClick);
         // 
         // separator2
         // 
         this.separator2.Name = "separator2";
         resources.ApplyResources(this.separator2, "separator2");
         // 
         // moveUpButton
         // 
         resources.ApplyResources(this.moveUpButton, "moveUpButton");
         this.moveUpButton.Name = "moveUpButton";
         this.moveUpButton.Click += new System.EventHandler(this.toolBar_ButtonClick);
         // 
         // moveDownButton
         // 
         resources.ApplyResources(this.moveDownButton, "moveDownButton");
         this.moveDownButton.Name = "moveDownButton";
         this.moveDownButton.Click += new System.EventHandler(this.toolBar_ButtonClick);
         // 
         // showInLegendCheckBox
         // 
         this.showInLegendCheckBox.Checked = false;
         this.showInLegendCheckBox.Name = "showInLegendCheckBox";
         resources.ApplyResources(this.showInLegendCheckBox, "showInLegendCheckBox");
         this.showInLegendCheckBox.CheckedChanged += new System.EventHandler(this.toolBar_ButtonClick);
         // 
         // resetPanel
         // 
         this.resetPanel.Controls.Add(this.checkBoxFixedLabelAdvanced);
         this.resetPanel.Controls.Add(this.checkBoxOverpostAdvanced);
         this.resetPanel.Controls.Add(this.resetToBasicButton);
         resources.ApplyResources(this.resetPanel, "resetPanel");
         this.resetPanel.Name = "resetPanel";
         // 
         // checkBoxFixedLabelAdvanced
         // 
         resources.ApplyResources(this.checkBoxFixedLabelAdvanced, "checkBoxFixedLabelAdvanced");
         this.checkBoxFixedLabelAdvanced.Name = "checkBoxFixedLabelAdvanced";
         this.checkBoxFixedLabelAdvanced.CheckedChanged += new System.EventHandler(this.checkBoxFixedLabelAdvanced_CheckedChanged);
         // 
         // checkBoxOverpostAdvanced
         // 
         resources.ApplyResources(this.checkBoxOverpostAdvanced, "checkBoxOverpostAdvanced");
         this.checkBoxOverpostAdvanced.Name = "checkBoxOverpostAdvanced";
         this.checkBoxOverpostAdvanced.CheckedChanged += new System.EventHandler(this.checkBoxOverpostAdvanced_CheckedChanged);
         // 
         // resetToBasicButton
         // 
         resources.ApplyResources(this.resetToBasicButton, "resetToBasicButton");
         this.resetToBasicButton.Name = "resetToBasicButton";
         this.resetToBasicButton.Click += new System.EventHandler(this.resetToBasicButton_Click);
         // 
         // basicPanel
         // 
         resources.ApplyResources(this.basicPanel, "basicPanel");
         this.basicPanel.Controls.Add(this.allPointPanel);
         this.basicPanel.Controls.Add(this.allBasicPanel);
         this.basicPanel.Name = "basicPanel";
         // 
         // allPointPanel
         // 
         this.allPointPanel.Controls.Add(this.checkBoxFixedLabel);
         this.allPointPanel.Controls.Add(this.checkBoxOverpost);
         resources.ApplyResources(this.allPointPanel, "allPointPanel");
         this.allPointPanel.Name = "allPointPanel";
         // 
         // checkBoxFixedLabel
         // 
         resources.ApplyResources(this.checkBoxFixedLabel, "checkBoxFixedLabel");
         this.checkBoxFixedLabel.Name = "checkBoxFixedLabel";
         this.checkBoxFixedLabel.CheckedChanged += new System.EventHandler(this.checkBoxFixedLabel_CheckedChanged);
         // 
         // checkBoxOverpost
         // 
         resources.ApplyResources(this.checkBoxOverpost, "checkBoxOverpost");
         this.checkBoxOverpost.Name = "checkBoxOverpost";
         this.checkBoxOverpost.CheckedChanged += new System.EventHandler(this.checkBoxOverpost_CheckedChanged);
         // 
         // allBasicPanel
         // 
         this.allBasicPanel.Controls.Add(this.symbolPreview);
         this.allBasicPanel.Controls.Add(this.editSymbolButton);
         this.allBasicPanel.Controls.Add(this.symbolLabel);
         this.allBasicPanel.Controls.Add(this.labelLabel);
         this.allBasicPanel.Controls.Add(this.labelPreview);
         this.allBasicPanel.Controls.Add(this.advancedButton);
         this.allBasicPanel.Controls.Add(this.editLabelButton);
         resources.ApplyResources(this.allBasicPanel, "allBasicPanel");
         this.allBasicPanel.Name = "allBasicPanel";
         // 
         // symbolPreview
         // 
         this.symbolPreview.BackColor = System.Drawing.SystemColors.Window;
         this.symbolPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         resources.ApplyResources(this.symbolPreview, "symbolPreview");
         this.symbolPreview.Name = "symbolPreview";
         // 
         // editSymbolButton
         // 
         resources.ApplyResources(this.editSymbolButton, "editSymbolButton");
         this.editSymbolButton.Name = "editSymbolButton";
         this.editSymbolButton.Click += new System.EventHandler(this.editSymbolButton_Click);
         // 
         // symbolLabel
         // 
         resources.ApplyResources(this.symbolLabel, "symbolLabel");
         this.symbolLabel.Name = "symbolLabel";
         // 
         // labelLabel
         // 
         resources.ApplyResources(this.labelLabel, "labelLabel");
         this.labelLabel.Name = "labelLabel";
         // 
         // labelPreview
         // 
         this.labelPreview.BackColor = System.Drawing.SystemColors.Window;
         this.labelPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         resources.ApplyResources(this.labelPreview, "labelPreview");
         this.labelPreview.Name = "labelPreview";
         // 
         // advancedButton
         // 
         resources.ApplyResources(this.advancedButton, "advancedButton");
         this.advancedButton.Name = "advancedButton";
         this.advancedButton.Click += new System.EventHandler(this.advancedButton_Click);
         // 
         // editLabelButton
         // 
         resources.ApplyResources(this.editLabelButton, "editLabelButton");
         this.editLabelButton.Name = "editLabelButton";
         this.editLabelButton.Click += new System.EventHandler(this.editLabelButton_Click);
         // 
         // groupBox
         // 
         this.groupBox.Controls.Add(this.advancedPanel);
         this.groupBox.Controls.Add(this.basicPanel);
         resources.ApplyResources(this.groupBox, "groupBox");
         this.groupBox.Name = "groupBox";
         this.groupBox.TabStop = false;
         // 
         // FeatureTypeStyleEditor
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.BackColor = System.Drawing.SystemColors.Control;
         this.Controls.Add(this.groupBox);
         this.Name = "FeatureTypeStyleEditor";
         resources.ApplyResources(this, "$this");
         this.Resize += new System.EventHandler(this.FeatureTypeStyleEditor_Resize);
         this.groupBox.ResumeLayout(false);
         this.advancedPanel.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.ruleGrid)).EndInit();
         this.toolBar.ResumeLayout(false);
         this.toolBar.PerformLayout();
         this.resetPanel.ResumeLayout(false);
         this.basicPanel.ResumeLayout(false);
         this.allPointPanel.ResumeLayout(false);
         this.allBasicPanel.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      #endregion

      private Autodesk.Spatial.Studio.UI.Forms.AcMapGroupBox groupBox;
      private System.Windows.Forms.Panel advancedPanel;
      private System.Windows.Forms.DataGridView ruleGrid;
      private System.Windows.Forms.Panel basicPanel;
      private System.Windows.Forms.Panel resetPanel;
      private System.Windows.Forms.Button resetToBasicButton;
      private System.Windows.Forms.Label symbolLabel;
      private Autodesk.Spatial.Studio.UI.StyleEditor.SymbolizationPreview symbolPreview;
      private System.Windows.Forms.Button editSymbolButton;
      private System.Windows.Forms.Label labelLabel;
      private Autodesk.Spatial.Studio.UI.StyleEditor.SymbolizationPreview labelPreview;
      private System.Windows.Forms.Button editLabelButton;
      private System.Windows.Forms.Button advancedButton;
      protected System.Windows.Forms.ImageList imageList;
      private System.Windows.Forms.ToolStrip toolBar;
      private System.Windows.Forms.ToolStripButton themeButton;
      private System.Windows.Forms.ToolStripButton duplicateButton;
      private System.Windows.Forms.ToolStripSeparator separator1;
      private System.Windows.Forms.ToolStripButton moveUpButton;
      private System.Windows.Forms.ToolStripButton moveDownButton;
      private System.Windows.Forms.ToolStripButton deleteButton;
      private System.Windows.Forms.ToolStripButton deleteAllButton;
      private System.Windows.Forms.ToolStripSeparator separator2;
      private System.Windows.Forms.ToolStripButton addButton;
      private ToolStripCheckBox showInLegendCheckBox;
      private System.Windows.Forms.Panel allPointPanel;
      private System.Windows.Forms.Panel allBasicPanel;
      private System.Windows.Forms.CheckBox checkBoxOverpostAdvanced;
      private System.Windows.Forms.CheckBox checkBoxOverpost;
      private System.Windows.Forms.CheckBox checkBoxFixedLabelAdvanced;
      private System.Windows.Forms.CheckBox checkBoxFixedLabel;
   }
}
