using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Takeoff Entity WBS Modify Context
    /// </summary>
    public class TakeoffEntityWBSModifyContext : CmdContext
    {
        private ITakeoffEntity mEntity;
        private string mNewName;

        /// <summary>
        /// Creates a new instance of TakeoffEntityWBSModifyContext.
        /// </summary>
        public TakeoffEntityWBSModifyContext(ITakeoffEntity entity, string newName)
        {
            // Neither value is checked, so a null entity or name is passed on to the handler as
            // given.
            mEntity = entity;
            mNewName = newName;
        }

        /// <summary>
        /// Takeoff Entity.
        /// </summary>
        public ITakeoffEntity Entity
        {
            get { return mEntity; }
        }

        /// <summary>
        /// New Name.
        /// </summary>
        public string NewName
        {
            get { return mNewName; }
        } 
    }
}
