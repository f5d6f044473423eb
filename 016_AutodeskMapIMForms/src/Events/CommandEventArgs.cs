using System;

namespace Autodesk.Map.IM.Forms.Events
{
    /// <summary>
    /// Command event arguments.
    /// </summary>
    public class CommandEventArgs : EventArgs
    {
        /// <summary>
        /// An untyped value, null until set, so receivers cast as needed.
        /// </summary>
        public object Value;
    }
}
