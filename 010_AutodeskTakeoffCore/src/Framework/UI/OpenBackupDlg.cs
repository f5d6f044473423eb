using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Core.Framework.UI
{
    /// <summary>
    /// Form for the Backup project openning dialog.
    /// </summary>
    public partial class OpenBackupDlg : Form
    {

        private const Int32 FilePathCrackHeight = 24;

        private string mFileName = string.Empty;

        /// <summary>
        /// Constructor.
        /// </summary>
        public OpenBackupDlg()
        {
            InitializeComponent();

            mBtnOpenBackup.Focus();
        }

        #region Properties ...

        ///
        /// Gets or sets the full path of the file.
        ///
        public string FileName
        {
            get
            {
                return mFileName;
            }
            set
            {
                // Layout is recalculated only on a real change, because ResetControlSize adds to
                // the current sizes rather than setting them.
                if (mFileName != value)
                {
                    mFileName = value;
                    mLblOriginalFilePath.Text = value;

                    ResetControlSize();
                }
            }
        }

        #endregion

        #region private methods ...

        ///
        /// Reset the form size by the actual file path length.
        ///
        private void ResetControlSize()
        {
            int height = 0;

            using (Graphics g = CreateGraphics())
            {
                // Extra height is the wrapped text height plus a 10% margin, minus the label's
                // current height; e.g. measured 60 with a 23-pixel label gives (int)(66 - 23) =
                // 43.
                height = (int)(g.MeasureString(mLblOriginalFilePath.Text, mLblOriginalFilePath.Font,
                       mLblOriginalFilePath.Width).Height * 1.1 - mLblOriginalFilePath.Height);
            }

            // The dialog only grows, never shrinks; a path that already fits keeps the designed
            // layout.
            if (height <= 0)
                return;

            //
            //Adjust the forms size
            mLblOriginalFilePath.Height += height;
            // Everything below the path label moves down by the same amount the label grew, and
            // the form grows with it.
            mLblQueryUser.Top += height;
            mBtnOpenBackup.Top += height;
            mBtnDeleteBackup.Top += height;
            Height += height;
        }

        ///
        /// Open the backup file.
        ///
        private void mBtnOpenBackup_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
            this.Close();
        }

        ///
        /// Delete the backup file.
        ///
        private void mBtnDeleteBackup_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            this.Close();
        }

        ///
        /// Update the dialog result of the form
        ///
        private void OpenBackupDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing by any route other than the two buttons reports Cancel, never None, so
            // callers can tell it apart from open (Yes) and delete (No).
            if (DialogResult == DialogResult.None) DialogResult = DialogResult.Cancel;
        }

        #endregion

    }
}
