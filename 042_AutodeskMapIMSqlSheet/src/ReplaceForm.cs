/*
 * Find-and-replace dialog that works directly on a RichTextBox supplied by the caller. It
 * snapshots that box's text at construction, and Cancel writes the snapshot back. All three search
 * paths read the Match case check box the same way.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.SqlSheet.Properties;

namespace Autodesk.Map.IM.SqlSheet
{

  /// <summary>
  /// Replace Form.
  /// </summary>
  internal partial class ReplaceForm : Form
  {
	  private RichTextBox _TextBox;
    private string _OldText = "";

    public ReplaceForm(RichTextBox textBox)
    {
      _TextBox = textBox;
      // The snapshot is taken once, so Cancel undoes every replacement made while the dialog was
      // open.
      _OldText = _TextBox.Text;
      InitializeComponent();
    }

    private void buttonFindNext_Click(object sender, EventArgs e)
    {
      this.FindNext();
    }

    private void buttonReplace_Click(object sender, EventArgs e)
    {
      // The current selection is replaced only when it equals the search text ignoring case.
      // Either way, the next match is then selected.
      if (_TextBox.SelectedText.ToUpper() == textBoxFindWhat.Text.ToUpper())
      {
        _TextBox.SelectedText = textBoxReplaceWith.Text;
      }
      this.FindNext();
    }

    private void buttonReplaceAll_Click(object sender, EventArgs e)
    {
      RichTextBoxFinds opt = 0;
      if (checkBoxMatchCase.Checked)
      {
        opt = RichTextBoxFinds.MatchCase;
      }
      _TextBox.SelectionStart = 0;
      int index = 0;
      while (true)
      {
        int foundPos = _TextBox.Find(textBoxFindWhat.Text, index, opt);
        if (foundPos == -1) break;
        _TextBox.SelectionStart = foundPos;
        _TextBox.SelectionLength = textBoxFindWhat.Text.Length;
        _TextBox.SelectedText = textBoxReplaceWith.Text;
        // The search resumes after the inserted text so the replacement itself is not searched
        // again. For example, replacing "a" with "aa" in "a b" finds position 0 and gives "aa b".
        // The next search starts at 0+2=2 and finds nothing, so the loop ends.
        index = foundPos + textBoxReplaceWith.Text.Length;
      }
    }

    private void ReplaceForm_Load(object sender, EventArgs e)
    {

    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      _TextBox.Text = _OldText;
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      Close();
    }

    private bool FindNext()
    {
      // The search starts just past the current selection. A selection starting at 10 with length
      // 3 searches from 13.
      int position = _TextBox.SelectionStart + _TextBox.SelectionLength;
      RichTextBoxFinds opt = 0;
      if (checkBoxMatchCase.Checked)
      {
        opt = RichTextBoxFinds.MatchCase;
      }
      int foundPos = _TextBox.Find(textBoxFindWhat.Text, position, opt);
      if (foundPos == -1)
      {
        // When nothing is found, a message with the search text appears and the selection is left
        // as it was.
        MessageBox.Show(string.Format(Resources.CanNotFind, textBoxFindWhat.Text), this.Text);
        return false;
      }
      _TextBox.SelectionStart = foundPos;
      _TextBox.SelectionLength = textBoxFindWhat.Text.Length;
      return true;
    }
  }
}
