/*
 * Builds a fixed-size notification form in code. The caller sets TitleMessage (the window caption)
 * and AlertMessage before showing it, then reads ShowAgain afterwards to decide whether to show
 * the alert next time.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// An alert that only informs (one OK button), with a "do not show this again" box; ShowAgain is
    /// false once the box is ticked.
    /// </summary>
    public class AlertDlgWithShowAgainOptionJustNotify : BaseDlg
    {
        private Label mAlertLabel;
        private CheckBox mDoNotShowAgainCheckBox;

        public AlertDlgWithShowAgainOptionJustNotify()
        {
            ClientSize = new Size(360, 120);

            mAlertLabel = new Label { Location = new Point(12, 12), Size = new Size(336, 44) };
            mDoNotShowAgainCheckBox = new CheckBox { Text = "Do not show this again", Location = new Point(12, 62), Width = 220 };
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(273, 88) };
            Controls.AddRange(new Control[] { mAlertLabel, mDoNotShowAgainCheckBox, okButton });
            AcceptButton = okButton;
            // Escape presses the OK button too, so the dialog also returns DialogResult.OK when
            // closed that way.
            CancelButton = okButton;
        }

        public string TitleMessage
        {
            get { return Text; }
            set { Text = value; }
        }

        public string AlertMessage
        {
            get { return mAlertLabel.Text; }
            set { mAlertLabel.Text = value; }
        }

        public bool ShowAgain
        {
            // Inverted: true while the box is unticked, which is how the dialog opens.
            get { return !mDoNotShowAgainCheckBox.Checked; }
        }
    }
}
