using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    /// <summary>
    /// EventArgs for event EntitiesCopied
    /// </summary>
    public class EntitiesCopiedEventArgs : EventArgs
    {
        /// <summary>
        /// Held by reference; the list is not copied.
        /// </summary>
        private IList<ITakeoffEntity> mCopiedEntities;

        /// <summary>
        /// Initialize a new instance of EntitiesCopiedEventArgs
        /// </summary>
        /// <param name="copiedEntities">The entities that have been copied</param>
        public EntitiesCopiedEventArgs(IList<ITakeoffEntity> copiedEntities)
        {
            mCopiedEntities = copiedEntities;
        }

        /// <summary>
        /// The entity that has been copied
        /// </summary>
        public IList<ITakeoffEntity> CopiedEntities
        {
            get
            {
                return this.mCopiedEntities;
            }
        }
    }

}
