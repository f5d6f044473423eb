/*
 * Event data carrying one string Value, null until set.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class WebEventArgs : EventArgs
    {
        public string Value;
    }
}
