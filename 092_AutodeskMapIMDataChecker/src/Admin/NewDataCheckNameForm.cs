/*
 * Builds a fixed-size modal dialog that shows a message, a text box prefilled with the current
 * name, and OK and Cancel buttons, and exposes the typed text as NewName.
 */
using System.Windows.Forms;
using Resources = Autodesk.Map.IM.DataChecker.Properties.Resources;

namespace Autodesk.Map.IM.DataChecker.Admin
{
    /// <summary>
    /// Asks for another name for an imported data check whose name is taken or invalid; the message
    /// tells why.
    /// </summary>
    public class NewDataCheckNameForm : Form
    {
        private readonly TextBox tbxName = new TextBox();

        public NewDataCheckNameForm(string message, string name)
        {
            Text = Resources.MessageBoxTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(320, 110);
            Label lblMessage = new Label { Text = message, Left = 10, Top = 10, Width = 300, Height = 30 };
            tbxName.SetBounds(10, 45, 300, 20);
            tbxName.Text = name;
            // Setting DialogResult on each button makes a click close the form when it is shown
            // with ShowDialog; AcceptButton and CancelButton map Enter and Esc to these buttons.
            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 150, Top = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 235, Top = 75 };
            Controls.AddRange(new Control[] { lblMessage, tbxName, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>The name the user typed.</summary>
        public string NewName
        {
            // Returns the box's text whatever button closed the form, so check the dialog result
            // first.
            get { return tbxName.Text; }
        }
    }
}
