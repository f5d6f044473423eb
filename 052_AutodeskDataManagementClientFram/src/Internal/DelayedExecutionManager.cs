using System;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public class DelayedExecutionManager : IDisposable
    {
        private Control m_ctrl;
        private Delegate m_method;
        private object[] m_params;
        private System.Timers.Timer m_invokeTimer;

        public DelayedExecutionManager(Control ctrl, Delegate method, object[] parameters)
        {
            m_ctrl = ctrl;
            m_method = method;
            m_params = parameters;
        }

        ~DelayedExecutionManager()
        {
            Dispose(false);
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed;
        public virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    if (m_invokeTimer != null)
                    {
                        m_invokeTimer.Dispose();
                        m_invokeTimer = null;
                    }
                }
                // There are no unmanaged resources to release, but
                // if we add them, they need to be released here.
            }
            disposed = true;
        }
        #endregion

        /// <summary>
        /// Each call replaces any pending invoke, so only the last request within the delay ever
        /// runs; a delay of zero or less makes the Interval setter throw.
        /// </summary>
        public void DelayedInvoke(int timedelay)
        {
            // Cancel any pending timers that have yet to run.
            CancelDelayedInvoke();

            // Set up a timer with the given time delay.
            m_invokeTimer = new System.Timers.Timer();
            // AutoReset false makes the timer fire once; the callback runs on a thread-pool
            // thread, not the UI thread.
            m_invokeTimer.AutoReset = false;
            m_invokeTimer.Interval = timedelay;
            m_invokeTimer.Elapsed += new System.Timers.ElapsedEventHandler(TimedCallback);

            // Start the timer.  TimedCallback will be called when it ticks.
            m_invokeTimer.Start();
        }

        public void CancelDelayedInvoke()
        {
            if (m_invokeTimer != null)
            {
                m_invokeTimer.Dispose();
                m_invokeTimer = null;
            }
        }

        /// <summary>
        /// The owning control may have been closed by the time this fires, so the UI path checks
        /// the control's state before marshalling.
        /// </summary>
        private void TimedCallback(object sender, System.Timers.ElapsedEventArgs e)
        {
            // We're on a background thread, so make sure we call invoke 
            // on our UI thread to do the actual work.
            if (m_ctrl.InvokeRequired || !m_ctrl.IsHandleCreated)
            {
                UIInvoke();
            }
            else
            {
                // Runs the method directly on the current thread when no marshalling is needed.
                m_method.DynamicInvoke(m_params);
            }
        }

        private object UIInvoke()
        {
            // With no open forms the application is shutting down, so nothing is invoked and null
            // is returned.
            if (Application.OpenForms.Count == 0)
            {
                return null;
            }
            // Invoke needs a live window handle; without one it would throw, so the call is
            // dropped.
            if (m_ctrl.IsDisposed || m_ctrl.Disposing || (!m_ctrl.IsHandleCreated))
            {
                return null;
            }
            else
            {
                try
                {
                    // Invoke blocks the timer thread until the method returns on the UI thread.
                    return m_ctrl.Invoke(m_method, m_params);
                }
                // In the case that our form was closed, we may be disposed now, simply return
                catch (ObjectDisposedException)
                {
                    return null;
                }
            }
        }
    }
}
