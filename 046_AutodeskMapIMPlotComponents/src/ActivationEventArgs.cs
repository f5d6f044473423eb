using System;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Event arguments describing a change of the activation state.
    /// </summary>
    public class ActivationEventArgs : EventArgs
    {
        /// <summary>
        /// Set once by the constructor and exposed read-only through ToActive, so a handler cannot
        /// change the state it reports.
        /// </summary>
        private bool newIsActive;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivationEventArgs"/> class.
        /// </summary>
        /// <param name="newIsActive">The new activation state.</param>
        public ActivationEventArgs(bool newIsActive)
        {
            this.newIsActive = newIsActive;
        }

        /// <summary>
        /// Gets a value indicating whether the new state is active.
        /// </summary>
        public bool ToActive
        {
            get { return newIsActive; }
        }
    }
}
