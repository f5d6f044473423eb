namespace Autodesk.Map.IM.Modules.WasteWater.Forms.Events
{
    using System;

    /// <summary>
    /// Class for the data for the event that is fired when the position of an observation or measurement
    /// changes.
    /// </summary>
    public class PositionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the old position of the observation or measurement.
        /// </summary>
        public double oldPosition;

        /// <summary>
        /// Gets or sets the new position of the observation or measurement.
        /// </summary>
        public double newPosition;

        /// <summary>
        /// Determines whether we are changing the position in a Group Inspection or not.
        /// </summary>
        public bool isGroupInspection;
    }
}
