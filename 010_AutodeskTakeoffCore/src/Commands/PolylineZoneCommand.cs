/*
 * Switches the core's active tool to the polyline zone tool, which is identified by its token
 * string.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    class PolylineZoneCommand : ACommand
    {
        public PolylineZoneCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            TakeoffInstance.TakeoffCore.ChangeActiveTool("TOKEN_POLYLINEZONE");
        }
    }
}
