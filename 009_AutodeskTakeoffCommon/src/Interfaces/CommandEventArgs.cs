using System;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Carries the command block that ran when CommandEvent is raised.
    /// </summary>
    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(UndoableCommandBlock block)
        {
            Block = block;
        }

        public UndoableCommandBlock Block { get; private set; }
    }
}
