namespace Autodesk.Map.IM.Modules.WasteWater.Forms.Events
{
    using System;

    /// <summary>
    /// Class for the data for the event that is fired when the position of the far right or left Arrow in the Side View
    /// changes.
    /// </summary>
    public class SideViewArrowMovedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the old position of the arrow.
        /// </summary>
        public double oldPosition;

        /// <summary>
        /// Gets or sets the new position of the arrow.
        /// </summary>
        public double newPosition;

        /// <summary>
        /// Determines whether we are changing the arrow's position in a Group Inspection or not.
        /// </summary>
        public bool isGroupInspection;
    }
}
