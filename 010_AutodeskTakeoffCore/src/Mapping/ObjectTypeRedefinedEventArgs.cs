using System;

using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Mapping
{
    /// <summary>
    /// Carries the entity whose object type was redefined. The entity is stored as passed,
    /// including null.
    /// </summary>
    public class ObjectTypeRedefinedEventArgs : EventArgs
    {
        private ITakeoffEntity mTakeoffEntity;

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectTypeRedefinedEventArgs"/> class.
        /// </summary>
        /// <param name="e">The Takeoff Entity</param>
        public ObjectTypeRedefinedEventArgs(ITakeoffEntity e)
        {
            mTakeoffEntity = e;
        }

        /// <summary>
        /// Gets the redefined entity.
        /// </summary>
        public ITakeoffEntity RedefinedEntity
        {
            get
            {
                return mTakeoffEntity;
            }
        }
    }
}
