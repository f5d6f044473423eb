/*
 * Turns a WBS-modify request into an undoable command. It reads the entity and the new name from
 * the context and pushes a command that holds both the entity's current WBS and the new value.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel;

using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class TakeoffEntityWBSModifyCmdHandler : CmdHandler
    {
        public TakeoffEntityWBSModifyCmdHandler(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {

        }

        public override void OnCommand(CmdContext context)
        {
            TakeoffEntityWBSModifyContext cmdContext = context as TakeoffEntityWBSModifyContext;
            // Requests with another context type, or without an entity, are ignored and nothing is
            // pushed.
            if (null != cmdContext && null != cmdContext.Entity)
            {
                // Entity.WBS is read here, at push time, so the command gets the value that was in
                // place before the change.
                TakeoffEntityWBSModifyCommand cmd = new TakeoffEntityWBSModifyCommand(TakeoffInstance, cmdContext.Entity, cmdContext.Entity.WBS, cmdContext.NewName);
                PushCommand(cmd);
            }
        }
    }
}
