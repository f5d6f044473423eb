/*
 * Holds the plot library's RefreshLock on from construction until Dispose, so wrapping work in a
 * using block keeps the lock set for exactly that block.
 */
using System;
namespace Autodesk.Map.IM.Plot.Components.PlotLibrary {
    public class PltPlotLibraryBlockReset: IDisposable
    {
        private PltPlotLibrary library;
        private Boolean _disposed;
        public PltPlotLibraryBlockReset(PltPlotLibrary library)
        {
            if (library == null)
            {
                throw new ArgumentNullException("library");
            }
            this.library = library;
            this.library.RefreshLock = true;
        }
        ~PltPlotLibraryBlockReset()
        {
            this.Dispose(false);
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the explicit Dispose path clears RefreshLock. The finalizer passes false, so an
        /// instance that is never disposed leaves the lock as it was. Calls after the first do
        /// nothing.
        /// </summary>
        private void Dispose(Boolean disposing)
        {
            if ( !_disposed )
            {
                if (disposing)
                {
                    library.RefreshLock = false;
                }
                _disposed = true;
            }
        }
    }
}
