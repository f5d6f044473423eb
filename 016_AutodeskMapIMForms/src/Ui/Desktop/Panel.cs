/*
 * Desktop panel that records its forms-layer owner and exposes the base BorderStyle as a public
 * pass-through property.
 */
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using System.ComponentModel;

#nullable disable
namespace Autodesk.Map.IM.Forms.Ui.Desktop;

[ToolboxItem(false)]
public class Panel : System.Windows.Forms.Panel, IControl, IPanel
{
  private Autodesk.Map.IM.Forms.Panel mOwner;

  internal Panel(Autodesk.Map.IM.Forms.Panel owner) => this.mOwner = owner;

  public Control Owner => (Control) this.mOwner;

  public System.Windows.Forms.BorderStyle BorderStyle
  {
    get => base.BorderStyle;
    set => base.BorderStyle = value;
  }
}
