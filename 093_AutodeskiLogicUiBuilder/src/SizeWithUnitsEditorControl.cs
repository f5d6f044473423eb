/*
 * User control that edits one width and height pair, with a capture button that fills them from
 * the element's current size and a clear button that sets both to zero. SizeWithUnitsForEditor
 * must be assigned before SetInitialValues is called. SetInitialValues hides the height field when
 * the element's spec does not use height, decides whether capture is possible, and loads both
 * values. Each change to either field re-evaluates whether the clear button is enabled.
 */
using System;
using System.Drawing;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder {
  public class SizeWithUnitsEditorControl : System.Windows.Forms.UserControl {
    readonly System.ComponentModel.IContainer components = null;

    public SizeWithUnitsEditorControl() {
      AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
      InitializeComponent();
      widthControl.OnDimensionChanged += WidthControl_OnDimensionChanged;
      heightControl.OnDimensionChanged += HeightControlOnDimensionChanged;
    }

    internal SizeWithUnitsForEditor SizeWithUnitsForEditor { get; set; }

    internal DimensionWithUnitsEditorControl WidthControl {
      get { return widthControl; }
    }

    internal DimensionWithUnitsEditorControl HeightControl {
      get {return heightControl; }
    }

    internal void SetInitialValues() {
      if (!SizeWithUnitsForEditor.UiElement.UiElementSpec.SizeConstraintsUseHeight) {
        heightControl.Visible = false;
      }

      // && binds tighter than ||, so capture is disabled when there is neither a control nor an
      // element form, or when the control is a SimpleButton.
      if (SizeWithUnitsForEditor.Control == null && SizeWithUnitsForEditor.UiElement.Form == null ||
          SizeWithUnitsForEditor.Control is DevExpress.XtraEditors.SimpleButton) {
        captureButton.Enabled = false;
      }

      widthControl.DimensionWithUnits = CreateDimensionForEditor(SizeWithUnitsForEditor.SizeWithUnits.Width, true);
      heightControl.DimensionWithUnits = CreateDimensionForEditor(SizeWithUnitsForEditor.SizeWithUnits.Height, false);
      // An empty size on a PictureEdit switches both fields to pixels.
      if (SizeWithUnitsForEditor.SizeWithUnits.IsEmpty && SizeWithUnitsForEditor.Control is DevExpress.XtraEditors.PictureEdit) {
        widthControl.UiDimensionUnits = UiDimensionUnits.Pixels;
        heightControl.UiDimensionUnits = UiDimensionUnits.Pixels;
      }
    }

    DimensionWithUnitsForEditor CreateDimensionForEditor(DimensionWithUnits d, bool isWidth) {
      return new DimensionWithUnitsForEditor(d, isWidth, SizeWithUnitsForEditor.UnitsCalculator);
    }

    void UpdateClearButtonEnabled() {
      // Clear is enabled while either field holds a value greater than zero.
      clearButton.Enabled = widthControl.DimensionValue > 0 || heightControl.DimensionValue > 0;
    }

    private void captureButton_Click(object sender, EventArgs e) {
      var captureControl = SizeWithUnitsForEditor.Control;
      var uiElement = SizeWithUnitsForEditor.UiElement;
      var sizeToCapture = Size.Empty;
      // An element that is not a FormImplementation supplies the size itself, through
      // GetCurrentSizeForCapture. A FormImplementation, or a null element with a non-null control,
      // uses the control's Size instead. When both are null, the size stays empty.
      if ((uiElement != null || captureControl == null) && uiElement is not FormImplementation) {
        sizeToCapture = uiElement is not null ? uiElement.GetCurrentSizeForCapture() : Size.Empty;
      } else if (captureControl is not null) {
        sizeToCapture = captureControl.Size;
      }

      // The captured pixel width is converted into the field's current units; height is filled
      // only while its field is visible.
      var widthFromElement = widthControl.DimensionWithUnits.PixelValueInUnits(sizeToCapture.Width);
      widthControl.DimensionValue = widthFromElement;
      if (heightControl.Visible) {
        var heightFromElement = heightControl.DimensionWithUnits.PixelValueInUnits(sizeToCapture.Height);
        heightControl.DimensionValue = heightFromElement;
      }
    }

    private void clearButton_Click(object sender, EventArgs e) {
      widthControl.DimensionValue = 0;
      heightControl.DimensionValue = 0;
    }

    void HeightControlOnDimensionChanged(object sender, EventArgs e) {
      UpdateClearButtonEnabled();
    }

    void WidthControl_OnDimensionChanged(object sender, EventArgs e) {
      UpdateClearButtonEnabled();
    }

    public void ApplyTheme() {
      // Makes this control and its panels transparent and passes the theme on to both dimension
      // fields.
      BackColor = System.Drawing.Color.Transparent;
      widthControl.ApplyTheme();
      heightControl.ApplyTheme();
      commandButtonPanel.BackColor = System.Drawing.Color.Transparent;
      flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SizeWithUnitsEditorControl));
      this.commandButtonPanel = new System.Windows.Forms.TableLayoutPanel();
      this.clearButton = new Autodesk.iLogic.CommonUI.UI.CommonButton();
      this.captureButton = new Autodesk.iLogic.CommonUI.UI.CommonButton();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.widthControl = new Autodesk.iLogic.UiBuilder.DimensionWithUnitsEditorControl();
      this.heightControl = new Autodesk.iLogic.UiBuilder.DimensionWithUnitsEditorControl();
      this.commandButtonPanel.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // commandButtonPanel
      // 
      resources.ApplyResources(this.commandButtonPanel, "commandButtonPanel");
      this.commandButtonPanel.Controls.Add(this.clearButton, 2, 0);
      this.commandButtonPanel.Controls.Add(this.captureButton, 1, 0);
      this.commandButtonPanel.Name = "commandButtonPanel";
      // 
      // clearButton
      // 
      resources.ApplyResources(this.clearButton, "clearButton");
      this.clearButton.Name = "clearButton";
      this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
      // 
      // captureButton
      // 
      resources.ApplyResources(this.captureButton, "captureButton");
      this.captureButton.Name = "captureButton";
      this.captureButton.Click += new System.EventHandler(this.captureButton_Click);
      // 
      // flowLayoutPanel1
      // 
      resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
      this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
      this.flowLayoutPanel1.Controls.Add(this.widthControl);
      this.flowLayoutPanel1.Controls.Add(this.heightControl);
      this.flowLayoutPanel1.Controls.Add(this.commandButtonPanel);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      // 
      // widthControl
      // 
      resources.ApplyResources(this.widthControl, "widthControl");
      this.widthControl.DimensionValue = 0D;
      this.widthControl.LabelText = "Width";
      this.widthControl.Name = "widthControl";
      this.widthControl.UiDimensionUnits = Autodesk.iLogic.UiBuilderCore.Data.UiDimensionUnits.Inches;
      // 
      // heightControl
      // 
      resources.ApplyResources(this.heightControl, "heightControl");
      this.heightControl.DimensionValue = 0D;
      this.heightControl.LabelText = "Height";
      this.heightControl.Name = "heightControl";
      this.heightControl.UiDimensionUnits = Autodesk.iLogic.UiBuilderCore.Data.UiDimensionUnits.Inches;
      // 
      // SizeWithUnitsEditorControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.flowLayoutPanel1);
      this.Name = "SizeWithUnitsEditorControl";
      this.commandButtonPanel.ResumeLayout(false);
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    DimensionWithUnitsEditorControl widthControl;
    DimensionWithUnitsEditorControl heightControl;
    System.Windows.Forms.TableLayoutPanel commandButtonPanel;
    CommonUI.UI.CommonButton captureButton;
    CommonUI.UI.CommonButton clearButton;
    System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
  }
}
