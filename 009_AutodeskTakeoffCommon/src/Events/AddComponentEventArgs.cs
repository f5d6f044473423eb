/*
 * Event data for components added to a takeoff entity: carries the owning entity and the list of
 * new components, both read-only after construction.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Common.Events
{
    public class AddComponentEventArgs : EventArgs
    {
        private Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity mTakeoffEntity = null;
        private IList<Autodesk.Takeoff.Common.Interfaces.ITakeoffComponent> mNewComponents = null;

        /// <summary>
        /// Both arguments are stored as given with no null check or copy, so a later change to the
        /// list is seen by every handler.
        /// </summary>
        public AddComponentEventArgs(Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity takeoffEntity, IList<Autodesk.Takeoff.Common.Interfaces.ITakeoffComponent> newComponents)
        {
            mNewComponents = newComponents;
            mTakeoffEntity = takeoffEntity;
        }

        public Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity Owner
        {
            get { return mTakeoffEntity; }
        }

        public IList<Autodesk.Takeoff.Common.Interfaces.ITakeoffComponent> Components
        {
            get { return mNewComponents; }
        }
    }
}
