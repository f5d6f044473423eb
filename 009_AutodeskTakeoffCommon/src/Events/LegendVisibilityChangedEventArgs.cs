/*
 * Event data holding the list of section href strings passed in; SectionHrefs returns that same
 * list reference, null included.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    public class LegendVisibilityChangedEventArgs : EventArgs
    {
        private IList<string> mSecHrefs;

        public LegendVisibilityChangedEventArgs(IList<string> secHrefs)
        {
            mSecHrefs = secHrefs;
        }

        public IList<string> SectionHrefs
        {
            get { return mSecHrefs; }
        }
    }
}
