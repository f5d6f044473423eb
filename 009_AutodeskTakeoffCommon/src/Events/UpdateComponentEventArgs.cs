/*
 * Event data carrying a single takeoff entity, set once in the constructor; it has the same shape
 * as ModifyComponentEventArgs.
 */
using System;

namespace Autodesk.Takeoff.Common.Events
{
    public class UpdateComponentEventArgs : EventArgs
    {
        private Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity mTakeoffEntity = null;

        public UpdateComponentEventArgs(Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity takeoffEntity)
        {
            mTakeoffEntity = takeoffEntity;
        }

        public Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity TakeoffEntity
        {
            get { return mTakeoffEntity; }
        }
    }
}
