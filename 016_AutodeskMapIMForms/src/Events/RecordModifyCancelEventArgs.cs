/*
 * Event data with a record key, a Cancel flag that starts false, and BatchMode, also false.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class RecordModifyCancelEventArgs : EventArgs
    {
        public string Key;
        public bool Cancel;
        public bool BatchMode;
        public RecordModifyCancelEventArgs()
        {
            this.BatchMode = false;
        }
    }
}
