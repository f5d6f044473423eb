using System;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
    /// <summary>
    /// The outcome of a <see cref="ProgressBar"/>'s worker: whether it succeeded and the exception it
    /// threw. A handler that deals with the exception sets ExceptionHandled, else the bar logs it.
    /// </summary>
    public class ProgressBarEventArgs : EventArgs
    {
        public ProgressBarEventArgs(bool succeeded, System.Exception ex)
        {
            Succeeded = succeeded;
            Exception = ex;
        }

        public bool Succeeded { get; }

        public System.Exception Exception { get; }

        public bool ExceptionHandled { get; set; }
    }
}
