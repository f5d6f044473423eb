using System;

namespace Autodesk.Map.IM.Forms.Events
{
    /// <summary>
    /// Dialog initialized event arguments.
    /// </summary>
    public class DialogInitializedEventArgs : EventArgs
    {
        /// <summary>
        /// Null until the raiser assigns the dialog for this event.
        /// </summary>
        public Dialog Dialog;
    }
}
