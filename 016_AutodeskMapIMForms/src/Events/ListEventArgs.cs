/*
 * Event data with public Key and Value strings, both null until set.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class ListEventArgs : EventArgs
    {
        public string Key;
        public string Value;
    }
}
