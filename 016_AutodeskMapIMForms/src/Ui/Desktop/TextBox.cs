/*
 * Desktop text box tied to its forms-layer owner. It forwards double-clicks and Enter key releases
 * to the owner and reports any failures in the exception dialog. It also adds a lazily created
 * tooltip, a password toggle and an automation ID mapped to Name, and disposes its own ToolTip
 * along with the control.
 */
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#nullable disable
namespace Autodesk.Map.IM.Forms.Ui.Desktop;

[ToolboxItem(false)]
public class TextBox : System.Windows.Forms.TextBox, IControl, ITextBox
{
  private Autodesk.Map.IM.Forms.TextBox mOwner;
  private string mToolTipText;
  private System.Windows.Forms.ToolTip mToolTip;

  internal TextBox(Autodesk.Map.IM.Forms.TextBox owner)
  {
    this.DoubleClick += new EventHandler(this.TextBox_DoubleClick);
    this.KeyUp += new KeyEventHandler(this.TextBox_KeyUp);
    this.mToolTipText = "";
    this.mOwner = owner;
    // Starts as single-line black text on white, without word wrap.
    this.WordWrap = false;
    this.ForeColor = Color.Black;
    this.BackColor = Color.White;
  }

  public Control Owner => (Control) this.mOwner;

  public override int MaxLength
  {
    get => base.MaxLength;
    set => base.MaxLength = value;
  }

  public override bool Multiline
  {
    get => base.Multiline;
    set
    {
      base.Multiline = value;
      // Multiline text gets both scroll bars; single-line text has none.
      if (value)
        this.ScrollBars = ScrollBars.Both;
      else
        this.ScrollBars = ScrollBars.None;
    }
  }

  public bool ReadOnly
  {
    get => base.ReadOnly;
    set => base.ReadOnly = value;
  }

  public HorizontalAlignment TextAlign
  {
    get => base.TextAlign;
    set => base.TextAlign = value;
  }

  public override Color ForeColor
  {
    get => base.ForeColor;
    set => base.ForeColor = value;
  }

  public override Color BackColor
  {
    get => base.BackColor;
    set => base.BackColor = value;
  }

  public string ToolTipText
  {
    get => this.mToolTipText;
    set
    {
      this.mToolTipText = value;
      // A null or empty text compares equal to "" and only clears an existing tooltip, without
      // creating a new one.
      if (Operators.CompareString(this.mToolTipText, "", false) != 0)
      {
        if (this.mToolTip == null)
          this.mToolTip = new System.Windows.Forms.ToolTip();
        // RemoveAll drops the previous text before the new text is set on this control.
        this.mToolTip.RemoveAll();
        this.mToolTip.SetToolTip((System.Windows.Forms.Control) this, this.mToolTipText);
      }
      else
      {
        if (this.mToolTip == null)
          return;
        this.mToolTip.RemoveAll();
      }
    }
  }

  public bool PasswordStyle
  {
    // Any non-zero PasswordChar counts as password style, not only the '*' that this setter uses.
    get => base.PasswordChar > char.MinValue;
    set
    {
      if (value)
        base.PasswordChar = '*';
      else
        base.PasswordChar = char.MinValue;
    }
  }

  public string AutomationID
  {
    // The automation ID is the control's Name, so changing either one changes both.
    get => base.Name;
    set => base.Name = value;
  }

  private void TextBox_DoubleClick(object sender, EventArgs e)
  {
    try
    {
      this.mOwner.PerformDoubleClick();
    }
    catch (System.Exception ex)
    {
      ProjectData.SetProjectError(ex);
      ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
      ProjectData.ClearProjectError();
    }
  }

  private void TextBox_KeyUp(object sender, KeyEventArgs e)
  {
    try
    {
      // Only Enter (Keys.Return) is forwarded, and only on key release, so holding the key down
      // triggers the owner once.
      if (e.KeyCode != Keys.Return)
        return;
      this.mOwner.PerformEnterKeyPressed();
    }
    catch (System.Exception ex)
    {
      ProjectData.SetProjectError(ex);
      ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
      ProjectData.ClearProjectError();
    }
  }

  protected override void Dispose(bool disposing)
  {
    // The tooltip is created and owned by this control, so it is released together with it.
    if (disposing && this.mToolTip != null)
      this.mToolTip.Dispose();
    base.Dispose(disposing);
  }
}
