/*
 * Event data listing newly created takeoff entities, built either from a whole list or from a
 * single entity.
 */
#region

using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

#endregion

namespace Autodesk.Takeoff.Common.Events
{
    public class CreateEntityEventArgs : EventArgs
    {
        #region public methods

        public CreateEntityEventArgs(IList<ITakeoffEntity> entities)
        {
            // The list is kept as given, not copied, and may be null.
            mNewTakeoffEntities = entities;
        }

        public CreateEntityEventArgs(ITakeoffEntity entity)
        {
            // The field is always null at this point, so a new one-element list is always created.
            if (mNewTakeoffEntities == null)
            {
                mNewTakeoffEntities = new List<ITakeoffEntity>();
            }
            mNewTakeoffEntities.Add(entity);
        }

        #endregion

        #region private members

        private IList<ITakeoffEntity> mNewTakeoffEntities;

        #endregion

        #region properties

        public IList<ITakeoffEntity> NewTakeoffEntities
        {
            get { return mNewTakeoffEntities; }
        }

        #endregion
   }
}
