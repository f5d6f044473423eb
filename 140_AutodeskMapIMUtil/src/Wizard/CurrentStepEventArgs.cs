using System;

namespace Autodesk.Map.IM.Util.Wizard
{
    /// <summary>
    /// Provides the data for the <see cref="WizardForm.CurrentStepChanged"/> event.
    /// </summary>
    public class CurrentStepEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the value passed to SetStep unchanged. It is not range-checked, so it can be
        /// negative or past the last page.
        /// </summary>
        private int _step;
        /// <summary>
        /// Initializes a new instance of the <see cref="CurrentStepEventArgs"/> class.
        /// </summary>
        /// <param name="step">The current step.</param>
        public CurrentStepEventArgs(int step)
        {
            _step = step;
        }
        /// <summary>
        /// Gets the step number.
        /// </summary>
        public int Step
        {
            get
            {
                return _step;
            }
        }
    }
}
