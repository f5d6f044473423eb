/*
 * Event data carrying one string, Value, null until a handler sets it.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class InputBoxEventArgs : EventArgs
    {
        public string Value;
    }
}
