/*
 * Fills the list with the given dialog's caption marked as master, then each detail dialog's
 * caption marked as detail, and shows the form modally; both the F1 help request and the help
 * button open the detail-list help topic through that dialog's application object.
 */
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Designer.My.Resources;

namespace Autodesk.Map.IM.Forms.Designer
{
    public partial class DetailListDialog
    {
        /// <summary>
        /// Set by ShowDialog(Dialog); ShowHelp reads it.
        /// </summary>
        private Dialog mDialog;

        public DialogResult ShowDialog(Dialog dialog)
        {
            mDialog = dialog;
            this.ListDialogs.Items.Add(mDialog.Caption + " " + Resources.MasterDialog);
            foreach (Dialog detailDialog in mDialog.DetailDialogs)
                this.ListDialogs.Items.Add(detailDialog.Caption + " " + Resources.DetailDialog);
            // Index 0 always exists because the master entry is added first.
            this.ListDialogs.SelectedIndex = 0;
            return base.ShowDialog();
        }
        private void DetailListDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }
        private void ButtonHelp_Click(object sender, System.EventArgs e)
        {
            ShowHelp();
        }
        private void ShowHelp()
        {
            mDialog.ApplicationObject.ShowHelp(Resources.Help_DetailList);

        }

    }
}
