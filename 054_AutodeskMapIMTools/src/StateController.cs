/*
 * Scopes a change to a Flag. Creation records the flag's current value, Value reads and writes the
 * flag directly, and Dispose writes the recorded value back. Disposing and Disposed are raised
 * around the restore, so listeners see the old state before it and the restored state after it.
 */
using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools
{
    public class StateController<T> : IDisposable
    {
        private readonly Flag<T> flag;

        internal StateController([NotNull] Flag<T> flag)
        {
            if (flag == null)
                throw new ArgumentNullException("flag");
            this.flag = flag;
            InitialValue = flag.Value;
        }

        public event EventHandler Disposing;

        protected void OnDisposing(EventArgs e)
        {
            EventHandler onDisposing = Disposing;
            if (onDisposing != null)
                onDisposing(this, e);
        }

        public event EventHandler Disposed;

        protected void OnDisposed(EventArgs e)
        {
            EventHandler onDisposed = Disposed;
            if (onDisposed != null)
                onDisposed(this, e);
        }

        public bool IsDisposed { get; private set; }

        public T Value
        {
            get { return flag.Value; }
            set { flag.Value = value; }
        }

        public T InitialValue { get; private set; }

        public void Dispose()
        {
            OnDisposing(EventArgs.Empty);
            // Calling Dispose again restores the recorded value again and raises both events
            // again.
            flag.Value = InitialValue;
            IsDisposed = true;
            GC.SuppressFinalize(this);
            OnDisposed(EventArgs.Empty);
        }
    }
}
