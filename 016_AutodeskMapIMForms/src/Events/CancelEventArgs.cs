/*
 * Event data with a public Cancel flag, false until a handler sets it.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class CancelEventArgs : EventArgs
    {
        public bool Cancel;
    }
}
