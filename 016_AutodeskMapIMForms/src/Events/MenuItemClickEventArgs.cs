using System;

namespace Autodesk.Map.IM.Forms.Events
{
    /// <summary>
    /// Menu item click event arguments.
    /// </summary>
    /// <remarks>
    /// This is for applications to be able to cancel the event
    ///  </remarks>
    public class MenuItemClickEventArgs : EventArgs
    {
        /// <summary>
        /// Starts false, and a handler sets it to true to cancel.
        /// </summary>
        public bool Cancel;
    }
}
