using System.Collections.Generic;

using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Carries the entities to show or hide and the visibility they take.
    /// </summary>
    public class TakeoffEntityVisibleCmdContext : CmdContext
    {
        private IList<ITakeoffEntity> mSourceEntities;
        private bool mNewState;

        /// <summary>
        /// The last flag is given by the callers, like the lock context's current-section flag;
        /// nothing reads it.
        /// </summary>
        public TakeoffEntityVisibleCmdContext(IList<ITakeoffEntity> sourceEntities, bool newState, bool isOnlyOnCurrentSectionObject)
        {
            mSourceEntities = sourceEntities;
            mNewState = newState;
        }

        public IList<ITakeoffEntity> SourceEntities
        {
            get { return mSourceEntities; }
        }

        public bool NewState
        {
            get { return mNewState; }
        }
    }
}
