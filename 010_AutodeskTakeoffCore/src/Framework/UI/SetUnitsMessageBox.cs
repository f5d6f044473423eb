/*
 * Shows a fixed-size message telling the user that units are needed, sizes the form to the text,
 * and reports whether OK was pressed through Result.
 */
using System;
using System.Windows.Forms;
namespace Autodesk.Takeoff.Core.Framework.UI
{
    public partial class SetUnitsMessageBox : Form
    {
        #region Data Members
        /// <summary>
        /// Stays Cancel unless the OK button is clicked, so closing by any other means reports
        /// Cancel.
        /// </summary>
        private DialogResult mResult = DialogResult.Cancel;
        #endregion
        #region ctors
        public SetUnitsMessageBox()
        {
            InitializeComponent();
            mMessageText.Font = this.Font;

            this.Text = Autodesk.Takeoff.Core.Properties.Resources.STR_PROPERTY_NEEDUNITS_CAPTION;
            mMessageText.Text = Autodesk.Takeoff.Core.Properties.Resources.STR_PROPERTY_NEEDUNITS_DESCRIPTION +
                "\n" + Autodesk.Takeoff.Core.Properties.Resources.STR_PROPERTY_NEEDUNITS_SOLUTION;
            // The width is the measured text width plus 24; a message of 300 gives 324, and a
            // 75-wide button is then centred at (324 - 75) / 2 = 124.
            this.Width = (int)this.CreateGraphics().MeasureString(mMessageText.Text, this.Font).Width + 24;
            mMessageText.Left = 10;
            mOKButton.Left = (this.Width - mOKButton.Width) / 2;
        }
        #endregion
        #region Methods
        public static DialogResult ShowModelDialog(IWin32Window owner)
        {
            SetUnitsMessageBox dlg = new SetUnitsMessageBox();
            dlg.ShowDialog(owner);
            // Returns the stored Result, not the value of ShowDialog.
            return dlg.Result;
        }
        private void mOKButton_Click(object sender, EventArgs e)
        {
            mResult = DialogResult.OK;
            this.Close();
        }
        #endregion
        #region Properties
        public DialogResult Result
        {
            get { return mResult; }
        }
        #endregion
    }
}
