using System;

namespace Autodesk.Map.IM.Forms.Events
{
    /// <summary>
    /// Menus event arguments.
    /// </summary>
    public class MenusEventArgs : EventArgs
    {
        /// <summary>
        /// Null until the raiser assigns the menus for this event.
        /// </summary>
        public Menus Menus;
    }
}
