/*
 * Carries a progress bar's current value and maximum, on top of the Forms cancel-event arguments.
 */
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.OracleDataImport.Events
{
    public class ProgressBarInfoEventArgs : CancelEventArgs
    {
        public int value;
        public int max;
        public ProgressBarInfoEventArgs()
        {}
    }
}
