/*
 * Builds a fixed-size dialog with a caption for the target, a list of sources, user and password
 * boxes, and OK and Cancel buttons. The list, both boxes and the target label are internal fields
 * that the caller fills before showing the dialog and reads afterwards. Besides setting the window
 * icon on load, the one handler here links the credential boxes to the list's selection.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// Asks the migration window for its source: a document of the system, or the user name and
    /// password of an Oracle user (the list's first row).
    /// </summary>
    internal class DocumentSelectionDialog : Form
    {
        internal ListBox ListDocument;
        internal TextBox textBoxUsername;
        internal TextBox textBoxPassword;
        internal Label labelTargetDocument;

        public DocumentSelectionDialog()
        {
            Text = Properties.Resources.Source;
            ClientSize = new Size(400, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Controls.Add(new Label { Text = Properties.Resources.Target, Location = new Point(10, 12), Size = new Size(100, 20) });
            // The target label gets no text here, so whatever it shows must be set on the field
            // from outside.
            labelTargetDocument = new Label { Location = new Point(120, 12), Size = new Size(270, 20) };
            ListDocument = new ListBox { Location = new Point(10, 40), Size = new Size(380, 150) };
            Controls.Add(new Label { Text = "User", Location = new Point(10, 203), Size = new Size(100, 20) });
            textBoxUsername = new TextBox { Location = new Point(120, 200), Size = new Size(270, 20) };
            Controls.Add(new Label { Text = "Password", Location = new Point(10, 233), Size = new Size(100, 20) });
            textBoxPassword = new TextBox { Location = new Point(120, 230), Size = new Size(270, 20), UseSystemPasswordChar = true };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(225, 265), Size = new Size(80, 25) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(310, 265), Size = new Size(80, 25) };
            // The boxes are enabled only while the selected index is 0 or less. Index 0 (the first
            // row) and -1 (nothing selected) enable them, and index 2 disables them.
            ListDocument.SelectedIndexChanged += (sender, e) => textBoxUsername.Enabled = textBoxPassword.Enabled = ListDocument.SelectedIndex <= 0;
            Controls.AddRange(new Control[] { labelTargetDocument, ListDocument, textBoxUsername, textBoxPassword, ok, cancel });
            // Enter presses OK and Esc presses Cancel, and each button's DialogResult closes a
            // modal dialog with that result.
            AcceptButton = ok;
            CancelButton = cancel;
            // The icon is looked up when the form loads, not while it is being constructed.
            Load += (sender, e) => Icon = Icons.GetWindowIcon(Properties.Resources.TopobaseAdminIconName);
        }
    }
}
