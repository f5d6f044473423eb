/*
 * Starts single-click automatic takeoff by switching the core's active tool to the
 * TOKEN_SINGLECLICKAUTOTAKEOFF token; the command keeps no state of its own.
 */
using Autodesk.Takeoff.Utilities.Controls;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    class AutoTakeoffCommand : ACommand
    {
        public AutoTakeoffCommand( ITakeoffInstance takeoffInstance )
            : base( takeoffInstance )
        {
        }

        public override void DoExecute()
        {
            base.TakeoffInstance.TakeoffCore.ChangeActiveTool( "TOKEN_SINGLECLICKAUTOTAKEOFF" );
        }
    }
}
