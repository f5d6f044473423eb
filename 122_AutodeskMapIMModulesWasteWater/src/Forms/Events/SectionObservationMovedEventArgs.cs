namespace Autodesk.Map.IM.Modules.WasteWater.Forms.Events
{
    using System;
    using Autodesk.Map.IM.Modules.WasteWater.API;

    /// <summary>
    /// Class for the data for the event that is fired when a SectionObservation is moved.
    /// </summary>
    public class SectionObservationMovedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the SectionObservation: the object being moved.
        /// </summary>
        public SectionObservation observation;

        /// <summary>
        /// Determines whether we are changing the section observation's position in a Group Inspection or not.
        /// </summary>
        public bool isGroupInspection;
    }
}
