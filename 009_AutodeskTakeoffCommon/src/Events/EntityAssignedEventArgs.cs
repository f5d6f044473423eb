/*
 * Event data carrying the two entity lists given to the constructor and exposing them read-only.
 * The list references are stored as passed, so later changes to those lists show through, and a
 * null list comes back as null.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Common.Events
{
    public class EntityAssignedEventArgs : EventArgs
    {
        private IList<ITakeoffEntity> mAssignedEntities;
        private IList<ITakeoffEntity> mAssignedTargetEntities;

        public EntityAssignedEventArgs(IList<ITakeoffEntity> entities, IList<ITakeoffEntity> targetEntities)
        {
            mAssignedEntities = entities;
            mAssignedTargetEntities = targetEntities;
        }

        public IList<ITakeoffEntity> AssignedEntities
        {
            get { return mAssignedEntities; }
        }

        public IList<ITakeoffEntity> AssignedTargetEntities
        {
            get { return mAssignedTargetEntities; }
        }
    }
}
