/*
 * Displays a task's progress and ties the window's life to that task. Show and ShowDialog first
 * bind the task and its cancellation source, then open the window unless the task has already
 * finished. A continuation on the task, plus the Shown handler, closes the window once the task
 * completes. Progress reports from any thread pass through onUIThread into showProgress, which
 * writes the values as lines and the percentage as a bar. Pressing Cancel, or closing the window
 * while the task still runs, cancels the token and disables the button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Forms.Dialogs
{
    /// <summary>
    /// The progress window of Library.GetProgressView: shows the header, the name/value lines and
    /// the percentage reported from any thread, closes itself when its task ends, and cancels the
    /// task's token when the user presses Cancel or closes it early.
    /// </summary>
    internal class ProgressDialog : Form, IProgressView
    {
        readonly Label m_header = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24 };
        readonly Label m_values = new Label { Dock = DockStyle.Fill, AutoSize = false };
        readonly ProgressBar m_bar = new ProgressBar { Dock = DockStyle.Bottom, Minimum = 0, Maximum = 100 };
        readonly Button m_cancel = new Button { Dock = DockStyle.Bottom };
        Task m_task;
        CancellationTokenSource m_cancelToken;

        public ProgressDialog(string caption)
        {
            Text = caption ?? string.Empty;
            Width = 420;
            Height = 200;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            m_cancel.Text = Resource.CancelButtonText;
            m_cancel.Click += (s, e) => cancel();
            Controls.Add(m_values);
            Controls.Add(m_header);
            Controls.Add(m_bar);
            Controls.Add(m_cancel);
            // closeIfDone needs Visible, so a task that ends before the window shows is only
            // caught here, when the window appears.
            Shown += (s, e) => closeIfDone();
            // Closing after the task has completed leaves the token untouched; only an early close
            // cancels.
            FormClosing += (s, e) =>
            {
                if (m_task != null && !m_task.IsCompleted)
                {
                    cancel();
                }
            };
        }

        internal string Header => m_header.Text;

        internal string Values => m_values.Text;

        /// <summary>
        /// Returns -1 while the bar is a marquee, matching the negative percComplete convention of
        /// ReportProgress.
        /// </summary>
        internal int Percent => m_bar.Style == ProgressBarStyle.Marquee ? -1 : m_bar.Value;

        /// <summary>
        /// False when no token was bound.
        /// </summary>
        internal bool CancelRequested => m_cancelToken != null && m_cancelToken.IsCancellationRequested;

        public void ReportProgress(string caption, string header, IEnumerable<ProgressValue> progressValues, int percComplete = -1)
        {
            onUIThread(() =>
            {
                // A null or empty caption keeps the current title.
                if (!string.IsNullOrEmpty(caption))
                {
                    Text = caption;
                }
                showProgress(header, progressValues, percComplete);
            });
        }

        public void ReportProgress(string header, IEnumerable<ProgressValue> progressValues = null, int percComplete = -1)
        {
            onUIThread(() => showProgress(header, progressValues, percComplete));
        }

        public void ShowDialog(Task task, CancellationTokenSource cancelToken)
        {
            bind(task, cancelToken);
            // A task that is already complete never shows the window; the continuation bind
            // registered then finds it not Visible and does nothing.
            if (task != null && task.IsCompleted)
            {
                return;
            }
            ShowDialog();
        }

        public void Show(Task task, CancellationTokenSource cancelToken, nint parent)
        {
            bind(task, cancelToken);
            if (task != null && task.IsCompleted)
            {
                return;
            }
            // A parent of 0, or a handle that maps to no control in this process, gives a null
            // owner, and the window then opens without one.
            Control owner = parent == 0 ? null : Control.FromHandle(parent);
            if (owner != null)
            {
                Show(owner);
            }
            else
            {
                Show();
            }
        }

        void IProgressView.Close()
        {
            onUIThread(Close);
        }

        void bind(Task task, CancellationTokenSource cancelToken)
        {
            m_task = task;
            m_cancelToken = cancelToken;
            // The Cancel button is enabled only when there is a token to cancel.
            m_cancel.Enabled = cancelToken != null;
            if (task != null)
            {
                // The continuation runs on the thread pool whether the task succeeds, faults or is
                // canceled, so it must hop to the UI thread.
                task.ContinueWith(t => onUIThread(closeIfDone), TaskScheduler.Default);
            }
        }

        void closeIfDone()
        {
            if (m_task != null && m_task.IsCompleted && Visible)
            {
                Close();
            }
        }

        void cancel()
        {
            // Guards against cancelling twice when both the button and a close request arrive.
            if (m_cancelToken != null && !m_cancelToken.IsCancellationRequested)
            {
                m_cancelToken.Cancel();
            }
            m_cancel.Enabled = false;
        }

        void showProgress(string header, IEnumerable<ProgressValue> progressValues, int percComplete)
        {
            m_header.Text = header ?? string.Empty;
            // Each value becomes one line, "Label: Value", or just the value when the label is
            // empty; for example, Label "Files" with Value "3" gives "Files: 3".
            m_values.Text = progressValues == null ? string.Empty : string.Join(Environment.NewLine,
                progressValues.Select(v => string.IsNullOrEmpty(v.Label) ? v.Value : v.Label + ": " + v.Value));
            if (percComplete < 0)
            {
                // The marquee leaves the bar's Value as it was.
                m_bar.Style = ProgressBarStyle.Marquee;
            }
            else
            {
                m_bar.Style = ProgressBarStyle.Continuous;
                // Values above 100 are clamped, so 150 shows as 100; negative values never reach
                // this branch.
                m_bar.Value = Math.Min(100, percComplete);
            }
        }

        // Reports come from the task's threads; before the window has a handle they apply at once.
        void onUIThread(Action action)
        {
            // Reports that arrive after the window is disposed are dropped.
            if (IsDisposed)
            {
                return;
            }
            if (IsHandleCreated && InvokeRequired)
            {
                // BeginInvoke does not block the reporting thread; it needs a window handle, hence
                // the IsHandleCreated check.
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
