/*
 * Shows the three column auto-link options as a fixed-size dialog of checkboxes with OK and
 * Cancel. Clicking either button closes it with that result.
 */
using System.Drawing;
using System.Windows.Forms;
using Document = Autodesk.Map.IM.Forms.Document;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// The options of the column auto-link: link empty source columns to NULL, link columns of
    /// the same name, link what is still unlinked to NULL.
    /// </summary>
    internal class AutoLinkColumnForm : Form
    {
        /// <summary>
        /// These fields are internal, so other code in the assembly can read their Checked state
        /// once the dialog has closed.
        /// </summary>
        internal CheckBox checkLinkEmptyNull;
        internal CheckBox checkSameName;
        internal CheckBox checkLinkNull;

        public AutoLinkColumnForm(Document document)
        {
            Text = "Auto link columns";
            ClientSize = new Size(380, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // The first two options start checked, and the third starts unchecked.
            checkLinkEmptyNull = new CheckBox { Text = "Link empty source columns to NULL", Location = new Point(10, 10), Size = new Size(360, 20), Checked = true };
            checkSameName = new CheckBox { Text = "Link columns with the same name", Location = new Point(10, 35), Size = new Size(360, 20), Checked = true };
            checkLinkNull = new CheckBox { Text = "Link the remaining columns to NULL", Location = new Point(10, 60), Size = new Size(360, 20) };
            // A button with a DialogResult closes a modal form and returns that result from
            // ShowDialog.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(205, 95), Size = new Size(80, 25) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(290, 95), Size = new Size(80, 25) };
            Controls.AddRange(new Control[] { checkLinkEmptyNull, checkSameName, checkLinkNull, ok, cancel });
            // Enter presses OK and Escape presses Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
