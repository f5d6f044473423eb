using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Carries the entity being dropped to the command handler. The entity may be null; this class
    /// does not check it.
    /// </summary>
    public class DragDropEntityCmdContext : CmdContext
    {
        #region Properties
        private ITakeoffEntity mDropEntity;
        /// <summary>
        /// Gets drop entity
        /// </summary>
        public ITakeoffEntity DropEntity
        {
            get { return mDropEntity; }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dropEntity">entity to drop for the command</param>
        public DragDropEntityCmdContext(ITakeoffEntity dropEntity)
        {
            mDropEntity = dropEntity;
        }
        #endregion
    }
}
