using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    /// <summary>
    /// EventArgs for event EntityMoved
    /// </summary>
    public class MoveEntityEventArgs : EventArgs
    {
        /// <summary>
        /// Maps each moved entity to the parent it had before the move, since moved entities need
        /// not share one old parent.
        /// </summary>
        private Dictionary<ITakeoffEntity, ITakeoffEntity> mOldParent;
        private IList<ITakeoffEntity> mMovedEntities;
        /// <summary>
        /// All moved entities share this single new parent.
        /// </summary>
        private ITakeoffEntity mNewParent;

        /// <summary>
        /// Initialize a new instance of MoveEntityEventArgs
        /// </summary>
        /// <param name="movedEntities">Folders or Items that move</param>
        /// <param name="newParent">New folder</param>
        /// <param name="oldParent">Old folder</param>
        public MoveEntityEventArgs(IList<ITakeoffEntity> movedEntities, ITakeoffEntity newParent, Dictionary<ITakeoffEntity, ITakeoffEntity> oldParent)
        {
            mMovedEntities = movedEntities;
            mNewParent = newParent;
            mOldParent = oldParent;
        }
        /// <summary>
        /// Old folder
        /// </summary>
        public Dictionary<ITakeoffEntity, ITakeoffEntity> OldParent
        {
            get
            {
                return this.mOldParent;
            }
        }
        /// <summary>
        /// Folder or Item that move
        /// </summary>
        public IList<ITakeoffEntity> MovedEntities
        {
            get
            {
                return this.mMovedEntities;
            }
        }
        /// <summary>
        /// New folder
        /// </summary>
        public ITakeoffEntity NewParent
        {
            get
            {
                return this.mNewParent;
            }
        }
    }

}
