/*
 * Holds the entity list and the boolean flag sent with an entity-lock request; both are fixed at
 * construction and read through getters.
 */
using System.Collections.Generic;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class TakeoffEntityLockedCmdContext : CmdContext
    {
        IList<ITakeoffEntity> mSourceEntities;
        private bool mIsOnlyLockOnCurrentSectionObject;

        public TakeoffEntityLockedCmdContext(IList<ITakeoffEntity> entities, bool isOnlyLockOnCurrentSectionObject)
        {
           // The caller's list reference is stored, not copied, so later changes to that list show
           // through SoureceEntities.
           mSourceEntities = entities;
            mIsOnlyLockOnCurrentSectionObject = isOnlyLockOnCurrentSectionObject;
        }

        public IList<ITakeoffEntity> SoureceEntities
        {
            get { return mSourceEntities; }
        }

        public bool IsOnlyLockOnCurrentSectionObject
        {
            get { return mIsOnlyLockOnCurrentSectionObject; }
        }
    }
}
