using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Guards a capture rectangle against updates that its own updates set off: the first lock on a rectangle is
    /// acquired, any further one while it is held is not, until the first is disposed.
    /// </summary>
    internal sealed class PltCaptureRectangleUpdateLock : IDisposable
    {
        private static readonly HashSet<PltCaptureRectangle> updating = new HashSet<PltCaptureRectangle>();
        private PltCaptureRectangle captureRectangle;

        internal PltCaptureRectangleUpdateLock(PltCaptureRectangle captureRectangle)
        {
            lock (updating)
            {
                if (updating.Add(captureRectangle))
                    this.captureRectangle = captureRectangle;
            }
        }

        internal bool LockAcquired
        {
            get { return null != captureRectangle; }
        }

        public void Dispose()
        {
            lock (updating)
            {
                if (null != captureRectangle)
                    updating.Remove(captureRectangle);
                captureRectangle = null;
            }
        }
    }
}
