#region Using

using System.Collections.Generic;

#endregion

namespace Autodesk.Takeoff.Common
{
    /// <summary>
    /// Groups several undoable commands into one undo step. Commands are kept in the order they
    /// were added.
    /// </summary>
    public class UndoableCommandBlock
    {
        #region variables

        private List<AUndoableCommand> mCommands = new List<AUndoableCommand>();

        #endregion

        /// <summary>
        /// cstr.
        /// </summary>
        public UndoableCommandBlock() { }

        /// <summary>
        /// cstr.
        /// </summary>
        /// <param name="command"></param>
        public UndoableCommandBlock(AUndoableCommand command)
        {
            AddCommand(command);
        }

        /// <summary>
        /// Adds a command to the list.
        /// </summary>
        /// <param name="command">AUndoableCommand</param>
        public void AddCommand(AUndoableCommand command)
        {
            // Null and duplicate commands are accepted without checks.
            mCommands.Add(command);
        }

        /// <summary>
        /// Returns the live list, so callers that change it change the block.
        /// </summary>
        public IList<AUndoableCommand> CommandList
        {
             get{return mCommands;}   
        }
    }
}
