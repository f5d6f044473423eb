/*
 * Gathers every takeoff item that the active project's entity processor reports as assigned. When
 * there is at least one, it wraps them in an AssimilateCommand and passes that to PushCommand.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Core.Commands.Undoable.TakeoffListPalette;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    class AssimilateCmdHandler : CmdHandler
    {
        public AssimilateCmdHandler(ITakeoffInstance instance)
            : base(instance)
        {
        }
         
        public override void OnCommand(Common.Interfaces.CmdContext context)
        {
            IList<ITakeoffItem> TakeoffItems = TakeoffInstance.ActiveProject.EntityProcessor.GetAllAssignedItems();

            // With no assigned items, nothing is pushed and the command does nothing.
            if(TakeoffItems.Count > 0)
            {
                AssimilateCommand c=new AssimilateCommand(TakeoffInstance, TakeoffItems);
                PushCommand(c);
            }
        }

    }
}
