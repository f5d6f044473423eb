/*
 * Event data carrying a list of takeoff entities, stored by reference without a copy and exposed
 * read-only.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    public class ObjectPropertyModifyEventArgs : EventArgs
    {
        private IList<ITakeoffEntity> mEntities = null; 
        public ObjectPropertyModifyEventArgs(IList<ITakeoffEntity> entities)
        {
            mEntities = entities;
        }

        public IList<ITakeoffEntity> TakeoffEntities
        {
            get { return mEntities; }
        }

    }
}
