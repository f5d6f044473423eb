/*
 * Switches the active takeoff tool to the one identified by the arc-backout token; it does nothing
 * else.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    internal class ArcBackoutCommand : ACommand
    {
        public ArcBackoutCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {            
            mTakeoffInstance.TakeoffCore.ChangeActiveTool("TOKEN_TAKEOFFARCBACKOUT");
        }
    }
}
