/*
 * Follows the dispose pattern: the public Dispose() runs Dispose(true), which calls
 * ReleaseResources, and then suppresses finalization.
 */
using System;

namespace Autodesk.MisaLor.Studio.Fdo
{
    public class SdfGeneralizer : IDisposable
    {
        public SdfGeneralizer()
        {
        }

        private void ReleaseResources()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // This runs after Dispose(true), so a subclass's Dispose(bool) override runs first and
            // the runtime then skips finalizing this object.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
