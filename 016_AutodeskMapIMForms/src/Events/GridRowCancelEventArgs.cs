/*
 * Event data with a Cancel flag that starts false until set.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class GridRowCancelEventArgs : EventArgs
    {
        public bool Cancel;
    }
}
