/*
 * Event data naming the one takeoff entity that was expanded, exposed as ExpandedEntity and fixed
 * at construction.
 */
#region

using System;
using Autodesk.Takeoff.Common.Interfaces;

#endregion

namespace Autodesk.Takeoff.Common.Events
{
    public class EntityExpandedEventArgs : EventArgs
    {
        #region public methods

        public EntityExpandedEventArgs(ITakeoffEntity entity)
        {
            mEntity = entity;
        }

        #endregion

        #region private members

        /// <summary>
        /// Holds whatever the sender passed, null included, since nothing checks it.
        /// </summary>
        private ITakeoffEntity mEntity;

        #endregion

        #region properties

        public ITakeoffEntity ExpandedEntity
        {
            get { return mEntity; }
        }

        #endregion
    }
}
