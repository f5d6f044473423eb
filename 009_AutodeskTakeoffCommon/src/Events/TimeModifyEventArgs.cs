/*
 * Event data listing the takeoff entities whose time values were modified, held as the caller's
 * list.
 */
#region

using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

#endregion

namespace Autodesk.Takeoff.Common.Events
{
    public class TimeModifyEventArgs : EventArgs
    {
        #region public methods

        public TimeModifyEventArgs(IList<ITakeoffEntity> takeoffItems)
        {
            mTakeoffItems = takeoffItems;
        }

        #endregion

        #region private members

        /// <summary>
        /// Held as passed; TakeoffItems returns this same list.
        /// </summary>
        private IList<ITakeoffEntity> mTakeoffItems;

        #endregion

        #region properties

        public IList<ITakeoffEntity> TakeoffItems
        {
            get { return mTakeoffItems; }
        }

        #endregion
    }
}
