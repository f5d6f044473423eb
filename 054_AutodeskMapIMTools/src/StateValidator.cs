/*
 * Wraps one validation function and signals the end of its life through events; disposing it only
 * raises Disposing and then Disposed. ConditionalValidator subscribes to Disposed to drop the
 * function from its list.
 */
using System;

namespace Autodesk.Map.IM.Tools
{
    public class StateValidator<T, TResult> : IDisposable
    {
        internal readonly Func<T, TResult> validate;

        public StateValidator(Func<T, TResult> validate)
        {
            // ConditionalValidator.CheckState reads this delegate through internal access.
            this.validate = validate;
        }

        public event EventHandler<EventArgs> Disposing; 
        protected void OnDisposing(EventArgs e)
        {
            EventHandler<EventArgs> onDisposing = Disposing;
            if (onDisposing != null)
                onDisposing(this, e);
        }

        public event EventHandler<EventArgs> Disposed; 
        protected void OnDisposed(EventArgs e)
        {
            EventHandler<EventArgs> onDisposed = Disposed;
            if (onDisposed != null)
                onDisposed(this, e);
        }

        public void Dispose()
        {
            OnDisposing(EventArgs.Empty);
            GC.SuppressFinalize(this);
            OnDisposed(EventArgs.Empty);
        }
    }
}
