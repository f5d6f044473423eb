using System;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// Encapsulates the arguments to an event raised when the progress has ended.
    ///
    /// Used in relation to native Pelvotor progress.
    /// </summary>
    /// <seealso cref="Application.ProgressEnded">Application.ProgressEnded Event.</seealso>
    public class ProgressEndedEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor is internal, so only this assembly creates these arguments; the class
        /// carries no data.
        /// </summary>
        internal ProgressEndedEventArgs()
        {
        }
    }
}
