/*
 * Event data listing the takeoff entities to locate, held as the caller's list without copying.
 */
#region

using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

#endregion

namespace Autodesk.Takeoff.Common.Events
{
    public class LocateObjectEventArgs : EventArgs
    {
        #region public methods

        public LocateObjectEventArgs(IList<ITakeoffEntity> entities)
        {
            mLocatedEntities = entities;
        }

        #endregion

        #region private members

        /// <summary>
        /// May be null or empty, because the constructor stores its argument unchecked.
        /// </summary>
        private IList<ITakeoffEntity> mLocatedEntities;

        #endregion

        #region properties

        public IList<ITakeoffEntity> LocatedEntities
        {
            get { return mLocatedEntities; }
        }

        #endregion
    }
}
