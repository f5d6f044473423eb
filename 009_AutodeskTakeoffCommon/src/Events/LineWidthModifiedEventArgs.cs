/*
 * Event data pairing a takeoff entity with a double line width; both are set in the constructor
 * and are read-only afterwards.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    public class LineWidthModifiedEventArgs : EventArgs
    {
        private double mLineWidth;
        private ITakeoffEntity mTakeoffEntity;

        public LineWidthModifiedEventArgs(ITakeoffEntity takeoffEntity, double lineWidth)
        {
            mLineWidth = lineWidth;
            mTakeoffEntity = takeoffEntity;
        }

        public double LineWidth
        {
            get { return mLineWidth; }
        }

        public ITakeoffEntity TakeoffEntity
        {
            get { return mTakeoffEntity; }
        }
    }
}
