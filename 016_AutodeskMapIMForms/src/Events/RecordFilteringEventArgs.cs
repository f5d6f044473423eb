/*
 * Event data with a filter string, its FilterMode and its FilterExecutionSource, which starts as
 * Undefined until the raiser sets it.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class RecordFilteringEventArgs : EventArgs
    {
        public string Filter;
        public FilterExecutionSource FilterExecutionSource;
        public FilterMode FilterMode;

        public RecordFilteringEventArgs()
        {
            this.FilterExecutionSource = Autodesk.Map.IM.Forms.FilterExecutionSource.Undefined;
        }
    }
}
