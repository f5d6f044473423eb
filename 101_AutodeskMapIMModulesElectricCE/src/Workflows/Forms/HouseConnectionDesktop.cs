/*
 * Provides the Windows Forms panel for the electric house connection workflow. It shows the device
 * and structure feature classes, a service point reference, a segment model and two pairs of radio
 * buttons, and writes each choice into the shared HouseConnectionData. The constructor binds the
 * controls and attaches the change handlers. The Load handler then reads the stored settings and
 * puts them into the controls, and those handlers write the values back. The DataChanged event
 * from the data object calls back to enable or disable the device list, and three owner-draw
 * handlers paint the lists and combo boxes in the current theme colors.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Application;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Attributes;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Controls;
using Autodesk.Map.IM.Forms.LookupDialogs;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Data.Association;
using Autodesk.Map.IM.Data.Topology;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Modules.ElectricCE.Data;
using Autodesk.Map.IM.Modules.ElectricCE.Workflows;
using Autodesk.Map.IM.Modules.ElectricCE.Data.ChangeLog;
using Autodesk.Map.IM.Modules.Electric.Common;

namespace Autodesk.Map.IM.Modules.ElectricCE.Workflows.Forms
{
  /// <summary>
  /// Winforms UI for Electric House Connection workflow
  /// </summary>
  internal class HouseConnectionDesktop : WorkflowUserControlDesktop
  {
    /// <summary>
    /// Typed reference to the workflow data passed to the base class; every handler below reads
    /// from it or writes into it.
    /// </summary>
    private HouseConnectionData worklfowData;

    /// <summary>
    /// Constructor
    /// Initialize the class with data
    /// </summary>
    public HouseConnectionDesktop(HouseConnectionData worklfowData)
      : base(worklfowData)
    {
      // Must run first, because it creates the controls that the following lines configure.
      this.InitializeComponent();

      this.worklfowData = worklfowData;

      this.lbDevice.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ListViewBackgroundColor;
      this.lbDevice.DisplayMember = "Caption";
      // DisplayMember is set before DataSource, so the bound FeatureClass items show their
      // Caption.
      this.lbDevice.DataSource = worklfowData.Devices;

      this.lbStructure.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ListViewBackgroundColor;
      this.lbStructure.DisplayMember = "Caption";
      this.lbStructure.DataSource = worklfowData.Structures;

      // The two special entries always take indexes 0 (None) and 1 (LastRef), ahead of any
      // reference rows, so index 1 below means LastRef.
      this.cbServicePointReference.Items.Add(new SpecialReferenceSelectee(SpecialReferenceSelectee.RefType.None));
      this.cbServicePointReference.Items.Add(new SpecialReferenceSelectee(SpecialReferenceSelectee.RefType.LastRef));
      this.cbServicePointReference.DisplayMember = "Name";
      this.cbServicePointReference.SelectedIndex = 1;

      {
        // Without an EL_SERVICE_POINT feature class, only the two special entries are offered.
        if (this.Document.Connection.FeatureClasses.Contains("EL_SERVICE_POINT"))
        {
          ReferenceSet.ReferenceRowEnumerator its = this.Document.Connection.ReferenceRows[this.Document.Connection.FeatureClasses["EL_SERVICE_POINT"]];

          foreach (ReferenceRow it in its)
          {
            this.cbServicePointReference.Items.Add(it);
          }
        }
      }

      this.cbSegmentModel.DisplayMember = "Value";
      this.cbSegmentModel.ValueMember = "Key";
      // SegmentModels is bound with Key as the value and Value as the text, so SelectedValue is
      // the long key that the segment model handler looks up.
      this.cbSegmentModel.DataSource = worklfowData.SegmentModels;

      // Handlers are attached only after the data binding and default selections above, so those
      // first selections do not write into the workflow data.
      this.lbDevice.SelectedIndexChanged += new EventHandler(this.lbDevice_SelectedIndexChanged);
      this.lbStructure.SelectedIndexChanged += new EventHandler(this.lbStructure_SelectedIndexChanged);
      this.rbNewConductor.CheckedChanged += new EventHandler(this.rbNewConductor_CheckedChanged);
      this.rbStraightSegment.CheckedChanged += new EventHandler(this.rbStraightSegment_CheckedChanged);
      this.cbServicePointReference.SelectedIndexChanged += new EventHandler(this.cbServicePointReference_SelectedIndexChanged);

      this.cbSegmentModel.SelectedIndexChanged += new EventHandler(cbSegmentModel_SelectedIndexChanged);

      this.worklfowData.DataChanged += new WorkflowData.DataChangedDelegate(this.WorkflowData_DataChanged);
    }

    private void UpdateControls()
    {
      // The device list can be used only while a new conductor is created in a new segment;
      // UpdateControls runs on every DataChanged.
      this.lbDevice.Enabled = this.worklfowData.CreateConductOnlyInNewSegment;
    }

    private void rbNewConductor_CheckedChanged(object sender, EventArgs e)
    {
      this.worklfowData.CreateConductOnlyInNewSegment = this.rbNewConductor.Checked;
    }

    private void rbStraightSegment_CheckedChanged(object sender, EventArgs e)
    {
      // Only the straight button writes this flag; checking the digitize button unchecks this one,
      // which raises this handler with false.
      this.worklfowData.StraightSegment = this.rbStraightSegment.Checked;
    }

    private void listBox_DrawItem(object sender, DrawItemEventArgs e)
    {
      var lb = sender as ListBox;

      if (lb == null)
      {
        return;
      }

      // A negative index comes with an empty list, where there is no item to paint.
      if (e.Index < 0)
      {
        return;
      }

      e.DrawBackground();

      // The background uses the theme's list color, or its active selection color when the item is
      // selected, instead of the system colors.
      using (SolidBrush brush = new SolidBrush(AcMapThemeUtilMgd.AcMapCurrentTheme.ListViewBackgroundColor))
      {
        if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
        {
          brush.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ListViewSelectActiveBackgroundColor;
        }

        e.Graphics.FillRectangle(brush, e.Bounds);
      }

      using (SolidBrush brush = new SolidBrush(AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor))
      {
        if (lb.Enabled == false)
        {
          brush.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor;
        }

        // Only FeatureClass items get their Caption drawn; any other item leaves just the
        // background and the focus rectangle.
        FeatureClass item = lb.Items[e.Index] as FeatureClass;

        if (item != null)
        {
          e.Graphics.DrawString(item.Caption, e.Font, brush, e.Bounds.X, e.Bounds.Y);
        }
      }

      e.DrawFocusRectangle();
    }

    private void listBox_MeasureItem(object sender, MeasureItemEventArgs e)
    {
      var lb = sender as ListBox;

      if (lb == null)
      {
        return;
      }

      if (e.Index < 0)
      {
        return;
      }

      // With OwnerDrawVariable, each row is exactly one line of the list's font high.
      e.ItemHeight = lb.Font.Height;
    }

    private void comboBox_DrawItem(object sender, DrawItemEventArgs e)
    {
      var cb = sender as ComboBox;

      if (cb == null)
      {
        return;
      }

      if (e.Index < 0)
      {
        return;
      }

      e.DrawBackground();

      using (SolidBrush brush = new SolidBrush(AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor))
      {
        // The hover color is used only while the list is open, so the closed box shows the chosen
        // item on the normal background.
        if (cb.DroppedDown == true && (e.State & DrawItemState.Selected) == DrawItemState.Selected)
        {
          brush.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxHoverBackgroundTopColor;
        }

        e.Graphics.FillRectangle(brush, e.Bounds);
      }

      using (SolidBrush brush = new SolidBrush(AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor))
      {
        if (cb.Enabled == false)
        {
          brush.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor;
        }

        // The is test for the nullable type also matches a boxed KeyValuePair, so segment model
        // entries take this branch and show their text value.
        if (cb.Items[e.Index] is KeyValuePair<long, string>?)
        {
          KeyValuePair<long, string>? item = (KeyValuePair<long, string>?)cb.Items[e.Index];

          if (item != null)
          {
            e.Graphics.DrawString(item.Value.Value, e.Font, brush, e.Bounds.X, e.Bounds.Y);
          }
        }
        else if (cb.Items[e.Index] is SpecialReferenceSelectee)
        {
          SpecialReferenceSelectee item = (SpecialReferenceSelectee)cb.Items[e.Index];

          if (item != null)
          {
            e.Graphics.DrawString(item.ToString(), e.Font, brush, e.Bounds.X, e.Bounds.Y);
          }
        }
        else if (cb.Items[e.Index] is ReferenceRow)
        {
          // GetItemText follows DisplayMember "Name", the same text the box would show without
          // owner drawing.
          e.Graphics.DrawString(cb.GetItemText(cb.Items[e.Index]), e.Font, brush, e.Bounds.X, e.Bounds.Y);
        }
      }

      e.DrawFocusRectangle();
    }

    private void cbServicePointReference_SelectedIndexChanged(object sender, EventArgs e)
    {
      ReferenceRow reference = this.cbServicePointReference.SelectedItem as ReferenceRow;

      if (reference != null)
      {
        // A concrete reference row is stored and ends the handler.
        this.worklfowData.ReferenceRow = reference;
        return;
      }

      SpecialReferenceSelectee specialSelection = this.cbServicePointReference.SelectedItem as SpecialReferenceSelectee;

      // For LastRef the stored ReferenceRow is left as it is, so the previous reference stays in
      // use; only None clears it.
      if (specialSelection.SelectedRefType == SpecialReferenceSelectee.RefType.None)
      {
        this.worklfowData.ReferenceRow = null;
      }
    }

    private void lbDevice_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.worklfowData.SelectedDevice = this.lbDevice.SelectedItem as FeatureClass;
    }

    private void lbStructure_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.worklfowData.SelectedStructure = this.lbStructure.SelectedItem as FeatureClass;
    }

    private void cbSegmentModel_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The selection is stored only when the EL_SEGMENT_MODEL feature class exists; otherwise
      // SelectedSegmentModel keeps its earlier value.
      if (this.cbSegmentModel.SelectedValue != null &&
          this.Document.Connection.FeatureClasses.Contains("EL_SEGMENT_MODEL"))
      {
        FeatureClass segmentModelFC = this.Document.Connection.FeatureClasses["EL_SEGMENT_MODEL"];
        // The key from the data source is used as the feature ID, for example key 12 fetches the
        // segment model feature with FID 12.
        this.worklfowData.SelectedSegmentModel = segmentModelFC.GetFeature((long)this.cbSegmentModel.SelectedValue);
      }
    }

    /// <summary>
    /// Stored settings are read first so that the controls set below show them, and each control's
    /// handler then writes the same value back into the data.
    /// </summary>
    private void HouseConnectionDesktop_Load(object sender, EventArgs e)
    {
      //Retrieve settings only at load time
      this.worklfowData.RetrieveSettings();

      this.cbServicePointReference.SelectedIndex = 1;

      if (this.worklfowData.SelectedSegmentModel != null)
      {
        // This works because the combo box's ValueMember "Key" holds feature IDs; a null model
        // leaves the default selection.
        this.cbSegmentModel.SelectedValue = this.worklfowData.SelectedSegmentModel.FID;
      }
      this.lbDevice.SelectedItem = this.worklfowData.SelectedDevice;
      this.lbStructure.SelectedItem = this.worklfowData.SelectedStructure;
      // Both buttons of each pair are set from one flag, so the checked button always matches the
      // stored value.
      this.rbDigitizeSegment.Checked = !this.worklfowData.StraightSegment;
      this.rbStraightSegment.Checked = this.worklfowData.StraightSegment;
      this.rbNewConductor.Checked = this.worklfowData.CreateConductOnlyInNewSegment;
      this.rbSelectConductor.Checked = !this.worklfowData.CreateConductOnlyInNewSegment;
    }

    private void WorkflowData_DataChanged(WorkflowData data, EventArgs e)
    {
      this.UpdateControls();
    }

    /// <summary>
    /// Release depended resources
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Disposes the designer component container when one is present and then lets the base class
      // release its own resources.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// A required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HouseConnectionDesktop));
      this.label1 = new System.Windows.Forms.Label();
      this.cbServicePointReference = new System.Windows.Forms.ComboBox();
      this.gbSegment = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox();
      this.cbSegmentModel = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.rbStraightSegment = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedRadioButton();
      this.rbDigitizeSegment = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedRadioButton();
      this.gbStructure = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox();
      this.label3 = new System.Windows.Forms.Label();
      this.lbStructure = new System.Windows.Forms.ListBox();
      this.gbConductor = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox();
      this.rbSelectConductor = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedRadioButton();
      this.rbNewConductor = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedRadioButton();
      this.gbDevice = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox();
      this.lbDevice = new System.Windows.Forms.ListBox();
      this.label4 = new System.Windows.Forms.Label();
      this.gbSegment.SuspendLayout();
      this.gbStructure.SuspendLayout();
      this.gbConductor.SuspendLayout();
      this.gbDevice.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // cbServicePointReference
      // 
      resources.ApplyResources(this.cbServicePointReference, "cbServicePointReference");
      this.cbServicePointReference.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbServicePointReference.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cbServicePointReference.FormattingEnabled = true;
      this.cbServicePointReference.Name = "cbServicePointReference";
      this.cbServicePointReference.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBox_DrawItem);
      // 
      // gbSegment
      // 
      resources.ApplyResources(this.gbSegment, "gbSegment");
      this.gbSegment.Controls.Add(this.cbSegmentModel);
      this.gbSegment.Controls.Add(this.label2);
      this.gbSegment.Controls.Add(this.rbStraightSegment);
      this.gbSegment.Controls.Add(this.rbDigitizeSegment);
      this.gbSegment.Name = "gbSegment";
      this.gbSegment.TabStop = false;
      // 
      // cbSegmentModel
      // 
      resources.ApplyResources(this.cbSegmentModel, "cbSegmentModel");
      this.cbSegmentModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbSegmentModel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cbSegmentModel.FormattingEnabled = true;
      this.cbSegmentModel.Name = "cbSegmentModel";
      this.cbSegmentModel.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBox_DrawItem);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // rbStraightSegment
      // 
      resources.ApplyResources(this.rbStraightSegment, "rbStraightSegment");
      this.rbStraightSegment.Name = "rbStraightSegment";
      this.rbStraightSegment.UseVisualStyleBackColor = true;
      // 
      // rbDigitizeSegment
      // 
      resources.ApplyResources(this.rbDigitizeSegment, "rbDigitizeSegment");
      this.rbDigitizeSegment.Checked = true;
      this.rbDigitizeSegment.Name = "rbDigitizeSegment";
      this.rbDigitizeSegment.TabStop = true;
      this.rbDigitizeSegment.UseVisualStyleBackColor = true;
      // 
      // gbStructure
      // 
      resources.ApplyResources(this.gbStructure, "gbStructure");
      this.gbStructure.Controls.Add(this.label3);
      this.gbStructure.Controls.Add(this.lbStructure);
      this.gbStructure.Name = "gbStructure";
      this.gbStructure.TabStop = false;
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // lbStructure
      // 
      resources.ApplyResources(this.lbStructure, "lbStructure");
      this.lbStructure.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.lbStructure.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
      this.lbStructure.FormattingEnabled = true;
      this.lbStructure.Name = "lbStructure";
      this.lbStructure.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox_DrawItem);
      this.lbStructure.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBox_MeasureItem);
      // 
      // gbConductor
      // 
      resources.ApplyResources(this.gbConductor, "gbConductor");
      this.gbConductor.Controls.Add(this.rbSelectConductor);
      this.gbConductor.Controls.Add(this.rbNewConductor);
      this.gbConductor.Name = "gbConductor";
      this.gbConductor.TabStop = false;
      // 
      // rbSelectConductor
      // 
      resources.ApplyResources(this.rbSelectConductor, "rbSelectConductor");
      this.rbSelectConductor.Name = "rbSelectConductor";
      this.rbSelectConductor.UseVisualStyleBackColor = true;
      // 
      // rbNewConductor
      // 
      resources.ApplyResources(this.rbNewConductor, "rbNewConductor");
      this.rbNewConductor.Checked = true;
      this.rbNewConductor.Name = "rbNewConductor";
      this.rbNewConductor.TabStop = true;
      this.rbNewConductor.UseVisualStyleBackColor = true;
      // 
      // gbDevice
      // 
      resources.ApplyResources(this.gbDevice, "gbDevice");
      this.gbDevice.Controls.Add(this.lbDevice);
      this.gbDevice.Controls.Add(this.label4);
      this.gbDevice.Name = "gbDevice";
      this.gbDevice.TabStop = false;
      // 
      // lbDevice
      // 
      resources.ApplyResources(this.lbDevice, "lbDevice");
      this.lbDevice.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.lbDevice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
      this.lbDevice.FormattingEnabled = true;
      this.lbDevice.Name = "lbDevice";
      this.lbDevice.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox_DrawItem);
      this.lbDevice.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBox_MeasureItem);
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // HouseConnectionDesktop
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.gbDevice);
      this.Controls.Add(this.gbConductor);
      this.Controls.Add(this.gbStructure);
      this.Controls.Add(this.gbSegment);
      this.Controls.Add(this.cbServicePointReference);
      this.Controls.Add(this.label1);
      this.Name = "HouseConnectionDesktop";
      resources.ApplyResources(this, "$this");
      this.Load += new System.EventHandler(this.HouseConnectionDesktop_Load);
      this.gbSegment.ResumeLayout(false);
      this.gbSegment.PerformLayout();
      this.gbStructure.ResumeLayout(false);
      this.gbStructure.PerformLayout();
      this.gbConductor.ResumeLayout(false);
      this.gbConductor.PerformLayout();
      this.gbDevice.ResumeLayout(false);
      this.gbDevice.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label label1;
    /// <summary>
    /// Holds mixed items: SpecialReferenceSelectee entries and ReferenceRow objects, which
    /// comboBox_DrawItem tells apart by type.
    /// </summary>
    private System.Windows.Forms.ComboBox cbServicePointReference;
    private Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox gbSegment;
    private System.Windows.Forms.ComboBox cbSegmentModel;
    private System.Windows.Forms.Label label2;
    private Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedRadioButton rbStraightSegment;
    private Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedRadioButton rbDigitizeSegment;
    private Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox gbStructure;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ListBox lbStructure;
    private Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox gbConductor;
    private Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedRadioButton rbSelectConductor;
    private Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedRadioButton rbNewConductor;
    private Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox gbDevice;
    /// <summary>
    /// Owner-drawn with variable item height; its enabled state follows
    /// CreateConductOnlyInNewSegment.
    /// </summary>
    private System.Windows.Forms.ListBox lbDevice;
    private System.Windows.Forms.Label label4;
  }
}
