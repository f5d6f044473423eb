/*
 * A BackgroundJob<T> runs either on its own background thread, started from OnShown while the
 * modal dialog is up, or on the GUI thread through ShowAndStartJobInGuiThread. The form closes
 * itself when the job returns. The job reports through a StatusDisplay that writes into the form's
 * properties, and each display change passes through OnGui, which posts to the GUI thread when
 * called from elsewhere. Cancelling sets a volatile flag that the job must poll, and a threaded
 * job's exception is kept until the GUI thread rethrows it.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// Runs a background job while showing its progress: a status text, a progress bar and a cancel
    /// button. The job reports through the form's status display. When the job throws, ShowDialog
    /// throws a StatusFormException that holds the job's exception.
    /// </summary>
    public class StatusForm<T> : Form
    {
        private readonly BackgroundJob<T> mJob;
        private T[] mParameters = new T[0];

        private readonly Label mLabelStatus;
        private readonly ProgressBar mProgressBar;
        private readonly Label mLabelProgress;
        private readonly Button mButtonCancel;

        private ProgressBarType mType = ProgressBarType.ProgressBar;
        private int mMinimum;
        private int mMaximum = 100;
        private int mValue;
        /// <summary>
        /// The value last drawn; the Value setter compares against it to decide whether to redraw.
        /// </summary>
        private int mShownValue;
        private int mUpdateInterval = 1;
        private string mStatus = string.Empty;
        /// <summary>
        /// Volatile because the job thread reads it while the GUI thread sets it.
        /// </summary>
        private volatile bool mCancelRequested;
        private bool mDoJobInGuiThread;
        private bool mAbortThreadOnCancel;
        /// <summary>
        /// Set on both threads: it keeps OnShown from starting a second job and makes OnFormClosing
        /// refuse a close.
        /// </summary>
        private bool mJobRunning;
        private System.Exception mJobException;
        private Thread mThread;
        private IStatusDisplay mStatusDisplay;

        /// <summary>
        /// Raised when the user clicks the cancel button.
        /// </summary>
        public event EventHandler CancelClicked;

        public StatusForm([NotNull] BackgroundJob<T> job)
        {
            if (job == null) throw new ArgumentNullException(nameof(job));
            mJob = job;

            mLabelStatus = new Label { AutoSize = false, Location = new Point(12, 12), Size = new Size(360, 20) };
            mProgressBar = new ProgressBar { Location = new Point(12, 38), Size = new Size(300, 20) };
            mLabelProgress = new Label { AutoSize = false, Location = new Point(316, 40), Size = new Size(56, 20), Visible = false };
            mButtonCancel = new Button { Location = new Point(297, 68), Size = new Size(75, 23), Text = Resources.Cancel };
            mButtonCancel.Click += ButtonCancel_Click;

            this.Text = Resources.Status;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ControlBox = false;
            this.ClientSize = new Size(384, 100);
            this.Controls.Add(mLabelStatus);
            this.Controls.Add(mProgressBar);
            this.Controls.Add(mLabelProgress);
            this.Controls.Add(mButtonCancel);
            // Sets the bar style and draws the initial range before showing, since the field
            // initializer bypasses the Type setter.
            ApplyType();
        }

        /// <summary>
        /// A status form whose bar runs continuously, for jobs that do not know their length.
        /// </summary>
        public static StatusForm<T> CreateContinuousForm([NotNull] BackgroundJob<T> job)
        {
            return new StatusForm<T>(job) { Type = ProgressBarType.ContinuousProgressBar };
        }

        /// <summary>
        /// Runs the job with the parameters under a continuous status form showing the status text.
        /// </summary>
        public static DialogResult ShowContinuousForm(string status, [NotNull] BackgroundJob<T> job, params T[] parameters)
        {
            // The using disposes the form also when ShowDialog throws the wrapped job exception.
            using (StatusForm<T> form = CreateContinuousForm(job))
            {
                form.Status = status;
                form.SetParameters(parameters);
                return form.ShowDialog();
            }
        }

        #region properties

        public ProgressBarType Type
        {
            get { return mType; }
            set
            {
                mType = value;
                ApplyType();
            }
        }

        public int Minimum
        {
            get { return mMinimum; }
            set
            {
                mMinimum = value;
                OnGui(ShowProgress);
            }
        }

        public int Maximum
        {
            get { return mMaximum; }
            set
            {
                mMaximum = value;
                OnGui(ShowProgress);
            }
        }

        public int Value
        {
            get { return mValue; }
            set
            {
                // For example, with UpdateInterval 5, last shown 10 and Maximum 100: 12 only
                // stores the value, while 15 redraws and shows 15. 100 redraws at once. An
                // interval of 0 or less acts as 1.
                mValue = value;
                // The display is only touched every UpdateInterval steps, and at both ends.
                if (Math.Abs(mValue - mShownValue) >= Math.Max(1, mUpdateInterval) || mValue >= mMaximum || mValue <= mMinimum)
                    OnGui(ShowProgress);
            }
        }

        /// <summary>
        /// How many steps the value moves before the display shows it.
        /// </summary>
        public int UpdateInterval
        {
            get { return mUpdateInterval; }
            set { mUpdateInterval = value; }
        }

        public string Status
        {
            get { return mStatus; }
            set
            {
                // Null is stored as empty, so the getter and label never hold null.
                mStatus = value ?? string.Empty;
                OnGui(() => mLabelStatus.Text = mStatus);
            }
        }

        public bool CancelButtonEnabled
        {
            get { return mButtonCancel.Enabled; }
            set { mButtonCancel.Enabled = value; }
        }

        public bool CancelButtonVisible
        {
            get { return mButtonCancel.Visible; }
            set { mButtonCancel.Visible = value; }
        }

        public bool CancelRequested
        {
            // The job polls this to stop early. Unless AbortThreadOnCancel is set, nothing else
            // stops it.
            get { return mCancelRequested; }
        }

        /// <summary>
        /// Runs the job in the GUI thread (ShowAndStartJobInGuiThread); cannot go with AbortThreadOnCancel.
        /// </summary>
        public bool DoJobInGuiThread
        {
            get { return mDoJobInGuiThread; }
            set
            {
                // Each setter refuses the combination, so switching modes needs the other flag
                // cleared first.
                if (value && mAbortThreadOnCancel)
                    throw new InvalidOperationException(Resources.StatusFormInvalidOperationDoJobInGuiThread);
                mDoJobInGuiThread = value;
            }
        }

        /// <summary>
        /// Aborts the job's thread when the user cancels; cannot go with DoJobInGuiThread.
        /// </summary>
        public bool AbortThreadOnCancel
        {
            get { return mAbortThreadOnCancel; }
            set
            {
                if (value && mDoJobInGuiThread)
                    throw new InvalidOperationException(Resources.StatusFormInvalidOperationAbortThreadOnCancel);
                mAbortThreadOnCancel = value;
            }
        }

        /// <summary>
        /// The parameters the job is called with.
        /// </summary>
        public T[] Parameters
        {
            get { return mParameters; }
            // Null becomes an empty array so the job never receives null; a non-null array is
            // stored as given, not copied.
            set { mParameters = value ?? new T[0]; }
        }

        public void SetParameters(params T[] parameters)
        {
            this.Parameters = parameters;
        }

        /// <summary>
        /// The display the job reports to.
        /// </summary>
        private IStatusDisplay GetStatusDisplay()
        {
            // Created once on first use; a subclass supplies another display by overriding
            // CreateStatusDisplay.
            if (mStatusDisplay == null) mStatusDisplay = CreateStatusDisplay();
            return mStatusDisplay;
        }

        #endregion

        #region showing and running

        protected virtual IStatusDisplay CreateStatusDisplay()
        {
            return new StatusDisplay(this);
        }

        /// <summary>
        /// Shows the form modal and runs the job in a background thread; the form closes when the job ends.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        public new DialogResult ShowDialog(IWin32Window owner)
        {
            // In GUI-thread mode, OnShown starts nothing, so ShowDialog would only show an idle
            // form.
            if (mDoJobInGuiThread)
                throw new InvalidOperationException(Resources.StatusFormInvalidOperationDoJobInGuiThread);

            DialogResult result = owner == null ? base.ShowDialog() : base.ShowDialog(owner);
            // Once the modal loop has ended, a kept job exception is rethrown wrapped.
            ThrowJobException();
            return result;
        }

        /// <summary>
        /// Shows the form and runs the job in the GUI thread (needs DoJobInGuiThread); the form closes when the job ends.
        /// </summary>
        public void ShowAndStartJobInGuiThread()
        {
            if (!mDoJobInGuiThread)
                throw new InvalidOperationException(Resources.StatusFormInvalidOperationDoJobInGuiThread);

            // Show and Refresh paint the form before RunJob blocks the GUI thread.
            this.Show();
            this.Refresh();
            RunJob();
            // A cancel requested during the job gives Cancel, otherwise OK, as FinishJob does for
            // the threaded run. The exception is thrown only after the form has closed.
            this.DialogResult = mCancelRequested ? DialogResult.Cancel : DialogResult.OK;
            this.Close();
            ThrowJobException();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // mJobRunning is set here, before the thread exists, so a second Shown cannot start
            // another job before RunJob sets it.
            if (mDoJobInGuiThread || mJobRunning) return;

            mJobRunning = true;
            mThread = new Thread(() =>
            {
                RunJob();
                try
                {
                    // Closing is posted to the GUI thread. If the form's handle is already gone,
                    // BeginInvoke throws and the close is dropped.
                    BeginInvoke(new MethodInvoker(FinishJob));
                }
                catch (InvalidOperationException)
                {
                    // the form is gone already
                }
            });
            // A background thread does not keep the process alive if the application exits while
            // the job runs.
            mThread.IsBackground = true;
            mThread.Start();
        }

        private void RunJob()
        {
            mJobRunning = true;
            try
            {
                mJob(GetStatusDisplay(), mParameters);
            }
            catch (ThreadAbortException)
            {
                // An abort from RequestCancel ends here. ResetAbort lets the thread go on, so the
                // code after RunJob still posts FinishJob.
                Thread.ResetAbort();
            }
            catch (System.Exception ex)
            {
                // Only stored here; it surfaces on the GUI thread through ThrowJobException.
                mJobException = ex;
            }
            finally
            {
                // Cleared in every case, so OnFormClosing accepts the close that FinishJob then
                // asks for.
                mJobRunning = false;
            }
        }

        private void FinishJob()
        {
            this.DialogResult = mCancelRequested ? DialogResult.Cancel : DialogResult.OK;
            this.Close();
        }

        private void ThrowJobException()
        {
            // The field is cleared before throwing, so the exception is thrown only once.
            if (mJobException == null) return;
            System.Exception ex = mJobException;
            mJobException = null;
            throw new StatusFormException(ex);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // While the job runs in its thread, the form stays; closing asks the job to stop.
            if (mJobRunning && !mDoJobInGuiThread)
            {
                // The form stays up; when the job returns, FinishJob closes it with Cancel as the
                // result, since the flag is now set.
                e.Cancel = true;
                RequestCancel();
            }
            base.OnFormClosing(e);
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            RequestCancel();
            // Handlers run after the flag is set and the button disabled, so they already see
            // CancelRequested as true.
            if (CancelClicked != null) CancelClicked(this, e);
        }

        private void RequestCancel()
        {
            mCancelRequested = true;
            mButtonCancel.Enabled = false;
            // Only the thread started by OnShown can be aborted; in GUI-thread mode mThread stays
            // null.
            if (mAbortThreadOnCancel && mThread != null && mThread.IsAlive)
                mThread.Abort();
        }

        #endregion

        #region display

        private void ApplyType()
        {
            // The continuous type maps to the marquee style, other types to the ordinary bar. The
            // label shows only for the two text types.
            mProgressBar.Style = mType == ProgressBarType.ContinuousProgressBar ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
            mLabelProgress.Visible = mType == ProgressBarType.ProgressBarWithText || mType == ProgressBarType.ProgressBarWithPercent;
            ShowProgress();
        }

        private void ShowProgress()
        {
            // For example, Minimum 10, Maximum 5 gives max 10, and Value 20 clamps to 10, so the
            // bar is never given a value outside its range. mShownValue keeps the raw value.
            int max = Math.Max(mMinimum, mMaximum);
            int value = Math.Min(Math.Max(mValue, mMinimum), max);
            mProgressBar.Minimum = mMinimum;
            mProgressBar.Maximum = max;
            mProgressBar.Value = value;
            mShownValue = mValue;

            if (mType == ProgressBarType.ProgressBarWithPercent)
            {
                // The product is taken as a long so it cannot overflow. Minimum 0, Maximum 200,
                // Value 50 gives 50*100/200 = 25 %; an empty range shows 0 %.
                int percent = max == mMinimum ? 0 : (int)((value - mMinimum) * 100L / (max - mMinimum));
                mLabelProgress.Text = percent.ToString(CultureInfo.CurrentCulture) + " %";
            }
            else if (mType == ProgressBarType.ProgressBarWithText)
            {
                mLabelProgress.Text = value.ToString(CultureInfo.CurrentCulture) + "/" + max.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Runs a display change in the GUI thread; from the GUI thread itself it is shown at once.
        /// </summary>
        private void OnGui(MethodInvoker action)
        {
            if (this.IsDisposed) return;
            if (this.InvokeRequired)
            {
                try
                {
                    // BeginInvoke does not wait, so the job thread goes on while the GUI thread
                    // draws.
                    BeginInvoke(action);
                }
                catch (InvalidOperationException)
                {
                    // the form is gone already
                }
                return;
            }
            action();
            // While the job blocks the GUI thread, paint messages wait, so the form is repainted
            // here after each change.
            if (mDoJobInGuiThread && mJobRunning) this.Refresh();
        }

        #endregion

        /// <summary>
        /// The status display handed to the job: it forwards to the form.
        /// </summary>
        public class StatusDisplay : IStatusDisplay
        {
            private readonly StatusForm<T> mForm;

            public StatusDisplay([NotNull] StatusForm<T> form)
            {
                mForm = form;
            }

            public int UpdateInterval
            {
                get { return mForm.UpdateInterval; }
                set { mForm.UpdateInterval = value; }
            }

            public int Minimum
            {
                get { return mForm.Minimum; }
                set { mForm.Minimum = value; }
            }

            public int Maximum
            {
                get { return mForm.Maximum; }
                set { mForm.Maximum = value; }
            }

            public int Value
            {
                get { return mForm.Value; }
                set { mForm.Value = value; }
            }

            public string Status
            {
                get { return mForm.Status; }
                set { mForm.Status = value; }
            }

            public bool CancelRequested
            {
                get { return mForm.CancelRequested; }
            }

            public void PerformStep()
            {
                // Stops at Maximum, so extra steps leave the value unchanged.
                if (mForm.Value < mForm.Maximum) mForm.Value = mForm.Value + 1;
            }

            public bool IsCancelRequested()
            {
                return mForm.CancelRequested;
            }

            public void RequestCancel()
            {
                // Sets the flag only, without disabling the button or aborting a thread as the
                // form's own RequestCancel does.
                mForm.mCancelRequested = true;
            }

            public void ResetCancelRequest()
            {
                // Lets a job go on after handling a cancel; the cancel button stays disabled if
                // the user disabled it.
                mForm.mCancelRequested = false;
            }
        }
    }
}
