/*
 * Event data pairing a takeoff entity with an integer symbol size; both are fixed at construction
 * and exposed read-only, with no range or null check on either value.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Common.Events
{
    public class SymbolSizeModifiedEventArgs : EventArgs
    {
        private int mSymbolSize;
        private ITakeoffEntity mTakeoffEntity;
       
        public SymbolSizeModifiedEventArgs(ITakeoffEntity takeoffEntity, int symbolSize)
        {
            mTakeoffEntity = takeoffEntity;
            mSymbolSize = symbolSize;
        }

        public int SymbolSize
        {
            get { return mSymbolSize; }
        }

        public ITakeoffEntity TakeoffEntity 
        {
            get { return this.mTakeoffEntity; }
        }
    }
}
