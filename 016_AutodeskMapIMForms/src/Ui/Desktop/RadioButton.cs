/*
 * Desktop radio button that forwards its CheckedChanged and Click events to the forms-layer
 * owner's Perform methods. Any exception from those calls is shown in the exception dialog instead
 * of escaping the event.
 */
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Windows.Forms;

#nullable disable
namespace Autodesk.Map.IM.Forms.Ui.Desktop;

[ToolboxItem(false)]
public class RadioButton : System.Windows.Forms.RadioButton, IControl, IRadioButton
{
  private Autodesk.Map.IM.Forms.RadioButton mOwner;

  internal RadioButton(Autodesk.Map.IM.Forms.RadioButton owner)
  {
    this.CheckedChanged += new EventHandler(this.RadioButton_CheckedChanged);
    this.Click += new EventHandler(this.RadioButton_Click);
    this.mOwner = owner;
  }

  public Control Owner => (Control) this.mOwner;

  /// <summary>
  /// Passes straight through to the base Checked, which raises CheckedChanged when the value
  /// changes, so the change reaches the owner.
  /// </summary>
  public bool Checked
  {
    get => base.Checked;
    set => base.Checked = value;
  }

  private void RadioButton_CheckedChanged(object sender, EventArgs e)
  {
    try
    {
      this.mOwner.PerformCheckedChanged();
    }
    catch (System.Exception ex)
    {
      ProjectData.SetProjectError(ex);
      ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
      ProjectData.ClearProjectError();
    }
  }

  private void RadioButton_Click(object sender, EventArgs e)
  {
    try
    {
      // Click and CheckedChanged are forwarded separately, so a single user click can reach the
      // owner through both.
      this.mOwner.PerformClick();
    }
    catch (System.Exception ex)
    {
      ProjectData.SetProjectError(ex);
      ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
      ProjectData.ClearProjectError();
    }
  }
}
