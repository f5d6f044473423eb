/*
 * Event data pairing a list of takeoff entities with a new name string, both fixed at
 * construction.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    public class WBSModifyEventArgs : EventArgs
    {
        private string mNewName = String.Empty;
        private IList<ITakeoffEntity> mTakeoffEntities;

        public WBSModifyEventArgs(IList<ITakeoffEntity> takeoffEntities, string newName)
        {
            // The constructor overwrites the empty-string default, so a null name passed in stays
            // null.
            mNewName = newName;
            mTakeoffEntities = takeoffEntities;
        }

        public string NewName
        {
            get { return mNewName; }
        }

        public IList<ITakeoffEntity> TakeoffEntities
        {
            get { return mTakeoffEntities; }
        }
    }
}
