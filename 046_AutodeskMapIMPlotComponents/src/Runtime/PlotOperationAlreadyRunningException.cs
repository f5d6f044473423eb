/*
 * Signals that a plot operation cannot start because another one is already running. The message
 * comes from resource strings and, when it is known, the running operation's caption.
 */
using System;

namespace Autodesk.Map.IM.Plot.Components.Runtime
{
    /// <summary>
    /// Exception thrown when a plot command is attempted while another plot command is running.
    /// </summary>
    [Serializable]
    public class PlotOperationAlreadyRunningException : PlotComponentException
    {
        private static string CreateExceptionMessage(IPltOperation runningOperation)
        {
            // A null operation gives the general message; otherwise the caption is inserted into
            // the format string.
            if (runningOperation == null) return Properties.Resources.MsgPlotOperationAlreadyRunning;
            return string.Format(Properties.Resources.MsgPlotOperationAlreadyRunningCaption,
                                runningOperation.Caption);
        }


        /// <summary>
        /// Because the error flag is true, any compiled call to this constructor is a compile
        /// error.
        /// </summary>
        [Obsolete("Don't call this ctor directly - only used for Serialization", true)]
        public PlotOperationAlreadyRunningException()
        {
        }


        public PlotOperationAlreadyRunningException(IPltOperation runningOperation)
            : base(CreateExceptionMessage(runningOperation))
        {
        }
    }
}
