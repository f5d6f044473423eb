/*
 * Event data carrying a single takeoff entity, fixed at construction and exposed read-only; null
 * is accepted.
 */
using System;

namespace Autodesk.Takeoff.Common.Events
{
    public class ModifyComponentEventArgs : EventArgs
    {
        private Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity mTakeoffEntity = null;

        public ModifyComponentEventArgs(Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity takeoffEntity)
        {
            mTakeoffEntity = takeoffEntity;
        }

        public Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity TakeoffEntity
        {
            get { return mTakeoffEntity; }
        }
    }
}
