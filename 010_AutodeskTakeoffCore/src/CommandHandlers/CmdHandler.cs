namespace Autodesk.Takeoff.Core.CommandHandlers
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;

    /// <summary>
    /// Base class for all the Command Handlers.
    /// The purpose of Command Handler is to respond to user issued commands/events. 
    /// </summary>
    public abstract class CmdHandler
    {
        /// <summary>
        /// Each handler serves one takeoff instance for its whole life.
        /// </summary>
        private ITakeoffInstance mTakeoffInstance;

        /// <summary>
        /// Constructor that designates an instance of this class is associated with one Takeoff Instance
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        public CmdHandler(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
        }

        /// <summary>
        /// The entry for any Command Handler, sub-class must override this method.
        /// This method will be called by TakeoffCore
        /// </summary>
        /// <param name="context">the command context</param>
        public abstract void OnCommand(CmdContext context);

        /// <summary>
        /// A convenience method to push a command to Undo/Redo stack.
        /// Most Command Handler will use this method to wrap the command they create and push it out, waiting for Redo/Undo
        /// </summary>
        /// <param name="command">the command to use</param>
        protected void PushCommand(AUndoableCommand command)
        {
            // A null command is ignored, so callers may pass a result without checking it.
            if (null == command)
            {
                return;
            }

            // A single command is wrapped in a block, because the core takes only blocks for undo
            // and redo.
            UndoableCommandBlock cmdBlock = new UndoableCommandBlock(command);
            mTakeoffInstance.TakeoffCore.OnCommandEvent(cmdBlock);
        }

        /// <summary>
        /// To push a command block in
        /// </summary>
        /// <param name="cmdBlock">the command block to push</param>
        protected void PushCommand(UndoableCommandBlock cmdBlock)
        {
            if (null == cmdBlock)
            {
                return;
            }

            mTakeoffInstance.TakeoffCore.OnCommandEvent(cmdBlock);
        }

        /// <summary>
        /// A convenience getter to get the entity processor with the corresponding takeoff instance.
        /// </summary>
        protected ITakeoffEntityProcessor TakeoffEntityProcessor
        {
            get
            {
                // This reads the active project on each access, so it needs a project to be open.
                return this.TakeoffInstance.ActiveProject.EntityProcessor;
            }
        }

        /// <summary>
        /// A convenience getter to get the SelectionSet.
        /// </summary>
        protected ITakeoffSelectionSet SelectionSet
        {
            get
            {
                return this.TakeoffInstance.TakeoffCore.SelectionSet;
            }
        }

        protected ITakeoffInstance TakeoffInstance
        {
            get
            {
                return this.mTakeoffInstance;
            }
        }
    }
}
