/*
 * Event data that carries one identifier string, stored as given and exposed read-only.
 */
using System;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public class ToolInitializingEventArgs : System.EventArgs
    {
        private string mIdentify;

        public ToolInitializingEventArgs(string identify)
        {
            mIdentify = identify;
        }

        public string Identify
        {
            get { return mIdentify; }
        }
    }
}
