/*
 * Event data that carries one takeoff entity, stored as given, including null, and exposed
 * read-only.
 */
using System;

namespace Autodesk.Takeoff.Common.Events
{
    public class EntityEventArgs : EventArgs
    {
        private Interfaces.ITakeoffEntity mEntity;

        public EntityEventArgs(Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity entity)
        {
            mEntity = entity;
        }

        public Interfaces.ITakeoffEntity Entity
        {
            get { return mEntity; }
        }
    }
}
