using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Autodesk.iLogic.CommonUI.UI
{
    /// <summary>
    /// The program's modal dialog: its content above an OK and a Cancel button. OK runs
    /// OnOkButton and closes with DialogResult.OK once the content validates.
    /// </summary>
    public class CommonModalDialog : XtraForm
    {
        private readonly CommonButton okButton;
        private readonly CommonButton cancelButton;

        public CommonModalDialog()
        {
            okButton = new CommonButton { Text = "OK", Name = "okButton" };
            cancelButton = new CommonButton { Text = "Cancel", Name = "cancelButton", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(buttons);
            okButton.Click += OkButton_Click;
            AcceptButton = okButton;
            CancelButton = cancelButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>Takes the edited values; runs before the dialog closes with OK.</summary>
        protected virtual void OnOkButton()
        {
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (!ValidateChildren())
                return;
            OnOkButton();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
