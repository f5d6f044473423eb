/*
 * Event data listing the takeoff entities whose remarks were modified, held as the caller's list.
 */
#region

using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

#endregion

namespace Autodesk.Takeoff.Common.Events
{
    public class RemarksModifyEventArgs : EventArgs
    {
        #region public methods

        public RemarksModifyEventArgs(IList<ITakeoffEntity> takeoffEntities)
        {
            mTakeoffEntities = takeoffEntities;
        }

        #endregion

        #region private members

        /// <summary>
        /// May be null or empty, because the constructor stores its argument unchecked.
        /// </summary>
        private IList<ITakeoffEntity> mTakeoffEntities;

        #endregion

        #region properties

        public IList<ITakeoffEntity> TakeoffEntities
        {
            get { return mTakeoffEntities; }
        }

        #endregion
    }
}
