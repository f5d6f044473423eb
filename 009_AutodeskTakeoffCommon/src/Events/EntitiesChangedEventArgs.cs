/*
 * Event data holding the list of takeoff entities that changed; it is stored by reference as
 * passed, so it may be null or empty.
 */
#region

using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

#endregion

namespace Autodesk.Takeoff.Common.Events
{
    public class EntitiesChangedEventArgs : EventArgs
    {
        #region public methods

        public EntitiesChangedEventArgs(IList<ITakeoffEntity> changedEntities)
        {
            mChangedEntities = changedEntities;
        }
        
        #endregion

        #region private members
        
        /// <summary>
        /// Read-only after construction, since there is no setter.
        /// </summary>
        private IList<ITakeoffEntity> mChangedEntities;

        #endregion

        #region properties
        
        public IList<ITakeoffEntity> ChangedEntities
        {
            get { return mChangedEntities; }
        }

        #endregion
    }
}
