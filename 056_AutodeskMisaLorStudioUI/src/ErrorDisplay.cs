/*
 * Shows an error as a label that fills the control, with a localized message placed before it.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI
{
    class ErrorDisplay : ResourceControl
    {
        public ErrorDisplay() { }

        public ErrorDisplay(string error)
        {
            Label label = new Label();
            // Literal backslash-n pairs in the localized text become real line breaks, and the
            // error follows directly.
            label.Text = LocalizedStrings.GetString("ErrorDisplay.Message").Replace("\\n", "\n") + error;
            label.Dock = DockStyle.Fill;
            this.Controls.Add(label);
        }
    }
}
