/*
 * Switches the core's active tool to PAN when executed; the command starts disabled and unchecked.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    class PanCommand: ACommand
    {
        public PanCommand( ITakeoffInstance takeoffInstance ) : base( takeoffInstance )
        {
            base.Enabled = false;
            base.Checked = false;
        }

        public override void DoExecute()
        {
            base.TakeoffInstance.TakeoffCore.ChangeActiveTool( "PAN" );
        }
    }
}
