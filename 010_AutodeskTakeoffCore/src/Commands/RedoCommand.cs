using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// RedoCommand class.
    /// </summary>
    class RedoCommand : ACommand
    {
        public RedoCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // Starts disabled, as there is nothing to redo until a command has been undone.
            Enabled = false;
        }

        /// <summary>
        /// Trigger execution when redo action takes effect.
        /// </summary>
        public override void DoExecute()
        {
            // The core owns the undo history; this command only forwards to it.
            TakeoffInstance.TakeoffCore.Redo();
        }
    }
}
