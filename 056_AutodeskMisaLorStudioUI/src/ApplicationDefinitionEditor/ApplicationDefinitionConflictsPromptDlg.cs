using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// Asks whether to go on when the maps of an application definition conflict (coordinate
    /// systems, tiled maps): shows the conflict text the editor composed; OK goes on, Cancel stops.
    /// </summary>
    public class ApplicationDefinitionConflictsPromptDlg : Form
    {
        private readonly TextBox textBoxInfo = new TextBox();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();

        public ApplicationDefinitionConflictsPromptDlg()
        {
            Text = Application.ProductName;
            ClientSize = new Size(420, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            textBoxInfo.Name = "textBoxInfo";
            textBoxInfo.Multiline = true;
            textBoxInfo.ReadOnly = true;
            textBoxInfo.ScrollBars = ScrollBars.Vertical;
            textBoxInfo.SetBounds(8, 8, 404, 206);

            buttonOK.Name = "buttonOK";
            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.SetBounds(256, 224, 75, 26);

            buttonCancel.Name = "buttonCancel";
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(337, 224, 75, 26);

            Controls.AddRange(new Control[] { textBoxInfo, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        /// <summary>The conflicts to show (line breaks kept).</summary>
        public void SetConflictInfo(string info)
        {
            textBoxInfo.Text = info ?? "";
        }

        /// <summary>The text shown.</summary>
        public string ConflictInfo
        {
            get { return textBoxInfo.Text; }
        }
    }
}
