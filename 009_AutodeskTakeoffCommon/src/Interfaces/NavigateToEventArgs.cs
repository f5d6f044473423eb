/*
 * Event data carrying one integer navigation target, set in the constructor and read-only
 * afterwards.
 */
using System;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public class NavigateToEventArgs : EventArgs
    {
        private int mNavigateTo;

        public NavigateToEventArgs(int navigateTo)
        {
            mNavigateTo = navigateTo;
        }

        public int NavigateTo
        {
            get { return mNavigateTo; }
        }
    }
}
