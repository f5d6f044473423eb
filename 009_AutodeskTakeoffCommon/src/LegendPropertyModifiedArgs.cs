/*
 * Event data pairing a contextual toolbar control identifier with an integer value, both fixed at
 * construction.
 */
using System;

namespace Autodesk.Takeoff.Common
{
    public class LegendPropertyModifiedArgs : EventArgs
    {
        Autodesk.Takeoff.Common.Interfaces.ContextualToolbarControlIdentify mIdentify;
        int mValue;

        public LegendPropertyModifiedArgs(Autodesk.Takeoff.Common.Interfaces.ContextualToolbarControlIdentify identity, int value)
        {
            this.mIdentify = identity;
            this.mValue = value;
        }

        public Autodesk.Takeoff.Common.Interfaces.ContextualToolbarControlIdentify Identify { get { return mIdentify; } }
        public int Value { get { return mValue; } }
    }
}
