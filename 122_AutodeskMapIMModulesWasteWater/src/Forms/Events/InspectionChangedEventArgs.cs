namespace Autodesk.Map.IM.Modules.WasteWater.Forms.Events
{
    using System;
    using Autodesk.Map.IM.Modules.WasteWater.API;

    /// <summary>
    /// Class for the data for the event that is fired when the section inspection
    /// changes.
    /// </summary>
    public class InspectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the SectionInspection before it changed.
        /// </summary>
        public SectionInspection oldSectionInspection;

        /// <summary>
        /// Gets or sets the SectionInspection after it changed.
        /// </summary>
        public SectionInspection newSectionInspection;
    }
}
