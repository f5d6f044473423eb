/*
 * Handles a request to move an entity. It reads the moved entity and its old and new parents from
 * a TakeoffEntityMoveCmdContext. It pushes a TakeoffEntityMoveCommand only when the new parent
 * reports that it can accept the moved entity.
 */
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Core.Commands;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    internal class TakeoffEntityMoveCmdHandler : CmdHandler
    {
        public TakeoffEntityMoveCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            TakeoffEntityMoveCmdContext c = context as TakeoffEntityMoveCmdContext;

            ITakeoffEntity MovedEntity = c.MovedEntity;
            ITakeoffEntity OldParent = c.OldParent;
            ITakeoffEntity NewParent = c.NewParent;

            
            // If the new parent refuses the child, no command is pushed and nothing is reported,
            // so the request has no effect.
            if (c != null && ((NewParent.CanAddChild(MovedEntity))))
            {
                TakeoffEntityMoveCommand cmd = new TakeoffEntityMoveCommand(TakeoffInstance, MovedEntity , OldParent, NewParent);
                this.PushCommand(cmd);
            }
        }
    }
}
