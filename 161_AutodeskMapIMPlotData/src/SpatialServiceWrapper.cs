/*
 * Sets the spatial service's SDO tolerance to the connection's default spatial tolerance for the
 * wrapper's lifetime, and puts the old value back on Dispose. The constructor takes the plot
 * connection's document, or else the underlying connection's document, and looks up the spatial
 * service among the application's services. If there is no document or no service, nothing changes
 * and SpatialService returns null.
 */
namespace Autodesk.Map.IM.Plot.Data
{
    using System;

    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Services;
    using Autodesk.Map.IM.SpatialService;

    /// <summary>
    /// Helper class to easy save and reset the SDOTolerance.
    /// </summary>
    internal class SpatialServiceWrapper : IDisposable
    {
        private bool disposed;

        private ISpatialService spatialService;

        private double lastSdoTolerance = double.NaN;

        internal SpatialServiceWrapper (IPlotConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException ("connection");
            }

            Document doc = connection.Document;
            if (doc == null)
            {
                doc = connection.Connection.GetDocument();
            }

            if (doc != null)
            {
                ServiceRegistry sr = doc.ApplicationObject.Services;

                this.spatialService = sr.GetService(typeof(ISpatialService)) as ISpatialService;

                if (this.spatialService != null)
                {
                    // Saved before the overwrite so Dispose can restore it.
                    lastSdoTolerance = this.spatialService.SDOTolerance;
                    this.spatialService.SDOTolerance = doc.Connection.DefaultSpatialTolerance;
                }
            }
        }

        internal ISpatialService SpatialService
        {
            get { return this.spatialService; }
        }

        public void Dispose()
        {
            if (this.disposed)
            {
                return;
            }

            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.disposed == false)
                {
                    if (this.spatialService != null)
                    {
                        this.spatialService.SDOTolerance = this.lastSdoTolerance;
                    }

                    // Dropping the reference and setting the flag make a second Dispose change
                    // nothing.
                    this.spatialService = null;

                    this.disposed = true;
                }
            }
        }

        ~SpatialServiceWrapper()
        {
            // The finalizer passes false, so only an explicit Dispose restores the tolerance.
            Dispose(false);
        }
    }
}
