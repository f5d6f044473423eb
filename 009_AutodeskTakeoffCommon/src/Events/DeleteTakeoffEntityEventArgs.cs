/*
 * Event data listing deleted takeoff entities, built either from a whole collection or from one
 * entity wrapped in a new list.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Common.Events
{
    public class DeleteTakeoffEntityEventArgs : EventArgs
    {
        private ICollection<Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity> mDeletedEntities;

        /// <summary>
        /// The collection is stored by reference and may be null.
        /// </summary>
        public DeleteTakeoffEntityEventArgs(ICollection<Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity> entities)
        {
            mDeletedEntities = entities;
        }

        public DeleteTakeoffEntityEventArgs(Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity entity)
        {
            if (mDeletedEntities == null)
            {
                mDeletedEntities = new List<Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity>();
            }

            // A null entity is still added, giving a one-element list that holds null.
            mDeletedEntities.Add(entity);
        }

        public ICollection<Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity> DeletedEntities
        {
            get { return mDeletedEntities; }
        }

    }
}
