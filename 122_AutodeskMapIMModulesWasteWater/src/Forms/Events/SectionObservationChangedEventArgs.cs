namespace Autodesk.Map.IM.Modules.WasteWater.Forms.Events
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Map.IM.Modules.WasteWater.API;

    /// <summary>
    /// Class for the user data for the event that is fired when the section observation changes.
    /// </summary>
    public class SectionObservationChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the SectionObservation list.
        /// </summary>
        public List<SectionObservation> obsList;
    }
}
