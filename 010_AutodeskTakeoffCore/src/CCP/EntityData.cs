using System;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CCP
{
    /// <summary>
    /// An internal data structure that is used in the copy paste operation
    /// </summary>
    [Serializable]
    internal class EntityData
    {
        private ITakeoffEntity mEntity;
        private int mParentDatabaseID;

        public EntityData(ITakeoffEntity entity, int parentDatabaseID)
        {
            this.mEntity = entity;
            this.mParentDatabaseID = parentDatabaseID;
        }

        public ITakeoffEntity Entity
        {
            get
            {
                return this.mEntity;
            }
        }

        /// <summary>
        /// This is provide some helpful infomation that bind the node with its parent node id, which sometimes hepls.
        /// </summary>
        public int ParentDatabaseID
        {
            get
            {
                return this.mParentDatabaseID;
            }
        }
    }
}
