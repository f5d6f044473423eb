using System;

namespace Autodesk.Map.IM.Forms.Events
{
    /// <summary>
    /// Interaction event arguments.
    /// </summary>
    public class InteractionEventArgs : EventArgs
    {
        /// <summary>
        /// An untyped payload, so receivers must cast it and allow for null.
        /// </summary>
        public object Data;
    }
}
