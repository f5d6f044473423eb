/*
 * Event data naming the one takeoff entity being edited, exposed as EditingEntity and fixed at
 * construction.
 */
#region

using System;
using Autodesk.Takeoff.Common.Interfaces;

#endregion

namespace Autodesk.Takeoff.Common.Events
{
    public class EntityEditingEventArgs : EventArgs
    {
        #region public methods

        public EntityEditingEventArgs(ITakeoffEntity entity)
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

        public ITakeoffEntity EditingEntity
        {
            get { return mEntity; }
        }

        #endregion
    }
}
