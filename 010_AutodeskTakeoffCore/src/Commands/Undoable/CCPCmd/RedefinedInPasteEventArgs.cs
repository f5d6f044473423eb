namespace Autodesk.Takeoff.Core.Commands.Undoable.CCPCmd
{
    using System;
    using Autodesk.Takeoff.Common.Interfaces;

    /// <summary>
    /// Event args for the event when flexibly definition changed in cut and paste.
    /// </summary>
    internal class RedefinedInPasteEventArgs : EventArgs
    {
        /// <summary>
        /// The ITakeoffEntity which changed the flexible definition.
        /// </summary>
        private ITakeoffEntity mOldEntity;

        /// <summary>
        /// The new flexible definition entity.
        /// </summary>
        private ITakeoffEntity mNewEntity;

        /// <summary>
        /// Initializes a new instance of the <see cref="RedefinedInPasteEventArgs" /> class.
        /// </summary>
        /// <param name="oldEntity">The ITakeoffEntity which changed the flexible definition.</param>
        /// <param name="newEntity">The new flexible definition entity.</param>
        internal RedefinedInPasteEventArgs(ITakeoffEntity oldEntity, ITakeoffEntity newEntity)
        {
            // Both references are stored as given; either may be null, and nothing here checks
            // them.
            mOldEntity = oldEntity;
            mNewEntity = newEntity;
        }

        /// <summary>
        /// Gets the ITakeoffEntity which changed the flexible definition
        /// </summary>
        /// <value>The ITakeoffEntity which changed the flexible definition</value>
        internal ITakeoffEntity OldEntity
        {
            // Read-only; the payload cannot change after it is built, so every handler of one
            // event sees the same pair.
            get
            {
                return this.mOldEntity;
            }
        }

        /// <summary>
        /// Gets The new flexible definition entity
        /// </summary>
        /// <value>The new flexible definition entity</value>
        internal ITakeoffEntity NewEntity
        {
            get
            {
                return this.mNewEntity;
            }
        }
    }
}
