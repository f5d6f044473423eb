using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls
{
  /// <summary>
  /// Lets Delete or Backspace clear a spin editor to DBNull. The editor's KeyDown subscription
  /// keeps the adapter alive, so no other reference has to be held.
  /// </summary>
  public class SpinEditNullAdapter
  {
    public SpinEditNullAdapter(RepositoryItemSpinEdit spinEditRepository)
    {
      spinEditRepository.KeyDown += new KeyEventHandler(spinEditRepository_KeyDown);
    }

    public SpinEditNullAdapter(SpinEdit spinEdit)
    {
      spinEdit.KeyDown += new KeyEventHandler(spinEditRepository_KeyDown);
    }

    void spinEditRepository_KeyDown(object sender, KeyEventArgs e)
    {
      SpinEdit spin = sender as SpinEdit;
      // Senders other than SpinEdit are ignored.
      if (spin == null)
        return;

      if (e.KeyCode == Keys.Delete)
      {
        // Delete clears only when the whole text is selected; otherwise it deletes normally.
        if (spin.SelectionStart == 0 &&
            spin.SelectionLength == spin.Text.Length)
        {
          spin.EditValue = System.DBNull.Value;
          e.Handled = true;
        }
      }
      else if (e.KeyCode == Keys.Back)
      {
        // Backspace clears once at most one character remains, such as "7". A null or DBNull value
        // also qualifies.
        if (spin.EditValue == null || spin.EditValue.ToString().Length <= 1)
        {
          // This is odd, but the call will be ignored without this Invoke. Since
          // the last key has not even been entered into the edit. Seems like a 
          // XtraEditors bug.
          spin.BeginInvoke(new spinEditClearDelegate(this.spinEditClear), new object[] { spin });
          e.Handled = true;
        }
      }
    }

    private delegate void spinEditClearDelegate(SpinEdit spinEdit);

    public void spinEditClear(SpinEdit spinEdit)
    {
      spinEdit.EditValue = System.DBNull.Value;
    }
  }
}
