namespace Autodesk.Map.IM.Plot.Components
{
    using System;

    /// <summary>
    /// The exception class that is thrown when a plot operation is attepmted while another capturing is beign performed
    /// </summary>
    [Serializable]
    public class CapturingInProgressException : PlotComponentException
    {
        /// <summary>
        /// Signals a second capture was requested while one is running; callers should wait or
        /// abort rather than retry at once.
        /// </summary>
        public CapturingInProgressException()
        {
        }

        public CapturingInProgressException(string message)
            : base(message)
        {
        }
    }
}
