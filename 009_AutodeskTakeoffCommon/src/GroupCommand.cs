/*
 * Composes several undoable commands into one. DoExecute and Redo run the children in the order
 * they were added, and Undo runs them in reverse, so later effects are unwound first. AddCommand
 * ignores null. RemoveCommand drops only the most recently added child and does nothing on an
 * empty group.
 */
using System.Collections.Generic;

namespace Autodesk.Takeoff.Common
{
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Utilities.Common;

    public class GroupCommand : AUndoableCommand
    {
        public GroupCommand(ITakeoffInstance takeoffInstance, bool isChatter, bool isDirtying, bool isUndoKiller)
            : base(takeoffInstance, isChatter, isDirtying, isUndoKiller)
        {

        }

        public GroupCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance, false, false, false)
        {
        }

        private List<AUndoableCommand> mCommands = new List<AUndoableCommand>();

        public override void Undo()
        {
            // Reverses a copy, leaving mCommands in insertion order for later Redo or DoExecute
            // calls. For example, children A, B, C are undone as C, B, A.
            List<AUndoableCommand> reverseCommands = new List<AUndoableCommand>(mCommands);
            reverseCommands.Reverse();
            foreach ( AUndoableCommand command in reverseCommands )
            {
                command.Undo();
            }
        }

        public override void Redo()
        {
            foreach ( AUndoableCommand command in mCommands )
            {
                command.Redo();
            }
        }

        public override void DoExecute()
        {
            foreach ( AUndoableCommand command in this.mCommands )
            {
                command.DoExecute();
            }
        }

        public void AddCommand( AUndoableCommand command )
        {
            if ( command != null )
            {
                this.mCommands.Add( command );
            }
        }

        public void RemoveCommand()
        {
            if ( this.mCommands.Count != 0 )
            {
                this.mCommands.RemoveAt( this.mCommands.Count - 1 );
            }
        }

        public void RemoveAllCommands()
        {
            this.mCommands.Clear();
        }

        /// <summary>
        /// Returns the internal list itself, so it reflects later adds and removes.
        /// </summary>
        public IEnumerable<AUndoableCommand> Commands
        {
            get
            {
                return this.mCommands;
            }
        }
    }
}
