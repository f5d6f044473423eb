/*
 * Event data pairing a takeoff entity with a double complexity value; both are set once in the
 * constructor and are only readable afterwards.
 */
using System;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    public class ComplexityModifyEventArgs : EventArgs
    {
        private ITakeoffEntity mEntity = null;
        private double mValue = 0;

        public ComplexityModifyEventArgs(ITakeoffEntity entity, double value)
        {
            mEntity = entity;
            mValue = value;
        }

        public double Value
        {
            get { return mValue; }
        }

        public ITakeoffEntity TakeoffEntity
        {
            get { return mEntity; }
        }
    }
}
