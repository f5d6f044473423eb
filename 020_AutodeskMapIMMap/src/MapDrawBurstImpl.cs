/*
 * Represents a drawing burst tied to one map logic object, which it notifies exactly once when
 * disposed.
 */
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Util;

namespace Autodesk.Map.IM.Map
{
    internal class MapDrawBurstImpl : MapDrawBurst
    {
        private Autodesk.Map.IM.Map.MapLogicImpl mapLogic;
        private bool setWaitCursor;
        /// <summary>
        /// Holds 0 until disposal and 1 afterwards; it is an int so Interlocked can swap it
        /// atomically.
        /// </summary>
        private int isDisposed;

        internal MapDrawBurstImpl(Autodesk.Map.IM.Map.MapLogicImpl mapLogic, bool setWaitCursor)
        {
            this.mapLogic = mapLogic;
            this.setWaitCursor = setWaitCursor;
            this.RegenerateAfterDisposal = false;
        }

        internal bool SetWaitCursor
        {
            get { return setWaitCursor; }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the first call sees 0, so repeated or concurrent Dispose calls notify the map
            // logic just once.
            if (System.Threading.Interlocked.Exchange(ref isDisposed, 1) == 0)
            {
                mapLogic.MapDrawBurstDisposed(this, disposing);
            }
        }
    }
}
