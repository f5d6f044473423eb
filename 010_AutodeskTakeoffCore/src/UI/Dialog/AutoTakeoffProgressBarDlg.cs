/*
 * Dialog that reports auto takeoff progress. The constructor builds the controls, then sets the
 * bar range to 0–100 and the default label texts. Callers report progress with UpdateProgress and
 * may change the heading with UpdateProgressTitle. Closing is allowed only once the bar reads 100.
 * Any earlier close is blocked and reported through OnProgressBarCanceled, including one started
 * by the Cancel button or Esc.
 */
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.UI.Dialog
{
    public class AutoTakeoffProgressBarDlg : BaseDlg
    {
        #region Constructors

        public AutoTakeoffProgressBarDlg()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since it sets properties on the controls created
            // there.
            InitializeProgressBarStatus();
        }

        #endregion

        #region Public functions

        public void UpdateProgress(int percentDone)
        {
            // Value must lie within the 0–100 range set in InitializeProgressBarStatus. For 42,
            // the label reads "42" followed by the completion resource text.
            mAutoTakeoffProgressBar.Value = percentDone;
            mAutoTakeoffCompletelabel.Text = percentDone.ToString(System.Globalization.
                CultureInfo.CurrentCulture) + Resources.STR_AUTOTAKEOFF_COMPLETE_LABLE_TEXT;
            // Forces an immediate repaint instead of waiting for the message loop.
            Refresh();
        }

        /// <summary>
        /// Update Progress label text to input param
        /// </summary>
        public void UpdateProgressTitle(string title)
        {
            if (!mAutoTakeofflabel.Text.Equals(title))
                mAutoTakeofflabel.Text = title;
        }
        #endregion

        #region Protected functions

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Only exactly 100 counts as finished. Subscribers receive the same CancelEventArgs
            // with Cancel already set to true.
            if (mAutoTakeoffProgressBar.Value == 100)
                e.Cancel = false;
            else
            {
                e.Cancel = true;
                OnProgressBarCanceled.Invoke(this, e);
            }
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Clean Up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.
                ComponentResourceManager(typeof(AutoTakeoffProgressBarDlg));
            this.mAutoTakeoffProgressBar = new System.Windows.Forms.ProgressBar();
            this.mAutoTakeoffCancel = new System.Windows.Forms.Button();
            this.mAutoTakeofflabel = new System.Windows.Forms.Label();
            this.mAutoTakeoffCompletelabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mAutoTakeoffProgressBar
            // 
            resources.ApplyResources(this.mAutoTakeoffProgressBar, "mAutoTakeoffProgressBar");
            this.mAutoTakeoffProgressBar.Name = "mAutoTakeoffProgressBar";
            // 
            // mAutoTakeoffCancel
            // 
            this.mAutoTakeoffCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mAutoTakeoffCancel, "mAutoTakeoffCancel");
            this.mAutoTakeoffCancel.Name = "mAutoTakeoffCancel";
            this.mAutoTakeoffCancel.Text = Autodesk.Takeoff.Core.Properties.Resources.STR_AUTOTAKEOFFCANCEL;
            this.mAutoTakeoffCancel.UseVisualStyleBackColor = true;
            // 
            // mAutoTakeoffLabel
            // 
            resources.ApplyResources(this.mAutoTakeofflabel, "mAutoTakeofflabel");
            this.mAutoTakeofflabel.Name = "mAutoTakeofflabel";
            // 
            // mAutoTakeoffCompletelabel
            // 
            resources.ApplyResources(this.mAutoTakeoffCompletelabel, "mAutoTakeoffCompletelabel");
            this.mAutoTakeoffCompletelabel.Name = "mAutoTakeoffCompletelabel";
            // 
            // AutoTakeoffProgressBarDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mAutoTakeoffCancel;
            this.Controls.Add(this.mAutoTakeoffCompletelabel);
            this.Controls.Add(this.mAutoTakeofflabel);
            this.Controls.Add(this.mAutoTakeoffCancel);
            this.Controls.Add(this.mAutoTakeoffProgressBar);
            this.Name = "AutoTakeoffProgressBarDlg";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void InitializeProgressBarStatus()
        {
            mAutoTakeoffProgressBar.Minimum = 0;
            mAutoTakeoffProgressBar.Maximum = 100;
            mAutoTakeoffProgressBar.Value = 0;
            mAutoTakeoffCompletelabel.Text = Autodesk.Takeoff.Core.Properties.Resources.STR_AUTOTAKEOFFCOMPLETELABELTEXT;
            mAutoTakeofflabel.Text = Autodesk.Takeoff.Core.Properties.Resources.STR_AUTOTAKEOFFLABELTEXT;
        }
        #endregion

        #region Members

        public System.EventHandler<System.EventArgs> OnProgressBarCanceled;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar mAutoTakeoffProgressBar;
        private System.Windows.Forms.Button mAutoTakeoffCancel;
        private System.Windows.Forms.Label mAutoTakeofflabel;
        private System.Windows.Forms.Label mAutoTakeoffCompletelabel;
        #endregion
    }
}
