using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Designer
{
    /// <summary>
    /// Asks for the tab page that the selected controls of the designer move to. The pages are listed as the
    /// designer's layout numbers them: the dialog's entries from 1 on, without its last entry.
    /// </summary>
    internal class TabPageListDialog : Form
    {
        private readonly System.Windows.Forms.ListBox listTabPages = new System.Windows.Forms.ListBox();
        private readonly System.Windows.Forms.Button buttonOk = new System.Windows.Forms.Button();
        private readonly System.Windows.Forms.Button buttonCancel = new System.Windows.Forms.Button();

        public TabPageListDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(240, 220);
            listTabPages.SetBounds(10, 10, 220, 166);
            listTabPages.DoubleClick += (sender, e) => { if (listTabPages.SelectedIndex != -1) { DialogResult = DialogResult.OK; } };
            buttonOk.SetBounds(74, 188, 75, 23);
            buttonOk.Text = "OK";
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.SetBounds(155, 188, 75, 23);
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new System.Windows.Forms.Control[] { listTabPages, buttonOk, buttonCancel });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// Lists the dialog's tab pages and returns the number of the chosen one (from 1), or -1 when the user cancels
        /// or chooses none.
        /// </summary>
        public int Init(Dialog dialog)
        {
            Fill(dialog);
            return ShowDialog() == DialogResult.OK ? SelectedTabId : -1;
        }

        private void Fill(Dialog dialog)
        {
            listTabPages.Items.Clear();
            int i = 0;
            foreach (DialogTabPage tabPage in dialog.TabPages)
            {
                i = checked(i + 1);
                if (i != dialog.TabPages.Count)
                    listTabPages.Items.Add(tabPage.Text);
            }
            if (listTabPages.Items.Count > 0)
                listTabPages.SelectedIndex = 0;
        }

        private int SelectedTabId => listTabPages.SelectedIndex == -1 ? -1 : listTabPages.SelectedIndex + 1;
    }
}
