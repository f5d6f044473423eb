/*
 * Event data for components deleted from a takeoff entity: holds the entity and the list of
 * removed components, fixed at construction.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Common.Events
{
    public class DeleteComponentEventArgs : EventArgs
    {
        private Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity mTakeoffEntity = null;
        private IList<Autodesk.Takeoff.Common.Interfaces.ITakeoffComponent> mDeletedComponents = null;

        /// <summary>
        /// The list reference is kept as passed, not copied, and may be null; handlers read the
        /// same instance the caller built.
        /// </summary>
        public DeleteComponentEventArgs(Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity takeoffEntity, IList<Autodesk.Takeoff.Common.Interfaces.ITakeoffComponent> deletedComponents)
        {
            mTakeoffEntity = takeoffEntity;
            mDeletedComponents = deletedComponents;
        }

        public Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity TakeoffEntity
        {
            get { return mTakeoffEntity; }
        }

        public IList<Autodesk.Takeoff.Common.Interfaces.ITakeoffComponent> DeletedComponents
        {
            get { return mDeletedComponents; }
        }
    }
}
