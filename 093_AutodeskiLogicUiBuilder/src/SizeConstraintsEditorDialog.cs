/*
 * Modal dialog that edits the minimum and maximum size of a UI element, each through a
 * SizeWithUnitsEditorControl with width and height fields. The constructor fills both editors from
 * the SizeConstraintsForEditor it receives and then wires change handlers. These handlers keep
 * each minimum at or below its maximum, compared in pixels, and skip the check when the maximum is
 * zero or less. Edited values are copied out only when OK is pressed.
 */
using System;
using Autodesk.iLogic.CommonUI.UI;

namespace Autodesk.iLogic.UiBuilder {
  internal class SizeConstraintsEditorDialog : CommonModalDialog {
    readonly System.ComponentModel.IContainer components = null;
    DevExpress.XtraEditors.GroupControl minimumGroupBox;

    internal SizeConstraintsForEditor SizeConstraints { get; private set; }

    internal SizeConstraintsEditorDialog(SizeConstraintsForEditor sizeConstraints) {
      // With EnablePreventFocusChange, focus cannot leave a control whose validation fails.
      AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
      InitializeComponent();
      SizeConstraints = sizeConstraints;
      // SizeConstraints must be assigned before SetInitialValues, which reads the element,
      // calculator and sizes from it.
      SetInitialValues();
      Tag = "FormSizeConstraints";
    }

    protected override void OnLoad(EventArgs e) {
      base.OnLoad(e);
      // Backgrounds are made transparent and the editors themed at load time, after the designer
      // layout has been applied.
      mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
      maximumSizeEditor.ApplyTheme();
      minimumSizeEditor.ApplyTheme();
    }

    void SetInitialValues() {
      ResetText();
      Text = SizeConstraints.UiElement.Name;
      CreateSizeForEditor(minimumSizeEditor, SizeConstraints.SizeConstraints.MinimumSize);
      CreateSizeForEditor(maximumSizeEditor, SizeConstraints.SizeConstraints.MaximumSize);
      // The handlers are attached only after both editors hold their starting values, so loading
      // those values cannot trigger the min/max adjustments.
      minimumSizeEditor.WidthControl.OnDimensionChanged += MinimumWidthControl_OnDimensionChanged;
      minimumSizeEditor.HeightControl.OnDimensionChanged += MinimumHeightControl_OnDimensionChanged;
      maximumSizeEditor.WidthControl.OnDimensionChanged += MaximumWidthControl_OnDimensionChanged;
      maximumSizeEditor.HeightControl.OnDimensionChanged += MaximumHeightControl_OnDimensionChanged;
    }

    void CreateSizeForEditor(SizeWithUnitsEditorControl control, Autodesk.iLogic.UiBuilderCore.Data.SizeWithUnits size) {
      // Each editor gets the same calculator, element and control, so its fields can convert units
      // and capture the element's current size.
      control.SizeWithUnitsForEditor = new SizeWithUnitsForEditor(
        size, 
        SizeConstraints.UnitsCalculator, 
        SizeConstraints.UiElement,
        SizeConstraints.Control);
      control.SetInitialValues();
    }

    void GetEditedValues() {
      // The wrapper is new, but the copy constructor shares the SizeConstraints object, so the
      // edited values are written into the same object that was passed to the dialog.
      SizeConstraints = new SizeConstraintsForEditor(SizeConstraints);
      SizeConstraints.SizeConstraints.MinimumSize.Width = minimumSizeEditor.WidthControl.DimensionWithUnits.DimensionWithUnits;
      SizeConstraints.SizeConstraints.MinimumSize.Height = minimumSizeEditor.HeightControl.DimensionWithUnits.DimensionWithUnits;
      SizeConstraints.SizeConstraints.MaximumSize.Width = maximumSizeEditor.WidthControl.DimensionWithUnits.DimensionWithUnits;
      SizeConstraints.SizeConstraints.MaximumSize.Height = maximumSizeEditor.HeightControl.DimensionWithUnits.DimensionWithUnits;
    }

    /// <summary>
    /// For example, if the maximum width is 100 px and the minimum is raised to 150 px, the maximum
    /// is replaced by a copy of the minimum, so both read 150 px in the minimum's units.
    /// </summary>
    private void MinimumWidthControl_OnDimensionChanged(object sender, EventArgs e) {
      var maxWidthInPixels = maximumSizeEditor.WidthControl.DimensionWithUnits.ValueInPixels;
      if (maxWidthInPixels > 0 && minimumSizeEditor.WidthControl.DimensionWithUnits.ValueInPixels > maxWidthInPixels) {
        maximumSizeEditor.WidthControl.DimensionWithUnits = new DimensionWithUnitsForEditor(minimumSizeEditor.WidthControl.DimensionWithUnits);
      }
    }

    private void MinimumHeightControl_OnDimensionChanged(object sender, EventArgs e) {
      var maxHeightInPixels = maximumSizeEditor.HeightControl.DimensionWithUnits.ValueInPixels;
      if (maxHeightInPixels > 0 && minimumSizeEditor.HeightControl.DimensionWithUnits.ValueInPixels > maxHeightInPixels) {
        maximumSizeEditor.HeightControl.DimensionWithUnits = new DimensionWithUnitsForEditor(minimumSizeEditor.HeightControl.DimensionWithUnits);
      }
    }

    /// <summary>
    /// Mirrors the minimum handler: lowering the maximum below the minimum pulls the minimum down
    /// to it. A maximum of 0 is left alone, so it never forces the minimum to zero.
    /// </summary>
    private void MaximumWidthControl_OnDimensionChanged(object sender, EventArgs e) {
      var minWidthInPixels = minimumSizeEditor.WidthControl.DimensionWithUnits.ValueInPixels;
      var maxWidthInPixels = maximumSizeEditor.WidthControl.DimensionWithUnits.ValueInPixels;
      if (maxWidthInPixels > 0 && maxWidthInPixels < minWidthInPixels) {
        minimumSizeEditor.WidthControl.DimensionWithUnits = new DimensionWithUnitsForEditor(maximumSizeEditor.WidthControl.DimensionWithUnits);
      }
    }

    private void MaximumHeightControl_OnDimensionChanged(object sender, EventArgs e) {
      var minHeightInPixels = minimumSizeEditor.HeightControl.DimensionWithUnits.ValueInPixels;
      var maxHeightInPixels = maximumSizeEditor.HeightControl.DimensionWithUnits.ValueInPixels;
      if (maxHeightInPixels > 0 && maxHeightInPixels < minHeightInPixels) {
        minimumSizeEditor.HeightControl.DimensionWithUnits = new DimensionWithUnitsForEditor(maximumSizeEditor.HeightControl.DimensionWithUnits);
      }
    }

    /// <summary>
    /// Edits reach SizeConstraints only through this path; until OK is pressed, only the editor
    /// fields change.
    /// </summary>
    protected override void OnOkButton() {
      GetEditedValues();
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SizeConstraintsEditorDialog));
      this.minimumGroupBox = new DevExpress.XtraEditors.GroupControl();
      this.minimumSizeEditor = new Autodesk.iLogic.UiBuilder.SizeWithUnitsEditorControl();
      this.maximumGroupBox = new DevExpress.XtraEditors.GroupControl();
      this.maximumSizeEditor = new Autodesk.iLogic.UiBuilder.SizeWithUnitsEditorControl();
      this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      ((System.ComponentModel.ISupportInitialize)(this.minimumGroupBox)).BeginInit();
      this.minimumGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.maximumGroupBox)).BeginInit();
      this.maximumGroupBox.SuspendLayout();
      this.mainTableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // minimumGroupBox
      // 
      resources.ApplyResources(this.minimumGroupBox, "minimumGroupBox");
      this.minimumGroupBox.Controls.Add(this.minimumSizeEditor);
      this.minimumGroupBox.Name = "minimumGroupBox";
      // 
      // minimumSizeEditor
      // 
      resources.ApplyResources(this.minimumSizeEditor, "minimumSizeEditor");
      this.minimumSizeEditor.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
      this.minimumSizeEditor.Name = "minimumSizeEditor";
      // 
      // maximumGroupBox
      // 
      resources.ApplyResources(this.maximumGroupBox, "maximumGroupBox");
      this.maximumGroupBox.Controls.Add(this.maximumSizeEditor);
      this.maximumGroupBox.Name = "maximumGroupBox";
      // 
      // maximumSizeEditor
      // 
      resources.ApplyResources(this.maximumSizeEditor, "maximumSizeEditor");
      this.maximumSizeEditor.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
      this.maximumSizeEditor.Name = "maximumSizeEditor";
      //
      // mainTableLayoutPanel
      //
      resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
      this.mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
      this.mainTableLayoutPanel.Controls.Add(this.minimumGroupBox, 0, 0);
      this.mainTableLayoutPanel.Controls.Add(this.maximumGroupBox, 0, 1);
      this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
      // 
      // SizeConstraintsEditorDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.mainTableLayoutPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "SizeConstraintsEditorDialog";
      this.Controls.SetChildIndex(this.mainTableLayoutPanel, 0);
      ((System.ComponentModel.ISupportInitialize)(this.minimumGroupBox)).EndInit();
      this.minimumGroupBox.ResumeLayout(false);
      this.minimumGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.maximumGroupBox)).EndInit();
      this.maximumGroupBox.ResumeLayout(false);
      this.maximumGroupBox.PerformLayout();
      this.mainTableLayoutPanel.ResumeLayout(false);
      this.mainTableLayoutPanel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    DevExpress.XtraEditors.GroupControl maximumGroupBox;
    SizeWithUnitsEditorControl minimumSizeEditor;
    SizeWithUnitsEditorControl maximumSizeEditor;
    System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
  }
}
