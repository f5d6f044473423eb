/*
 * Desktop option page tied to its forms-layer owner. F1 help resolves the file and context the
 * same way as the fly-in, preferring the focused child's non-empty values. The ILayout entry point
 * lays the owner out again under high DPI.
 */
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Microsoft.VisualBasic.CompilerServices;
using System.ComponentModel;
using System.Windows.Forms;

#nullable disable
namespace Autodesk.Map.IM.Forms.Ui.Desktop;

[ToolboxItem(false)]
public class OptionPageBase : System.Windows.Forms.UserControl, IOptionPageBase, IControl
{
  private Autodesk.Map.IM.Forms.Base.OptionPageBase mOwner;

  internal OptionPageBase(Autodesk.Map.IM.Forms.Base.OptionPageBase owner)
  {
    this.HelpRequested += new HelpEventHandler(this.OptionPageBase_HelpRequested);
    this.mOwner = owner;
  }

  public Control Owner => (Control) this.mOwner;

  private void OptionPageBase_HelpRequested(object sender, HelpEventArgs hlpevent)
  {
    hlpevent.Handled = true;
    string helpFilename = this.mOwner.HelpFilename;
    string helpContext = this.mOwner.HelpContext;
    if (this.ActiveControl is IControl)
    {
      IControl activeControl = (IControl) this.ActiveControl;
      if (Operators.CompareString(activeControl.Owner.HelpFilename, "", false) > 0)
        helpFilename = activeControl.Owner.HelpFilename;
      if (Operators.CompareString(activeControl.Owner.HelpContext, "", false) > 0)
        helpContext = activeControl.Owner.HelpContext;
    }
    this.mOwner.Application.ShowHelp(helpFilename, helpContext);
  }

  protected void ReLayoutUnderHiPPI()
  {
    // Returns early when the display is not high DPI or when there is no owner, because a null
    // Owner fails the type test.
    if (!ControlHiPPIHelper.IsHiPPI || !(this.Owner is Control))
      return;
    // A property cannot be passed by ref, so the owner is copied to a local first; any
    // reassignment made by the helper stays in this local.
    Control control = this.Owner;
    ControlHiPPIHelper.ReLayoutUnderHiPPI(ref control);
  }

  void ILayout.ReLayoutUnderHiPPI() => this.ReLayoutUnderHiPPI();
}
