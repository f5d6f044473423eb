using System;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Event arguments for events signalling a change of the capture state.
    /// </summary>
    public class CaptureStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// boolean to store if the state is valid.
        /// </summary>
        private readonly bool isValid;

        /// <summary>
        /// creates a CaptureStateChangedEventArgs object.
        /// </summary>
        /// <param name="isValid">If the state is valid.</param>
        public CaptureStateChangedEventArgs(bool isValid)
        {
            // Stored once; the event data cannot change after it is raised.
            this.isValid = isValid;
        }
        /// <summary>
        /// Returns if the state is valid.
        /// </summary>
        public bool IsValid
        {
            // Read-only, so one handler cannot alter the value other handlers see.
            get
            {
                return isValid;
            }
        }
    }
}
