using System;

namespace Autodesk.Map.IM.Forms.Events
{
    /// <summary>
    /// Menu event arguments.
    /// </summary>
    public class MenuEventArgs : EventArgs
    {
        /// <summary>
        /// Null until the raiser assigns the menu for this event.
        /// </summary>
        public Menu Menu;
    }
}
