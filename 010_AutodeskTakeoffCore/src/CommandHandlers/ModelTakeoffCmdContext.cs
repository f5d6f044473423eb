using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Model Takeoff Cmd Context
    /// </summary>
    public class ModelTakeoffCmdContext : CmdContext
    {
        /// <summary>
        /// Creates a new instance of ModelTakeoffCmdContext.
        /// </summary>
        public ModelTakeoffCmdContext(IList<ITakeoffEntity> entityList)
        {
            // The target list stays null with this constructor; handlers must allow for a missing
            // target list.
            mEntityList = entityList;
        }

        /// <summary>
        /// Creates a new instance of ModelTakeoffCmdContext.
        /// </summary>
        public ModelTakeoffCmdContext(IList<ITakeoffEntity> entityList, IList<ITakeoffItem> targetList)
        {
            mEntityList = entityList;
            mTargetList = targetList;
        }

        /// <summary>
        /// Both lists are kept by reference, so changes the caller makes after construction are
        /// visible through this context.
        /// </summary>
        private IList<ITakeoffEntity> mEntityList;

        /// <summary>
        /// Entity List
        /// </summary>
        public IList<ITakeoffEntity> EntityList
        {
            get { return mEntityList; }
        }

        private IList<ITakeoffItem> mTargetList;

        /// <summary>
        /// Target List
        /// </summary>
        public IList<ITakeoffItem> TargetList
        {
            get { return mTargetList; }
        } 
    }
}
