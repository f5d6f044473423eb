/*
 * Event data for an unassign operation, carrying two entity lists: the unassigned entities and
 * their target entities.
 */
namespace Autodesk.Takeoff.Common.Events
{
    using Autodesk.Takeoff.Common.Interfaces;
    using System;
    using System.Collections.Generic;

    public class EntityUnassignedEventArgs : EventArgs
    {
        private IList<ITakeoffEntity> mUnassignedEntities;
        private IList<ITakeoffEntity> mUnassignedTargetEntities;

        /// <summary>
        /// Both lists are stored as given; nothing checks that they are non-null or that their
        /// lengths or orders match.
        /// </summary>
        public EntityUnassignedEventArgs(IList<ITakeoffEntity> entities, IList<ITakeoffEntity> targetEntities)
        {
            this.mUnassignedEntities = entities;
            this.mUnassignedTargetEntities = targetEntities;
        }

        public IList<ITakeoffEntity> UnassignedEntities
        {
            get
            {
                return this.mUnassignedEntities;
            }
        }

        public IList<ITakeoffEntity> UnassignedTargetEntities
        {
            get
            {
                return this.mUnassignedTargetEntities;
            }
        }
    }
}
