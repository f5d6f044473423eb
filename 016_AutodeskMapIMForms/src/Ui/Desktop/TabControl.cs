/*
 * Desktop tab control that reports each change of the selected tab to its forms-layer owner
 * through PerformTabChanged. Any exception from that call is shown in the exception dialog.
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
public class TabControl : System.Windows.Forms.TabControl, IControl, ITabControl
{
  private Autodesk.Map.IM.Forms.TabControl mOwner;
  private int mOldSelectedIndex;

  internal TabControl(Autodesk.Map.IM.Forms.TabControl owner)
  {
    this.SelectedIndexChanged += new EventHandler(this.TabControlDesktop_SelectedIndexChanged);
    this.mOldSelectedIndex = -1;
    this.mOwner = owner;
  }

  public Control Owner => (Control) this.mOwner;

  public int SelectedIndex
  {
    get => base.SelectedIndex;
    // Setting the index through this pass-through also raises SelectedIndexChanged when the value
    // differs, so tab changes made in code reach the owner too.
    set => base.SelectedIndex = value;
  }

  private void TabControlDesktop_SelectedIndexChanged(object sender, EventArgs e)
  {
    try
    {
      this.mOwner.PerformTabChanged();
    }
    catch (System.Exception ex)
    {
      ProjectData.SetProjectError(ex);
      ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
      ProjectData.ClearProjectError();
    }
  }
}
