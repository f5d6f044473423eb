/*
 * Event data whose Manually flag starts true unless the raiser clears it.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class RecordMovedEventArgs : EventArgs
    {
        public bool Manually;

        public RecordMovedEventArgs()
        {
            this.Manually = true;
        }
    }
}
