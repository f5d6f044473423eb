using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// Asks for the prefix that renamed objects get. It opens with the prefix proposed by the
    /// caller; OK keeps the text typed in mstrPrefix.
    /// </summary>
    public class RenameObjectsWithPrefixDlg : BaseDlg
    {
        public string mstrPrefix;

        private TextBox mPrefixTextBox;

        public RenameObjectsWithPrefixDlg(string prefix)
        {
            mstrPrefix = prefix;
            Text = "Prefix";
            ClientSize = new Size(300, 80);

            mPrefixTextBox = new TextBox { Location = new Point(12, 12), Width = 276, Text = prefix };
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(132, 45) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 45) };
            okButton.Click += new EventHandler(OkButton_Click);
            Controls.AddRange(new Control[] { mPrefixTextBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            mstrPrefix = mPrefixTextBox.Text;
        }
    }
}
