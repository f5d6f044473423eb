using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools
{
    /// <summary>
    /// Runs a caller-supplied action on Dispose, so a using block can wrap any cleanup.
    /// </summary>
    public class CustomDisposable : IDisposable
    {
        #region Private fields

        private Action disposingFunction;

        #endregion
        #region Constructors and destructors

        /// <summary>
        /// Leaves disposingFunction null, so subclasses using this constructor must override
        /// DoDispose.
        /// </summary>
        protected CustomDisposable()
        {
        }
        public CustomDisposable([NotNull] Action disposingFunction)
        {
            if (disposingFunction == null)
            {
                throw new ArgumentNullException("disposingFunction");
            }

            this.disposingFunction = disposingFunction;
        }

        #endregion

        #region Protected methods

        protected virtual void DoDispose()
        {
            disposingFunction();
        }

        #endregion
        #region Events

        /// <summary>
        /// Raised before the cleanup action, only when Dispose is called directly.
        /// </summary>
        public event EventHandler<EventArgs> Disposing;

        protected void OnDisposing(EventArgs e)
        {
            EventHandler<EventArgs> handler = Disposing;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raised from the finally block, so it still fires when the cleanup action throws.
        /// </summary>
        public event EventHandler<EventArgs> Disposed;

        protected void OnDisposed(EventArgs e)
        {
            EventHandler<EventArgs> handler = Disposed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion
        #region Implementation of IDisposable

        /// <summary>
        /// Nothing guards against a second call, so each Dispose reruns the cleanup action and both
        /// events.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
        #region Virtual methods

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly
        /// or indirectly by a user's code. Managed and unmanaged resources
        /// can be disposed.
        /// If disposing equals false, the method has been called by the runtime
        /// from inside the finalizer and you should not reference (access) other
        /// managed objects, as they already have been garbage collected.
        /// Only unmanaged resources can be disposed.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    OnDisposing(EventArgs.Empty);
                    DoDispose();
                }
            }
            finally
            {
                if (disposing)
                {
                    // Suppressing finalization and raising Disposed happen even if DoDispose
                    // threw, and the exception still propagates afterwards.
                    GC.SuppressFinalize(this);
                    OnDisposed(EventArgs.Empty);
                }
            }
        }

        #endregion
    }
}
