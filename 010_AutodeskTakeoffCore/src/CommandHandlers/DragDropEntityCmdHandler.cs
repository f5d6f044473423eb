/*
 * Moves the current selection under a drop target. A missing target means the project's root
 * entity. Every selected entity must be accepted by the target before anything happens, and the
 * accepted entities are wrapped in one DragDropEntityCmd. That command goes inside an undoable
 * block and is pushed through the base class.
 */
namespace Autodesk.Takeoff.Core.CommandHandlers
{
    using System.Collections.Generic;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core.Commands.Undoable;

    /// <summary>
    /// A class that handles the Moving Selection Set with user.
    /// </summary>
    public class DragDropEntityCmdHandler : CmdHandler
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        public DragDropEntityCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }

        /// <summary>
        /// Called to process a command
        /// </summary>
        /// <param name="context">The moving command context</param>
        public override void OnCommand(CmdContext context)
        {
            DragDropEntityCmdContext cmdContext = context as DragDropEntityCmdContext;
            if (null == cmdContext)
            {
                return;
            }

            ITakeoffEntity dropEntity = cmdContext.DropEntity;

            if (dropEntity == null)
            {
                // A drop outside any entity comes in as a null target and is treated as a drop
                // onto the root.
                dropEntity = this.TakeoffEntityProcessor.RootEntity;
            }

            IList<ITakeoffEntity> movedEntities = new List<ITakeoffEntity>();
            UndoableCommandBlock cmdBlock = new UndoableCommandBlock();
            foreach (ITakeoffEntity entity in this.SelectionSet.SelectedEntity)
            {
                // One refused entity aborts the whole drop and nothing is pushed, so the move is
                // all-or-nothing.
                if (!dropEntity.CanAddChild(entity))
                {
                    return;
                }
                movedEntities.Add(entity);
            }

            // The moved list keeps the selection set's enumeration order, and the target is the
            // resolved drop entity, never null.
            DragDropEntityCmd ddCmd = new DragDropEntityCmd(TakeoffInstance, movedEntities, dropEntity);
            cmdBlock.AddCommand(ddCmd);
            PushCommand(cmdBlock);
        }

    }
}
