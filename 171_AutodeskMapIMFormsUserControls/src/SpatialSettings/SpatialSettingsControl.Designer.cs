using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.SpatialSettings
{
  using Label = System.Windows.Forms.Label;
  using Panel = System.Windows.Forms.Panel;

  partial class SpatialSettingsControl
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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpatialSettingsControl));
      this.lblSpatilReference = new System.Windows.Forms.Label();
      this.lblSpatialInfo = new System.Windows.Forms.Label();
      this.panel1 = new System.Windows.Forms.Panel();
      this.lblDimension = new System.Windows.Forms.Label();
      this.rbn2D = new System.Windows.Forms.RadioButton();
      this.rbn3D = new System.Windows.Forms.RadioButton();
      this.contentTable = new System.Windows.Forms.TableLayoutPanel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.cbxSRID = new Autodesk.Map.IM.Forms.UserControls.SpatialSettings.SrsComboBox();
      this.tltSpatialInfo = new System.Windows.Forms.TableLayoutPanel();
      this.pbxWarning = new System.Windows.Forms.PictureBox();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.flowLayoutPanel.SuspendLayout();
      this.tltSpatialInfo.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbxWarning)).BeginInit();
      this.SuspendLayout();
      // 
      // lblSpatilReference
      // 
      this.lblSpatilReference.FlatStyle = System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.lblSpatilReference, "lblSpatilReference");
      this.lblSpatilReference.Name = "lblSpatilReference";
      // 
      // lblSpatialInfo
      // 
      resources.ApplyResources(this.lblSpatialInfo, "lblSpatialInfo");
      this.lblSpatialInfo.Name = "lblSpatialInfo";
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.lblDimension);
      this.panel1.Controls.Add(this.rbn2D);
      this.panel1.Controls.Add(this.rbn3D);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // lblDimension
      // 
      this.lblDimension.FlatStyle = System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.lblDimension, "lblDimension");
      this.lblDimension.Name = "lblDimension";
      // 
      // rbn2D
      // 
      this.rbn2D.Checked = true;
      resources.ApplyResources(this.rbn2D, "rbn2D");
      this.rbn2D.Name = "rbn2D";
      this.rbn2D.TabStop = true;
      this.rbn2D.CheckedChanged += new System.EventHandler(this.DimensionCheckedChanged);
      // 
      // rbn3D
      // 
      resources.ApplyResources(this.rbn3D, "rbn3D");
      this.rbn3D.Name = "rbn3D";
      // 
      // contentTable
      // 
      resources.ApplyResources(this.contentTable, "contentTable");
      this.contentTable.Name = "contentTable";
      // 
      // panel2
      // 
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Controls.Add(this.flowLayoutPanel);
      this.panel2.Name = "panel2";
      // 
      // flowLayoutPanel
      // 
      resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
      this.flowLayoutPanel.Controls.Add(this.panel1);
      this.flowLayoutPanel.Controls.Add(this.contentTable);
      this.flowLayoutPanel.Controls.Add(this.lblSpatilReference);
      this.flowLayoutPanel.Controls.Add(this.cbxSRID);
      this.flowLayoutPanel.Controls.Add(this.tltSpatialInfo);
      this.flowLayoutPanel.MaximumSize = new System.Drawing.Size(317, 0);
      this.flowLayoutPanel.Name = "flowLayoutPanel";
      // 
      // cbxSRID
      // 
      resources.ApplyResources(this.cbxSRID, "cbxSRID");
      this.cbxSRID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxSRID.Name = "cbxSRID";
      this.cbxSRID.CoordinateSystemSelected += new System.EventHandler<Autodesk.Map.IM.Forms.UserControls.SpatialSettings.CoordinateSystemSelectedEventArgs>(this.HandleCoordinateSystemChanged);
      this.cbxSRID.CoordinateSystemSelected += new System.EventHandler<Autodesk.Map.IM.Forms.UserControls.SpatialSettings.CoordinateSystemSelectedEventArgs>(this.CoordinateSystemChanged);
      this.cbxSRID.CoordinateSystemInformationLoaded += new System.EventHandler<Autodesk.Map.IM.Forms.UserControls.SpatialSettings.CoordinateSystemInformationLoadedEventArgs>(this.HandleCoordinateSystemInformationLoaded);
      // 
      // tltSpatialInfo
      // 
      resources.ApplyResources(this.tltSpatialInfo, "tltSpatialInfo");
      this.tltSpatialInfo.Controls.Add(this.pbxWarning, 0, 0);
      this.tltSpatialInfo.Controls.Add(this.lblSpatialInfo, 1, 0);
      this.tltSpatialInfo.Name = "tltSpatialInfo";
      // 
      // pbxWarning
      // 
      resources.ApplyResources(this.pbxWarning, "pbxWarning");
      this.pbxWarning.Name = "pbxWarning";
      this.pbxWarning.TabStop = false;
      // 
      // SpatialSettingsControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.panel2);
      this.Name = "SpatialSettingsControl";
      this.panel1.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.flowLayoutPanel.ResumeLayout(false);
      this.flowLayoutPanel.PerformLayout();
      this.tltSpatialInfo.ResumeLayout(false);
      this.tltSpatialInfo.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbxWarning)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    private Label lblSpatilReference;
    private Label lblSpatialInfo;
    private Panel panel1;
    private Label lblDimension;
    private TableLayoutPanel contentTable;
    private Panel panel2;
    private FlowLayoutPanel flowLayoutPanel;
    private System.Windows.Forms.PictureBox pbxWarning;
    private TableLayoutPanel tltSpatialInfo;

  }
}
