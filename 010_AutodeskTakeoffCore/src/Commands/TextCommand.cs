/*
 * Switches the core's active tool to TEXTTOOL when executed; no other state is touched.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    class TextCommand : ACommand
    {
        public TextCommand( ITakeoffInstance takeoffInstance ) : base( takeoffInstance )
        {
        }

		public override void DoExecute()
		{
            base.TakeoffInstance.TakeoffCore.ChangeActiveTool( "TEXTTOOL" );		   
		}
   }
}
