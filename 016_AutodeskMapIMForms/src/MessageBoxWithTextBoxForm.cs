using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// A message box that shows, below its message, a longer text (details, a link) in a read-only
    /// text box that can be selected and copied. Called by 044's document and job settings.
    /// </summary>
    public class MessageBoxWithTextBoxForm : System.Windows.Forms.Form
    {
        public enum MessageBoxWithTextBoxButtons
        {
            Ok,
            YesNo
        }

        private MessageBoxWithTextBoxForm(string text, string textBoxText, string caption, MessageBoxWithTextBoxButtons buttons)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(460, 240);

            var label = new System.Windows.Forms.Label { Text = text, Dock = DockStyle.Top, Height = 60, Padding = new Padding(8) };
            var textBox = new System.Windows.Forms.TextBox
            {
                Text = textBoxText, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill
            };
            var buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            if (buttons == MessageBoxWithTextBoxButtons.YesNo)
            {
                var no = new System.Windows.Forms.Button { Text = "&No", DialogResult = DialogResult.No };
                var yes = new System.Windows.Forms.Button { Text = "&Yes", DialogResult = DialogResult.Yes };
                buttonPanel.Controls.Add(no);
                buttonPanel.Controls.Add(yes);
                AcceptButton = yes;
                CancelButton = no;
            }
            else
            {
                var ok = new System.Windows.Forms.Button { Text = "OK", DialogResult = DialogResult.OK };
                buttonPanel.Controls.Add(ok);
                AcceptButton = ok;
                CancelButton = ok;
            }
            Controls.Add(textBox);
            Controls.Add(buttonPanel);
            Controls.Add(label);
        }

        /// <summary>
        /// Shows the message modally and returns the button the user chose (OK, Yes or No).
        /// </summary>
        public static DialogResult Show(string text, string textBoxText, string caption, MessageBoxWithTextBoxButtons buttons)
        {
            using (var form = new MessageBoxWithTextBoxForm(text, textBoxText, caption, buttons))
            {
                return form.ShowDialog();
            }
        }
    }
}
