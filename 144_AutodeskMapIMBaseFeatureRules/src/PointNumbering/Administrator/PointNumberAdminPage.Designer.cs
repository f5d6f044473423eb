using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.CollapsibleGroupBox;
using Autodesk.Map.IM.Forms.UserControls.PointNumbering;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator {
  partial class PointNumberAdminPage {
    private IContainer components;
    private GroupBox gbxPointNumbering;
    private TableLayoutPanel tableLayoutManagementPanel;
    private Label lblPointNumberingTypeTitle;
    private Label lblPointNumberingTypeDescription;
    private ComboBox comboBoxNumberingType;
    private Panel PanelTitle;
    private Panel PanelContent;
    private SplitContainer splitContainer1;
    private CollapsibleGroupBoxDesktop collapsibleGroupBoxAdvancedSettings;
    private Button btnHelp;
    private PointNumberGroupTreeView pointNumberGroupTreeView;
    private CollapsibleGroupBoxDesktop collapsibleGroupBoxGroupSettings;
    private GroupSettingsProperties groupSettingsProperties;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(PointNumberAdminPage));
      gbxPointNumbering = new GroupBox();
      tableLayoutManagementPanel = new TableLayoutPanel();
      lblPointNumberingTypeTitle = new Label();
      comboBoxNumberingType = new ComboBox();
      btnHelp = new Button();
      lblPointNumberingTypeDescription = new Label();
      collapsibleGroupBoxAdvancedSettings = new CollapsibleGroupBoxDesktop();
      collapsibleGroupBoxGroupSettings = new CollapsibleGroupBoxDesktop();
      splitContainer1 = new SplitContainer();
      pointNumberGroupTreeView = new PointNumberGroupTreeView();
      groupSettingsProperties = new GroupSettingsProperties();
      PanelTitle = new Panel();
      PanelContent = new Panel();
      gbxPointNumbering.SuspendLayout();
      tableLayoutManagementPanel.SuspendLayout();
      collapsibleGroupBoxGroupSettings.SuspendLayout();
      splitContainer1.Panel1.SuspendLayout();
      splitContainer1.Panel2.SuspendLayout();
      splitContainer1.SuspendLayout();
      SuspendLayout();
      // 
      // gbxPointNumbering
      // 
      resources.ApplyResources(gbxPointNumbering, "gbxPointNumbering");
      gbxPointNumbering.Controls.Add(tableLayoutManagementPanel);
      gbxPointNumbering.Name = "gbxPointNumbering";
      gbxPointNumbering.TabStop = false;
      // 
      // tableLayoutManagementPanel
      // 
      resources.ApplyResources(tableLayoutManagementPanel, "tableLayoutManagementPanel");
      tableLayoutManagementPanel.BackColor = SystemColors.Control;
      tableLayoutManagementPanel.Controls.Add(lblPointNumberingTypeTitle, 0, 0);
      tableLayoutManagementPanel.Controls.Add(comboBoxNumberingType, 0, 1);
      tableLayoutManagementPanel.Controls.Add(btnHelp, 1, 1);
      tableLayoutManagementPanel.Controls.Add(lblPointNumberingTypeDescription, 0, 2);
      tableLayoutManagementPanel.Controls.Add(collapsibleGroupBoxAdvancedSettings, 0, 4);
      tableLayoutManagementPanel.Controls.Add(collapsibleGroupBoxGroupSettings, 0, 7);
      tableLayoutManagementPanel.MinimumSize = new Size(330, 0);
      tableLayoutManagementPanel.Name = "tableLayoutManagementPanel";
      // 
      // lblPointNumberingTypeTitle
      // 
      resources.ApplyResources(lblPointNumberingTypeTitle, "lblPointNumberingTypeTitle");
      lblPointNumberingTypeTitle.Name = "lblPointNumberingTypeTitle";
      // 
      // comboBoxNumberingType
      // 
      comboBoxNumberingType.DropDownStyle = ComboBoxStyle.DropDownList;
      comboBoxNumberingType.FormattingEnabled = true;
      resources.ApplyResources(comboBoxNumberingType, "comboBoxNumberingType");
      comboBoxNumberingType.MinimumSize = new Size(234, 0);
      comboBoxNumberingType.Name = "comboBoxNumberingType";
      comboBoxNumberingType.SelectionChangeCommitted += comboBoxNumberingType_SelectionChangeCommitted;
      // 
      // btnHelp
      // 
      resources.ApplyResources(btnHelp, "btnHelp");
      btnHelp.Name = "btnHelp";
      btnHelp.UseVisualStyleBackColor = true;
      btnHelp.Click += btnHelp_Click;
      // 
      // lblPointNumberingTypeDescription
      // 
      resources.ApplyResources(lblPointNumberingTypeDescription, "lblPointNumberingTypeDescription");
      tableLayoutManagementPanel.SetColumnSpan(lblPointNumberingTypeDescription, 2);
      lblPointNumberingTypeDescription.Name = "lblPointNumberingTypeDescription";
      // 
      // collapsibleGroupBoxAdvancedSettings
      // 
      resources.ApplyResources(collapsibleGroupBoxAdvancedSettings, "collapsibleGroupBoxAdvancedSettings");
      tableLayoutManagementPanel.SetColumnSpan(collapsibleGroupBoxAdvancedSettings, 2);
      collapsibleGroupBoxAdvancedSettings.MinimumSize = new Size(234, 20);
      collapsibleGroupBoxAdvancedSettings.Name = "collapsibleGroupBoxAdvancedSettings";
      collapsibleGroupBoxAdvancedSettings.TabStop = false;
      // 
      // collapsibleGroupBoxGroupSettings
      // 
      resources.ApplyResources(collapsibleGroupBoxGroupSettings, "collapsibleGroupBoxGroupSettings");
      tableLayoutManagementPanel.SetColumnSpan(collapsibleGroupBoxGroupSettings, 2);
      collapsibleGroupBoxGroupSettings.Controls.Add(splitContainer1);
      collapsibleGroupBoxGroupSettings.MinimumSize = new Size(234, 20);
      collapsibleGroupBoxGroupSettings.Name = "collapsibleGroupBoxGroupSettings";
      collapsibleGroupBoxGroupSettings.TabStop = false;
      // 
      // splitContainer1
      // 
      resources.ApplyResources(splitContainer1, "splitContainer1");
      splitContainer1.FixedPanel = FixedPanel.Panel1;
      splitContainer1.Name = "splitContainer1";
      splitContainer1.Panel1.Controls.Add(pointNumberGroupTreeView);
      splitContainer1.Panel2.Controls.Add(groupSettingsProperties);
      // 
      // pointNumberGroupTreeView
      // 
      resources.ApplyResources(pointNumberGroupTreeView, "pointNumberGroupTreeView");
      pointNumberGroupTreeView.MinimumSize = new Size(0, 95);
      pointNumberGroupTreeView.Name = "pointNumberGroupTreeView";
      // 
      // groupSettingsProperties
      // 
      resources.ApplyResources(groupSettingsProperties, "groupSettingsProperties");
      groupSettingsProperties.MaxValue = "";
      groupSettingsProperties.MinimumSize = new Size(150, 0);
      groupSettingsProperties.MinValue = "";
      groupSettingsProperties.Name = "groupSettingsProperties";
      groupSettingsProperties.PrefixPerGroup = "";
      // 
      // PanelTitle
      // 
      resources.ApplyResources(PanelTitle, "PanelTitle");
      PanelTitle.Name = "PanelTitle";
      // 
      // PanelContent
      // 
      resources.ApplyResources(PanelContent, "PanelContent");
      PanelContent.Name = "PanelContent";
      // 
      // PointNumberAdminPage
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleDimensions = new SizeF(96F, 96F);
      AutoScaleMode = AutoScaleMode.Dpi;
      Controls.Add(gbxPointNumbering);
      Name = "PointNumberAdminPage";
      Load += PointNumberAdminPage_Load;
      gbxPointNumbering.ResumeLayout(false);
      tableLayoutManagementPanel.ResumeLayout(false);
      collapsibleGroupBoxAdvancedSettings.ResumeLayout(false);
      collapsibleGroupBoxGroupSettings.ResumeLayout(false);
      splitContainer1.Panel1.ResumeLayout(false);
      splitContainer1.Panel2.ResumeLayout(false);
      splitContainer1.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
