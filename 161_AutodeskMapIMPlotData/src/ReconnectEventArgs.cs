using System;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Provides event arguments for the reconnect event
    /// </summary>
    public class ReconnectEventArgs : EventArgs
    {
        /// <summary>
        /// Defaults to false, so the reconnect step proceeds unless a handler sets Cancel to true.
        /// </summary>
        private bool cancel;

        /// <summary>
        /// Gets or sets a value indicating whether the reconnecting step should be cancelled.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return cancel;
            }

            set
            {
                cancel = value;
            }
        }
    }
}
