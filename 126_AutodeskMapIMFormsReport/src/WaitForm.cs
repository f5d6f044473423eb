/*
 * Shows a small fixed dialog that names a report and lets the user stop its preparation. Init must
 * be called with the report before Cancel can reach it. The Cancel click only raises the report's
 * flag and disables itself, and no code here closes the form.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report
{
    /// <summary>
    /// Shown while a report is prepared; its button sets the report's Cancel flag, which the
    /// content reading checks row by row.
    /// </summary>
    internal class WaitForm : Form
    {
        private Definition.Report mReport;
        internal Label Label1;
        internal Button ButtonCancel;

        public WaitForm()
        {
            Label1 = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            ButtonCancel = new Button { Dock = DockStyle.Bottom, Text = "Cancel" };
            ButtonCancel.Click += CancelButton_Click;
            Controls.Add(Label1);
            Controls.Add(ButtonCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            // Hiding the title-bar buttons leaves the Cancel button as the visible way to stop the
            // report.
            ControlBox = false;
            ShowInTaskbar = false;
            Width = 300;
            Height = 120;
        }

        public void Init(Definition.Report report)
        {
            mReport = report;
            Text = report.Name;
            Label1.Text = report.Name;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Before Init, mReport is null, so a click only disables the button.
            if (mReport != null)
            {
                mReport.Cancel = true;
            }
            // Disabling the button after the first press means the flag is set once and later
            // clicks do nothing.
            ButtonCancel.Enabled = false;
        }
    }
}
