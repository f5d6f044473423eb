/*
 * Event data wrapping a single IComparisonResult, passed in the constructor and exposed read-only.
 */
namespace Autodesk.Takeoff.Common.Events.Documents
{
    using Autodesk.Takeoff.Common.Interfaces.Data;
    using System;

    public class ComparisonResultEventArgs : EventArgs
    {
        private IComparisonResult mResult;

        public ComparisonResultEventArgs(IComparisonResult result)
        {
            this.mResult = result;
        }

        public IComparisonResult ComparisonResult
        {
            get
            {
                return this.mResult;
            }
        }
    }
}
