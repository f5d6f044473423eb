/*
 * Switches the core's active tool to SHAPERECTANGLE when executed; the constructor leaves the base
 * enabled and checked states untouched.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    class ShapeRectangleCommand : ACommand
    {
        public ShapeRectangleCommand( ITakeoffInstance takeoffInstance ) : base( takeoffInstance )
        {
        }

        public override void DoExecute()
        {
            base.TakeoffInstance.TakeoffCore.ChangeActiveTool( "SHAPERECTANGLE" );
        }
    }
}
