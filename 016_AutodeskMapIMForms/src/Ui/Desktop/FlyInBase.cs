/*
 * Desktop side of a fly-in panel that holds a reference to its forms-layer owner and handles F1
 * help itself. It shows the owner's help file and context unless the focused child control's owner
 * supplies its own.
 */
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Microsoft.VisualBasic.CompilerServices;
using System.ComponentModel;
using System.Windows.Forms;

#nullable disable
namespace Autodesk.Map.IM.Forms.Ui.Desktop;

[ToolboxItem(false)]
public class FlyInBase : Autodesk.Map.IM.Forms.Desktop.FlyIn, IFlyInBase, IControl
{
  private Autodesk.Map.IM.Forms.Base.FlyInBase mOwner;

  internal FlyInBase(Autodesk.Map.IM.Forms.Base.FlyInBase owner)
  {
    this.HelpRequested += new HelpEventHandler(this.FlyInBase_HelpRequested);
    this.mOwner = owner;
  }

  public Control Owner => (Control) this.mOwner;

  private void FlyInBase_HelpRequested(object sender, HelpEventArgs hlpevent)
  {
    // Marking the event handled stops WinForms from passing the request on to parent controls, so
    // help opens only once.
    hlpevent.Handled = true;
    string helpFilename = this.mOwner.HelpFilename;
    string helpContext = this.mOwner.HelpContext;
    if (this.ActiveControl is IControl)
    {
      IControl activeControl = (IControl) this.ActiveControl;
      // CompareString against "" is greater than zero only for a non-empty string, so a null or
      // empty child value keeps the owner's value.
      if (Operators.CompareString(activeControl.Owner.HelpFilename, "", false) > 0)
        helpFilename = activeControl.Owner.HelpFilename;
      if (Operators.CompareString(activeControl.Owner.HelpContext, "", false) > 0)
        helpContext = activeControl.Owner.HelpContext;
    }
    this.mOwner.Application.ShowHelp(helpFilename, helpContext);
  }

  private void InitializeComponent()
  {
    this.SuspendLayout();
    this.Name = nameof (FlyInBase);
    this.ResumeLayout(false);
  }
}
