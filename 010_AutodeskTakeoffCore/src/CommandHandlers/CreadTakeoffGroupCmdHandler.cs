/*
 * Builds a new takeoff group under a parent chosen by the position finder, records its creation as
 * an undoable command, then tells listeners to expand the parent and to start editing the new
 * group.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Commands.Undoable.PropertyModifyCommands;
using Autodesk.Takeoff.Core.CommandHandlers.Utilities;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class CreadTakeoffGroupCmdHandler : CmdHandler
    {
        public CreadTakeoffGroupCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            
        }

        public override void OnCommand(CmdContext context)
        {
            ITakeoffGroup takeoffGroup = TakeoffEntityBuilder.CreateGroup(this.TakeoffInstance ,Resources.STR_GROUP_DESCRIPTION);

            // The parent is looked up after the group exists because the finder takes the new
            // group as input.
            ITakeoffEntity parentEntity = NewGroupItemPositionFinder.FindParent(this.TakeoffInstance, takeoffGroup);

            // With no parent the new group object is dropped: nothing is pushed and no events
            // fire.
            if (parentEntity == null)
            {
                return;
            }
            
            CreateTakeoffEntityCmd cmd = new CreateTakeoffEntityCmd(TakeoffInstance, takeoffGroup, parentEntity, false);
            PushCommand(cmd);

            // Both events are raised only after the create command has been pushed, parent first,
            // then the new group.
            this.TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<EntityExpandedEventArgs>("EntityExpanded",new EntityExpandedEventArgs(parentEntity));
            this.TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<EntityEditingEventArgs>("EntityEditing",new EntityEditingEventArgs(takeoffGroup));            
        }
    }
}
