/*
 * Yes/no alert dialog whose message lives in the label; after it closes, callers read
 * ShowThisDlgAgain to learn whether the suppress box was left unticked.
 */
using System;
using System.Windows.Forms;


namespace Autodesk.Takeoff.Utilities.Controls
{
    public partial class AlertDlgWithShowAgainOption : BaseDlg
    {
        public AlertDlgWithShowAgainOption()
        {
            InitializeComponent();
        }

        public bool ShowThisDlgAgain
        {
            // Inverted: true when the checkbox is unchecked, false once the user ticks it.
            get { return !mCheckBoxAlertDoNotShowThisAgain.Checked; }
        }

        public string AlertMessage
        {
            get { return mLabelAlert.Text; }
            set { mLabelAlert.Text = value; }
        }

        #region events

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        private void mButtonYes_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion


    }
}
