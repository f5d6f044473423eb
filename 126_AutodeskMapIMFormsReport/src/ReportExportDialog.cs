/*
 * Handles the export dialog's events: a folder browser fills the read-only directory box, and OK
 * is enabled only while the multi-select report list has a selection.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report
{
    public partial class ReportExportDialog
    {
        private void ReportExportDialog_Load (object sender, EventArgs e)
        {
        }

        private void ButtonChooseFolder_Click (object sender, EventArgs e)
        {
            var folderBrowserDialog = new FolderBrowserDialog ();
            // Cancelling the browser keeps the previous directory.
            if (folderBrowserDialog.ShowDialog () == DialogResult.OK)
            {
                TextBoxDirectory.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void ListReports_SelectedIndexChanged (object sender, EventArgs e)
        {
            ButtonOK.Enabled = ListReports.SelectedItems.Count > 0;
        }
    }
}
