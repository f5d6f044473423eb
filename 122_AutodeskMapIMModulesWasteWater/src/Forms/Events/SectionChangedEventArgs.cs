namespace Autodesk.Map.IM.Modules.WasteWater.Forms.Events
{
    using System;
    using Autodesk.Map.IM.Modules.WasteWater.API;

    /// <summary>
    /// Class for the data for the SectionChangedEvent. This event that is fired when the feature
    /// that represents the Section is changed.
    /// </summary>
    public class SectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the Section before it changed.
        /// </summary>
        public Section oldSection;

        /// <summary>
        /// Gets or sets the Section after it changed.
        /// </summary>
        public Section newSection;
    }
}
