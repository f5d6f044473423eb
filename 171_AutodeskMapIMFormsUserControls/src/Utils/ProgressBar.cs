using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Interaction;
using log4net;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
    /// <summary>
    /// Runs a worker delegate while showing progress, as a modal StatusForm on desktop or as a
    /// ProgressBarTask otherwise, then raises Finished with the outcome.
    /// </summary>
    public class ProgressBar : IDisposable
    {
        public delegate void WorkerMethodDelegate(IStatusDisplay status);
        
        private readonly bool desktopMode;
        private readonly WorkerMethodDelegate workerMethod;
        private readonly static ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
        private ProgressBarTask task;
        private StatusForm<object> statusForm;

        public ProgressBar(bool desktopMode, WorkerMethodDelegate workerMethod) : this(desktopMode)
        {
            if (workerMethod == null)
            {
                throw new ArgumentNullException("workerMethod");
            }
            this.workerMethod = workerMethod;
        }

        /// <summary>
        /// This constructor is used by the deprecate <c>WorkWithProgressbar</c>.
        /// </summary>
        /// <param name="desktopMode">True if the desktop status dialog should be shown.</param>
        protected ProgressBar(bool desktopMode)
        {
            this.desktopMode = desktopMode;
        }

        /// <summary>
        /// On desktop the <c>StatusForm</c> will be centered to the
        /// map unless this property has a value. Then the location will be used
        /// if it is visible for the user.
        /// </summary>
        public Point? PreferredDesktopLocation { get; set; }

        public bool ExecuteInGuiThreadOnDesktop { get; set; }

        /// <summary>
        /// Returns true if the user clicked the Cancel button.
        /// </summary>
        public bool CancelClicked { get; private set; }

        public event EventHandler<ProgressBarEventArgs> Finished;
        
        // Returns true if the exception was handled by an event handler
        private bool OnFinished(bool succeeded, System.Exception ex)
        {
            // Copy to a local so a handler removed between the null check and the call cannot
            // cause a NullReferenceException.
            var handler = Finished;
            // If no-one is interessted, the exception is actually NOT HANDLED
            if (handler == null)
                return ex == null;
            
            var args = new ProgressBarEventArgs(succeeded, ex);
            handler(this, args);
            // Handlers claim an exception by setting ExceptionHandled; otherwise the caller logs
            // it.
            return args.ExceptionHandled;
        }

        public void ShowProgressBar(string statusText, bool allowCancel)
        {
            // Reset so a reused instance does not report a cancel from an earlier run.
            CancelClicked = false;
            
            if (desktopMode)
            {
                ShowProgressBarDesktop(statusText, allowCancel);
            }
            else
            {
                ShowProgressBarWeb(statusText, allowCancel);
            }
        }
        
        private void ShowProgressBarDesktop(string statusText, bool allowCancel)
        {
            // A new form is created on every call, and only the last one is disposed by Dispose.
            statusForm = new StatusForm<object>(ExecuteWorkerMethod);
            statusForm.Status = statusText;
            statusForm.Minimum = 0;
            statusForm.Maximum = 100;
            statusForm.CancelButtonEnabled = allowCancel;
            if (allowCancel)
            {
                statusForm.CancelClicked += (a, b) => CancelClicked = true;
            }
            
            try
            {                
                bool succeeded;

                if (PreferredDesktopLocation.HasValue)
                {
                    // The client size stands in for the dialog's area. The preferred location is
                    // used only if that whole rectangle lies within one screen's bounds; otherwise
                    // the default placement stays.
                    Rectangle desktopTarget = statusForm.ClientRectangle;
                    desktopTarget.Location = PreferredDesktopLocation.Value;

                    if (Screen.FromRectangle(desktopTarget).Bounds.Contains(desktopTarget))
                    {
                        statusForm.StartPosition = FormStartPosition.Manual;

                        // The client size is saved before the move and restored after it, so the
                        // content area keeps its size.
                        var clientSize = statusForm.ClientSize;
                        statusForm.Location = PreferredDesktopLocation.Value;
                        statusForm.ClientSize = clientSize;
                    }
                }

                if (ExecuteInGuiThreadOnDesktop)
                {
                    statusForm.DoJobInGuiThread = true;
                    // Success requires an OK result, so a cancel or close counts as failure.
                    statusForm.ShowAndStartJobInGuiThread();
                    succeeded = statusForm.DialogResult == DialogResult.OK;
                }
                else
                    succeeded = (statusForm.ShowDialog() == DialogResult.OK);

                // The return value is ignored because there is no exception to report.
                OnFinished(succeeded, null);
            }

            catch (BackgroundThreadException ex) // InvalidOperationException is not handled yet but could be
            {
                // Handlers get the worker's exception unwrapped, but the wrapper is what gets
                // logged.
                if (!OnFinished(false, ex.InnerException))
                {
                    logger.Error("Exception was not handled in ProgressBar.OnFinished(...).", ex);
                }
            }

            catch (System.Exception ex)
            {
                if (!OnFinished(false, ex))
                {
                    logger.Error("Exception was not handled in ProgressBar.OnFinished(...).", ex);
                }
            }
        }

        private void ShowProgressBarWeb(string statusText, bool allowCancel)
        {
            task = new ProgressBarTask();
            task.Status = statusText;
            task.Max = 100;
            task.UpdateInterval = 3;
            task.ShowCancelButton = allowCancel;

            // Set in Execute's finally block. The Canceled handler polls it to wait for the
            // worker.
            bool executeFinished = false;
            if (allowCancel)
            {
                task.Canceled += (a, b) =>
                {
                    // Guard so that repeated Canceled events wait only once.
                    if (!CancelClicked)
                    {
                        CancelClicked = true;
                        
                        // At this point the execute handler will terminate. Leave some time to do so. This
                        // is specially the case when the cancel button was clicked before the
                        // progressbar was loaded. Wait maximal 2 seconds.
                        int totalWaitingTime = 0;
                        // A do loop sleeps at least 100 ms, and at most 20 polls, which is 2000
                        // ms.
                        do
                        {
                            Thread.Sleep(100);
                            totalWaitingTime += 100;
                        } while (!executeFinished && totalWaitingTime < 2000);
                    }
                };
            }
            
            // Set on the first StatusCheck. Execute waits for it before running the worker.
            bool progressBarOpen = false;
            
            task.StatusCheck += (a, b) => progressBarOpen = true;
            task.Execute += (a, b) =>
            {
                // Wait a bit until the progress bar is displayed.
                // Timepoints observed: start at 0 ms; everything is loaded at 600 ms.
                // 20 seconds are enough; if the user can't wait some more, he's not our target group.
                int totalWaitingTime = 0;
                // Because of <=, this allows up to 201 sleeps of 100 ms, about 20.1 s, before the
                // worker runs anyway.
                while (!progressBarOpen && totalWaitingTime <= 20000)
                {
                    Thread.Sleep(100);
                    totalWaitingTime += 100;
                }

                logger.DebugFormat("Total time to open ProgressTaskBar = {0} ms", totalWaitingTime);
                
                try
                {
                    ExecuteWorkerMethod(task, null);
                    // A cancel reports failure even if the worker returned normally.
                    OnFinished(!CancelClicked, null);
                }
                catch (System.Exception ex)
                {
                    if (!OnFinished(false, ex))
                    {
                        logger.Error("Exception was not handled in ProgressBar.OnFinished(...).", ex);
                    }
                }
                finally
                {
                    // Set before Done so a waiting Canceled handler can stop polling.
                    executeFinished = true;
                    task.Done();
                }
            };

            task.Run();
        }

        /// <summary>
        /// This method can be overridden in derived classes like <c>WorkWithProgressbar</c>
        /// </summary>
        protected virtual void ExecuteWorkerMethod(IStatusDisplay status, object[] parameters)
        {
            // The protected constructor leaves workerMethod null, so subclasses built with it must
            // override this method.
            workerMethod(status);
        }

        #region IDiposable

        // See http://msdn.microsoft.com/en-us/library/b1yfkh5e(v=VS.80).aspx

        ~ProgressBar()
        {
            Dispose(false);
        }

        // Dispose() calls Dispose(true)
        public void Dispose() 
        {
            Dispose(true);
            // Take yourself off of the finalization queue 
            // to prevent finalization code for this object from executing a second time.
            GC.SuppressFinalize(this);
        }

        private bool _disposed;
        // If disposing equals true, the method has been called directly or indirectly by a user's code. 
        // Managed and unmanaged resources can be disposed.
        // If disposing equals false, the method has been called by the runtime from inside the finalizer 
        // and you should not reference other objects. Only unmanaged resources can be disposed.
        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!_disposed)
            {
                // If disposing equals true, dispose all managed and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    if (statusForm != null)
                    {
                        statusForm.Dispose();
                    }
                    if (task != null)
                    {
                        task.Done();
                    }
                }

                // Note that this is not thread safe. Another thread could start disposing 
                // the object after the managed resources are disposed, but before 
                // the disposed flag is set to true. If thread safety is necessary, it must be 
                // implemented by the client.
            }
            _disposed = true;
        }

        #endregion
    }
}
