using System;

namespace iLogic
{
    /// <summary>
    /// Sets the host's silent operation for the lifetime of the object and puts the old value
    /// back when disposed.
    /// </summary>
    internal sealed class SetSilentOperation : IDisposable
    {
        private readonly Inventor.Application _app;
        private readonly bool _oldValue;

        internal SetSilentOperation(Inventor.Application app, bool silent)
        {
            _app = app;
            if (_app != null)
            {
                _oldValue = _app.SilentOperation;
                _app.SilentOperation = silent;
            }
        }

        public void Dispose()
        {
            if (_app != null)
                _app.SilentOperation = _oldValue;
        }
    }
}
