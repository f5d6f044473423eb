/*
 * Desktop splitter whose only added state is the reference to its forms-layer owner, returned
 * through Owner.
 */
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using System.ComponentModel;

#nullable disable
namespace Autodesk.Map.IM.Forms.Ui.Desktop;

[ToolboxItem(false)]
public class Splitter : System.Windows.Forms.Splitter, IControl, ISplitter
{
  private Autodesk.Map.IM.Forms.Splitter mOwner;

  internal Splitter(Autodesk.Map.IM.Forms.Splitter owner) => this.mOwner = owner;

  public Control Owner => (Control) this.mOwner;
}
