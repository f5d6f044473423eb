/*
 * Carries a moved entity with its old and new parent as a read-only command context.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    class TakeoffEntityMoveCmdContext : CmdContext
    {

        // A entity which to be moved
        private ITakeoffEntity mMovedEnity;
        private ITakeoffEntity mOldParent;
        private ITakeoffEntity mNewParent;

        /// <summary>
        /// The constructor is private, so only code inside this class can create an instance; the
        /// three fields are set once here and only read through getters.
        /// </summary>
        private TakeoffEntityMoveCmdContext(ITakeoffEntity moved, ITakeoffEntity oldP, ITakeoffEntity newP)
        {
            mMovedEnity = moved;
            mOldParent = oldP;
            mNewParent = newP;
        }

        public ITakeoffEntity MovedEntity { get { return mMovedEnity; } }

        public ITakeoffEntity OldParent { get { return mOldParent; } }


        public ITakeoffEntity NewParent { get { return mNewParent; } }
    }
}
