/*
 * Fills the open dialog's list with the connection's sorted report captions and shows it modally;
 * a double-click on the list closes it with OK, and OK is enabled only while an item is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Autodesk.Map.IM.Util.Help;

namespace Autodesk.Map.IM.Forms.Report
{
    partial class ReportOpenDialog
    {
        public DialogResult ShowDialog (ConnectionTools connectionTools)
        {
            var result = DialogResult.Cancel;
            var items = ReportHelper.GetSortedReportCaptions (connectionTools.Connection);
            // AddRange appends to whatever the list already holds.
            ListReports.Items.AddRange (items.ToArray ());
            result = ShowDialog ();
            return result;
        }

        private void ListReports_DoubleClick (object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form, so a double-click acts as pressing OK.
            DialogResult = DialogResult.OK;
        }

        private void btnHelp_Click (object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp (this, Resources.help_ReportOpenDialog);
        }

        private void ListReports_SelectedIndexChanged (object sender, EventArgs e)
        {
            ButtonOK.Enabled = ListReports.SelectedItems.Count > 0;
        }
    }
}
