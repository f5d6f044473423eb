/*
 * Event data with a record key and a BatchMode flag starting false.
 */
using System;
using Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.Forms.Events
{
    public class RecordModifyEventArgs : EventArgs
    {
        public string Key;
        public bool BatchMode = false;
    }
}
