using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    /// <summary>
    ///     Event Args used for Copy, Paste and Move events on Takeoffs Entities
    /// </summary>
    public class PasteEntityEventArgs : System.EventArgs
    {
        /// <summary>
        /// Both references are stored as given; NewParent may be null, because the constructor does
        /// not check it.
        /// </summary>
        private ITakeoffEntity mPastedEntity;
        private ITakeoffEntity mNewParent;

        /// <summary>
        /// Constructor initializing with Pasted takeoff entity and its new parent
        /// </summary>
        /// <param name="pastedEntity">Pasted take off entity</param>
        /// <param name="newParent">Move entity new parent</param>
        public PasteEntityEventArgs(ITakeoffEntity pastedEntity,
                                    ITakeoffEntity newParent)
        {
            mPastedEntity = pastedEntity;
            mNewParent = newParent;
        }

        /// <summary>
        /// Gets the takeoff entity pasted.
        /// </summary>
        /// <value>The takeoff entity that was pasted..</value>
        public ITakeoffEntity PastedEntity
        {
            get { return mPastedEntity; }
        }

        /// <summary>
        /// Gets the new parent of takeoff entity.
        /// </summary>
        /// <value>The new parent of the takeoff entity.</value>
        public ITakeoffEntity NewParent
        {
            get { return mNewParent; }
        }
    }
}
