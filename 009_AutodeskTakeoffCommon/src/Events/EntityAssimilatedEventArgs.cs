/*
 * Event data carrying the takeoff items reported as assimilated; it holds ITakeoffItem, where the
 * other entity events here use ITakeoffEntity.
 */
#region

using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

#endregion

namespace Autodesk.Takeoff.Common.Events
{
    public class EntityAssimilatedEventArgs : EventArgs
    {
        #region public methods

        public EntityAssimilatedEventArgs(IList<ITakeoffItem> entities)
        {
            mAssimilatedEntities = entities;
        }

        #endregion

        #region private members

        /// <summary>
        /// Holds the caller's list reference, not a copy.
        /// </summary>
        private IList<ITakeoffItem> mAssimilatedEntities;

        #endregion

        #region properties

        public IList<ITakeoffItem> AssimilatedEntities
        {
            get { return mAssimilatedEntities; }
        }

        #endregion
    }
}
