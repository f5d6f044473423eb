/*
 * Forwards execution to the core's Undo. The command starts disabled, and its DoExecute carries
 * the DataOperation attribute.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    class UndoCommand : ACommand
    {
        public UndoCommand( ITakeoffInstance takeoffInstance ) : base( takeoffInstance )
        {
            base.Enabled = false;
        }

        [DataOperation]
		public override void DoExecute()
		{
            base.TakeoffInstance.TakeoffCore.Undo();
		}
    }
}
