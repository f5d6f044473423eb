/*
 * Wraps a ModifyComplexityCmdContext's takeoff entities and value in a ModifyComplexityCmd and
 * pushes it; a context of any other type is ignored, so nothing is pushed.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class ModifyComplexityCmdHandler : CmdHandler
    {
        public ModifyComplexityCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            if(context is ModifyComplexityCmdContext ctx)
            {
                ModifyComplexityCmd cmd = new ModifyComplexityCmd(this.TakeoffInstance, ctx.TakeoffEntities, ctx.Value);
                PushCommand(cmd);
            }
        }
    }
}
