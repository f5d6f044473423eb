/*
 * Shows a small topmost status window whose label carries the message; ShowMessage sets the text,
 * shows the form and repaints it at once, and the Load handler places it at 200, 200.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms
{
    internal partial class InfoDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label _Lbl_Info;

        public InfoDialog()
        {
            Load += InfoDialog_Load;
            InitializeComponent();
        }

        private void InfoDialog_Load(object sender, EventArgs e)
        {
            Left = 200; Top = 200;
        }

        internal void ShowMessage(string Message)
        {
            Lbl_Info.Text = " " + Message;
            System.Windows.Forms.Application.DoEvents();
            Show();
            // Refresh paints the label and form immediately instead of waiting for the message
            // loop.
            Lbl_Info.Refresh();
            Refresh();
            Activate();
        }

        private void Lbl_Info_Click(object sender, EventArgs e)
        {
        }
    }
}
