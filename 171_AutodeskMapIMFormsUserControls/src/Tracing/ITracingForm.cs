using System;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
    /// <summary>
    /// Window that hosts a tracing container; Closed is raised when it closes, and Dispose releases
    /// it.
    /// </summary>
    public interface ITracingForm : IDisposable
    {
        /// <summary>
        /// Must be set before Show, so the form has a controller to run traces with.
        /// </summary>
        AbstractTracingController AbstractTracingController { get; set; }

        ITracingContainer TracingContainer { get; }

        /// <summary>
        /// Raised when the user accepts the trace setup.
        /// </summary>
        event ConfirmedEventHandler Confirmed;

        event EventHandler<EventArgs> Closed;


        void Show();

        /// <summary>
        /// Brings this form to the front and gives it focus. 
        /// In contrary to <see cref="Activate"/> this method works even if the form is behind a modal dialog.
        /// </summary>
        void BringToFront();
    }
}
