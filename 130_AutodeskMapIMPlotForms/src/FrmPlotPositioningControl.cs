/*
 * Plot form control for the $PltPositioningControl dialog control, which hosts the implementation
 * registered for its type once constructed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

#nullable disable
namespace Autodesk.Map.IM.Plot.Forms;

[FrmApiControl]
[FrmApiControlName("$PltPositioningControl")]
public class FrmPlotPositioningControl : FrmBaseControl
{
  private IContainer components;

  public FrmPlotPositioningControl()
  {
    this.InitializeComponent();
    // Runs after InitializeComponent, so resources and DPI scaling are in place before the hosted
    // control is added.
    this.InstantiateControl(typeof (FrmPlotPositioningControl));
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && this.components != null)
      this.components.Dispose();
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    ComponentResourceManager resources = new ComponentResourceManager(typeof (FrmPlotPositioningControl));
    this.SuspendLayout();
    // 
    // FrmPlotPositioningControl
    // 
    resources.ApplyResources(this, "$this");
    this.AutoScaleDimensions = new SizeF(96f, 96f);
    this.AutoScaleMode = AutoScaleMode.Dpi;
    this.Name = "FrmPlotPositioningControl";
    this.ResumeLayout(false);
    this.PerformLayout();
  }
}
