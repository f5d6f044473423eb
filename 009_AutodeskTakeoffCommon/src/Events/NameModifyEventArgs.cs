using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    /// <summary>
    /// EventArgs for event FolderNameModified and ItemNameModified
    /// </summary>
    public class NameModifyEventArgs : EventArgs
    {
        /// <summary>
        /// The list is kept by reference, so later changes by the sender are seen by handlers.
        /// </summary>
        private IList<ITakeoffEntity> mTakeoffEntities;

        /// <summary>
        /// Initialize a new instance of NameModifyEventArgs
        /// </summary>
        /// <param name="takeoffEntities">The entities that have been renamed</param>
        public NameModifyEventArgs(IList<ITakeoffEntity> takeoffEntities)
        {
            mTakeoffEntities = takeoffEntities;
        }

        /// <summary>
        /// The entity that has been renamed
        /// </summary>
        public IList<ITakeoffEntity> TakeoffEntities
        {
            get
            {
                return this.mTakeoffEntities;
            }
        }
    }


}
