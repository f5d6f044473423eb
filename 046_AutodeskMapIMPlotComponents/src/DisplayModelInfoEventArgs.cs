using Autodesk.Map.IM.Plot.Data;
using System;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Contains information for events related to changes in the Display
    /// Model. 
    /// <para remark="INTERNAL"></para>
    /// </summary>
    public class DisplayModelInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor allowing to set the initial values.
        /// </summary>
        /// <param name="displayModelInfo">New DisplayModelInfo for the event arguments</param>
        /// <param name="isCurrentMapStyle">IsCurrentMapStyle for the event arguments</param>
        public DisplayModelInfoEventArgs(IPlotDisplayModelInfo displayModelInfo, bool isCurrentMapStyle)
        {
            // The display model and its map-style flag are taken as given; no null check is made,
            // so consumers must handle a null DisplayModelInfo.
            this.DisplayModelInfo = displayModelInfo;
            this.IsCurrentMapStyle = isCurrentMapStyle;
            // Starts false on every instance; a handler that reacts to a user choosing a new entry
            // sets it explicitly afterwards.
            this.SetNewItem = false;
        }

        /// <summary>
        /// Get for the Display Model and Map.
        /// </summary>
        public IPlotDisplayModelInfo DisplayModelInfo { get; set; }

        /// <summary>
        /// This value shows whether the display model was changed to the
        /// current map style of the map.
        /// </summary>
        public bool IsCurrentMapStyle { get; set; }

        /// <summary>
        /// If this field is true, a new item was chosen by the user.
        /// </summary>
        public bool SetNewItem { get; set; }
    }
}
