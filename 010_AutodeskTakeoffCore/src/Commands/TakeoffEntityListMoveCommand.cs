/*
 * An undoable command taking moved entities and a new parent, passing three fixed flags to
 * AUndoableCommand; Redo reruns the command through the base Execute path.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using System.Collections.Generic;


namespace Autodesk.Takeoff.Core.Commands
{
    class TakeoffEntityListMoveCommand : AUndoableCommand
    {
        public TakeoffEntityListMoveCommand(ITakeoffInstance takeoffInstance, IList<ITakeoffEntity> movedEntities, ITakeoffEntity newParent)
            : base(takeoffInstance, false, true, false)
        {
        }

        public override void DoExecute()
        {
        }

        public override void Undo()
        {
        }

        public override void Redo()
        {
            // Redo goes through the base Execute path rather than calling DoExecute directly.
            base.Execute();
        }
    }
}
