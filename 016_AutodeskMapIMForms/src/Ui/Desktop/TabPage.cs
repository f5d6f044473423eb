/*
 * Desktop tab page tied to its forms-layer owner. Its ILayout entry point lays the owner out again
 * under high DPI, the same way the option page does.
 */
using Autodesk.Map.IM.Forms.Ui.Interfaces;

#nullable disable
namespace Autodesk.Map.IM.Forms.Ui.Desktop;

public class TabPage : System.Windows.Forms.TabPage, IControl, ITabPage
{
  private Autodesk.Map.IM.Forms.TabPage mOwner;

  internal TabPage(Autodesk.Map.IM.Forms.TabPage owner) => this.mOwner = owner;

  public Control Owner => (Control) this.mOwner;

  protected void ReLayoutUnderHiPPI()
  {
    if (!ControlHiPPIHelper.IsHiPPI || !(this.Owner is Control))
      return;
    Control control = this.Owner;
    ControlHiPPIHelper.ReLayoutUnderHiPPI(ref control);
  }

  void ILayout.ReLayoutUnderHiPPI() => this.ReLayoutUnderHiPPI();
}
