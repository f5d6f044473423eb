using System;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI
{
    /// <summary>
    /// Modal dialog that lists names (data stores, long transactions, DSNs, layers) for the user
    /// to pick one. After OK, the caller reads the picked name through Result.
    /// </summary>
    public class SelectionListDialog : Form
    {
        private readonly ListBox listBoxItems;
        private readonly Button buttonOk;
        private readonly Button buttonCancel;
        private readonly HelpProvider helpProvider;

        /// <param name="caption">the dialog's title</param>
        /// <param name="helpContextID">the help topic that F1 opens</param>
        public SelectionListDialog(string caption, string helpContextID)
        {
            this.Text = caption;
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ClientSize = new System.Drawing.Size(300, 280);

            this.listBoxItems = new ListBox();
            this.listBoxItems.IntegralHeight = false;
            this.listBoxItems.SetBounds(8, 8, 284, 228);
            this.listBoxItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listBoxItems.SelectedIndexChanged += new EventHandler(this.listBoxItems_SelectedIndexChanged);
            this.listBoxItems.DoubleClick += new EventHandler(this.listBoxItems_DoubleClick);

            this.buttonOk = new Button();
            this.buttonOk.Text = "OK";
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.SetBounds(136, 244, 75, 25);
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.Enabled = false;

            this.buttonCancel = new Button();
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.SetBounds(217, 244, 75, 25);
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            this.Controls.Add(this.listBoxItems);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;

            this.helpProvider = new HelpProvider();
            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.helpProvider.SetHelpKeyword(this, helpContextID);
            this.helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            this.helpProvider.SetShowHelp(this, true);
        }

        /// <summary>
        /// The picked name; null while nothing is picked.
        /// </summary>
        public string Result
        {
            get { return this.listBoxItems.SelectedItem as string; }
        }

        /// <summary>
        /// Lists items in their order and picks current when it is one of them (exact match).
        /// </summary>
        public void SetItems(string[] items, string current)
        {
            this.listBoxItems.Items.Clear();
            if (items != null)
            {
                this.listBoxItems.Items.AddRange(items);
            }
            this.listBoxItems.SelectedIndex = current != null ? Array.IndexOf(items ?? new string[0], current) : -1;
        }

        private void listBoxItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.buttonOk.Enabled = this.listBoxItems.SelectedIndex >= 0;
        }

        private void listBoxItems_DoubleClick(object sender, EventArgs e)
        {
            if (this.listBoxItems.SelectedIndex >= 0)
            {
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}
