#region

using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

#endregion

namespace Autodesk.Takeoff.Common.Events
{
    /// <summary>
    /// Event args to use with an event whose meaning is that the takeoff entities or their 
    /// markups where modified and then their time of last modify should get updated.
    /// </summary>
    public class SetLastModifiedTimeEventArgs : EventArgs
    {
        #region public methods

        /// <summary>
        /// The entities whose last-modified time should be updated. The list is held as passed.
        /// </summary>
        public SetLastModifiedTimeEventArgs(IList<ITakeoffEntity> timeChangedEntities)
        {
            mTimeChangedEntities = timeChangedEntities;
        }

        #endregion

        #region private members

        private IList<ITakeoffEntity> mTimeChangedEntities;

        #endregion

        #region properties

        public IList<ITakeoffEntity> Entities
        {
            get { return mTimeChangedEntities; }
        }

        #endregion
    }
}
