/*
 * Builds a new volume takeoff object in response to a command and picks a parent for it. It
 * converts both of the object's quantities to the parent's units, then pushes one undoable block
 * that creates the object under that parent. Contexts of any other type are ignored, and nothing
 * is pushed when no parent is found.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Core.Entities;
    using Autodesk.Takeoff.Core.Commands;
    using Autodesk.Takeoff.Core.Commands.Undoable;

    /// <summary>
    /// Handler class for creating TakeoffVolumnObject
    /// </summary>
    class CreateTakeoffVolumnObjectCmdHandler : CmdHandler
    {
        public CreateTakeoffVolumnObjectCmdHandler(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            // The as-cast gives null for any other context type, so such commands pass through
            // without effect.
            CreateTakeoffVolumnObjectContext createContext = context as CreateTakeoffVolumnObjectContext;
            if (createContext != null)
            {
                ITakeoffObject obj = TakeoffEntityBuilder.CreateTakeoffObject(this.TakeoffInstance, TakeoffEntityType.Volume, EntitySource.Unknown);
                obj.Name = Properties.Resources.STR_NEW_VOLUME_OBJECT_NAME;

                // Find a parent to add
                ITakeoffEntity parentItem = TakeoffEntityProcessor.GetParentFoNewEntity(obj);
                // The object is already built at this point. With no parent it is simply dropped,
                // and no command is pushed.
                if (parentItem == null)
                    return;

                // Both quantities are transformed to the parent's units so that child and parent
                // quantities agree before the child is inserted.
                obj.Quantity1.Transform(parentItem.Quantity1.UOM);
                obj.Quantity2.Transform(parentItem.Quantity2.UOM);

                // The create command is added to a block built around a DesignReviewCommand, so
                // the creation is pushed as one undoable unit.
                UndoableCommandBlock createVolumeObjectBlock = new UndoableCommandBlock(
                    new DesignReviewCommand(this.TakeoffInstance, false, true, false));

                CreateTakeoffEntityCmd cteCmd = new CreateTakeoffEntityCmd(this.TakeoffInstance, obj, parentItem, false);
                createVolumeObjectBlock.AddCommand(cteCmd);

                this.PushCommand(createVolumeObjectBlock);
            }
        }
    }
}
